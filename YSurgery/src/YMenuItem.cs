using System;
using System.Drawing;

namespace YSurgery
{
    [Serializable]
    public class YMenuItem
    {
        public int Index;
        public string Text; // 菜单项名称，"正常"，"斜体" 
        public System.IntPtr hMenu; // 主HMENU，菜单项句柄
        /* 
        MF_BYPOSITION 0x00000400L
           Specifies that the uIDItem parameter gives the position of the menu item.
           If you do not specify this value, uIDItem is assumed to give the identifier of the menu item.
        */
        public bool IsIndexByPos;

        public bool CheckStateBeforeClick;

        // 截图
        internal Bitmap i_ScreenShot;

        public void SetScreenShot(Bitmap screenShot)
        {
            // Holds a reference to the caller's bitmap; it is not copied or disposed here.
            this.i_ScreenShot = screenShot;
        }

        public void ClearScreenShot()
        {
            // Drops the reference without disposing the bitmap.
            i_ScreenShot = null;
        }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
