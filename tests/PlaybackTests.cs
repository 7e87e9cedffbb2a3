using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AppRunner;
using CPlayBack;
using Microsoft.Win32;
using Xunit;
using YGlobalDefinitions;
using YGlobalDefinitions.YOpTypes;
using YSurgery;
using YSurgery.YWindows;

/// <summary>The player playing recorded operations on the stand-in's "Player Target" dialog.</summary>
public class PlaybackTests
{
    [DllImport("user32.dll")]
    static extern IntPtr SendMessageW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    static int Ask(int handle, uint message, int wParam = 0) => SendMessageW((IntPtr)handle, message, (IntPtr)wParam, IntPtr.Zero).ToInt32();

    static string[] Log() => File.ReadAllLines(Environment.GetEnvironmentVariable("TUT_DESKTOP_LOG"));

    static readonly ProcessData Target = new ProcessData { ProcessID = 4343 };

    static YWinBase Wrap(int handle, string className, YWinBase parent) =>
        WindowFactory.CreateWindow(WindowID.FromHandle((IntPtr)handle), className, parent, enumWinPlacement.Top, Target);

    static ActiveListItem Step(Action user)
    {
        SampleDialog.Arm(YWinBase.GetYWindow(WindowID.FromHandle((IntPtr)0x7f0300)));
        user();
        return new ActiveListItem { Data = new StringData("step", null), ItemType = enumListItemType.ExecuteOp, Operation = Globals.Operations.LastOperation };
    }

    static ActiveListItem Run(string file, string arguments)
    {
        var item = new ActiveListItem { Data = new StringData("Run %", new object[] { file }), ItemType = enumListItemType.RunOp };
        item.TypeData.RunData = new ItemRunData { FileName = file, Arguments = arguments };
        return item;
    }

    /// <summary>Records a click, a check, a combo selection, a tab selection and a slider move, the way the recorder's caller does.</summary>
    static ActiveListItem[] RecordTheTargetSteps()
    {
        Globals.Initialize();
        Globals.ImageProvider = (win, whole) => new Bitmap(win.Width, win.Height);
        YTabControl.SelectionTextGetter = win => "Second";
        YTabControl.SelectedIndexGetter = win => 1;
        YWinBase dialog = Wrap(0x7f0300, "#32770", null);
        var apply = (YButton)Wrap(0x7f0301, "Button", dialog);
        var remember = (YButton)Wrap(0x7f0302, "Button", dialog);
        YWinBase combo = Wrap(0x7f0303, "ComboBox", dialog);
        var tabs = (YTabControl)Wrap(0x7f0304, "SysTabControl32", dialog);
        var slider = (YTrackBar)Wrap(0x7f0305, "msctls_trackbar32", dialog);
        return new[]
        {
            Step(() => { YWinBase.Guard.Arm(apply); apply.MsgClicked(enumButtonCheckState.UnChecked); }),
            Step(() => { YWinBase.Guard.Arm(remember); remember.MsgSetCheck(enumButtonCheckState.Checked); }),
            Step(() => { YWinBase.Guard.Arm(combo); combo.ExecOperation(new ComboBox_Select(), new YPlayComboSel { SelectedIndex = 2 }, "Three"); }),
            Step(() => { YWinBase.Guard.Arm(tabs); tabs.CaptureSelectionImage(new Rectangle(0, 0, 40, 20)); }),
            Step(() => { YWinBase.Guard.Arm(slider); slider.SendTrackBarScroll(10, 7, false); }),
        };
    }

    /// <summary>Plays the steps with the engine alone, under control as the player takes it.</summary>
    static string[] PlayAndLog(params ActiveListItem[] steps)
    {
        int before = Log().Length;
        PlaybackEngine.SpeedPercent = 100;
        CAppCommunicator.Communicator.ActivateWindow();
        try
        {
            foreach (ActiveListItem step in steps)
                new PlaybackEngine().PlayOperation(step.Operation);
        }
        finally { CAppCommunicator.Communicator.ReleaseControl(); }
        return Log().Skip(before).ToArray();
    }

    static Player Load(params ActiveListItem[] items)
    {
        string file = Tutorials.Save(items);
        Player player = Player.Start();
        player.OpenFile(file, true);
        PlaybackEngine.SpeedPercent = 100;
        return player;
    }

    [Fact]
    public void PlayingATutorialLeavesTheTargetAsRecordedAndUnchecksEachItem()
    {
        ActiveListItem[] steps = RecordTheTargetSteps();
        string marker = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        var pause = new ActiveListItem { Data = new StringData("Pause", null), ItemType = enumListItemType.PauseOp, Pause = new PauseItemData { Message = "Look at the result" } };
        using (Player player = Load(steps.Concat(new[] { Run("/usr/bin/touch", marker), pause }).ToArray()))
        using (var pauseBox = new DialogAnswer(dialog => dialog.AcceptButton.PerformClick()))
        {
            player.Play();

            Assert.Contains("Look at the result", pauseBox.Text);
            Assert.Empty(player.List.CheckedItems);
            Assert.Equal(1, Ask(0x7f0302, 0xF0));   // BM_GETCHECK
            Assert.Equal(2, Ask(0x7f0303, 0x147));  // CB_GETCURSEL
            Assert.Equal(1, Ask(0x7f0304, 0x130B)); // TCM_GETCURSEL
            Assert.Equal(7, Ask(0x7f0305, 0x400));  // TBM_GETPOS
            Assert.True(File.Exists(marker));
            Assert.False(PlaybackState.bInit);
            Assert.Equal(FormWindowState.Normal, player.WindowState);
        }
    }

    [Fact]
    public void AMissingWindowIsTriedAgainThenAbortKeepsItsItemChecked()
    {
        Globals.Initialize();
        YWinBase dialog = Wrap(0x7f0300, "#32770", null);
        YWinBase gone = Wrap(0x7f03ff, "Button", dialog);
        ActiveListItem missing = Step(() => { YWinBase.Guard.Arm(gone); gone.ExecOperation(new PushButton_Click(), "Gone"); });
        string log = Environment.GetEnvironmentVariable("TUT_DESKTOP_LOG");
        int searchesBefore = File.ReadAllLines(log).Count(line => line.StartsWith("FindWindow"));
        int searchesAtTheBox = 0;
        using (Player player = Load(missing))
        using (var box = new DialogAnswer(dialog2 =>
        {
            searchesAtTheBox = File.ReadAllLines(log).Count(line => line.StartsWith("FindWindow")) - searchesBefore;
            dialog2.DialogResult = DialogResult.Abort;
        }))
        {
            player.Play();
            Assert.Contains(new YControlNotFoundException().Message, box.Text);
            Assert.Equal(2, searchesAtTheBox);
            Assert.Single(player.List.CheckedItems);
        }
    }

    [Fact]
    public void ARunItemStartsItsProgramAndOneWithoutAFileReportsTheError()
    {
        string marker = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        // a registry value that holds a bare program name: the program is found on the path
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\TutPlayerTests"))
            key.SetValue("Touch", "touch");
        ActiveListItem byName = Run("", marker + ".name");
        byName.TypeData.RunData.RegKeyName = @"HKEY_CURRENT_USER\Software\TutPlayerTests\Touch";
        using (Player player = Load(Run("/usr/bin/touch", marker), byName, Run("", null)))
        using (var box = new DialogAnswer(dialog => dialog.DialogResult = DialogResult.Abort))
        {
            player.Play();
            Assert.True(File.Exists(marker));
            Assert.True(File.Exists(marker + ".name"));
            Assert.Contains("Can't find the specified file", box.Text);
            Assert.Equal(new[] { 2 }, player.List.CheckedIndices.Cast<int>());
        }
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\TutPlayerTests");
    }

    [Fact]
    public void PauseHoldsAnOperationAndReleasingControlCancelsIt()
    {
        ActiveListItem check = RecordTheTargetSteps()[1];
        SendMessageW((IntPtr)0x7f0302, 0xF1, IntPtr.Zero, IntPtr.Zero); // BM_SETCHECK 0
        PlaybackEngine.SpeedPercent = 100;
        CAppCommunicator.Communicator.ActivateWindow();
        PlaybackState.Pause = true;
        int stateWhilePaused = -1;
        var resume = new Timer { Interval = 300 };
        resume.Tick += (sender, e) => { resume.Stop(); stateWhilePaused = Ask(0x7f0302, 0xF0); PlaybackState.Pause = false; };
        resume.Start();
        new PlaybackEngine().PlayOperation(check.Operation);
        Assert.Equal(0, stateWhilePaused);
        Assert.Equal(1, Ask(0x7f0302, 0xF0));

        PlaybackState.Pause = true;
        var release = new Timer { Interval = 100 };
        release.Tick += (sender, e) => { release.Stop(); CAppCommunicator.Communicator.ReleaseControl(); };
        release.Start();
        Assert.Throws<YStopException>(() => new PlaybackEngine().PlayOperation(check.Operation));
    }

    [Fact]
    public void TheSpeedSliderSetsTheEngineSpeedAndSurvivesARestart()
    {
        using (Player player = Player.Start())
        {
            player.Speed.Value = 3;
            Assert.Equal(30, player.SpeedFromSlider());
            Assert.Equal(30, PlaybackEngine.SpeedPercent);
            player.Close();
        }
        PlaybackEngine.SpeedPercent = 0;
        using (Player player = Player.Start())
        {
            Assert.Equal(3, player.Speed.Value);
            Assert.Equal(30, PlaybackEngine.SpeedPercent);
        }
    }

    [Fact]
    public void MenuItemsRecordedByPositionAreFoundInTheLiveMenus()
    {
        Globals.Initialize();
        var dialog = (YWindow)Wrap(0x7f0300, "#32770", null);
        YMenuItem Item(string text, int position) => new YMenuItem { Text = text, Index = position, IsIndexByPos = true, hMenu = (IntPtr)0x5151 };
        ActiveListItem second = Step(() => dialog.SendMenuSelect(new[] { Item("File", 0), Item("Recent", 1), Item("Second", 1) }, true, false, false));
        ActiveListItem move = Step(() => dialog.SendMenuSelect(new[] { Item("Move", 1) }, false, false, true));
        ActiveListItem context = Step(() => dialog.SendMenuSelect(new[] { Item("Open", 0) }, false, true, false));

        string[] log = PlayAndLog(second, move);

        Assert.Contains(log, line => line.StartsWith("SendMessage hwnd=0x7f0300 id=0 class=#32770 msg=0x111 wparam=111 "));
        Assert.Contains(log, line => line.StartsWith("SendMessage hwnd=0x7f0300 id=0 class=#32770 msg=0x112 wparam=61456 "));
        // no popup menu is open to choose from
        Assert.Throws<YMenuNotFoundException>(() => PlayAndLog(context));
    }

    [Fact]
    public void RadioButtonsAndListsTakeTheRecordedSelectionAndTellTheirParent()
    {
        Globals.Initialize();
        YWinBase dialog = Wrap(0x7f0300, "#32770", null);
        var small = (YButton)Wrap(0x7f0306, "Button", dialog);
        YWinBase colours = Wrap(0x7f0308, "ListBox", dialog);
        ActiveListItem select = Step(() => { YWinBase.Guard.Arm(colours); colours.ExecOperation(new ListBox_Select(), new YPlayListBoxSel { Items = new SortedList { { 0, "Red" }, { 2, "Blue" } } }, "Red"); });
        ActiveListItem radio = Step(() => { YWinBase.Guard.Arm(small); small.MsgSetCheck(enumButtonCheckState.Checked); });
        ActiveListItem clear = Step(() => { YWinBase.Guard.Arm(colours); colours.ExecOperation(new ListBox_Clear(), new YPlayListBoxSel()); });

        string[] log = PlayAndLog(select, radio);
        Assert.Equal(new[] { 1, 0, 1 }, new[] { 0, 1, 2 }.Select(item => Ask(0x7f0308, 0x187, item))); // LB_GETSEL
        Assert.Contains(log, line => line.StartsWith($"SendMessage hwnd=0x7f0300 id=0 class=#32770 msg=0x111 wparam=65564 lparam={0x7f0308} ")); // LBN_SELCHANGE
        Assert.Equal(1, Ask(0x7f0306, 0xF0));
        Assert.Equal(0, Ask(0x7f0307, 0xF0));

        PlayAndLog(clear);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { 0, 1, 2 }.Select(item => Ask(0x7f0308, 0x187, item)));
    }

    [Fact]
    public void AKeyGoesToTheRecordedFieldOnceItHasTheFocus()
    {
        Globals.Initialize();
        YWinBase dialog = Wrap(0x7f0300, "#32770", null);
        var notes = (YWindow)Wrap(0x7f0309, "Edit", dialog);
        ActiveListItem key = Step(() => { YWinBase.Guard.Arm(notes); notes.MsgKeyDown(Keys.X); notes.MsgKeyUp(Keys.X); });

        string[] log = PlayAndLog(key);

        int focus = Array.FindIndex(log, line => line.StartsWith("SetFocus hwnd=0x7f0309"));
        int press = Array.FindIndex(log, line => line.StartsWith("keybd_event key=0x58 down"));
        Assert.InRange(focus, 0, press - 1);
        Assert.EndsWith("focus=0x7f0309", log[press]);
    }

    [Fact]
    public void AfterATutorialClosesItsDialogTheNextPlaysOnAnother()
    {
        Globals.Initialize();
        var goodbye = (YWindow)Wrap(0x7f0400, "#32770", null);
        ActiveListItem close = Step(() => { YWinBase.Guard.Arm(goodbye); goodbye.RequestClose(); });
        ActiveListItem check = RecordTheTargetSteps()[1];
        SendMessageW((IntPtr)0x7f0302, 0xF1, IntPtr.Zero, IntPtr.Zero); // BM_SETCHECK 0
        using (Player player = Load(close))
        using (var box = new DialogAnswer(dialog => dialog.DialogResult = DialogResult.Abort))
        {
            player.Play();
            player.OpenFile(Tutorials.Save(check), true);
            player.Play();

            Assert.Equal("", box.Text);
            Assert.Equal(1, Ask(0x7f0302, 0xF0));
        }
    }
}
