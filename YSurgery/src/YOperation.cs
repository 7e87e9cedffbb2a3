/*
 * Records user actions as a tree of YOperationCollection nodes, one per container window, with
 * YOperation leaves, and each node holds a preserved clone of its window. AddOperation on the root
 * drops actions that are suppressed, paused or rejected by the guard. Otherwise it finds the
 * deepest matching collection on the newest branch, adds any missing nested collections and
 * appends the action, or overwrites a replaceable last one. Static events report each new
 * collection, each added or replaced operation and each qualifying removal.
 */
using System;
using YGlobalDefinitions;
using YSurgery.YWindows;

namespace YSurgery
{
	[Serializable]
	public class YOperationBase
	{
		public readonly YOperationCollection Parent;

		public YOperationBase(YOperationCollection MyParent)
		{
			Parent = MyParent;
		}

		/// <summary>
		/// Counts parent links: the root gives -1, its direct children 0, and a collection two
		/// levels below the root 1.
		/// </summary>
		public int Depth
		{
			get
			{
				if (Parent == null)
				{
					return -1;
				}
				return 1 + Parent.Depth;
			}
		}

		public YOperationCollection Root
		{
			get
			{
				YOperationBase yOperationBase = this;
				while (yOperationBase.Parent != null)
				{
					yOperationBase = yOperationBase.Parent;
				}
				return (YOperationCollection)yOperationBase;
			}
		}
	}

	[Serializable]
	public class YOperation : YOperationBase, IDisposable
	{
		public YOpType OpType;

		public bool IsSimulated;

		public readonly long CreateTickTime;

		public YWinPreserved WinClone;

		public YPlay EventData;

		/// <summary>
		/// Created only for real operations and null on a simulated one, so AddSimulatedAction and
		/// SimulatedActionCount need a real operation.
		/// </summary>
		private System.Collections.ArrayList m_SimulatedActions;

		/// <summary>
		/// SetSimulated runs first because only a real operation gets a window clone, which the
		/// parent collection builds so it can link to enclosing clones.
		/// </summary>
		public YOperation(YOperationCollection MyParent, YOpType Op, YPlay MyEventData, YWinBase Win)
			: base(MyParent)
		{
			OpType = Op;
			EventData = MyEventData;
			CreateTickTime = Utilities.CurrentTimeMillis();
			SetSimulated(Win);
			if (!IsSimulated)
			{
				WinClone = Parent.PreserveWindowClone(Win);
				m_SimulatedActions = new System.Collections.ArrayList(5);
			}
		}

		public static bool AreSameOperation(YOperation first, YOperation second)
		{
			if (first.OpType == second.OpType && first.WinClone.ID == second.WinClone.ID)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Follows the same rule as AppendOperation: if the newest stored action is on the same
		/// window and the new type can replace its type, the new action overwrites it and true is
		/// returned; otherwise it is appended and false is returned.
		/// </summary>
		public bool AddSimulatedAction(YOperation operation)
		{
			bool result = false;
			if (m_SimulatedActions.Count > 0)
			{
				YOperation yOperation = (YOperation)m_SimulatedActions[m_SimulatedActions.Count - 1];
				if (operation.OpType.CanReplaceOp(yOperation.OpType) && yOperation.WinClone.ID == operation.WinClone.ID)
				{
					m_SimulatedActions[m_SimulatedActions.Count - 1] = operation;
					result = true;
				}
			}
			if (!result)
			{
				m_SimulatedActions.Add(operation);
			}
			return result;
		}

		public int SimulatedActionCount => m_SimulatedActions.Count;

		private void SetSimulated(YWinBase win)
		{
			// An operation counts as real only when the repeat-click check accepts the window;
			// that also sets the lock on Guard.
			if (YWinBase.Guard.IsRepeatClick(win))
			{
				IsSimulated = false;
				YWinBase.Guard.IsLocked = true;
			}
			else
			{
				IsSimulated = true;
			}
		}

		public void RemoveFromParent()
		{
			Parent.RemoveItem(this);
		}

		public void Dispose()
		{
			if (EventData != null)
			{
				EventData.Dispose();
			}
			if (WinClone != null)
			{
				WinClone.Dispose();
			}
		}
	}

	[Serializable]
	public class YOperationCollection : YOperationBase
	{

		private System.Collections.ArrayList m_ArrayList;

		public YWinPreserved WinClone;

		public static event YOperationAddEventHandler OperationAdded;

		public static event YOperationColAddEventHandler CollectionAdded;

		public static event YOperationRemoveEventHandler OperationRemoved;

		internal static event YBeforeOpAddEventHandler BeforeOperationAdd;

		/// <summary>
		/// The root is built with a null window, so it has no clone and raises no CollectionAdded
		/// event; for other windows the clone is made first because the event reads its type name
		/// and texts.
		/// </summary>
		public YOperationCollection(YWinBase win, YOperationCollection MyParent)
			: base(MyParent)
		{
			if (win != null)
			{
				WinClone = PreserveWindowClone(win);
			}
			m_ArrayList = new System.Collections.ArrayList(4);
			if (win != null && CollectionAdded != null)
			{
                string text = "";
                // Text is sent only for windows that show it, and a YSpecializedWindow reports its
                // selection text instead of its Text.
                if (win.IsTextShown)
                {
                    if(win is YSpecializedWindow win_spec)
                    {
                        text = win_spec.SelectionText;
                    }
                    else
                    {
                        text = win.Text;
                    }
                }
				CollectionAdded(this, new CollectionAddEventArgs(Depth, text, WinClone.TypeName, WinClone.PreText, WinClone.PostText));
			}
		}

		public int Count => m_ArrayList.Count;

		public YOperationCollection TopCollection
		{
			get
			{
				YOperationCollection yOperationCollection = this;
				while (yOperationCollection.Parent != null)
				{
					yOperationCollection = yOperationCollection.Parent;
				}
				return yOperationCollection;
			}
		}

		public int Capacity => m_ArrayList.Capacity;

		public YOperationBase LastItem
		{
			get
			{
				if (m_ArrayList.Count > 0)
				{
					return (YOperationBase)m_ArrayList[m_ArrayList.Count - 1];
				}
				return null;
			}
			set
			{
				if (m_ArrayList.Count > 0)
				{
					m_ArrayList[m_ArrayList.Count - 1] = value;
					return;
				}
				new DebugAssert();
			}
		}

		/// <summary>
		/// Follows the last item downward while it is a collection and stops at an empty collection
		/// or one ending in an operation; for a root holding [A, B[C, D[op]]] this gives D.
		/// </summary>
		public YOperationCollection LastContainer
		{
			get
			{
				YOperationCollection yOperationCollection = this;
				while ((yOperationCollection.Count != 0) && (!(yOperationCollection.LastItem is YOperation)))
				{
					yOperationCollection = (YOperationCollection)yOperationCollection.LastItem;
				}
				return yOperationCollection;
			}
		}

		/// <summary>
		/// Returns the operation that ends the newest branch, or null when that branch ends in an
		/// empty collection.
		/// </summary>
		public YOperation LastOperation
		{
			get
			{
				YOperationCollection yOperationCollection = LastContainer;
				if (yOperationCollection == null)
				{
					return null;
				}
				if (yOperationCollection.Count != 0)
				{
					return (YOperation)yOperationCollection.LastItem;
				}
				return null;
			}
		}

		/// <summary>
		/// Runs on the collection that will hold the new node. Above depth 0 the container clone is
		/// Parent's clone, and the walk climbs from Parent to the collection cloned from win's
		/// parent window, whose clone becomes the parent clone; at depth 0 or -1 both clones stay
		/// null.
		/// </summary>
		public YWinPreserved PreserveWindowClone(YWinBase win)
		{
			YWinPreserved parentClone = null;
			YWinPreserved containerClone = null;
			if (Depth > 0)
			{
				YOperationCollection yOperationCollection = Parent;
				containerClone = yOperationCollection.WinClone;
				YWinBase parent = win.Parent;
				if (parent != null)
				{
					while (yOperationCollection.WinClone.ID != parent.ID)
					{
						yOperationCollection = yOperationCollection.Parent;
						// Reaching the root (depth -1) or running past it without a match is
						// reported as a failure, and the clone then gets no parent clone.
						bool isValid = yOperationCollection != null && yOperationCollection.Depth >= 0;
                        Utilities.AssertCondition(isValid, "Preserve win - " + win.ID.Handle + "\n typename - " + win.TypeName + ", FAILED!");
						if (!isValid) return win.TransformSelf(null, containerClone);
						
					}
					if (yOperationCollection.WinClone.ID == parent.ID)
					{
						parentClone = yOperationCollection.WinClone;
					}
				}
			}
			return win.TransformSelf(parentClone, containerClone);
		}

		/// <summary>
		/// Scans direct child collections newest first and matches the owner process by reference,
		/// so a different ProcessData with the same ProcessID does not match; returns null when
		/// nothing matches.
		/// </summary>
		public YOperationCollection FindByProcess(ProcessData process)
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				YOperationBase yOperationBase = (YOperationBase)m_ArrayList[i];
				if (yOperationBase is YOperationCollection yOperationCollection)
				{
					if (ReferenceEquals(process, yOperationCollection.WinClone.OwnerProcess))
					{
						return yOperationCollection;
					}
					if (yOperationCollection.WinClone.OwnerProcess.ProcessID == process.ProcessID)
					{
						new DebugAssert();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Must be called on the root. A dropped action still owns its event data and disposable
		/// arguments, so they are disposed here.
		/// </summary>
		public void AddOperation(YWinBase win, YOpType opType, YPlay eventData, object[] args)
		{
			if (Depth != -1)
			{
				new DebugAssert();
			}
			if (Globals.isSuppressed || Globals.IsPaused || !YWinBase.Guard.IsRepeatClick(win))
			{
				if (eventData != null)
				{
					eventData.Dispose();
				}
				if (args != null)
				{
					for (int i = 0; i < args.Length; i++)
					{
						object arg = args[i];
						if (arg != null && arg is IDisposable disposable)
						{
							disposable.Dispose();
						}
					}
				}
			}
			else
			{
				YWinBase.WasOperationRecorded = true;
				if (BeforeOperationAdd != null)
				{
					BeforeOperationAdd(this, new BeforeOpAddEventArgs(win, opType));
				}
				// Null when the root's last item is not a collection or no level of the newest
				// branch matches the window's chain; the action is then appended starting from the
				// root.
				YOperationCollection yOperationCollection = FindContainerCollection(win);
				if (yOperationCollection == null)
				{
					AppendOperation(this, win, opType, eventData, args);
				}
				else
				{
					AppendOperation(yOperationCollection, win, opType, eventData, args);
				}
			}
		}

		/// <summary>
		/// Pushes win and each UIContainer above it until the chain ends or meets target's clone,
		/// then pops outermost first and nests one new collection per window. For window W in
		/// container C in top window T, appended at the root, collections T, C and W are created
		/// and the operation goes into W's collection.
		/// </summary>
		private void AppendOperation(YOperationCollection target, YWinBase win, YOpType opType, YPlay eventData, object[] args)
		{
			YWinBase yWinBase = null;
			int containerCount = 0;
			System.Collections.Stack stack = new System.Collections.Stack();
			yWinBase = win;
			while (yWinBase != null && target.WinClone != yWinBase)
			{
				stack.Push(yWinBase);
				yWinBase = yWinBase.UIContainer;
				containerCount++;
			}
			for (int i = 0; i < containerCount; i++)
			{
				yWinBase = (YWinBase)stack.Pop();
				target.m_ArrayList.Add(new YOperationCollection(yWinBase, target));
				target = (YOperationCollection)target.LastItem;
			}
			bool replaced = false;
			YOperation yOperation = new YOperation(target, opType, eventData, win);
			YOperationBase lastItem = target.LastItem;
			// A repeat action on the same window with a compatible op type overwrites the last
			// entry, so listeners get ReplaceLastOperation=true and can replace rather than add.
			if (lastItem != null && lastItem is YOperation operation && operation.WinClone.ID == yOperation.WinClone.ID && yOperation.OpType.CanReplaceOp(operation.OpType))
			{
				target.LastItem = yOperation;
				replaced = true;
			}
			if (!replaced)
			{
				target.m_ArrayList.Add(yOperation);
			}
			if (OperationAdded != null)
			{
				OperationAdded(this, new OperationEventArgs(yOperation, replaced, args));
			}
		}

		/// <summary>
		/// Lines up win's container chain, outermost first, with the root's newest branch level by
		/// level and keeps the deepest level whose clone ID matches. For chain T, C, W against the
		/// branch [T], [C], [X], T and C match but W does not, so C's collection is returned. The
		/// step cap stops a container chain that loops back on itself.
		/// </summary>
		private YOperationCollection FindContainerCollection(YWinBase win)
		{
			YOperationCollection yOperationCollection;
			YOperationCollection result = null;
			System.Collections.Stack stack = new System.Collections.Stack();
			if (Root.LastItem is YOperationCollection lastCollection)
			{
				yOperationCollection = lastCollection;
			}
			else
			{
				return null;
			}
			YWinBase yWinBase = win;
			int steps = 0;
			while (yWinBase != null)
			{
				if (steps > 100000)
				{
					Utilities.AssertCondition(false, "UI Containers loop - stuck!");
					return null;
				}
				steps++;
				stack.Push(yWinBase);
				yWinBase = yWinBase.UIContainer;
			}
			while (stack.Count > 0 && yOperationCollection != null)
			{
				yWinBase = (YWinBase)stack.Pop();
				if (yOperationCollection.Depth >= 0 && yWinBase.ID == yOperationCollection.WinClone.ID)
				{
					result = yOperationCollection;
				}
				if (yOperationCollection != null && yOperationCollection.LastItem is YOperationCollection nextCollection)
				{
					yOperationCollection = nextCollection;
				}
				else
				{
					yOperationCollection = null;
				}
			}
			return result;
		}

		/// <summary>
		/// Does nothing unless Globals.CanRecord is set; item must be a child here, because IndexOf
		/// gives -1 otherwise and RemoveAt then throws.
		/// </summary>
		public void RemoveItem(YOperationBase item)
		{
			if (Globals.CanRecord)
			{
				// The removal event is raised only when the last operation is removed, its type
				// allows replacement and someone listens.
				bool isLastOperation = item == Globals.Operations.LastOperation;
				int index = m_ArrayList.IndexOf(item);
				m_ArrayList.RemoveAt(index);
				if (isLastOperation && !((YOperation)item).OpType.PreventOpReplace && OperationRemoved != null)
				{
					OperationRemoved(this, new RemoveEventArgs(item.Depth));
				}
			}
		}
	}
}
