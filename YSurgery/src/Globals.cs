/*
 * Holds process-wide recording state in static members: the root window collection, the operation
 * list and the window registry, all created by Initialize. A manual-reset event backs the pause
 * flag so other threads can block on PauseEvent while paused, and CanRecord combines the running,
 * paused and suppressed flags. Because the IsPaused setter uses that event, Initialize must run
 * before IsPaused is set or Terminate is called.
 */
using System.Drawing;
using System.Windows.Forms;


using YGlobalDefinitions;
using YGlobalDefinitions.YOpTypes;
using YGlobalDefinitions.YResources;

namespace YSurgery
{
    public abstract class Globals
    {

        #region Public members
        public static WindowCollection RootWindow;
        public static YOperationCollection Operations;
        public static WindowRegistry Registry;
        #endregion

        #region Delegates
        public delegate void ShutdownHandler();

        public delegate Bitmap BitmapGetter(YWinBase win, bool IncludeNonClientArea);
        /// <summary>
        /// Assigned from outside; gives a window's image, with or without its non-client area.
        /// </summary>
        public static BitmapGetter ImageProvider;
        #endregion


        #region Events
        static ShutdownHandler m_eShutdown;

        public static event ShutdownHandler Shutdown
        {
            // Synchronized on static accessors locks on the type, so concurrent subscribe and
            // unsubscribe calls don't lose handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_eShutdown += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_eShutdown -= value; }
        }
        #endregion

        #region Private Data

        static bool m_bRunning = false;
        /// <summary>
        /// True only from Initialize until Terminate has finished raising Shutdown.
        /// </summary>
        public static bool IsRunning
        {
            get { return m_bRunning; }
        }

        static bool m_bPaused = false;
        public static bool IsPaused
        {
            get { return m_bPaused; }
            // Reset makes threads waiting on PauseEvent block, and Set releases them. After
            // Terminate the event is null, so this setter works only between Initialize and
            // Terminate.
            set
            {
                m_bPaused = value;
                if (m_bPaused)
                    m_ManualResetEvent.Reset();
                else
                    m_ManualResetEvent.Set();
            }
        }
        public static bool isSuppressed = false;
        public static bool IsDebugMode = false;

        internal static bool CanRecord
        {
            get { return !IsPaused && !isSuppressed && IsRunning; }
        }


        static System.Threading.ManualResetEvent m_ManualResetEvent;
        public static System.Threading.ManualResetEvent PauseEvent
        {
            get { return m_ManualResetEvent; }
        }
        #endregion

        #region Process Lifetime Methods
        public static void Initialize()
        {
            RootWindow = new WindowCollection(null);
            Operations = new YOperationCollection(null, null);
            Registry = new WindowRegistry();

            // Starts signalled when not paused, so waiters pass straight through.
            m_ManualResetEvent = new System.Threading.ManualResetEvent(!m_bPaused);

            m_bRunning = true;
        }


        /// <summary>
        /// Unpauses first so waiting threads are released. Shutdown handlers run while recording
        /// still counts as running (they may remove an operation), before the event is closed and
        /// set to null.
        /// </summary>
        public static void Terminate()
        {
            IsPaused = false;

            if (Registry != null)
                Registry.Dispose();


            if (m_eShutdown != null)
                m_eShutdown();
            m_bRunning = false;

            if (m_ManualResetEvent != null)
            {
                m_ManualResetEvent.Close();
                m_ManualResetEvent = null;
            }

        }

        #endregion

        /// <summary>
        /// Shows the text in a message box; a text that is not for the user (show false) is only
        /// traced, in debug mode.
        /// </summary>
        public static void MessageBoxShow(bool show, string text)
        {
            if (show)
                MessageBox.Show(text);
            else if (IsDebugMode)
                System.Diagnostics.Trace.WriteLine(text);
        }

    }
}
