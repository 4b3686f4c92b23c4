using System;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	/// <summary>
	/// Deletes all blank lines surrounding the current cursor position or any selected text.
	/// </summary>
	public class DeleteBlankLinesAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase
	{
		private static bool DeleteBlankLines(QuaneniaSoftware.Text.ITextSnapshot textSnapshot, QuaneniaSoftware.Text.TextRange sourceRange, QuaneniaSoftware.Text.ITextChangeOptions options)
		{
			options.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
			var textChange = textSnapshot.CreateTextChange(TextChangeTypes.Delete, options);
			var bufferReader = textSnapshot.GetReader(sourceRange.StartOffset).BufferReader;
			
			while (bufferReader.Offset < sourceRange.EndOffset) {
				// Skip lines that start with non-whitespace
				if (!char.IsWhiteSpace(bufferReader.Peek())) {
					bufferReader.ReadThrough('\n', sourceRange.EndOffset);
					continue;
				}

				// Track start of a possible blank line
				int startDeleteOffset = bufferReader.Offset;
				bool isBlankLine = true;
				while (bufferReader.Offset < sourceRange.EndOffset) {
					char ch = bufferReader.Read();
					if (ch == '\n')
						break;
					if ((isBlankLine) && (!char.IsWhiteSpace(ch)))
						isBlankLine = false;
				}

				// Perform the blank delete
				if (isBlankLine)
					textChange.ReplaceText(startDeleteOffset, bufferReader.Offset - startDeleteOffset, null);
			}
			
			return textChange.Apply();
		}
		
		/// <summary>
		/// Performs the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
		/// <exception cref="ArgumentNullException"><paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			if (view == null)
				throw new ArgumentNullException("view");
			
			// If the position range is collapsed, select the current and surrounding blank lines
			var positionRange = view.Selection.PositionRange.NormalizedTextPositionRange;
			if (positionRange.IsZeroLength) {
				var line = view.GetViewLine(positionRange.StartPosition);
				if (line == null)
					return;

				if (line.FirstNonWhitespaceCharacterIndex >= line.CharacterCount) {
					// Current line is blank, so extend over following blank lines
					positionRange = line.PositionRange;
					line = line.NextLine;
					while ((line != null) && (line.FirstNonWhitespaceCharacterIndex >= line.CharacterCount)) {
						positionRange = new TextPositionRange(positionRange.StartPosition, line.EndPosition);
						line = line.NextLine;
					}
				}
				else {
					// Current line is not blank, so extend over preceding blank lines
					line = line.PreviousLine;
					if ((line == null) || (line.FirstNonWhitespaceCharacterIndex != line.CharacterCount))
						return;

					positionRange = line.PositionRange;
					while ((line != null) && (line.FirstNonWhitespaceCharacterIndex >= line.CharacterCount)) {
						positionRange = new TextPositionRange(line.StartPosition, positionRange.EndPosition);
						line = line.PreviousLine;
					}
				}
			}

			var textRange=new QuaneniaSoftware.Text.TextRange(view.GetViewLine(positionRange.StartPosition).StartOffset, view.GetViewLine(positionRange.EndPosition).EndOffsetIncludingLineTerminator);
			if (!textRange.IsZeroLength)
				DeleteBlankLines(view.CurrentSnapshot, textRange, new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditorViewTextChangeOptions(view) { CheckReadOnly = true });
		}
	}
}
