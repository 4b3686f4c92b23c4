/*
 * Replaces the current selection with new text by building one text change on the current snapshot
 * and applying it. Block selections, continuous stream selections and block or stream inserted
 * text each take their own path. Pressing Enter can also add auto-indent, either inside the same
 * change or as a second change. CloseView detaches the view from its layout manager, tag
 * aggregators and collapsed region manager, raises the view-closed routed event and clears its
 * lines and layers. The two tag handlers send each changed snapshot range to
 * OnViewLineLineChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Shapes;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Text.Utility;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Adornments;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Dragging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Printing;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {
	public partial class EditorView : TextView, IEditorView, ITextPositionFinder, ITextViewLineFormattingOptions, IEditorViewIntelliPrompt, IEditorViewScroller, IEditorViewSearcher, IEditorViewTextChangeActions {

		/// <summary>
		/// Replaces the selected text with the specified text, handling continuous stream and block selections.
		/// </summary>
		/// <param name="changeType">The type of change being applied.</param>
		/// <param name="text">The new text.</param>
		/// <param name="options">The text change options.</param>
		/// <returns><c>true</c> if the change was applied; otherwise, <c>false</c>.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private bool OnPerform_LogicalSelection(ITextChangeType changeType, string text, IEditorViewTextChangeOptions options) {
			// Missing options are replaced with defaults for this view, and a missing Source is
			// set to this view, so later code can read options without null checks.
			if (options == null)
				options = new EditorViewTextChangeOptions(this);
			if (options.Source == null)
				options.Source = this;

			// Determine the kind of selection that is being replaced
			SelectionModes selectionMode;
			// A block selection that spans only one line is treated as a continuous stream, so the
			// block paths only run for two or more lines.
			if (selection.IsZeroLength)
				selectionMode = SelectionModes.None;
			else if ((selection.Mode == SelectionModes.Block) && (selection.PositionRange.Lines > 1))
				selectionMode = SelectionModes.Block;
			else
				selectionMode = SelectionModes.ContinuousStream;

			// Determine the kind of text that is being inserted
			SelectionModes textMode;
			// Null and empty text both count as no insertion; options.IsBlock alone decides block
			// versus stream for non-empty text.
			if (string.IsNullOrEmpty(text))
				textMode = SelectionModes.None;
			else if (options.IsBlock)
				textMode = SelectionModes.Block;
			else
				textMode = SelectionModes.ContinuousStream;

			// Normalize the line breaks
			if ((text != null) && (text.IndexOf('\r') != -1))
				text = text.Replace(global::Module.a("ข༄", 17), global::Module.a("ं", 17)).Replace('\r', '\n');

			// With nothing selected and nothing to insert, no change is created and false is
			// returned.
			if ((selectionMode == SelectionModes.None) && (textMode == SelectionModes.None))
				return false;

			// These values are read from the selection before any edit, because the change shifts
			// offsets once it is applied.
			string indentText = string.Empty;
			bool autoIndentSeparately = false;
			int trailingWhitespaceLength = 0;
			int startOffset = selection.FirstOffset;
			int length = selection.Length;
			TextPosition firstPosition = selection.FirstPosition;
			ITextChange textChange = this.CurrentSnapshot.CreateTextChange(changeType, options);
			// The captured state is restored after the block paths apply their change when
			// SelectInsertedText is set.
			IEditorViewSelectionState selectionState = selection.CaptureState();

			// *******************************************************************************************************************
			// Handle a block selection
			// *******************************************************************************************************************

			if (selectionMode == SelectionModes.Block) {
				// -1 marks that no caret position has been computed yet.
				int caretOffset = -1;
				if ((textMode == SelectionModes.None) || (textMode == SelectionModes.ContinuousStream)) {
					// Delete the text of each range, from the last to the first
					TextRange[] textRanges = selection.GetTextRanges();
					// Ranges are visited last to first; caretOffset starts at the last range's
					// start and drops by each earlier range's length. For ranges [10,13) and
					// [20,23), it is 20 and then 17, where the last range starts once both are
					// deleted.
					for (int index = textRanges.Length - 1; index >= 0; index--) {
						TextRange textRange = textRanges[index];
						textChange.DeleteText(textRange);
						if (caretOffset != -1)
							caretOffset -= textRange.Length;
						else
							caretOffset = textRange.StartOffset;
					}
					// The block ranges are already deleted, so a stream insert that follows
					// replaces zero characters at startOffset.
					length = 0;
				}
				else {
					// Replace each range with its line of the block text
					string[] columnTokens = text.Split('\n');
					// Lines past the end of columnTokens receive an empty string, so the ranges
					// may outnumber the tokens.
					Range[] characterIndexRanges = selection.GetCharacterIndexRanges(true, columnTokens.Length);
					// Walks down to the last affected view line so the loop below can move upward
					// through PreviousLine.
					IEditorViewLine editorViewLine = GetViewLine(selection.FirstPosition);
					for (int index = 1; index < characterIndexRanges.Length; index++)
						editorViewLine = GetViewLine(editorViewLine, 1, true);

					for (int index = characterIndexRanges.Length - 1; index >= 0; index--) {
						Range characterIndexRange = characterIndexRanges[index];
						TextPosition position = editorViewLine.CharacterIndexToPosition(characterIndexRange.Min);
						// Only lines that receive a token get fill text for virtual space before
						// the block column.
						string startText = (index < columnTokens.Length ? GetVirtualCharacterFillString(position, true) : string.Empty);
						TextRange range = new TextRange(editorViewLine.CharacterIndexToOffset(characterIndexRange.Min), editorViewLine.CharacterIndexToOffset(characterIndexRange.Max));
						// The caret starts at the end of the last line's range, and each
						// replacement adds its length change. If [40,42) becomes "xyz", the caret
						// is 42+1=43; an earlier [20,22) replaced by "ab" leaves it at 43.
						if (caretOffset == -1)
							caretOffset = range.EndOffset;

						string replaceText = startText + (index < columnTokens.Length ? columnTokens[index] : string.Empty);
						textChange.ReplaceText(range, replaceText);
						caretOffset += replaceText.Length - range.Length;
						editorViewLine = editorViewLine.PreviousLine;
					}
				}

				// Stream text over a block selection skips this early apply, so the deletions stay
				// in textChange and the stream path below applies them with the insert.
				if (textMode != SelectionModes.ContinuousStream) {
					if (!textChange.Apply())
						return false;
					if (options.SelectInsertedText)
						selectionState.Restore();
					else if (caretOffset != -1)
						selection.StartOffset = caretOffset;
					return true;
				}
			}

			// *******************************************************************************************************************
			// Insert stream text
			// *******************************************************************************************************************

			if ((textMode == SelectionModes.ContinuousStream) || ((selectionMode == SelectionModes.ContinuousStream) && (textMode == SelectionModes.None))) {
				// Fill text for a caret in virtual space; options.VirtualCharacterFill controls
				// whether any is produced.
				string overText = GetVirtualCharacterFillString(firstPosition, options.VirtualCharacterFill);

				// Automatically indent the new line
				if (changeType == TextChangeTypes.Enter) {
					IIndentProvider indentProvider = (this.SyntaxEditor.Document.Language != null ? this.SyntaxEditor.Document.Language.GetService<IIndentProvider>() : null);
					// Indenting runs when the language has no indent provider or its mode is not
					// None. It starts from the indent of the selection's first line, and Smart
					// mode lets the provider adjust it, clamped at zero.
					if ((indentProvider == null) || (indentProvider.Mode != IndentMode.None)) {
						int indentAmount = this.CurrentSnapshot.Lines[selection.FirstPosition.Line].IndentAmount;
						if ((indentProvider != null) && (indentProvider.Mode == IndentMode.Smart))
							indentAmount = Math.Max(0, indentProvider.GetIndentAmount(new TextSnapshotOffset(this.CurrentSnapshot, selection.FirstOffset), indentAmount));

						// Skip the whitespace that follows the selection on the same line
						ITextBufferReader textBufferReader = this.CurrentSnapshot.GetReader(selection.LastOffset).BufferReader;
						// Counts the whitespace after the selection up to the first non-whitespace
						// character or '\n'. For "foo|   bar" it counts 3 and stops at 'b'.
						while (!textBufferReader.IsAtEnd) {
							if (!char.IsWhiteSpace(textBufferReader.Peek())) {
								// Only a following non-whitespace character in Smart mode with a
								// positive indent sends the indent to a second change.
								autoIndentSeparately = ((indentProvider != null) && (indentProvider.Mode == IndentMode.Smart) && (indentAmount > 0));
								break;
							}
							if (textBufferReader.Peek() == '\n')
								break;
							trailingWhitespaceLength++;
							textBufferReader.Read();
						}

						indentText = StringHelper.GetIndentText(this.SyntaxEditor.Document.AutoConvertTabsToSpaces, this.SyntaxEditor.Document.TabSize, indentAmount);
					}
				}

				int insertLength = 0;
				// Null becomes empty so the string concatenations below work.
				if (text == null)
					text = string.Empty;
				if (autoIndentSeparately) {
					insertLength = (overText.Length + text.Length);
					// The indent and the trailing whitespace are left for the separate AutoIndent
					// change.
					textChange.ReplaceText(startOffset, length, overText + text);
				}
				else {
					insertLength = (overText.Length + text.Length + indentText.Length);
					// The selection and its trailing whitespace are replaced in one step by fill,
					// text and indent.
					textChange.ReplaceText(startOffset, length + trailingWhitespaceLength, overText + text + indentText);
				}

				if (!textChange.Apply())
					return false;

				// The selected range covers the fill and text, and also the indent when it was
				// inserted in the same change.
				if ((insertLength > 0) && options.SelectInsertedText)
					selection.SelectRange(startOffset, insertLength);

				// Apply the indent as a separate change
				if (autoIndentSeparately)
					return this.SyntaxEditor.Document.ReplaceText(TextChangeTypes.AutoIndent, selection.EndOffset, trailingWhitespaceLength, indentText, options);
				return true;
			}

			// *******************************************************************************************************************
			// Insert block text
			// *******************************************************************************************************************

			else {
				// Block text is inserted into a stream selection or at a caret, one line of text
				// per view line.
				string[] lines = text.Split('\n');
				Range[] lineCharacterIndexRangeList = selection.GetCharacterIndexRanges(false, lines.Length);
				IEditorViewLine viewLine = GetViewLine(selection.FirstPosition);
				for (int index = 1; index < lineCharacterIndexRangeList.Length; index++)
					viewLine = GetViewLine(viewLine, 1, true);

				// Count the lines that lie beyond the end of the document
				int virtualLineCount = 0;
				// Counts how many of the target lines lie past the snapshot's last line, based on
				// the lowest view line reached.
				if (viewLine.IsVirtualLine)
					virtualLineCount = Math.Max(0, viewLine.StartPosition.Line - (((ICollection)this.CurrentSnapshot.Lines).Count - 1));

				int caretOffset = -1;
				for (int index = lineCharacterIndexRangeList.Length - 1; index >= 0; index--) {
					Range characterIndexRange = lineCharacterIndexRangeList[index];
					TextPosition position = viewLine.CharacterIndexToPosition(characterIndexRange.Min);
					string prefixText;
					// Lines that do not exist yet get a fixed lead string plus one space per
					// column before the insertion point. The counter drops as the loop moves up,
					// so only the trailing virtual lines get this prefix.
					if (virtualLineCount > 0) {
						if (position.Character > 0)
							prefixText = global::Module.a("ं", 17) + new string(' ', position.Character);
						else
							prefixText = global::Module.a("ं", 17);
					}
					else if (index < lines.Length)
						prefixText = GetVirtualCharacterFillString(position, true);
					else
						prefixText = string.Empty;

					TextRange range = new TextRange(viewLine.CharacterIndexToOffset(characterIndexRange.Min), viewLine.CharacterIndexToOffset(characterIndexRange.Max));
					// With a stream selection, the part of the selection on this line is merged
					// into the range, so the selected text is replaced as well.
					if ((selectionMode == SelectionModes.ContinuousStream) && selection.TextRange.OverlapsWith(viewLine.TextRange))
						range = TextRange.Union(range, new TextRange(Math.Max(selection.FirstOffset, viewLine.StartOffset), Math.Min(selection.LastOffset, viewLine.EndOffset)));
					if (caretOffset == -1)
						caretOffset = range.EndOffset;

					string replaceText = prefixText + (index < lines.Length ? lines[index] : string.Empty);
					textChange.ReplaceText(range, replaceText);
					caretOffset += replaceText.Length - range.Length;
					viewLine = viewLine.PreviousLine;
					if (virtualLineCount > 0)
						virtualLineCount--;
				}

				if (!textChange.Apply())
					return false;
				if (options.SelectInsertedText)
					selectionState.Restore();
				else if (caretOffset != -1)
					selection.StartOffset = caretOffset;
				return true;
			}
		}

		/// <summary>
		/// The view-closed event is raised before OnClosed, ClearLines and the detaching of the
		/// native content layers.
		/// </summary>
		internal void CloseView() {
			this.ViewLineLayoutManager.LayoutRequested -= new System.EventHandler(this.OnViewLineLayoutManagerLayoutRequested);
			this.ViewLineLayoutManager.LayoutRequired -= new System.EventHandler(this.OnViewLineLayoutManagerLayoutRequired);

			// Each aggregator and the region manager is set to null after unsubscribing, so a
			// second call skips these steps.
			if (classificationTagAggregator != null) {
				this.classificationTagAggregator.TagsChanged -= new EventHandler<TagsChangedEventArgs>(this.OnClassificationTagAggregatorTagsChanged);
				this.classificationTagAggregator = null;
			}

			if (spacerTagAggregator != null) {
				this.spacerTagAggregator.TagsChanged -= new EventHandler<TagsChangedEventArgs>(this.OnIntraTextSpacerTagAggregatorTagsChanged);
				this.spacerTagAggregator = null;
			}

			if (collapsedRegionManager != null) {
				this.collapsedRegionManager.RegionsChanged -= new System.EventHandler<TextSnapshotRangeEventArgs>(this.OnCollapsedRegionManagerRegionsChanged);
				this.collapsedRegionManager = null;
			}

			TextViewEventArgs e = new TextViewEventArgs(this);
			e.RoutedEvent = SyntaxEditor.ViewClosedEvent;
			e.Source = this.SyntaxEditor;
			this.SyntaxEditor.RaiseEvent(e);
			this.OnClosed();
			this.ClearLines();
			this.backgroundLayer.NativeContentLayer = null;
			this.foregroundLayer.NativeContentLayer = null;
		}

		/// <summary>
		/// Classification tag changes and spacer tag changes both send the changed range to
		/// OnViewLineLineChanged.
		/// </summary>
		private void OnClassificationTagAggregatorTagsChanged(object sender, TagsChangedEventArgs e) => this.OnViewLineLineChanged(e.SnapshotRange);
		private void OnIntraTextSpacerTagAggregatorTagsChanged(object sender, TagsChangedEventArgs e) => this.OnViewLineLineChanged(e.SnapshotRange);
	}
}
