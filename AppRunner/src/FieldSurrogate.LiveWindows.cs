using YSurgery;
using YSurgery.YWindows;

namespace AppRunner
{
	internal partial class FieldSurrogate
	{
		/// <summary>
		/// A live window wrapper stands for a window of this session and is never saved; the
		/// preserved copies that operations keep are.
		/// </summary>
		private bool IsDontSerializeMeObject(object obj)
		{
			return obj is YWinBase && !(obj is YWinPreserved);
		}
	}
}
