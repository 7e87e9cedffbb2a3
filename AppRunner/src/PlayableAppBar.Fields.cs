namespace AppRunner
{
	public partial class PlayableAppBar
	{
		// the engine of the sequence being played
		protected CPlayBack.PlaybackEngine tapMngr;
		protected CComponents.ImageTextButton btnPlay;
		protected CComponents.ImageTextButton btnStop;
		protected CComponents.ToggleButton btnPause;
	}
}
