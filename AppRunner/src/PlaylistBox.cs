using System;
using System.Drawing;
using System.Windows.Forms;
using CComponents;
using YGlobalDefinitions;

namespace AppRunner
{
	/// <summary>
	/// The checked list of a tutorial's steps. Each row shows its item's text, with the strings
	/// and images it names, indented by the item's level.
	/// </summary>
	public class PlaylistBox : CheckedListBoxWithRemoval
	{
		/// <summary>raised on a double-click on an item.</summary>
		public event EventHandler PropertiesRequested;

		/// <summary>whether the list was changed since it was opened or made new.</summary>
		public bool Changed;

		/// <summary>
		/// Shows the items of a tutorial: they replace the list, or are appended to it.
		/// </summary>
		public void OpenDataFile(ActiveListItem[] items, bool replace)
		{
			BeginUpdate();
			if (replace)
				Items.Clear();
			foreach (ActiveListItem item in items)
				SetItemHeight(Items.Add(item), Math.Max(ItemHeight, PartHeight(item.Data.Arguments)));
			EndUpdate();
			Changed = !replace;
		}

		public void NewDataFile()
		{
			Items.Clear();
		}

		public ActiveListItem[] ListOfItems
		{
			get
			{
				ActiveListItem[] items = new ActiveListItem[Items.Count];
				Items.CopyTo(items, 0);
				return items;
			}
		}

		public ActiveListItem GetActiveItemAtIndex(int index)
		{
			return (ActiveListItem)Items[index];
		}

		/// <summary>the pause data of the item being played.</summary>
		public PauseItemData Pause
		{
			get { return GetActiveItemAtIndex(SelectedIndex).Pause; }
		}

		/// <summary>
		/// Whether any item is checked once the item at index takes newState (index -1: as the
		/// list stands).
		/// </summary>
		public bool IsAnyChecked(int index, CheckState newState)
		{
			int count = CheckedIndices.Count;
			if (index >= 0 && GetItemChecked(index) != (newState != CheckState.Unchecked))
				count += (newState != CheckState.Unchecked) ? 1 : -1;
			return count > 0;
		}

		/// <summary>a simulated operation (a side effect the user did not cause) is not played.</summary>
		public int GetItemExecutionState(int index)
		{
			ActiveListItem item = GetActiveItemAtIndex(index);
			return (item.Operation != null && item.Operation.IsSimulated) ? 1 : 0;
		}

		public void SetCheckedState(int index, bool value)
		{
			SetItemChecked(index, value);
		}

		/// <summary>selects the item and brings it into view.</summary>
		public void SetCurrentOp(int index)
		{
			SelectedIndex = index;
			if (index < TopIndex)
				TopIndex = index;
		}

		/// <summary>
		/// A list that grows leaves no rows hidden above it while there is room below, as Windows'
		/// list box does. Mono's keeps its top row, and its TopIndex ignores a list that fits, so
		/// the row to start from is selected on the way and the selection put back.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, width, height, specified);
			int top = Math.Max(0, Items.Count - ClientSize.Height / ItemHeight);
			if (top < TopIndex)
			{
				int selected = SelectedIndex;
				SelectedIndex = top;
				SelectedIndex = selected;
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (SelectedIndex >= 0 && PropertiesRequested != null)
				PropertiesRequested(this, EventArgs.Empty);
		}

		/// <summary>the check box stands at the item's level, so the whole row is repainted.</summary>
		protected override void OnItemCheck(ItemCheckEventArgs e)
		{
			base.OnItemCheck(e);
			Invalidate(GetItemRectangle(e.Index));
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= Items.Count)
				return;
			ActiveListItem item = GetActiveItemAtIndex(e.Index);
			e.DrawBackground();
			int box = Math.Min(e.Bounds.Height - 2, 13);
			int left = e.Bounds.Left + item.Level * AppConstants.TreeIndentPx;
			ControlPaint.DrawCheckBox(e.Graphics, left + 1, e.Bounds.Top + (e.Bounds.Height - box) / 2, box, box,
				GetItemChecked(e.Index) ? ButtonState.Checked : ButtonState.Normal);
			float x = left + box + 4;
			int start = 0;
			foreach (object argument in item.Data.Arguments)
			{
				x = DrawPart(e, item.Data.ReadSegment(ref start), x);
				x = DrawPart(e, argument, x);
			}
			DrawPart(e, item.Data.ReadSegment(ref start), x);
			e.DrawFocusRectangle();
		}

		/// <summary>the row height an image (or the tallest of an array) needs; 0 for a string.</summary>
		private int PartHeight(object part)
		{
			int height = part is Image ? ((Image)part).Height + 2 : 0;
			if (part is Array)
				foreach (object element in (Array)part)
					height = Math.Max(height, PartHeight(element));
			return height;
		}

		/// <summary>draws a string or an image (or each of an array) at x; returns where it ends.</summary>
		private float DrawPart(DrawItemEventArgs e, object part, float x)
		{
			if (part is Array)
			{
				foreach (object element in (Array)part)
					x = DrawPart(e, element, x);
			}
			else if (part is string)
			{
				using (Brush brush = new SolidBrush(e.ForeColor))
					e.Graphics.DrawString((string)part, e.Font, brush, x, e.Bounds.Top);
				x += e.Graphics.MeasureString((string)part, e.Font, PointF.Empty, StringFormat.GenericTypographic).Width;
			}
			else if (part is Image)
			{
				Image image = (Image)part;
				int height = e.Bounds.Height - 2;
				int width = image.Height > 0 ? image.Width * height / image.Height : 0;
				e.Graphics.DrawImage(image, x, e.Bounds.Top + 1, width, height);
				x += width + 2;
			}
			return x;
		}
	}
}
