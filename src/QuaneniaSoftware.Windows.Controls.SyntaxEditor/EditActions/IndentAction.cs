using System.Collections.Generic;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {

	/// <summary>
	/// Increases the indentation level of the lines of text in the selection.
	/// </summary>
	public class IndentAction : EditActionBase {

		/// <summary>
		/// Returns the indentation string to use, which may differ based on whether spaces
		/// are enabled and the position of the first offset in the selection compared to the
		/// tab size.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> context.</param>
		/// <param name="offset">An offset to use for calculating the column-based beginning of the indent string.</param>
		/// <returns>A <see cref="string"/>.</returns>
		internal static string GetIndentationString(IEditorView view, int offset) {
			if (view == null)
				return "\t";
			if (view.SyntaxEditor.Document.AutoConvertTabsToSpaces) {
				if (offset == -1)
					return new string(' ', view.SyntaxEditor.Document.TabSize);
				TextPosition position = view.OffsetToPosition(offset);
				return new string(' ', view.SyntaxEditor.Document.TabSize - (view.GetCharacterColumn(position) % view.SyntaxEditor.Document.TabSize));
			}
			else
				return "\t";
		}

		/// <summary>
		/// Prepends the specified text to each non-empty line in the specified ranges. 
		/// </summary>
		/// <param name="snapshot">The current <see cref="ITextSnapshot"/>.</param>
		/// <param name="ranges">A <see cref="TextRange"/> array.</param>
		/// <param name="changeOptions">An <see cref="ITextChangeOptions"/> which specifies the options to use for the text change.</param>
		/// <param name="prependText">The text to insert before each line.</param>
		/// <returns>Whether the change application was successful.</returns>
		private static bool IndentLines(ITextSnapshot snapshot, TextRange[] ranges, ITextChangeOptions changeOptions, string prependText) {
			// Create the text change
			changeOptions.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
			ITextChange textChange = snapshot.CreateTextChange(TextChangeTypes.Indent, changeOptions);

			ITextBufferReader bufferReader = snapshot.GetReader(0).BufferReader;
			foreach (TextRange range in ranges) {
				bufferReader.Offset = range.StartOffset;

				while (bufferReader.Offset < range.EndOffset) {
					// Empty lines are not indented
					if (bufferReader.Peek() != '\n')
						textChange.InsertText(bufferReader.Offset, prependText);

					bufferReader.ReadThrough('\n', range.EndOffset);
				}
			}

			// Apply
			return textChange.Apply();
		}
		
		/// <inheritdoc/>
		public override void Execute(IEditorView view) {
			if (view == null)
				throw new System.ArgumentNullException("view");

			List<TextRange> textRanges = new List<TextRange>();
			string prependText = IndentAction.GetIndentationString(view, -1);

			// Check for a multiline block selection
			if ((view.Selection.Mode == SelectionModes.Block) && (view.Selection.PositionRange.Lines > 1)) {
				textRanges.AddRange(view.Selection.GetTextRanges());
			}
			else {
				TextPosition firstPosition = view.Selection.FirstPosition;
				TextPosition lastPosition = view.Selection.LastPosition;

				// The last line shouldn't be indented if the last position
				//   has a column of zero
				if ((firstPosition.Line < lastPosition.Line) && (lastPosition.Character == 0)) {
					lastPosition = new TextPosition(lastPosition.Line - 1, 0);
				}

				TextRange textRange = new TextRange(view.GetViewLine(firstPosition).StartOffset, view.GetViewLine(lastPosition).EndOffset);
				textRanges.Add(textRange);
			}

			if (textRanges.Count <= 0)
				return;

			// Create a change and undo step
			try {
				view.SyntaxEditor.BeginUpdate();
				IEditorViewSelectionState selectionState = view.Selection.CaptureState();
				if (
					IndentLines(
						view.CurrentSnapshot,
						textRanges.ToArray(),
						new EditorViewTextChangeOptions(view) { CheckReadOnly = true },
						prependText
					)
				) {
					// Reselect on successful edits
					selectionState.Restore();
				}
			}
			finally {
				view.SyntaxEditor.EndUpdate();
			}
		}
	}
}
