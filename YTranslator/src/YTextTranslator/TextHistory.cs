using YGlobalDefinitions;
using System;
using System.Collections;
using YSurgery;

namespace YTranslator.YTextTranslator {
	/// <summary>
	/// Keeps one paragraph per operation level; the list index is the queue level, which can differ
	/// from the formatted display level.
	/// </summary>
	public class TextHistory {
		/// <summary>
		/// the operation whose text was handled last.
		/// </summary>
		public YOperation CurrentOperation;

		/// <summary>
		/// A list holding all the sentences constructed. Each sentence is a TextEntry of the following:
		/// [Text]		Holds the constructed text returned by the Translator
		/// [Level]		The formatted level of the text (formatted means the level the text will be displayed in, not necessarily the level it is in the queue.)
		/// [LevelCount] The number of times this level was found in the queue. (1 = this is the first of its level.)
		/// </summary>
		private ArrayList Paragraphs;

		/// <summary>
		/// true as long as only the placeholder paragraph is in the list.
		/// </summary>
		private bool PrePhase;

		/// <summary>
		/// Constructor. makes sure we have the ParagraphList.
		/// </summary>
		public TextHistory() {
			this.Paragraphs = new ArrayList();
			// The list always starts with one empty placeholder entry so that lookups at index 0
			// work before anything real is pushed.
			this.ClearParagraphs();
		}

		/// <summary>
		/// gets the ParagraphlList's Count-1 (the index of the last element..)
		/// </summary>
		public int LastIndex {get {return this.Paragraphs.Count - 1;}}

		/// <summary>
		/// add a new paragraph to the Paragraph List.
		/// </summary>
		/// <param name="p">a Paragraph with the correct Text, Level and LevelCount already set</param>
		public void Push(TextEntry p) {
			// The first real push removes the placeholder first, so the placeholder never sits
			// next to real entries.
			if (this.PrePhase) this.AcceptParagraph();
			this.Paragraphs.Add(p);
		}

		/// <summary>
		/// initializes the ParagraphList, add's a Paragraph.
		/// </summary>
		private void ClearParagraphs() {
			this.PrePhase = true; // it just makes sense: if there are no elements, we haven't even finished the Pre phase!
			// The placeholder has formatted level 0 and level count 0.
			this.Paragraphs.Add(new TextEntry(new StringData("", null), 0, 0));
		}

		/// <summary>
		/// leaves the [PRE] phase by removing the placeholder paragraph.
		/// </summary>
		private void AcceptParagraph() {
			this.PrePhase = false;
			this.Paragraphs.RemoveAt(0);
		}

		/// <summary>
		/// gets a text from the Paragraph List
		/// </summary>
		/// <param name="Index"></param>
		/// <returns></returns>
		public StringData GetText(int Index) {return this.GetEntry(Index).Text;}

		/// <summary>
		/// gets the formatted level from the Paragraph List
		/// </summary>
		/// <param name="Index"></param>
		/// <returns></returns>
		public int GetFormattedLevel(int Index) {return this.GetEntry(Index).FormattedLevel;}

		/// <summary>
		/// gets the number of times the level passed as argument was seen so far.
		/// </summary>
		/// <param name="Index">the level to check.</param>
		/// <returns></returns>
		public int GetLevelCount(int Index) {return !(this.PrePhase) ? this.GetEntry(Index).LevelCount : 0;} // this way we'll always know that "PRE" phase operations hold no level count information.

		/// <summary>
		/// gets the TextEntry of a paragraph by its index in the ParagraphList
		/// </summary>
		/// <param name="index">the index of the wanted paragraph.</param>
		/// <returns></returns>
		public TextEntry GetEntry(int index) {
			// An index past the end returns a fresh entry with level count 1; changes made to it
			// are not stored anywhere.
			if (index > this.LastIndex) return new TextEntry(new StringData("", null), 0, 1); // don't return null. it's a waste.
			return (TextEntry) this.Paragraphs[index];
		}

		/// <summary>
		/// Removes from the *Paragraphs* StringList all the paragraphs from the index passed as a parameter, to the end of the paragraphs.
		/// </summary>
		/// <param name="Index"></param>
		public void RemoveFrom(int Index) {
			if (Index > this.LastIndex) return;
			// Removes Index through the end; for example with 5 entries, RemoveFrom(2) leaves
			// entries 0 and 1.
			this.Paragraphs.RemoveRange(Index, this.Paragraphs.Count - Index);
			// if no paragraph is left, start over with the placeholder paragraph:
			if (this.Paragraphs.Count == 0) this.ClearParagraphs();
		}

		/// <summary>
		/// scans through the entire Paragraph List and gives every paragraph of the given formatted level
		/// whose LevelCount is 1 a LevelCount of 0.
		/// </summary>
		/// <param name="Level">the formatted level to look for.</param>
		public void ClearSingleLevels(int Level) {
			for (int i = 0; i <= this.LastIndex; i++) {
				TextEntry p = this.GetEntry(i);
				// Only entries whose count is exactly 1 are reset; entries counted more than once
				// keep their count.
				if (p.FormattedLevel == Level && p.LevelCount == 1) p.LevelCount = 0;
			}
		}
	}

	/// <summary>
	/// A simple class that stores 3 things: the text, the level this text will be formatted at, and the count of times this level was found so far. that's about it.
	/// </summary>
	public class TextEntry {
		public StringData Text;
		public int FormattedLevel;
		public int LevelCount;

		public TextEntry(StringData MyText, int MyFormattedLevel, int MyLevelCount) {
			this.Text		= MyText;
			this.FormattedLevel		= MyFormattedLevel;
			this.LevelCount	= MyLevelCount;
		}
	}
}
