/*
 * Replaces each %N marker in a phrase with StringData's escape character, collects the Nth
 * argument into a list in marker order, and builds the result from both. A bare % is dropped.
 * Format sets the fields that ReplacePlaceholder reads, so it has to run first.
 */
namespace YTranslator.YTextTranslator {
	using YGlobalDefinitions;
	using System;
	using System.Collections;
	using System.Text.RegularExpressions;

	/// <summary>
	/// replaces %1, %2, ... in a phrase by the matching arguments.
	/// </summary>
	public class IndexedPlaceholderFormatter {
		/// the ArrayList passed as arguments to the Replace's MatchEvaluator delegate.
		private ArrayList ArgumentList;
		private object[] arguments;

		public StringData Format(string MyText, object[] argumentObjects) {
			this.arguments = argumentObjects;
			this.ArgumentList = new ArrayList();
			RegexOptions ro = RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace;
			string pattern = "\\%\\d*\t\t\t\t(?# '%' followed by 0 or more digits) ";
			string MyResultText = Regex.Replace(MyText, pattern, new MatchEvaluator(this.ReplacePlaceholder), ro);
			object[] convertArray = (object[]) this.ArgumentList.ToArray(typeof (object));
			StringData ret = new StringData(MyResultText, convertArray);
			Utilities.TruncateLongStrings(ret);
			return ret;
		}
		private string ReplacePlaceholder(Match match) {
			if (match.Value.Length <= 1) return String.Empty;
			// Markers count from one, so %2 yields index 1.
			int argNumber = Convert.ToInt32(match.Value.Substring(1)) - 1;
			// A null argument is stored as an empty string, so the list keeps one entry per escape
			// character.
			if (this.arguments[argNumber] == null) { this.ArgumentList.Add(""); } else this.ArgumentList.Add(this.arguments[argNumber]);
			return StringData.EscapeChar.ToString();
		}
	}
}
