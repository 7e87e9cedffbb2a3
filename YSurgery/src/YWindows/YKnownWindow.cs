using System.Windows.Forms;
using YGlobalDefinitions;

namespace YSurgery.YWindows
{
	/// <summary>
	/// Base class for windows identified by their role rather than by their class name; subtypes
	/// only supply a type name.
	/// </summary>
	public abstract class YKnownWindow : YWindow
	{
		#region Constructors
		public YKnownWindow(WindowID ID, YWinBase parent) : base(ID, parent, "KnownWindow")
		{}
		#endregion
		#region Self Properties
		public abstract override string TypeName{get;}
		#endregion
	}

}
