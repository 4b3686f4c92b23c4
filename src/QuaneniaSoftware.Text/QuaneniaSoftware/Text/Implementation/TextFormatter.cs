namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>A language-neutral <see cref="ITextFormatter"/>: it trims the trailing whitespace of the lines a range touches.</summary>
	public class TextFormatter : ITextFormatter {

		/// <inheritdoc/>
		public void Format(TextSnapshotRange snapshotRange) {
			ITextSnapshot snapshot = snapshotRange.Snapshot;
			TextRange range = snapshotRange.TextRange.NormalizedTextRange;
			// The last line is the one holding the range end, so a range that ends at a line start
			// still formats that line.
			int lastLine = snapshot.Lines.IndexOf(range.EndOffset);
			ITextChange change = snapshot.CreateTextChange(TextChangeTypes.TrimTrailingWhitespace, new TextChangeOptions() { CheckReadOnly = true, OffsetDelta = TextChangeOffsetDelta.SequentialOnly });
			for (int index = snapshot.Lines.IndexOf(range.StartOffset); index <= lastLine; index++) {
				TextRange lineRange = snapshot.Lines.GetLineTextRange(index);
				int end = lineRange.EndOffset;
				// Line ranges stop before the line feed, so only whitespace within the line is
				// trimmed.
				while ((end > lineRange.StartOffset) && char.IsWhiteSpace(snapshot[end - 1]))
					end--;
				if (end < lineRange.EndOffset)
					change.DeleteText(end, lineRange.EndOffset - end);
			}
			// Every deletion goes into this one change, which is applied once.
			change.Apply();
		}
	}
}
