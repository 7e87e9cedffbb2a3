/*
 * Holds data for one top window, and its proximity finder is excluded from serialization.
 */
using System;
using YSurgery;

namespace YSurgery
{
	[Serializable]
	public class TopWinData
	{		
		public YGlobalDefinitions.ProcessData ProcessInfo;	
		[NonSerialized]
        public YSurgery.ProximityFinder TextAssociations;
		public bool DisableFollowingInput = false;
	}
}
