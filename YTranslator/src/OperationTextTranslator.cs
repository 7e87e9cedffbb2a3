namespace YTranslator {
	using YGlobalDefinitions;
	using YGlobalDefinitions.YOpTypes;
	using YTranslator.YTextTranslator;
	using YSurgery;
	using System;
	using System.Collections;

	/// <summary>
	/// turns the operations reported by YOperationCollection into texts and sends them off through events.
	/// </summary>
	public class OperationTextTranslator {
		/// <summary>
		/// when a text is added, updated, moved to a deeper level or removed.
		/// </summary>
		public event TextAddEventHandler TextAdded, TextUpdated, TextMovedUp, TextRemoved;

		public TextHistory History;

		public void Initialize() {
			YOperationCollection.OperationAdded			+= new YOperationAddEventHandler(this.OnOperationAdded);
			YOperationCollection.CollectionAdded	+= new YOperationColAddEventHandler(this.OnOperationCollectionAdded);
			YOperationCollection.OperationRemoved		+= new YOperationRemoveEventHandler(this.OnOperationRemoved);
        
			this.History = new TextHistory();
		}

		/// <summary>
		/// handles a NewOperation event from YOperationCollection
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="oper"></param>
		public void OnOperationAdded(object sender, OperationEventArgs oper) {
			// The operation level doubles as the index into the history list.
			int OpLevel = oper.Operation.Depth;
			StringData OpText = this.GetText(oper.Operation, oper.Args);

			TextAddEventHandler eventvar;
			// A pre operation replaces the current text with TextUpdated; any other operation may
			// first push existing levels deeper and then reports TextAdded.
			if (!oper.ReplaceLastOperation) {this.FixParentLevels(OpLevel); eventvar = this.TextAdded;} else {
				eventvar = this.TextUpdated;
			}
			// we add it to the queue,
			this.AddTextToQueue(OpLevel, OpText, (oper.ReplaceLastOperation == false));
			// remember the operation being handled
			this.History.CurrentOperation = oper.Operation;
			// stick it in the sentence and send it off
			eventvar(this, new TextAddedEventArgs(this.History.GetFormattedLevel(OpLevel), OpText, this.History.CurrentOperation));
			// the first of its level: send the text of its level again
			if (this.History.GetLevelCount(OpLevel) == 1) this.FormatLevelsBelowAndEditNow(OpLevel, false);
		}

		/// <summary>
		/// handles a NewOperationCollection event from YOperationCollection
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="oper"></param>
		public void OnOperationCollectionAdded(object sender, CollectionAddEventArgs oper) {
			FixParentLevels(oper.Level);
			this.AddTextToQueue(oper.Level, this.getOperationCollectionText(oper.Text, oper.Level, oper.DestType, oper.PreText, oper.PostText), false);
		}

		public void OnOperationRemoved(object sender, RemoveEventArgs oper) {
			// The last entry is the one removed; its formatted level is read before removal
			// because the entry is gone afterwards.
			int Level = this.History.LastIndex;
			// Store the level of the deleted operation in a variable.
			int DeletedLevel = this.History.GetFormattedLevel(Level);

			// add the deleted text
			this.TextRemoved(this, new TextAddedEventArgs(this.History.GetFormattedLevel(Level), new YGlobalDefinitions.StringData(null, null), null));
			this.History.RemoveFrom(Level);
			// fix level counts
			this.History.ClearSingleLevels(DeletedLevel);
		}

		#region Main logic functions
		private void FixParentLevels(int Level) {
			// This only applies to a level that already has an entry, that is counted exactly once
			// and has a parent.
			if (Level > this.History.LastIndex) return;
			if (this.History.GetLevelCount(Level) != 1) return;
			if (Level == 0) return;
			// if the parent level had text to send, move the texts from this level on one level deeper
			if (this.FormatLevelsBelowAndEditNow(Level - 1, false)) this.FixLevelsForTextInsert(Level);
		}
		/// <summary>
		/// collects the texts of all the neighbouring paragraphs that share the formatted level of the given one (going backwards or forwards),
		/// joins them into one text and sends it: going backwards with the TextUpdated event, going forwards with the TextMovedUp event.
		/// </summary>
		/// <param name="Level">the index of the paragraph to start from.</param>
		/// <param name="forward">true to go forwards, false to go backwards.</param>
		/// <returns>true if there was a text to send.</returns>
		private bool FormatLevelsBelowAndEditNow(int Level, bool forward) {
			ArrayList ForwardList = null;
			Stack BackwardStack = null;
			ICollection DestStack;
			StringData MyText;
			// Groups the contiguous entries that share the formatted level of the start entry.
			int TopLevel = this.History.GetFormattedLevel(Level);
			int i = Level;
			// both go until we leave the list or until we reach a different level
			if (forward) {
				ForwardList = new ArrayList(); DestStack = ForwardList;
			} else {
				BackwardStack = new Stack(); DestStack = BackwardStack;
			}
			// Going backwards pushes onto a stack, so copying it out restores the original
			// top-to-bottom order.
			while (i >= 0 && i <= this.History.LastIndex && this.History.GetFormattedLevel(i) == TopLevel) {
				StringData text = this.History.GetText(i);
				if (forward) {
					ForwardList.Add(text);
					i++;
				} else {BackwardStack.Push(text); i--;}
			}

			// copy the collected texts into an array that can be joined.
			StringData[] CollectedTexts = new StringData[DestStack.Count];
			DestStack.CopyTo(CollectedTexts, 0);
			MyText = this.GetSpaceCheckedText(CollectedTexts); // combineAndPurgeSpaces: (strings) => completestring
			// Nothing is sent when all the collected texts are blank.
			if (MyText.Text != "") {
				if (!forward) {
					this.TextUpdated(this, new TextAddedEventArgs(TopLevel, MyText, this.History.CurrentOperation));
				} else {
					this.TextMovedUp(this, new TextAddedEventArgs(TopLevel, MyText, null));
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// moves all the paragraphs from the given index to the end of the list one formatted level deeper,
		/// and sends their joined text again.
		/// </summary>
		/// <param name="StartLevel">the level we continue adding from</param>
		private void FixLevelsForTextInsert(int StartLevel) {
			// Every entry from StartLevel to the end moves one formatted level deeper, so the
			// nesting below stays consistent.
			for (int Level = StartLevel; this.History.LastIndex >= Level; Level++) {
				TextEntry Paragraph = this.History.GetEntry(Level);
				Paragraph.FormattedLevel++;
			}
			this.FormatLevelsBelowAndEditNow(StartLevel, true);
		}

		private StringData GetSpaceCheckedText(StringData[] SentenceData) {
			StringData ret = default(StringData), MyStringData;
			bool foundString=false;
			for (int i = 0; i < SentenceData.Length; i++) {
				MyStringData = SentenceData[i];
				string MyString = MyStringData.Text;
				// Blank texts are skipped, and the non-blank ones are joined with ", ", for
				// example "In the Name field" and "type %" become "In the Name field, type %".
				if (Utilities.TrimOrEmpty(MyString) != "") {
					if (foundString) {
						ret.Merge(MyStringData, ", ");
					} else {
						ret = MyStringData; foundString = true;
					}
				}
			}
			Utilities.NormalizeCase(ref ret);
			return ret;
		}

		private void AddTextToQueue(int Level, StringData ParagraphText, bool FirstOperation) {
			if (FirstOperation) {
				// start a descending loop at the level -1
				for (int MyLevel = Level - 1; MyLevel >= 0; MyLevel--) {
					// increase the level count of all the parents by 1. 
					this.History.GetEntry(MyLevel).LevelCount++;
					if (this.History.GetEntry(MyLevel).LevelCount > 1) break; // but if we find a parent that was already counted, stop here!
				}
			}
			// if we haven't sent any sentences at all yet this is the first sentences and we go here. we also go here if the new text we are sending has a level HIGHER than the highest level so far.
			int MyLevelCount;
			if (this.History.LastIndex < Level) {
				MyLevelCount = (FirstOperation) ? 1 : 0;
				// A new deepest entry takes the formatted level of the current last entry rather
				// than its own queue level.
				Level = this.History.GetFormattedLevel(this.History.LastIndex);
				this.History.Push(new TextEntry(ParagraphText, Level, MyLevelCount));
			} else {
				int FormattedLevel = this.History.GetFormattedLevel(Level);
				MyLevelCount = this.History.GetLevelCount(Level);
				// A new text at an existing level replaces that level and drops every deeper
				// level, keeping its formatted level and count.
				this.History.RemoveFrom(Level); // remove' all Paragraphs from Level to end
				if (FirstOperation) MyLevelCount++;
				this.History.Push(new TextEntry(ParagraphText, FormattedLevel, MyLevelCount));
			}
		}

		private StringData GetText(YOperation Op, object[] Args) {
			StringData ret;
			// Uses the runtime type of OpType, so phrases are found through its class and that
			// class's base types.
			string text = PhraseCatalog.GetOperationPhrase(Op.OpType.GetType()); // use the type to determine the text to use.
			IndexedPlaceholderFormatter formatter = new IndexedPlaceholderFormatter();
			ret = formatter.Format(text, Args);
			Utilities.NormalizeCase(ref ret);
			return ret;
		}

		private StringData getOperationCollectionText(string MyText, int OpLevel, string OpType, string BeforeText, string AfterText) {
			MyText = Utilities.TrimOrEmpty(MyText);
			BeforeText = Utilities.TrimOrEmpty(BeforeText);
			AfterText = Utilities.TrimOrEmpty(AfterText);
			string text = PhraseCatalog.GetLocationPhrase(OpLevel, OpType, MyText, BeforeText, AfterText); // use the type to determine the text to use.
			StringData ret;
			// If the phrase needs a text that is empty after trimming, the whole location phrase
			// is dropped.
			if (text.IndexOf(StringData.EscapeChar + "text") != -1 && MyText == "" ||
				(text.IndexOf(StringData.EscapeChar + "pre") != -1 && BeforeText == "" ||
				(text.IndexOf(StringData.EscapeChar + "post") != -1 && AfterText == ""))) {
				ret = default(StringData);
			} else {
				ContextPlaceholderFormatter formatter = new ContextPlaceholderFormatter();
				ret = formatter.Format(text, MyText, BeforeText, AfterText);
			}
			Utilities.NormalizeCase(ref ret);
			return ret;
		}

		/// <summary>
		/// returns the text describing the run of a program.
		/// </summary>
		/// <param name="ProgramName"></param>
		/// <returns></returns>
		public StringData BuildRunText(string ProgramName) {
			IndexedPlaceholderFormatter formatter = new IndexedPlaceholderFormatter(); return formatter.Format(PhraseCatalog.GetRunPhrase(), new object[] {ProgramName});
		}
		#endregion
	}
	#region Event Handler classes
	/// <summary>
	/// we will send the text, the level, and the operation of each sentence.
	/// </summary>
	public class TextAddedEventArgs:EventArgs {
		public int Level;
		public YGlobalDefinitions.StringData Text;
		public YOperation Operation;
		public TextAddedEventArgs(int MyLevel, YGlobalDefinitions.StringData MyText, YOperation Op) {
			this.Level     = MyLevel;
			this.Text		= MyText;
			this.Operation			 = Op;
		}
	}
	/// <summary>
	/// a delegate for all the "Text Added!" events (four of them)
	/// </summary>
	public delegate void TextAddEventHandler(object sender, TextAddedEventArgs e);
	#endregion
}
