namespace QuaneniaSoftware.Text {

	/// <summary>Reads the characters of a snapshot forward and backward, and moves by words.</summary>
	public interface ITextSnapshotReader {

		/// <summary>Gets the snapshot.</summary>
		ITextSnapshot Snapshot { get; }

		/// <summary>Gets a buffer reader over the same snapshot, sharing this reader's offset.</summary>
		ITextBufferReader BufferReader { get; }

		/// <summary>Gets or sets the offset.</summary>
		int Offset { get; set; }

		/// <summary>Gets the character at the offset (<c>'\0'</c> at the end).</summary>
		char Character { get; }

		/// <summary>Gets whether the offset is at the start of the snapshot.</summary>
		bool IsAtSnapshotStart { get; }

		/// <summary>Gets whether the offset is at the end of the snapshot.</summary>
		bool IsAtSnapshotEnd { get; }

		/// <summary>Gets whether the offset is at the start of a line.</summary>
		bool IsAtSnapshotLineStart { get; }

		/// <summary>Gets whether the offset is at the end of a line (before its line feed, or at the snapshot end).</summary>
		bool IsAtSnapshotLineEnd { get; }

		/// <summary>Returns the character at the offset without moving (<c>'\0'</c> at the end).</summary>
		char PeekCharacter();

		/// <summary>Returns the character before the offset without moving (<c>'\0'</c> at the start).</summary>
		char PeekCharacterReverse();

		/// <summary>Returns the character at the offset and moves past it.</summary>
		char ReadCharacter();

		/// <summary>Moves back one character and returns it.</summary>
		char ReadCharacterReverse();

		/// <summary>Moves to the start of the word (or run of whitespace or punctuation) at the offset.</summary>
		bool GoToCurrentWordStart();

		/// <summary>Moves to the end of the word (or run of whitespace or punctuation) at the offset.</summary>
		bool GoToCurrentWordEnd();

		/// <summary>Moves past the current word and the whitespace after it.</summary>
		bool GoToNextWordStart();

		/// <summary>Moves back over whitespace to the start of the previous word.</summary>
		bool GoToPreviousWordStart();
	}
}
