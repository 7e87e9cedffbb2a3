/*
 * Turns a WinForms window into a desktop app bar and back. While IsDocked is set, WndProc handles
 * a few window messages itself. It either passes the one unmanaged bar-data block to
 * SHAppBarMessage or overwrites a proposed window position with the rectangle stored in that
 * block. On the registered callback message, it re-queries the position, pins the bar to the top
 * edge at the form's current height and applies the result. ToForm undocks by restoring the saved
 * bounds and window state and removing the bar. Message boxes are shown owned by this form, with
 * the bar suspended and the form topmost while the box is up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using YGlobalDefinitions;

namespace CComponents
{
    public partial class AppBarForm : Form
    {
        /// <summary>
        /// Cleared by ToForm; decides whether WndProc intercepts messages and whether ShowMessage
        /// suspends the bar around a message box.
        /// </summary>
        public bool IsDocked;

        /// <summary>
        /// Static, so every instance compares incoming messages against the same registered message
        /// id.
        /// </summary>
        private static int appBarCallbackMessage;

        /// <summary>
        /// Starts true, so RestoreBoundsIfNeeded does nothing until this flag is false.
        /// </summary>
        private bool boundsRestored;

        /// <summary>
        /// Bounds to return to when undocked; ToForm and RestoreBoundsIfNeeded apply them only when
        /// the window state is Normal.
        /// </summary>
        private Rectangle savedBounds;

        private FormWindowState savedWindowState;

        /// <summary>
        /// Unmanaged bar-data block passed to every SHAppBarMessage call; WndProc reads and writes
        /// it at raw byte offsets, and Dispose releases it with FreeMemory, so it must come from
        /// the C runtime allocator.
        /// </summary>
        private unsafe AppBarData* appBarData;

        public AppBarForm()
        {
            boundsRestored = true;
            InitializeComponent();
        }

        public virtual void ToBar()
        {
            ToBar(150);
        }

        public virtual unsafe void ToForm()
        {
            // TopMost is captured first and put back in finally, so undocking leaves it as it was
            // even if a step throws.
            bool wasTopMost = base.TopMost;
            try
            {
                if (IsDocked)
                {
                    IsDocked = false;
                    if (savedWindowState == FormWindowState.Normal)
                    {
                        base.Bounds = savedBounds;
                    }
                    // ABM_REMOVE removes the bar, giving its reserved screen area back to the
                    // shell; it is pumped before the window state changes so other windows can
                    // reflow first.
                    NativeMethods.SHAppBarMessage(ABM_REMOVE, appBarData);
                    Application.DoEvents();
                    base.WindowState = savedWindowState;
                    base.BringToFront();
                }
            }
            finally
            {
                base.TopMost = wasTopMost;
            }
        }

        public void ShowError(Exception error)
        {
            MessageBoxIcon icon;
            // A null error fails this test and then throws a NullReferenceException on
            // error.Message.
            if (typeof(YBaseException).IsInstanceOfType(error))
            {
                icon = MessageBoxIcon.Hand;
            }
            else
            {
                icon = MessageBoxIcon.Exclamation;
            }
            ShowMessage(error.Message, "Error", MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1);
        }

        public DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            base.Activate();
            if (IsDocked)
            {
                SuspendAppBar();
            }
            DialogResult result;
            try
            {
                if (IsDocked)
                {
                    // While docked, the form is forced topmost so the box appears above other
                    // windows; afterwards TopMost is set to false, not to its earlier value, and
                    // the bar is resumed even if the box throws.
                    base.TopMost = true;
                }
                result = MessageBox.Show(this, text, caption, buttons, icon, defaultButton);
            }
            finally
            {
                if (IsDocked)
                {
                    base.TopMost = false;
                    ResumeAppBar();
                }
            }
            return result;
        }

        public DialogResult ShowChildDialog(Form dialog)
        {
            // Setting Owner keeps the modal dialog above this form.
            dialog.Owner = this;
            DialogResult result;
            try
            {
                result = dialog.ShowDialog();
            }
            finally
            {
            }
            return result;
        }

        protected override unsafe void Dispose(bool Disposing)
        {
            // The window is destroyed first: a docked bar still reads its data from the messages
            // that come while it goes.
            base.Dispose(Disposing);
            // Clearing the pointer after freeing means a second Dispose call skips the free.
            if (appBarData != null)
            {
                NativeMethods.FreeMemory(appBarData);
                appBarData = null;
            }
        }

        protected override unsafe void WndProc(ref Message m)
        {
            // Base handling runs first, so the saved bounds are applied after the form has
            // processed the message.
            if (m.Msg == 71)
            {
                base.WndProc(ref m);
                RestoreBoundsIfNeeded();
            }
            else if (m.Msg == appBarCallbackMessage)
            {
                int notification = (int)m.WParam;
                switch (notification)
                {
                    // After the query, the edge at offset 12 becomes ABE_TOP, and the int at 28 is
                    // set to the int at 20 plus Height (for example, 0 plus 150 gives 150). It is
                    // then sent back with ABM_SETPOS, and the rectangle the shell leaves at offset
                    // 16 becomes Bounds.
                    case 1:
                        NativeMethods.SHAppBarMessage(ABM_QUERYPOS, appBarData);
                        *(int*)((nint)appBarData + 12) = ABE_TOP;
                        *(int*)((nint)appBarData + 28) = *(int*)((nint)appBarData + 20) + base.Height;
                        NativeMethods.SHAppBarMessage(ABM_SETPOS, appBarData);
                        base.Bounds = ToRectangle(*(ScreenRect*)((nint)appBarData + 16));
                        break;
                }
            }
            else if (!IsDocked)
            {
                base.WndProc(ref m);
            }
            else
            {
                switch (m.Msg)
                {
                    // Cases 6 and 562 send the bar data to the shell and set Result to 1, then
                    // still fall through to base handling below.
                    case 6:
                        NativeMethods.SHAppBarMessage(6u, appBarData);
                        m.Result = new IntPtr(1);
                        break;
                    case 562:
                        NativeMethods.SHAppBarMessage(ABM_QUERYPOS, appBarData);
                        NativeMethods.SHAppBarMessage(ABM_SETPOS, appBarData);
                        m.Result = new IntPtr(1);
                        break;
                    // The proposed position takes x and y from the first two ints at offset 16,
                    // and width and height as third minus first and fourth minus second. For
                    // example, 100, 0, 900, 150 gives 100, 0, 800, 150. Returning skips base
                    // handling so the change stands.
                    case 70:
                        WindowPosition* position = (WindowPosition*)m.LParam.ToPointer();
                        *(int*)((nint)position + 8) = *(int*)((nint)appBarData + 16);
                        *(int*)((nint)position + 12) = *(int*)((nint)appBarData + 20);
                        *(int*)((nint)position + 16) = *(int*)((nint)appBarData + 24) - *(int*)((nint)appBarData + 16);
                        *(int*)((nint)position + 20) = *(int*)((nint)appBarData + 28) - *(int*)((nint)appBarData + 20);
                        m.Result = new IntPtr(0);
                        return;
                }
                base.WndProc(ref m);
            }
        }

        protected void RestoreBoundsIfNeeded()
        {
            // Only restores while undocked and in the Normal state; setting the flag turns later
            // calls into no-ops until it is false again.
            if (!IsDocked && !boundsRestored && base.WindowState == FormWindowState.Normal)
            {
                base.Bounds = savedBounds;
                boundsRestored = true;
            }
        }
    }
}
