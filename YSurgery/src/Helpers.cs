using System.Text.RegularExpressions;
using System.Windows.Forms;
using YGlobalDefinitions;
using YGlobalDefinitions.YResources;

namespace YSurgery
{
    /// <summary>The cursors drawn on recorded screenshots.</summary>
    public abstract class CurSet1
    {
        public static readonly Cursor Error = AppResources.ArrowCursor;
    }

    /// <summary>Character class tests on recorded texts.</summary>
    public abstract class YRegEx
    {
        public enum CClass { Letter }

        private static readonly string[] Patterns = { @"\p{L}" };

        public static bool HasAnyCharOfClass(string text, CClass charClass)
        {
            return text != null && Regex.IsMatch(text, Patterns[(int)charClass]);
        }
    }

    /// <summary>Reports, on creation, a path that was never tried.</summary>
    public class NotTestedCodeException : YGenericException
    {
        public NotTestedCodeException() : base("This code path has not been tested") { }
    }

    /// <summary>Reports, on creation, a live-window member called on a preserved window.</summary>
    public class YWinPreservedMemberHasntBeenRestoredSuccessfullyException : YGenericException
    {
        public YWinPreservedMemberHasntBeenRestoredSuccessfullyException()
            : base("A preserved window cannot act as a live window") { }
    }
}
