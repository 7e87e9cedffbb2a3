using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Xunit;
using YGlobalDefinitions;
using YGlobalDefinitions.YOpTypes;
using YSurgery;
using YSurgery.YWindows;
using YTranslator;

/// <summary>The stand-in dialog of tests/desktop.txt, wrapped the way the recorder does it.</summary>
public static class SampleDialog
{
    public static readonly ProcessData Process = new ProcessData { ProcessID = 4242 };

    public static YWinBase Open()
    {
        Globals.Initialize();
        return Create(0x7f0100, "#32770", null);
    }

    public static YWinBase Create(int handle, string className, YWinBase parent)
    {
        return WindowFactory.CreateWindow(WindowID.FromHandle((IntPtr)handle), className, parent, enumWinPlacement.Top, Process);
    }

    /// <summary>Arms the guard on the window the user acts on, as the recorder's caller does.</summary>
    public static void Arm(YWinBase window)
    {
        Thread.Sleep(2);
        YWinBase.Guard.Arm(window);
    }
}

public class WindowModelTests
{
    [Fact]
    public void TheFactoryWrapsEachClassInItsOwnWindowType()
    {
        YWinBase dialog = SampleDialog.Open();
        YWinBase check = SampleDialog.Create(0x7f0102, "Button", dialog);
        YWinBase label = SampleDialog.Create(0x7f0103, "Static", dialog);

        Assert.IsType<YCheckBoxButton>(check);
        Assert.Equal("Enable logging", check.Text);
        Assert.Equal("CheckBox", check.TypeName);
        Assert.Equal(new Rectangle(120, 140, 180, 20), check.Bounds);
        Assert.IsType<YStatic>(label);
        Assert.Equal(typeof(YWindow), dialog.GetType());
        Assert.Same(check, YWinBase.GetYWindow(check.ID));
        Assert.Equal(2, dialog.YWindows.Count);
    }

    [Fact]
    public void TheWindowHelpersScrollToTheEndTheyNameAndReadACheckedButton()
    {
        using (var list = new System.Windows.Forms.ListBox())
        using (var button = new CComponents.ToggleButton())
        {
            string LastLogLine() { string[] log = System.IO.File.ReadAllLines(Environment.GetEnvironmentVariable("TUT_DESKTOP_LOG")); return log[log.Length - 1]; }
            WindowHelper.ScrollToTop(list);
            Assert.EndsWith("msg=0x115 wparam=6 lparam=0 result=0", LastLogLine());   // SB_TOP
            WindowHelper.ScrollToBottom(list);
            Assert.EndsWith("msg=0x115 wparam=7 lparam=0 result=0", LastLogLine());   // SB_BOTTOM

            button.IsPushed = true;
            Assert.True(WindowConstants.ButtonState.IsButtonChecked(button.Handle, 1));
        }
    }

    [Fact]
    public void TheCollectionKeepsItsEndsAndCountThroughMovesAndRemovals()
    {
        YWinBase dialog = SampleDialog.Open();
        YWinBase ok = SampleDialog.Create(0x7f0101, "Button", dialog);
        YWinBase check = SampleDialog.Create(0x7f0102, "Button", dialog);
        YWinBase label = SampleDialog.Create(0x7f0103, "Static", dialog);
        WindowCollection list = dialog.YWindows;
        Assert.Same(ok, list.FirstWindow);
        Assert.Same(label, list.LastWindow);

        list.Reposition(ok, enumWinPlacement.Top, null);
        Assert.Same(check, list.FirstWindow);
        Assert.Same(ok, list.LastWindow);

        list.Reposition(ok, enumWinPlacement.Bottom, null);
        Assert.Same(ok, list.FirstWindow);
        Assert.Same(label, list.LastWindow);

        list.Remove(label);
        Assert.Equal(2, list.Count);
        Assert.Same(check, list.LastWindow);
        Assert.Equal(new[] { ok, check }, list.ToArray());

        ok.YWindows = null;   // a wrapper that built no child list, as CreateWindow allows for
        Assert.Equal(3, Globals.RootWindow.TotalCount);
    }

    [Fact]
    public void AnOperationKeepsAPreservedCloneAndAReplaceableOneReplacesTheLast()
    {
        YWinBase dialog = SampleDialog.Open();
        YWinBase check = SampleDialog.Create(0x7f0102, "Button", dialog);
        var added = new List<OperationEventArgs>();
        YOperationAddEventHandler handler = (sender, e) => added.Add(e);
        YOperationCollection.OperationAdded += handler;
        try
        {
            SampleDialog.Arm(check);
            Globals.Operations.AddOperation(check, new CheckBox_Check(), null, new object[] { "Enable logging" });
            SampleDialog.Arm(check);
            Globals.Operations.AddOperation(check, new CheckBox_Check(), null, new object[] { "Enable logging" });
        }
        finally
        {
            YOperationCollection.OperationAdded -= handler;
        }

        Assert.Equal(2, added.Count);
        YWinPreserved clone = added[0].Operation.WinClone;
        Assert.Equal("CheckBox", clone.TypeName);
        Assert.Equal(2, clone.GetControlID);
        Assert.Equal("Enable logging", clone.Text);
        Assert.False(added[0].ReplaceLastOperation);
        Assert.True(added[1].ReplaceLastOperation);
        Assert.Equal(1, Globals.Operations.LastContainer.Count);
        Assert.Same(added[1].Operation, Globals.Operations.LastOperation);
    }

    [Fact]
    public void AnOperationIsDroppedUnlessTheGuardIsArmedOnItsWindow()
    {
        YWinBase dialog = SampleDialog.Open();
        YWinBase ok = SampleDialog.Create(0x7f0101, "Button", dialog);
        YWinBase check = SampleDialog.Create(0x7f0102, "Button", dialog);

        SampleDialog.Arm(ok);
        check.ExecOperation(new CheckBox_Check(), "Enable logging");
        Assert.Null(Globals.Operations.LastOperation);

        ((YButton)YWinBase.GetYWindow(ok.ID)).MsgClicked(enumButtonCheckState.UnChecked);
        Assert.IsType<PushButton_Click>(Globals.Operations.LastOperation.OpType);
    }

    [Fact]
    public void EqualOperationTypesMeetInAHashSet()
    {
        var types = new HashSet<object> { new CheckBox_Check(), new OpToolBar() };
        Assert.False(types.Add(new CheckBox_Check()));
        Assert.True(types.Contains(new ToolBar_Button_Click_Text()));
    }

    [Fact]
    public void MakeLParamPutsTheLowWordInTheLowHalf()
    {
        Assert.Equal(0x00020001, Utilities.MakeLParam((IntPtr)1, (IntPtr)2));
    }
}

public class TranslatorTests
{
    [Fact]
    public void RecordedOperationsBecomeThePhrasesOfTheirTypes()
    {
        var translator = new OperationTextTranslator();
        var added = new List<TextAddedEventArgs>();
        translator.TextAdded += (sender, e) => added.Add(e);
        translator.TextUpdated += (sender, e) => { };
        translator.TextMovedUp += (sender, e) => { };
        translator.TextRemoved += (sender, e) => { };
        translator.Initialize();

        YWinBase dialog = SampleDialog.Open();
        YWinBase ok = SampleDialog.Create(0x7f0101, "Button", dialog);
        SampleDialog.Arm(ok);
        ((YButton)YWinBase.GetYWindow(ok.ID)).MsgClicked(enumButtonCheckState.UnChecked);

        Assert.Single(added);
        Assert.Equal("Click OK button", added[0].Text.Format());
        Assert.Equal("Run notepad", translator.BuildRunText("notepad").Format());
    }

    [Fact]
    public void ATextWithoutArgumentsEqualsItselfAndItsCopy()
    {
        var text = new StringData("Click OK button", null);
        Assert.True(text.Equals(text));
        Assert.True(text == new StringData("Click OK button", null));
    }
}
