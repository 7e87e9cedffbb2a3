using System;
using YGlobalDefinitions;
using YSurgery;

namespace AppRunner
{
	/// <summary>
	/// One step of a tutorial: its text (with the images and strings it names), its level in the
	/// outline, and what playing it does.
	/// </summary>
	[Serializable]
	public class ActiveListItem
	{
		public int Level;
		public StringData Data;
		public enumListItemType ItemType;
		// the recorded operation an ExecuteOp item plays
		public YOperation Operation;
		// the program a RunOp item starts
		public ActiveTypeData TypeData;
		// what a PauseOp item shows while playback waits
		public PauseItemData Pause;
	}

	/// <summary>
	/// The program a run item starts: a file, or the file a registry value names, with arguments.
	/// </summary>
	[Serializable]
	public class ItemRunData
	{
		public string FileName;
		public string RegKeyName;
		public string Arguments;
	}

	/// <summary>
	/// What a pause item tells the user while playback waits.
	/// </summary>
	[Serializable]
	public class PauseItemData
	{
		public string Message;
	}
}
