/*
 * Data carried by the events a YOperationCollection raises: an added or replacing operation with
 * its arguments, a new nested collection with its depth and display texts, a removal at a given
 * depth, and a notice before an operation is recorded.
 */
using System;
using YGlobalDefinitions;

namespace YSurgery
{
	public class OperationEventArgs : EventArgs
	{
		public YOperation Operation;

		/// <summary>
		/// True when the operation overwrote the collection's last entry instead of being appended
		/// after it.
		/// </summary>
		public bool ReplaceLastOperation;

		public object[] Args;

		public OperationEventArgs(YOperation Op, bool MyReplaceLastOperation, object[] args)
		{
			Operation = Op;
			ReplaceLastOperation = MyReplaceLastOperation;
			Args = args;
		}
	}

	public class CollectionAddEventArgs : EventArgs
	{
		public int Level;

		public string DestType;

		public string Text;

		public string PreText;

		public string PostText;

		public CollectionAddEventArgs(int MyLevel, string MyText, string MyDestType, string MyPreText, string MyPostText)
		{
			Level = MyLevel;
			Text = MyText;
			DestType = MyDestType;
			PreText = MyPreText;
			PostText = MyPostText;
		}
	}

	public class RemoveEventArgs : EventArgs
	{
		public int Level;

		public RemoveEventArgs(int MyLevel)
		{
			Level = MyLevel;
		}
	}

	public class BeforeOpAddEventArgs : EventArgs
	{
		public YWinBase Win;

		public YOpType OpType;

		public BeforeOpAddEventArgs(YWinBase MyWin, YOpType MyOpType)
		{
			OpType = MyOpType;
			Win = MyWin;
		}
	}
}
