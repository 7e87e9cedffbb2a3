namespace YSurgery
{
    /// <summary>
    /// The state of playback: paused and running are the library's own flags (Globals), taken
    /// control (bInit) and a sequence being played (bRan) are the player's.
    /// </summary>
    public abstract class PlaybackState
    {
        /// <summary>set while the player controls the target (taking control sets it, releasing clears it).</summary>
        public static bool bInit;

        /// <summary>set while a sequence of items is played.</summary>
        public static bool bRan;

        public static bool Pause
        {
            get { return Globals.IsPaused; }
            set { Globals.IsPaused = value; }
        }

        public static bool IsRunning
        {
            get { return Globals.IsRunning; }
        }

        public static bool IsPlaying
        {
            get { return bInit && bRan; }
        }
    }
}
