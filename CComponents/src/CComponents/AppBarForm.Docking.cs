using System;
using System.Drawing;
using System.Windows.Forms;

namespace CComponents
{
    /// <summary>
    /// The docking half of AppBarForm: the form registers with the shell as an application bar
    /// across the top of the screen and gives its area back when it becomes a form again.
    /// </summary>
    public partial class AppBarForm
    {
        private const uint ABM_NEW = 0;
        private const uint ABM_REMOVE = 1;
        private const uint ABM_QUERYPOS = 2;
        private const uint ABM_SETPOS = 3;
        private const int ABE_TOP = 1;

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(292, 266);
            Name = "AppBarForm";
            ResumeLayout(false);
        }

        /// <summary>
        /// Saves the bounds and window state that ToForm restores, then docks the form as a bar of
        /// the given height across the top of the screen.
        /// </summary>
        public virtual unsafe void ToBar(int height)
        {
            if (IsDocked)
            {
                return;
            }
            savedBounds = Bounds;
            savedWindowState = WindowState;
            boundsRestored = false;
            if (appBarData == null)
            {
                if (appBarCallbackMessage == 0)
                {
                    fixed (char* name = "AppBarForm.Callback")
                    {
                        appBarCallbackMessage = (int)NativeMethods.RegisterWindowMessageW((ushort*)name);
                    }
                }
                appBarData = (AppBarData*)NativeMethods.AllocateMemory((uint)sizeof(AppBarData));
                appBarData->Size = sizeof(AppBarData);
                appBarData->Window = Handle.ToInt32();
                appBarData->CallbackMessage = appBarCallbackMessage;
                appBarData->Param = 0;
            }
            WindowState = FormWindowState.Normal;
            appBarData->Bounds = new ScreenRect { Left = 0, Top = 0, Right = Screen.PrimaryScreen.Bounds.Width, Bottom = height };
            IsDocked = true;
            ResumeAppBar();
        }

        /// <summary>
        /// Gives the bar's reserved area back to the shell while the form stays docked.
        /// </summary>
        protected unsafe void SuspendAppBar()
        {
            NativeMethods.SHAppBarMessage(ABM_REMOVE, appBarData);
        }

        /// <summary>
        /// Registers the bar, asks the shell for the top edge at the bar's height and moves the
        /// form onto the rectangle it grants.
        /// </summary>
        protected unsafe void ResumeAppBar()
        {
            int height = appBarData->Bounds.Bottom - appBarData->Bounds.Top;
            NativeMethods.SHAppBarMessage(ABM_NEW, appBarData);
            appBarData->Edge = ABE_TOP;
            NativeMethods.SHAppBarMessage(ABM_QUERYPOS, appBarData);
            appBarData->Bounds.Bottom = appBarData->Bounds.Top + height;
            NativeMethods.SHAppBarMessage(ABM_SETPOS, appBarData);
            Bounds = ToRectangle(appBarData->Bounds);
        }

        private static Rectangle ToRectangle(ScreenRect rect)
        {
            return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }
    }
}
