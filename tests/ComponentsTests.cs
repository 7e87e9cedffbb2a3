using System.Drawing;
using System.Windows.Forms;
using CComponents;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ComponentsTests
{
    [Fact]
    public void ToBarDocksTheFormAcrossTheTopAndToFormGivesItsBoundsBack()
    {
        using (var form = new AppBarForm())
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(40, 50, 300, 200);
            form.Show();
            Rectangle before = form.Bounds;

            form.ToBar(126);
            Application.DoEvents();
            Assert.True(form.IsDocked);
            Assert.Equal(new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, 126), form.Bounds);

            form.ToForm();
            Assert.False(form.IsDocked);
            Assert.Equal(before, form.Bounds);
        }
    }

    [Fact]
    public void ToggleButtonReadsBackItsPushedState()
    {
        using (var button = new ToggleButton())
        {
            button.IsPushed = true;
            Assert.True(button.IsPushed);
            button.IsPushed = false;
            Assert.False(button.IsPushed);
        }
    }

    [Fact]
    public void AButtonKeepsTheImageItIsGivenAgainAndDrawsIt()
    {
        using (var form = new Form())
        using (var button = new ImageTextButton { Size = new Size(40, 40) })
        {
            form.Controls.Add(button);
            form.Show();
            var image = new Bitmap(8, 8);
            button.ImageOnButton = image;
            button.ImageOnButton = image;
            button.Refresh();
            Assert.Equal(8, button.ImageOnButton.Width);
        }
    }

    [Fact]
    public void ItemHeightIsSetPerRowAndCappedAt255()
    {
        using (var list = new CheckedListBoxWithRemoval())
        {
            list.Items.AddRange(new object[] { "one", "two" });
            list.CreateControl();
            list.SetItemHeight(1, 40);
            Assert.Equal(40, list.GetItemHeight(1));
            list.SetItemHeight(0, 300);
            Assert.Equal(255, list.GetItemHeight(0));
        }
    }

    [Fact]
    public void BoldSwitchesTheSelectionFontAndEmptyTextIsNotAppended()
    {
        using (var box = new SingleLineRichTextBox())
        {
            box.CreateControl();
            box.Bold = true;
            Assert.True(box.SelectionFont.Bold);
            box.Bold = false;
            Assert.False(box.SelectionFont.Bold);

            box.AppendNonEmptyText("abc");
            box.AppendNonEmptyText("");
            box.AppendNonEmptyText(null);
            Assert.Equal("abc", box.Text);
        }
    }
}
