namespace QuaneniaSoftware.Text {

	/// <summary>An immutable version of a document's text.</summary>
	public interface ITextSnapshot {

		/// <summary>Gets the document that owns the snapshot.</summary>
		ITextDocument Document { get; }

		/// <summary>Gets the version of the document this snapshot holds.</summary>
		ITextVersion Version { get; }

		/// <summary>Gets the number of characters (lines end with a single line feed).</summary>
		int Length { get; }

		/// <summary>Gets the character at <paramref name="offset"/>.</summary>
		char this[int offset] { get; }

		/// <summary>Gets the whole text.</summary>
		string Text { get; }

		/// <summary>Gets the lines.</summary>
		ITextSnapshotLineCollection Lines { get; }

		/// <summary>Gets the range covering the whole snapshot.</summary>
		TextSnapshotRange SnapshotRange { get; }

		/// <summary>Creates a change against this snapshot.</summary>
		ITextChange CreateTextChange(ITextChangeType type, ITextChangeOptions options);

		/// <summary>Returns a reader placed at <paramref name="offset"/>.</summary>
		ITextSnapshotReader GetReader(int offset);

		/// <summary>Returns the text of <paramref name="textRange"/>.</summary>
		string GetSubstring(TextRange textRange);

		/// <summary>Returns the text of <paramref name="textRange"/>, with each line feed written as <paramref name="lineTerminator"/>.</summary>
		string GetSubstring(TextRange textRange, LineTerminator lineTerminator);

		/// <summary>Returns the range of the word (or run of whitespace or punctuation) at <paramref name="offset"/>.</summary>
		TextRange GetWordTextRange(int offset);

		/// <summary>Returns the line and character of <paramref name="offset"/>.</summary>
		TextPosition OffsetToPosition(int offset);

		/// <summary>Returns the offset of <paramref name="position"/>; characters past a line end map to the line end.</summary>
		int PositionToOffset(TextPosition position);
	}
}
