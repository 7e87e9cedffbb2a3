/*
 * Holds the text, rectangle, icon, command id, index and button count of one toolbar button, and
 * owns its icon bitmap, which Dispose releases.
 */
using System;

using System.Drawing;

namespace YSurgery
{
    [Serializable]
    public class YToolBarItem : IDisposable
    { 
        // 工具栏文本 Toolbar text
        public string Text;
        // 矩形 RECT
        public Rectangle ItemRect;
        // 是否显示文本 Shown Text whether
        public bool ShowText;
        // 命令ID (IdCommand) Command ID
        public uint CommandID;
        //Toolbar index ItemIndex
        public int ItemIndex;
        //Toolbar count Button Count
        public int ButtonCount;
        //Toolbar icon Icon
        public Bitmap Icon;

        /// <summary>
        /// Stores every argument as given without checks; the passed bitmap becomes the item's own
        /// and is freed by Dispose.
        /// </summary>
        public YToolBarItem(string text, Rectangle rect, Bitmap myIcon, bool showText, uint cmdID, int MyItemIndex,
                            int nButtonCount)
        {
            Text = text;
            ItemRect = rect;
            ShowText = showText;
            CommandID = cmdID;
            ItemIndex = MyItemIndex;
            ButtonCount = nButtonCount;
            Icon = myIcon;
        }

        public override string ToString()
        {
            return Text;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Icon is set to null after disposal, so calling Dispose a second time does nothing.
            if (Icon != null)
            {
                Icon.Dispose();
                Icon = null;
            }
        }

        #endregion
    }
}
