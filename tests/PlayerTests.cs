using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using AppRunner;
using CComponents;
using Xunit;
using YGlobalDefinitions;
using YGlobalDefinitions.YOpTypes;
using YSurgery;

/// <summary>The player's main window as Launcher builds it, with its parts in reach of the tests.</summary>
public class Player : MainWindow
{
    public PlaylistBox List => Playlist;
    public Control PlayButton => btnPlay;
    public TrackBar Speed => SpeedTrackBar;
    public int SpeedFromSlider() => ApplySpeed();
    public void Play() => btnPlay.PerformClick();
    public MenuItem Menu(string text) => AllItems(AppMenu.MenuItems).First(item => item.Text == text);

    static MenuItem[] AllItems(Menu.MenuItemCollection items) =>
        items.Cast<MenuItem>().SelectMany(item => new[] { item }.Concat(AllItems(item.MenuItems))).ToArray();

    /// <summary>The test runner's process outlives the window (the player ends its process here).</summary>
    protected override void OnHandleDestroyed(EventArgs e) { }

    public static Player Start()
    {
        if (Globals.IsRunning) Globals.Terminate();
        var player = new Player();
        player.Show();
        Application.DoEvents();
        return player;
    }
}

/// <summary>Answers the next modal box or dialog the way a user would, and keeps what it showed.</summary>
public class DialogAnswer : IDisposable
{
    readonly Timer timer = new Timer { Interval = 50 };
    public string Text = "";

    public DialogAnswer(Action<Form> answer)
    {
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
            if (dialog == null) return;
            timer.Stop();
            // a message box draws its text itself: it stands in one of its fields
            Text = string.Join("\n", Controls(dialog).Select(control => control.Text).Concat(dialog.GetType()
                .GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(field => field.FieldType == typeof(string))
                .Select(field => (string)field.GetValue(dialog))));
            answer(dialog);
        };
        timer.Start();
    }

    public static Control[] Controls(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(Controls(control))).ToArray();

    public static T Find<T>(Control parent, string name) where T : Control =>
        (T)Controls(parent).First(control => control.Name == name);

    public void Dispose() => timer.Dispose();
}

public static class Tutorials
{
    public static ActiveListItem Text(int level, string text, params object[] arguments) =>
        new ActiveListItem { Level = level, Data = new StringData(text, arguments), ItemType = enumListItemType.PlainText };

    public static string Save(params ActiveListItem[] items)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".TUT");
        new DataBoxSerializer().Save(new DataBox { Data = items }, path);
        return path;
    }
}

public class PlayerTests
{
    [Fact]
    public void ATutorialKeepsItsItemsThroughSaveAndLoad()
    {
        YWinBase dialog = SampleDialog.Open();
        YWinBase ok = SampleDialog.Create(0x7f0101, "Button", dialog);
        SampleDialog.Arm(ok);
        ok.ExecOperation(new PushButton_Click(), "OK");
        var run = new ActiveListItem { Level = 1, Data = new StringData("Run %", new object[] { "true" }), ItemType = enumListItemType.RunOp };
        run.TypeData.RunData = new ItemRunData { FileName = "/bin/true", Arguments = "-x" };
        var op = new ActiveListItem { Level = 2, Data = new StringData("click % button", new object[] { "OK" }), ItemType = enumListItemType.ExecuteOp, Operation = Globals.Operations.LastOperation };

        ActiveListItem[] loaded = new DataBoxSerializer().Load(Tutorials.Save(Tutorials.Text(0, "In the % window", "Sample"), run, op, Tutorials.Text(3, "%", new Bitmap(16, 16)))).Data;

        Assert.Equal(new[] { 0, 1, 2, 3 }, loaded.Select(item => item.Level));
        Assert.Equal(new[] { "In the Sample window", "Run true", "click OK button", "" }, loaded.Select(item => item.Data.Format()));
        Assert.IsType<Bitmap>(loaded[3].Data.Arguments[0]);
        Assert.Equal("/bin/true", loaded[1].TypeData.RunData.FileName);
        Assert.Equal("-x", loaded[1].TypeData.RunData.Arguments);
        Assert.IsType<PushButton_Click>(loaded[2].Operation.OpType);
        Assert.Equal("PushButton", loaded[2].Operation.WinClone.TypeName);
        Assert.Equal(1, loaded[2].Operation.WinClone.GetControlID);

        // a file that holds any other type is not a tutorial: it is refused, not built
        string foreign = Tutorials.Save(Tutorials.Text(0, "%", new StringBuilder("text")));
        Assert.Throws<SerializationException>(() => new DataBoxSerializer().Load(foreign));
    }

    [Fact]
    public void OpenImportAndNewFillAndEmptyTheList()
    {
        string first = Tutorials.Save(Tutorials.Text(0, "one"), Tutorials.Text(1, "two"));
        string second = Tutorials.Save(Tutorials.Text(0, "three"));
        string notATutorial = Path.GetTempFileName();
        File.WriteAllText(notATutorial, "plain text");
        using (Player player = Player.Start())
        {
            player.OpenFile(first, true);
            Assert.Equal(2, player.List.Items.Count);
            Assert.Equal(2, player.List.CheckedItems.Count);
            Assert.Equal("Tut Player (Unregistered) - " + Path.GetFileNameWithoutExtension(first), player.Text);

            player.OpenFile(second, false);
            Assert.Equal(new[] { "one", "two", "three" }, player.List.ListOfItems.Select(item => item.Data.Text));

            using (var box = new DialogAnswer(dialog => dialog.Close()))
            {
                player.OpenFile(notATutorial, true);
                Assert.Contains("Error opening " + notATutorial, box.Text);
            }
            Assert.Equal(3, player.List.Items.Count);

            player.Menu("&New").PerformClick();
            Assert.Empty(player.List.Items);
            Assert.Equal("Tut Player (Unregistered)", player.Text);
        }
    }

    [Fact]
    public void CheckAllAndUncheckAllDriveThePlayButton()
    {
        using (Player player = Player.Start())
        {
            player.OpenFile(Tutorials.Save(Tutorials.Text(0, "one"), Tutorials.Text(0, "two")), true);
            Assert.True(player.PlayButton.Enabled);

            player.Menu("&UnCheckmark All Items").PerformClick();
            Assert.Empty(player.List.CheckedItems);
            Assert.False(player.PlayButton.Enabled);

            player.List.SetItemChecked(1, true);
            Assert.True(player.PlayButton.Enabled);

            player.Menu("&Checkmark All Items").PerformClick();
            Assert.Equal(2, player.List.CheckedItems.Count);
        }
    }

    [Fact]
    public void AfterAPlayTheListStartsAtItsFirstRowAndTheFocusIsOnAControlThatTakesKeys()
    {
        using (Player player = Player.Start())
        {
            player.OpenFile(Tutorials.Save(Enumerable.Range(0, 10).Select(row => Tutorials.Text(0, "row " + row)).ToArray()), true);
            CPlayBack.PlaybackEngine.SpeedPercent = 100;
            player.PlayButton.Focus();
            player.Play();

            Assert.Empty(player.List.CheckedItems);
            Assert.Equal(0, player.List.TopIndex);
            Assert.Equal(9, player.List.SelectedIndex);
            Assert.False(player.PlayButton.Focused);
            Assert.True(player.ActiveControl.Enabled && player.ActiveControl.Focused);
        }
    }

    [Fact]
    public void ARowFitsItsPictureAndIsRepaintedWholeWhenItsCheckChanges()
    {
        using (Player player = Player.Start())
        {
            player.OpenFile(Tutorials.Save(Tutorials.Text(0, "one"), Tutorials.Text(1, "click %", new Bitmap(10, 40))), true);
            Assert.Equal(new[] { player.List.ItemHeight, 42 }, new[] { player.List.GetItemHeight(0), player.List.GetItemHeight(1) });

            var repainted = new System.Collections.Generic.List<Rectangle>();
            player.List.Invalidated += (sender, e) => repainted.Add(e.InvalidRect);
            player.Menu("&UnCheckmark All Items").PerformClick();
            Assert.Contains(player.List.GetItemRectangle(1), repainted);
        }
    }

    [Fact]
    public void PropertiesChangeTheSelectedItemsCaptionOnlyOnOK()
    {
        using (Player player = Player.Start())
        {
            player.OpenFile(Tutorials.Save(Tutorials.Text(0, "one")), true);
            Assert.Equal(DialogResult.Cancel, player.ShowProperties());

            player.List.SelectedIndex = 0;
            using (new DialogAnswer(dialog => { DialogAnswer.Find<TextBox>(dialog, "txtCaption").Text = "changed"; dialog.CancelButton.PerformClick(); }))
                player.ShowProperties();
            Assert.Equal("one", player.List.GetActiveItemAtIndex(0).Data.Text);

            using (new DialogAnswer(dialog => { DialogAnswer.Find<TextBox>(dialog, "txtCaption").Text = "changed"; ((Button)dialog.AcceptButton).PerformClick(); }))
                Assert.Equal(DialogResult.OK, player.ShowProperties());
            Assert.Equal("changed", player.List.GetActiveItemAtIndex(0).Data.Text);
            Assert.True(player.List.Changed);
        }
    }

    [Fact]
    public void TheHtmlPageNestsTheLevelsAndShowsTheImages()
    {
        var items = new[] { Tutorials.Text(0, "In the % window", "Sample"), Tutorials.Text(1, "click %", new Bitmap(10, 10)) };
        var generator = new HtmlGenerator();
        string page = generator.ExportList(items, "My Tutorial");
        generator.Dispose();
        string html = File.ReadAllText(page);
        Assert.Contains("My Tutorial</title>", html);
        Assert.Matches("(?s)<LI[^>]*>In the <B>Sample</B> window</LI>\\s*<OL[^>]*>\\s*<LI[^>]*>click \\s*<img src=\"[^\"]+\\.Jpeg\"[^>]*>\\s*</LI>", html);
        Assert.Contains("Created by Tut", html);

        generator = new HtmlGenerator();
        generator.SetHideFooter(true);
        page = generator.ExportList(items, "My Tutorial");
        generator.Dispose();
        Assert.DoesNotContain("Created by Tut", File.ReadAllText(page));
    }

    [Fact]
    public void OptionsRestoreTheStoredValuesAndApplyOrOKWriteThem()
    {
        AppSettingsStore.SetValue(AppSettingsStore.ResizeWinOnPlayKey, false);
        using (var options = new OptionsForm())
        {
            options.Show();
            CheckBox resize = DialogAnswer.Find<CheckBox>(options, "chkResizeWindow");
            Button apply = DialogAnswer.Find<Button>(options, "btnApply");
            Assert.False(resize.Checked);
            Assert.False(apply.Enabled);

            resize.Checked = true;
            Assert.True(apply.Enabled);
            DialogAnswer.Find<Button>(options, "btnOK").PerformClick();
        }
        Assert.Contains("<ResizeWinOnPlay>1</ResizeWinOnPlay>", File.ReadAllText(AppConstants.ConfigFilePath));
    }

    [Fact]
    public void ATipShowsOnceAndRestoreTipsBringsItBack()
    {
        using (Player player = Player.Start())
        {
            player.Menu("&Restore Tips").PerformClick();
            TipPair tip = AppConstants.UiDefaults.TipMessages.DemoTip;
            TipDialog.ShowTip(tip);
            TipDialog shown = Application.OpenForms.OfType<TipDialog>().Single();
            DialogAnswer.Find<CheckBox>(shown, "chkDontShow").Checked = true;
            shown.Close();

            TipDialog.ShowTip(tip);
            Assert.Empty(Application.OpenForms.OfType<TipDialog>());
            TipDialog.ResetShownTips();
            TipDialog.ShowTip(tip);
            Assert.Empty(Application.OpenForms.OfType<TipDialog>());

            player.Menu("&Restore Tips").PerformClick();
            TipDialog.ShowTip(tip);
            Assert.Single(Application.OpenForms.OfType<TipDialog>());
            Application.OpenForms.OfType<TipDialog>().Single().Close();
        }
    }

    [Fact]
    public void WithoutAKeyFileTheCopyIsUnregistered()
    {
        using (Player player = Player.Start())
        using (var about = new DialogAnswer(dialog => dialog.Close()))
        {
            Assert.Equal("Tut Player (Unregistered)", player.Text);
            player.Menu("&About...").PerformClick();
            Assert.Contains("Unregistered version", about.Text);
        }
    }
}
