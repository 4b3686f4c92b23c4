using System;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>Comments lines by putting a delimiter (such as <c>//</c>) before the text of each non-blank line.</summary>
	public class LineCommenter : ILineCommenter {

		/// <summary>Initializes a new instance of the <c>LineCommenter</c> class.</summary>
		public LineCommenter(string delimiter) {
			if (string.IsNullOrEmpty(delimiter))
				throw new ArgumentNullException("delimiter");
			this.Delimiter = delimiter;
		}

		/// <summary>Gets the comment delimiter.</summary>
		public string Delimiter { get; private set; }

		/// <inheritdoc/>
		public bool Comment(TextSnapshotRange snapshotRange, ITextChangeOptions options) {
			ITextSnapshot snapshot = snapshotRange.Snapshot;
			int firstLine, lastLine;
			GetLines(snapshotRange, out firstLine, out lastLine);

			// The delimiter goes at the smallest indent of the non-blank lines, so the lines keep their shape
			int column = int.MaxValue;
			for (int index = firstLine; index <= lastLine; index++) {
				int indent = GetIndentLength(snapshot, index);
				if (indent < snapshot.Lines[index].Length)
					column = Math.Min(column, indent);
			}
			if (column == int.MaxValue)
				return false;

			options = GetSequentialOptions(options);
			ITextChange change = snapshot.CreateTextChange(TextChangeTypes.TextReplacement, options);
			for (int index = firstLine; index <= lastLine; index++) {
				ITextSnapshotLine line = snapshot.Lines[index];
				if (GetIndentLength(snapshot, index) < line.Length)
					change.InsertText(line.StartOffset + column, this.Delimiter);
			}
			return change.Apply();
		}

		/// <inheritdoc/>
		public bool Uncomment(TextSnapshotRange snapshotRange, ITextChangeOptions options) {
			ITextSnapshot snapshot = snapshotRange.Snapshot;
			int firstLine, lastLine;
			GetLines(snapshotRange, out firstLine, out lastLine);

			options = GetSequentialOptions(options);
			ITextChange change = snapshot.CreateTextChange(TextChangeTypes.TextReplacement, options);
			bool found = false;
			for (int index = firstLine; index <= lastLine; index++) {
				ITextSnapshotLine line = snapshot.Lines[index];
				int offset = line.StartOffset + GetIndentLength(snapshot, index);
				if ((offset + this.Delimiter.Length <= line.EndOffset) && (snapshot.GetSubstring(new TextRange(offset, offset + this.Delimiter.Length)) == this.Delimiter)) {
					change.DeleteText(offset, this.Delimiter.Length);
					found = true;
				}
			}
			return found && change.Apply();
		}

		/// <summary>Returns the lines a range touches; a last line touched only at its start is left out.</summary>
		private static void GetLines(TextSnapshotRange snapshotRange, out int firstLine, out int lastLine) {
			TextRange range = snapshotRange.TextRange.NormalizedTextRange;
			ITextSnapshotLineCollection lines = snapshotRange.Snapshot.Lines;
			firstLine = lines.IndexOf(range.StartOffset);
			lastLine = lines.IndexOf(range.EndOffset);
			if ((lastLine > firstLine) && (lines[lastLine].StartOffset == range.EndOffset))
				lastLine--;
		}

		private static int GetIndentLength(ITextSnapshot snapshot, int lineIndex) {
			ITextSnapshotLine line = snapshot.Lines[lineIndex];
			int offset = line.StartOffset;
			while ((offset < line.EndOffset) && ((snapshot[offset] == ' ') || (snapshot[offset] == '\t')))
				offset++;
			return offset - line.StartOffset;
		}

		private static ITextChangeOptions GetSequentialOptions(ITextChangeOptions options) {
			if (options == null)
				options = new TextChangeOptions();
			options.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
			return options;
		}
	}
}
