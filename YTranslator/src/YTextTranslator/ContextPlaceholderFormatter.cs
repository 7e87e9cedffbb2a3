namespace YTranslator.YTextTranslator {
	using YGlobalDefinitions;
	using System;
	using System.Collections;
	using System.Text.RegularExpressions;

	/// <summary>
	/// replaces %text, %pre and %post in a phrase by the texts of a control.
	/// </summary>
	public class ContextPlaceholderFormatter {
		/// the ArrayList passed as arguments to the Replace's MatchEvaluator delegate.
		private ArrayList ArgumentList;
		private string ControlText;
		private string BeforeText;
		private string AfterText;

		public StringData Format(string MyText, string ControlText, string BeforeText, string AfterText) {
			this.ControlText = ControlText; this.BeforeText = BeforeText; this.AfterText = AfterText;
			this.ArgumentList = new ArrayList();
			RegexOptions ro = RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace;
			// With IgnorePatternWhitespace the tab, the trailing space and the (?#...) note are
			// ignored, so the pattern is '%' optionally followed by text, pre or post.
			string pattern = "\\%(?:text|pre|post)?\t(?# '%' followed by 1 of the args or none..) ";
			string MyResultText = Regex.Replace(MyText, pattern, new MatchEvaluator(this.ReplacePlaceholder), ro);
			// The list holds one entry for each named placeholder, in the order they appear in the
			// phrase.
			string[] convertArray = (string[]) this.ArgumentList.ToArray(typeof(string));
			StringData ret = new StringData(MyResultText, convertArray);
			Utilities.TruncateLongStrings(ret);
			return ret;
		}
		private string ReplacePlaceholder(Match match) {
			// A bare '%' with no name collapses to an empty string and adds nothing to the list,
			// which keeps the list in step with the remaining markers.
			if (match.Value.Length <= 1) return String.Empty;
			switch (match.Value.Substring(1)) {
				case "text": this.ArgumentList.Add(this.ControlText); break;
				case "pre": this.ArgumentList.Add(this.BeforeText); break;
				case "post": this.ArgumentList.Add(this.AfterText); break;
			}
			// Each named placeholder becomes a single '%' marker; for example "In the %pre field
			// (followed by %post)" becomes "In the % field (followed by %)" with the list
			// [BeforeText, AfterText].
			return StringData.EscapeChar.ToString();
		}
	}
}
