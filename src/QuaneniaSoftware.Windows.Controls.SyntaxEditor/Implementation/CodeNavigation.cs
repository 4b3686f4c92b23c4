using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// Finds matching brackets and the bracketed blocks around a range.
	/// </summary>
	internal static class BracketHelper {
		private const string OpeningBrackets = "([{";
		private const string ClosingBrackets = ")]}";

		private static ConditionalWeakTable<IEditorView, Stack<TextRange>> blockSelections = new ConditionalWeakTable<IEditorView, Stack<TextRange>>();

		/// <summary>
		/// Returns the offset of the bracket that matches the bracket at the offset, or -1.
		/// </summary>
		public static int FindMatchingBracket(ITextSnapshot snapshot, int offset) {
			if ((offset < 0) || (offset >= snapshot.Length))
				return -1;
			char bracket = snapshot[offset];
			int index = OpeningBrackets.IndexOf(bracket);
			if (index >= 0)
				return Scan(snapshot, offset + 1, 1, bracket, ClosingBrackets[index]);
			index = ClosingBrackets.IndexOf(bracket);
			if (index >= 0)
				return Scan(snapshot, offset - 1, -1, bracket, OpeningBrackets[index]);
			return -1;
		}

		private static int Scan(ITextSnapshot snapshot, int offset, int step, char bracket, char match) {
			int depth = 0;
			for (; (offset >= 0) && (offset < snapshot.Length); offset += step) {
				char ch = snapshot[offset];
				if (ch == bracket)
					depth++;
				else if (ch == match) {
					if (depth == 0)
						return offset;
					depth--;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns the caret position after moving to the bracket matching the one before (or at) the caret,
		/// or -1 when there is none: before an opening bracket, or after a closing one.
		/// </summary>
		public static int GetMatchingBracketCaretOffset(IEditorView view) {
			ITextSnapshot snapshot = view.CurrentSnapshot;
			int caret = Math.Min(snapshot.Length, view.Selection.EndOffset);
			foreach (int offset in new int[] { caret - 1, caret }) {
				int match = FindMatchingBracket(snapshot, offset);
				if (match == -1)
					continue;
				return (match > offset ? match + 1 : match);
			}
			return -1;
		}

		/// <summary>
		/// Selects the innermost bracketed block around the selection: first its contents, then with its brackets.
		/// </summary>
		public static void ExtendBlockSelection(IEditorView view) {
			ITextSnapshot snapshot = view.CurrentSnapshot;
			TextRange selection = view.Selection.TextRange.NormalizedTextRange;
			int offset = selection.StartOffset - 1;
			while (offset >= 0) {
				char ch = snapshot[offset];
				int closing = (OpeningBrackets.IndexOf(ch) >= 0 ? FindMatchingBracket(snapshot, offset) : -1);
				if ((closing != -1) && (closing >= selection.EndOffset)) {
					TextRange contents = new TextRange(offset + 1, closing);
					TextRange block = (contents == selection ? new TextRange(offset, closing + 1) : contents);
					blockSelections.GetOrCreateValue(view).Push(view.Selection.TextRange);
					view.Selection.SelectRange(block, SelectionModes.ContinuousStream);
					return;
				}
				offset--;
			}
			// Outside every block: select the whole document
			if ((selection.StartOffset > 0) || (selection.EndOffset < snapshot.Length)) {
				blockSelections.GetOrCreateValue(view).Push(view.Selection.TextRange);
				view.Selection.SelectRange(new TextRange(0, snapshot.Length), SelectionModes.ContinuousStream);
			}
		}

		/// <summary>
		/// Goes back to the selection before the last extension.
		/// </summary>
		public static void ContractBlockSelection(IEditorView view) {
			Stack<TextRange> previous;
			if (blockSelections.TryGetValue(view, out previous) && (previous.Count > 0)) {
				TextRange range = previous.Pop();
				if (range.EndOffset <= view.CurrentSnapshot.Length) {
					view.Selection.SelectRange(range, SelectionModes.ContinuousStream);
					return;
				}
				previous.Clear();
			}
			view.Selection.CollapseRight();
		}
	}

	/// <summary>
	/// Incremental search of a view: while active, typed characters extend the searched text and select
	/// its next match; Backspace shortens it; Escape, Enter and other keys end the search.
	/// </summary>
	internal class IncrementalSearcher : IEditorViewKeyInputEventSink, IEditorViewTextInputEventSink {
		private static ConditionalWeakTable<IEditorView, IncrementalSearcher> searchers = new ConditionalWeakTable<IEditorView, IncrementalSearcher>();

		private IEditorView view;
		private string findText = string.Empty;
		private int startOffset;
		private bool searchUp;

		private IncrementalSearcher(IEditorView view) {
			this.view = view;
		}

		public bool IsActive { get; private set; }

		public static IncrementalSearcher Get(IEditorView view) {
			return searchers.GetValue(view, v => new IncrementalSearcher(v));
		}

		/// <summary>
		/// Starts a search in the direction, or finds the next match when a search is active.
		/// </summary>
		public void Run(bool searchUp) {
			this.searchUp = searchUp;
			if (this.IsActive) {
				TextRange selection = this.view.Selection.TextRange.NormalizedTextRange;
				this.startOffset = (searchUp ? selection.StartOffset - 1 : selection.StartOffset + 1);
				this.Search();
				return;
			}
			this.IsActive = true;
			this.findText = string.Empty;
			this.startOffset = this.view.Selection.TextRange.NormalizedTextRange.StartOffset;
			this.view.SyntaxEditor.Services.Insert(0, this);
		}

		public void Stop() {
			if (!this.IsActive)
				return;
			this.IsActive = false;
			this.view.SyntaxEditor.Services.Remove(this);
		}

		private void Search() {
			if (this.findText.Length == 0)
				return;
			string text = this.view.CurrentSnapshot.Text;
			int start = Math.Max(0, Math.Min(text.Length, this.startOffset));
			int index;
			if (this.searchUp) {
				int from = Math.Min(text.Length - 1, start + this.findText.Length - 1);
				index = (from >= 0 ? text.LastIndexOf(this.findText, from, StringComparison.CurrentCultureIgnoreCase) : -1);
			}
			else
				index = text.IndexOf(this.findText, start, StringComparison.CurrentCultureIgnoreCase);
			if (index == -1)
				index = (this.searchUp ? text.LastIndexOf(this.findText, StringComparison.CurrentCultureIgnoreCase) : text.IndexOf(this.findText, StringComparison.CurrentCultureIgnoreCase));
			if (index == -1)
				return;
			this.startOffset = index;
			this.view.Selection.SelectRange(new TextRange(index, index + this.findText.Length), SelectionModes.ContinuousStream);
		}

		public void NotifyTextInput(IEditorView view, TextCompositionEventArgs e) {
			if (!this.IsActive || (view != this.view) || string.IsNullOrEmpty(e.Text) || char.IsControl(e.Text[0]))
				return;
			this.findText += e.Text;
			this.Search();
			e.Handled = true;
		}

		public void NotifyKeyDown(IEditorView view, KeyEventArgs e) {
			if (!this.IsActive || (view != this.view))
				return;
			switch (e.Key) {
				case Key.Back:
					if (this.findText.Length > 0) {
						this.findText = this.findText.Substring(0, this.findText.Length - 1);
						if (this.findText.Length > 0)
							this.Search();
						else
							this.view.Selection.SelectRange(new TextRange(this.startOffset), SelectionModes.ContinuousStream);
					}
					e.Handled = true;
					break;
				case Key.Escape:
				case Key.Enter:
					this.Stop();
					e.Handled = true;
					break;
				case Key.Left:
				case Key.Right:
				case Key.Up:
				case Key.Down:
				case Key.Home:
				case Key.End:
				case Key.PageUp:
				case Key.PageDown:
				case Key.Tab:
					this.Stop();
					break;
			}
		}

		public void NotifyKeyUp(IEditorView view, KeyEventArgs e) {
		}
	}
}
