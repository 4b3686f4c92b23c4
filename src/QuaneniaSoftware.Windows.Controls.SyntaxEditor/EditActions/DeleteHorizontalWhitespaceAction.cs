/*
 * Removes horizontal whitespace in one of two ways: across every selected range when text is
 * selected, or around the caret otherwise. For a selection, Execute hands the ranges to
 * AppendMultipleLinesTrimDelete, which calls HasConsecutiveWhitespace to pick a mode and then
 * calls one append helper per range, queuing every edit in one text change that is applied once.
 * Around the caret, Execute scans the current line on both sides and deletes directly. In both
 * paths a line break ends a run and is never deleted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	/// <summary>
	/// Deletes all horizontal whitespace surrounding the current insertion point.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Whitespace")]
	public class DeleteHorizontalWhitespaceAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase
	{
		/// <summary>
		/// Queues a one-character delete for every whitespace character in the range except '\n'.
		/// Read has already advanced, so the character just read sits at Offset - 1.
		/// </summary>
		private static void AppendAllWhitespaceDelete(QuaneniaSoftware.Text.ITextBufferReader bufferReader, TextRange lineRange, ITextChange textChange) {
			lineRange.Normalize();
			bufferReader.Offset = lineRange.StartOffset;
			while (bufferReader.Offset < lineRange.EndOffset) {
				char ch = bufferReader.Read();
				if ((ch == '\n') || (!char.IsWhiteSpace(ch)))
					continue;
				textChange.DeleteText(bufferReader.Offset - 1, 1);
			}
		}
		
		private static bool AppendMultipleLinesTrimDelete(QuaneniaSoftware.Text.ITextSnapshot textSnapshot, TextRange[] lineRanges, ITextChangeOptions options) {
			// Every helper queues offsets from the unchanged snapshot, so the deletes are applied
			// in sequence rather than shifted by earlier edits.
			options.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
			var textChange = textSnapshot.CreateTextChange(TextChangeTypes.Delete, options);

			var bufferReader = textSnapshot.GetReader(0).BufferReader;
			var hasConsecutiveWhitespace = false;
			// One range with adjacent whitespace switches every range to collapsing runs. Only
			// when no run is longer than one character is all whitespace removed.
			for (var index = 0; index < lineRanges.Length; index++) {
				var lineRange = lineRanges[index];
				hasConsecutiveWhitespace |= HasConsecutiveWhitespace(bufferReader, lineRange);
				if (hasConsecutiveWhitespace)
					break;
			}

			if (hasConsecutiveWhitespace) {
				// Collapse whitespace runs
				for (var index = 0; index < lineRanges.Length; index++) {
					var lineRange = lineRanges[index];
					AppendExtraWhitespaceDelete(bufferReader, lineRange, textChange);
				}
			}
			else {
				// Remove all whitespace
				for (var index = 0; index < lineRanges.Length; index++) {
					var lineRange = lineRanges[index];
					AppendAllWhitespaceDelete(bufferReader, lineRange, textChange);
				}
			}

			return textChange.Apply();
		}
		
		/// <summary>
		/// Returns true at the first pair of adjacent whitespace characters, other than '\n', in
		/// the range. A '\n' or non-whitespace character resets the pair check.
		/// </summary>
		private static bool HasConsecutiveWhitespace(QuaneniaSoftware.Text.ITextBufferReader bufferReader, TextRange lineRange) {
			lineRange.Normalize();
			bufferReader.Offset = lineRange.StartOffset;

			var previousWasWhitespace = false;
			while (bufferReader.Offset < lineRange.EndOffset) {
				var ch = bufferReader.Read();
				if ((ch == '\n') || (!char.IsWhiteSpace(ch)))
					previousWasWhitespace = false;
				else if (previousWasWhitespace)
					return true;
				else
					previousWasWhitespace = true;
			}

			return false;
		}
		
		/// <summary>
		/// Example "  a   b \n" starting at 0: the leading run 0..2 is deleted, the run 3..6 is
		/// replaced by one space, and the single space before '\n' is deleted as trailing.
		/// </summary>
		private static void AppendExtraWhitespaceDelete(QuaneniaSoftware.Text.ITextBufferReader bufferReader, TextRange lineRange, ITextChange textChange) {
			lineRange.Normalize();
			bufferReader.Offset = lineRange.StartOffset;

			bool inWhitespace = false;
			int startWhitespace = bufferReader.Offset;
			bool atLineStart = true;
			while (bufferReader.Offset < lineRange.EndOffset) {
				char ch = bufferReader.Read();
				if ((ch != '\n') && (char.IsWhiteSpace(ch))) {
					inWhitespace = true;
					continue;
				}

				if (inWhitespace) {
					// The length subtracts one because the character that ended the run has
					// already been read and must stay.
					if ((atLineStart) || (ch == '\n')) {
						// Leading or trailing whitespace
						textChange.DeleteText(startWhitespace, bufferReader.Offset - 1 - startWhitespace);
					}
					else if (bufferReader.Offset - startWhitespace > 2) {
						// Whitespace run within the line
						textChange.ReplaceText(startWhitespace, bufferReader.Offset - 1 - startWhitespace, " ");
					}
				}

				// A '\n' makes the next run leading whitespace of a new line.
				atLineStart = (ch == '\n');
				inWhitespace = false;
				startWhitespace = bufferReader.Offset;
			}

			// A run still open at the end of the range touches no closing character, so its full
			// length is deleted.
			if (inWhitespace)
				textChange.DeleteText(startWhitespace, bufferReader.Offset - startWhitespace);
		}

		/// <summary>
		/// Performs the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
		/// <exception cref="ArgumentNullException"><paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			if (view == null)
				throw new ArgumentNullException("view");

			if (view.Selection.Length > 0) {
				try {
					// The batch edit is always ended in the finally block, even if applying the
					// change throws.
					view.SyntaxEditor.BeginBatchEdit();

					// Save state
					var savedSelectionState = view.Selection.CaptureState();

					// The saved selection is restored only when the change was applied.
					if (AppendMultipleLinesTrimDelete(view.CurrentSnapshot, view.Selection.GetTextRanges(), new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditorViewTextChangeOptions(view) { CheckReadOnly = true }))
						savedSelectionState.Restore();
				}
				finally {
					view.SyntaxEditor.EndBatchEdit();
				}
				return;
			}

			int startOffset = view.Selection.EndOffset;
			int endOffset = startOffset;

			ITextSnapshotReader reader = view.CurrentSnapshot.GetReader(startOffset);

			// Scan backward over whitespace
			while ((!reader.IsAtSnapshotLineStart) && (char.IsWhiteSpace(reader.PeekCharacterReverse()))) {
				reader.ReadCharacterReverse();
				startOffset = reader.Offset;
			}
			bool isAtSnapshotLineStart = reader.IsAtSnapshotLineStart;

			// Scan forward over whitespace
			reader.Offset = endOffset;
			while ((!reader.IsAtSnapshotLineEnd) && (char.IsWhiteSpace(reader.PeekCharacter()))) {
				reader.ReadCharacter();
				endOffset = reader.Offset;
			}
			bool isAtSnapshotLineEnd = reader.IsAtSnapshotLineEnd;

			// The caret touches no whitespace on either side.
			if (startOffset >= endOffset)
				return;

			TextRange deleteRange;
			if ((isAtSnapshotLineStart) || (isAtSnapshotLineEnd)) {
				// Delete all whitespace at line start or end
				deleteRange = new QuaneniaSoftware.Text.TextRange(startOffset, endOffset);
			}
			else if (endOffset - startOffset > 1) {
				// Leave a single whitespace character within the line
				deleteRange = new QuaneniaSoftware.Text.TextRange(startOffset + 1, endOffset);
			}
			else
				return;

			view.SyntaxEditor.Document.DeleteText(
				QuaneniaSoftware.Text.TextChangeTypes.Delete,
				deleteRange.FirstOffset,
				deleteRange.AbsoluteLength,
				new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditorViewTextChangeOptions(view) { CheckReadOnly = true }
			);
		}
	}
}
