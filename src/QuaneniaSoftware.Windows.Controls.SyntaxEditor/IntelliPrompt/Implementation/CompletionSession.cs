using System;
using System.Collections.Generic;
using System.Windows.Input;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {

	/// <summary>
	/// Represents a completion session: a list of items below the caret, filtered and selected by the text typed
	/// since the session's start, that inserts the selected item on commit (Enter, Tab, double-click).
	/// </summary>
	public class CompletionSession : IntelliPromptSessionBase, ICompletionSession, IEditorViewTextInputEventSink {

		private static readonly IIntelliPromptSessionType completionSessionType = new IntelliPromptSessionType("Completion");

		private readonly CompletionItemCollection items = new CompletionItemCollection();
		private readonly CompletionFilterCollection filters = new CompletionFilterCollection();
		private readonly CompletionItemMatcherCollection itemMatchers = new CompletionItemMatcherCollection();
		private CompletionMatchOptions matchOptions = CompletionMatchOptions.IsCaseInsensitive;
		private bool canHighlightMatchedText = true;
		private CompletionSelection selection;
		private IntelliPromptCompletionList list;
		private ITextDocument document;

		/// <summary>Initializes a new instance of the <see cref="CompletionSession"/> class with the default filter and matchers.</summary>
		public CompletionSession() {
			filters.Add(new DefaultCompletionFilter());
			itemMatchers.Add(new StartsWithCompletionItemMatcher());
			itemMatchers.Add(new FuzzyCompletionItemMatcher());
			itemMatchers.Add(new ShorthandCompletionItemMatcher());
		}

		/// <summary>Gets or sets whether the matched part of item text is highlighted.</summary>
		public bool CanHighlightMatchedText {
			get { return canHighlightMatchedText; }
			set { canHighlightMatchedText = value; }
		}

		/// <summary>Inserts the selected item in place of the typed text and closes the session.</summary>
		public void Commit() {
			IEditorView view = this.View;
			ICompletionItem item = ((list != null) && (list.SelectedItem is ICompletionItem) ? (ICompletionItem)list.SelectedItem : (selection != null ? selection.Item : null));
			if ((view == null) || (item == null)) {
				this.Close(true);
				return;
			}
			string text = item.AutoCompletePreText ?? item.Text ?? string.Empty;
			int caretOffset = view.Selection.EndOffset;
			int start = Math.Min(this.Offset, caretOffset);
			this.Close(true);
			view.SyntaxEditor.Document.ReplaceText(TextChangeTypes.Typing, start, caretOffset - start, text);
		}

		private List<ICompletionItem> GetVisibleItems() {
			List<ICompletionItem> visibleItems = new List<ICompletionItem>();
			foreach (ICompletionItem item in items) {
				bool isFilteredOut = false;
				foreach (ICompletionFilter filter in filters) {
					if ((filter.IsActive) && (filter.Filter(this, item))) {
						isFilteredOut = true;
						break;
					}
				}
				if (!isFilteredOut)
					visibleItems.Add(item);
			}
			return visibleItems;
		}

		/// <summary>Gets the item matchers, tried in order.</summary>
		public ICompletionItemMatcherCollection ItemMatchers {
			get { return itemMatchers; }
		}

		/// <summary>Gets the items.</summary>
		public ICompletionItemCollection Items {
			get { return items; }
		}

		/// <summary>Gets or sets the match options.</summary>
		public CompletionMatchOptions MatchOptions {
			get { return matchOptions; }
			set { matchOptions = value; }
		}

		private CompletionSelection Match(IList<ICompletionItem> candidates, bool uniqueFullMatchOnly) {
			string typedText = this.TypedText;
			if (string.IsNullOrEmpty(typedText))
				return null;
			foreach (ICompletionItemMatcher matcher in itemMatchers) {
				CompletionSelection match = matcher.Match(this, candidates, typedText, uniqueFullMatchOnly);
				if (match != null)
					return match;
			}
			return null;
		}

		/// <summary>Handles Enter and Tab (commit), the arrow and page keys (move in the list) and Escape (cancel).</summary>
		public override void NotifyKeyDown(IEditorView view, KeyEventArgs e) {
			if ((e == null) || e.Handled || (list == null))
				return;
			switch (e.Key) {
				case Key.Enter:
				case Key.Tab:
					this.Commit();
					e.Handled = true;
					return;
				case Key.Up:
				case Key.Down:
				case Key.PageUp:
				case Key.PageDown:
					if (list.Items.Count > 0) {
						int page = Math.Max(1, (int)(list.ActualHeight / 18));
						int delta = (e.Key == Key.Up ? -1 : (e.Key == Key.Down ? 1 : (e.Key == Key.PageUp ? -page : page)));
						int index = Math.Max(0, Math.Min(list.Items.Count - 1, list.SelectedIndex + delta));
						this.Select(new CompletionSelection((ICompletionItem)list.Items[index], CompletionSelectionState.Full));
					}
					e.Handled = true;
					return;
			}
			base.NotifyKeyDown(view, e);
		}

		/// <summary>Handles typed text: a character that cannot continue a word commits a full selection, else closes the session.</summary>
		public void NotifyTextInput(IEditorView view, TextCompositionEventArgs e) {
			if ((e == null) || string.IsNullOrEmpty(e.Text))
				return;
			char c = e.Text[0];
			if (char.IsLetterOrDigit(c) || (c == '_'))
				return;
			if ((selection != null) && (selection.State == CompletionSelectionState.Full))
				this.Commit();
			else
				this.Close(true);
		}

		/// <summary>Called after the session has closed.</summary>
		protected override void OnClosed(IEditorView view) {
			if (document != null)
				document.TextChanged -= this.OnDocumentTextChanged;
			document = null;
			list = null;
		}

		private void OnDocumentTextChanged(object sender, TextSnapshotChangedEventArgs e) {
			IEditorView view = this.View;
			if (view == null)
				return;
			int caretOffset = view.Selection.EndOffset;
			if ((caretOffset < this.Offset) || (caretOffset > e.NewSnapshot.Length))
				this.Close(true);
			else
				this.Update();
		}

		/// <summary>
		/// Opens the session in the view, the typed text running from the start of the word before the caret.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="canCommitWithoutPopup">Whether a unique full match of the typed text is inserted at once, with no list.</param>
		/// <returns><c>true</c> if the list was shown or an item committed.</returns>
		public bool Open(IEditorView view, bool canCommitWithoutPopup) {
			if (view == null)
				throw new ArgumentNullException("view");
			int caretOffset = view.Selection.EndOffset;
			int start = caretOffset;
			ITextSnapshot snapshot = view.CurrentSnapshot;
			while ((start > 0) && (char.IsLetterOrDigit(snapshot[start - 1]) || (snapshot[start - 1] == '_')))
				start--;
			return this.Open(view, new TextRange(start, caretOffset), canCommitWithoutPopup);
		}

		/// <summary>Opens the session in the view, the typed text being the text of the range.</summary>
		/// <param name="view">The view.</param>
		/// <param name="typedTextRange">The range whose start is where the typed text begins.</param>
		/// <param name="canCommitWithoutPopup">Whether a unique full match of the typed text is inserted at once, with no list.</param>
		/// <returns><c>true</c> if the list was shown or an item committed.</returns>
		public bool Open(IEditorView view, TextRange typedTextRange, bool canCommitWithoutPopup) {
			if (view == null)
				throw new ArgumentNullException("view");
			if (items.Count == 0)
				return false;
			if (this.IsOpen)
				this.Close(false);

			list = new IntelliPromptCompletionList(this);
			this.OpenPopup(view, typedTextRange.FirstOffset, list);
			if (canCommitWithoutPopup) {
				CompletionSelection uniqueMatch = this.Match(this.GetVisibleItems(), true);
				if ((uniqueMatch != null) && (uniqueMatch.State == CompletionSelectionState.Full)) {
					selection = uniqueMatch;
					this.Commit();
					return true;
				}
			}
			document = view.SyntaxEditor.Document;
			document.TextChanged += this.OnDocumentTextChanged;
			this.Update();
			return true;
		}

		private void Select(CompletionSelection newSelection) {
			selection = newSelection;
			if (list != null)
				list.Select(newSelection);
		}

		/// <summary>Gets the current selection, or <c>null</c>.</summary>
		public CompletionSelection Selection {
			get { return selection; }
		}

		/// <summary>Gets the type of the session.</summary>
		public override IIntelliPromptSessionType SessionType {
			get { return completionSessionType; }
		}

		/// <summary>Gets the text typed from the session's start to the caret.</summary>
		public string TypedText {
			get {
				IEditorView view = this.View;
				if (view == null)
					return string.Empty;
				int caretOffset = view.Selection.EndOffset;
				ITextSnapshot snapshot = view.SyntaxEditor.Document.CurrentSnapshot;
				if ((caretOffset <= this.Offset) || (caretOffset > snapshot.Length))
					return string.Empty;
				return snapshot.GetSubstring(new TextRange(this.Offset, caretOffset));
			}
		}

		/// <summary>Shows the items that pass the filters and selects the best match of the typed text.</summary>
		public void Update() {
			if (list == null)
				return;
			List<ICompletionItem> visibleItems = this.GetVisibleItems();
			list.SetItems(visibleItems, this.TypedText);
			CompletionSelection match = this.Match(visibleItems, false);
			if ((match == null) && (visibleItems.Count > 0))
				match = new CompletionSelection(visibleItems[0], CompletionSelectionState.Partial);
			this.Select(match);
			this.Reposition();
		}

	}

}
