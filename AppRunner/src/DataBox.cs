using System;

namespace AppRunner
{
	//===== Data saved to and loaded from a tutorial file
	[Serializable]
	public class DataBox
	{
		/// <summary>
		/// Marked [Serializable], so renaming or retyping these fields changes the saved form.
		/// </summary>
		public ActiveListItem[]	Data;
		public Version			AssemblyVersion;
		public int				KeyID;
	}
}
