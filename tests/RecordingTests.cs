using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using YGlobalDefinitions;
using YGlobalDefinitions.YOpTypes;
using YSurgery;
using YSurgery.YWindows;
using YTranslator;

/// <summary>The recorder's caller, played on the stand-in desktop: window messages in, operations and sentences out.</summary>
public class RecordingTests
{
    static readonly Globals.BitmapGetter Images = (win, whole) => new Bitmap(win.Width, win.Height);

    [DllImport("user32.dll")]
    static extern int SetWindowLongW(IntPtr hWnd, int index, int value);

    static List<OperationEventArgs> Record(Action user)
    {
        var added = new List<OperationEventArgs>();
        YOperationAddEventHandler handler = (sender, e) => added.Add(e);
        YOperationCollection.OperationAdded += handler;
        try { user(); }
        finally { YOperationCollection.OperationAdded -= handler; }
        return added;
    }

    /// <summary>Holds Alt down in Mono's keyboard state, which Control.ModifierKeys reads (no real keyboard under Xvfb).</summary>
    static void HoldAlt(bool down)
    {
        Keys driverStarted = Control.ModifierKeys;
        Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
        object keyboard = x11.GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        var keyState = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
        keyState[(int)Keys.Menu] = (byte)(down ? 0x80 : 0);
    }

    [Fact]
    public void ButtonsAndTheMouseRecordTheirOperations()
    {
        YWinBase dialog = SampleDialog.Open();
        Globals.ImageProvider = Images;
        var ok = (YButton)SampleDialog.Create(0x7f0101, "Button", dialog);
        var apply = (YButton)SampleDialog.Create(0x7f0201, "Button", dialog);
        var panel = (YWindow)SampleDialog.Create(0x7f0105, "SomePanel", dialog);

        var added = Record(() =>
        {
            SampleDialog.Arm(ok);
            ok.MsgClicked(enumButtonCheckState.UnChecked);
            SampleDialog.Arm(apply);
            apply.MsgSetCheck(enumButtonCheckState.Checked);
            SampleDialog.Arm(panel);
            panel.MsgMouseDown(new Point(50, 30));
            panel.MsgMouseLUp(new Point(60, 30), true);
            SampleDialog.Arm(panel);
            panel.MsgMouseDown(new Point(50, 30));
            panel.MsgMouseLUp(new Point(53, 30), true);
        });

        Assert.Equal(4, added.Count);
        Assert.Same(added[3].Operation, Globals.Operations.LastOperation);
        Assert.IsType<PushButton_Click>(added[0].Operation.OpType);
        Assert.Equal(new object[] { "OK" }, added[0].Args);
        Assert.Equal("&OK", added[0].Operation.WinClone.Text);   // as playback finds it
        Assert.IsType<Custom_Check>(added[1].Operation.OpType);
        Assert.Equal(enumButtonCheckState.Checked, ((YPlayButtonCheck)added[1].Operation.EventData).State);
        Assert.IsType<Mouse_LDrag>(added[2].Operation.OpType);
        var drag = (YPlayMouseDrag)added[2].Operation.EventData;
        Assert.Equal(new[] { new Point(50, 30), new Point(60, 30) }, new[] { drag.StartPos, drag.EndPos });
        Assert.IsType<Bitmap>(added[2].Args[0]);
        Assert.IsType<Mouse_LClick>(added[3].Operation.OpType);
        Assert.Equal(new Point(50, 30), ((YPlayMouse)added[3].Operation.EventData).StartPos);
        var image = (Bitmap)added[3].Args[0];   // the panel, its mark's ring round the release point (53,30)
        Assert.Equal(panel.Bounds.Size, image.Size);
        Assert.Equal(Color.Red.ToArgb(), image.GetPixel(43, 30).ToArgb());
    }

    [Fact]
    public void AToolbarHighlightStaysWhenTheNextOperationIsOnAWindowWhoseStyleChanged()
    {
        YWinBase dialog = SampleDialog.Open();
        var ok = (YButton)SampleDialog.Create(0x7f0101, "Button", dialog);
        var toolBar = (YToolBar)SampleDialog.Create(0x7f0200, "ToolbarWindow32", dialog);
        SampleDialog.Arm(toolBar);
        toolBar.LastHighlightItem = new YToolBarItem("Open", new Rectangle(0, 0, 20, 20), new Bitmap(20, 20), true, 6, 0, 3);
        toolBar.StartHighlight();
        SetWindowLongW((IntPtr)0x7f0101, -16, 0x50010001);   // the highlight made OK the default button
        try
        {
            SampleDialog.Arm(ok);
            ok.MsgClicked(enumButtonCheckState.UnChecked);
        }
        finally { SetWindowLongW((IntPtr)0x7f0101, -16, 0x50010000); }

        Assert.Equal(2, ((YOperationCollection)Globals.Operations.LastItem).Count);   // the dialog's: highlight, click
    }

    [Fact]
    public void AToolbarHighlightIsDroppedWhenTheNextOperationIsOnAnotherWindowAndNoOneListensForRemovals()
    {
        FieldInfo removed = typeof(YOperationCollection).GetField("OperationRemoved", BindingFlags.NonPublic | BindingFlags.Static);
        object listeners = removed.GetValue(null);
        removed.SetValue(null, null);   // the recorder's caller without a translator
        List<OperationEventArgs> added;
        try
        {
            YWinBase dialog = SampleDialog.Open();
            var ok = (YButton)SampleDialog.Create(0x7f0101, "Button", dialog);
            var toolBar = (YToolBar)SampleDialog.Create(0x7f0200, "ToolbarWindow32", dialog);
            added = Record(() =>
            {
                SampleDialog.Arm(toolBar);
                toolBar.LastHighlightItem = new YToolBarItem("Open", new Rectangle(0, 0, 20, 20), new Bitmap(20, 20), true, 6, 0, 3);
                toolBar.StartHighlight();
                SampleDialog.Arm(ok);
                ok.MsgClicked(enumButtonCheckState.UnChecked);
            });
        }
        finally { removed.SetValue(null, listeners); }

        Assert.Equal(2, added.Count);
        Assert.Equal(0, added[0].Operation.Parent.Count);   // the highlight left the toolbar's collection
        Assert.Same(added[1].Operation, Globals.Operations.LastOperation);
    }

    [Fact]
    public void AToolbarButtonWithAnIconIsRecordedByItsTextWhenTextIsForced()
    {
        YWinBase dialog = SampleDialog.Open();
        Globals.ImageProvider = Images;
        var toolBar = (YToolBar)SampleDialog.Create(0x7f0200, "ToolbarWindow32", dialog);
        AppSettingsStore.SetValue(AppSettingsStore.ImageTextRecordKey, enumImageTextRecord.Text);
        List<OperationEventArgs> added;
        try
        {
            added = Record(() =>
            {
                SampleDialog.Arm(toolBar);
                toolBar.AddToolBarItemClick("Open", new Rectangle(0, 0, 20, 20), new Bitmap(20, 20), false, 6, 0, 3, false);
            });
        }
        finally { AppSettingsStore.RemoveValue(AppSettingsStore.ImageTextRecordKey.Key); }

        OperationEventArgs click = Assert.Single(added);
        Assert.IsType<ToolBar_Button_Click_Text>(click.Operation.OpType);
        Assert.Equal(new object[] { "Open" }, click.Args);
    }

    [Fact]
    public void AKeyIsRecordedWithItsModifiersAndALoneModifierIsNot()
    {
        YWinBase dialog = SampleDialog.Open();
        var edit = (YWindow)SampleDialog.Create(0x7f0104, "Edit", dialog);
        HoldAlt(true);
        List<OperationEventArgs> added;
        try
        {
            added = Record(() =>
            {
                SampleDialog.Arm(edit);
                edit.MsgKeyDown(Keys.Menu);
                edit.MsgKeyUp(Keys.Menu);
                edit.MsgKeyDown(Keys.F4);
                edit.MsgKeyUp(Keys.F4);
            });
        }
        finally
        {
            HoldAlt(false);
        }

        OperationEventArgs key = Assert.Single(added);
        Assert.IsType<Key_Down>(key.Operation.OpType);
        Assert.Equal(new object[] { "Alt + F4" }, key.Args);
        Assert.Equal(Keys.Alt, ((YPlayKeyDown)key.Operation.EventData).ModifierKeys);
    }

    [Fact]
    public void AControlTakesItsLabelTextByTheProximityRules()
    {
        YWinBase dialog = SampleDialog.Open();
        SampleDialog.Create(0x7f0103, "Static", dialog);
        YWinBase besideLabel = SampleDialog.Create(0x7f0104, "Edit", dialog);
        YWinBase options = SampleDialog.Create(0x7f0210, "#32770", null);
        YWinBase aboveLabel = SampleDialog.Create(0x7f0211, "Edit", options);
        SampleDialog.Create(0x7f0212, "Static", options);
        YWinBase group = SampleDialog.Create(0x7f0213, "Button", options);
        YWinBase verbose = SampleDialog.Create(0x7f0214, "Button", options);

        Assert.Equal("Name:", besideLabel.PreText);
        Assert.Equal("", besideLabel.PostText);
        // a text that starts below the control can only follow it (PostField)
        Assert.Equal("", aboveLabel.PreText);
        Assert.Equal("Name:", aboveLabel.PostText);
        Assert.Same(group, verbose.UIContainer);
    }

    [Fact]
    public void AMenuBarSelectionRecordsTheSingleOrTheMultiMenuOperation()
    {
        var dialog = (YWindow)SampleDialog.Open();
        var file = new YMenuItem { Text = "File" };
        var open = new YMenuItem { Text = "Open" };

        var added = Record(() =>
        {
            SampleDialog.Arm(dialog);
            dialog.SendMenuSelect(new[] { file }, true, false, false);
            SampleDialog.Arm(dialog);
            dialog.SendMenuSelect(new[] { file, open }, true, false, false);
        });

        Assert.IsType<MenuBar_Select_Single>(added[0].Operation.OpType);
        Assert.Equal(new object[] { "File" }, added[0].Args);
        Assert.IsType<MenuBar_Select_Multi>(added[1].Operation.OpType);
        Assert.Equal(new object[] { "File", new object[] { "Open" } }, added[1].Args);
    }

    [Fact]
    public void TheTranslatorWritesEachOperationAtTheLevelOfItsContainersAndRemovesADroppedOne()
    {
        var texts = new List<string>();
        var translator = new OperationTextTranslator();
        translator.TextAdded += (sender, e) => texts.Add("Added " + e.Level + " " + e.Text.Format());
        translator.TextUpdated += (sender, e) => texts.Add("Updated " + e.Level + " " + e.Text.Format());
        translator.TextMovedUp += (sender, e) => texts.Add("MovedUp " + e.Level + " " + e.Text.Format());
        translator.TextRemoved += (sender, e) => texts.Add("Removed " + e.Level);
        translator.Initialize();
        YWinBase dialog = SampleDialog.Open();
        var ok = (YButton)SampleDialog.Create(0x7f0101, "Button", dialog);
        SampleDialog.Create(0x7f0103, "Static", dialog);
        var name = (YWindow)SampleDialog.Create(0x7f0104, "Edit", dialog);
        var toolBar = (YToolBar)SampleDialog.Create(0x7f0200, "ToolbarWindow32", dialog);
        YWinBase options = SampleDialog.Create(0x7f0210, "#32770", null);
        SampleDialog.Create(0x7f0213, "Button", options);
        var verbose = (YButton)SampleDialog.Create(0x7f0214, "Button", options);

        SampleDialog.Arm(ok);
        ok.MsgClicked(enumButtonCheckState.UnChecked);
        SampleDialog.Arm(name);
        name.MsgKeyDown(Keys.X);
        name.MsgKeyUp(Keys.X);
        SampleDialog.Arm(verbose);
        verbose.MsgSetCheck(enumButtonCheckState.Checked);
        SampleDialog.Arm(toolBar);
        toolBar.LastHighlightItem = new YToolBarItem("Open", new Rectangle(0, 0, 20, 20), new Bitmap(20, 20), true, 6, 0, 3);
        toolBar.StartHighlight();
        // a highlight that leads nowhere is dropped when the recording ends
        Globals.Terminate();

        Assert.Equal(new[] {
            "Added 0 Click OK button",
            "Updated 0 In the Sample Dialog window, click OK button",
            "Updated 0 In the Sample Dialog window",
            "MovedUp 1 Click OK button",
            "Added 1 Press X key",
            "Updated 1 In the Name: field, press X key",
            "Added 0 Check-mark Verbose checkbox",
            "Updated 0 In the Options window, under Logging, check-mark Verbose checkbox",
            "Added 0 Place mouse cursor over Open",
            "Updated 0 In the Sample Dialog window, place mouse cursor over Open",
            "Removed 0" }, texts);
        Assert.Null(Globals.Operations.LastOperation);
    }
}
