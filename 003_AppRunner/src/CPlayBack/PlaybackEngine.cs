using System;
using YSurgery;

namespace CPlayBack
{
	/// <summary>
	/// Plays recorded operations on the target application's windows.
	/// </summary>
	public class PlaybackEngine : IDisposable
	{
		/// <summary>the playing speed, in percent of the fastest.</summary>
		public static int SpeedPercent;

		public void PlayOperation(YOperation op)
		{
		}

		public void Dispose()
		{
		}
	}
}
