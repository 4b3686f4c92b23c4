namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>Reads the characters of a <see cref="TextSnapshot"/> forward and backward, and moves by words.</summary>
	/// <remarks>Words are runs of one character class: letters/digits/underscores, whitespace, or other characters; a line feed is a class of its own.</remarks>
	internal class TextSnapshotReader : ITextSnapshotReader {

		private readonly TextSnapshot snapshot;
		private readonly TextBufferReader bufferReader;

		internal TextSnapshotReader(TextSnapshot snapshot, int offset) {
			this.snapshot = snapshot;
			// The buffer reader holds the offset, so the range check on every offset set is done
			// there.
			bufferReader = new TextBufferReader(snapshot.Text, offset);
		}

		public ITextSnapshot Snapshot {
			get { return snapshot; }
		}

		public ITextBufferReader BufferReader {
			get { return bufferReader; }
		}

		public int Offset {
			get { return bufferReader.Offset; }
			set { bufferReader.Offset = value; }
		}

		private string Text {
			get { return bufferReader.Text; }
		}

		public char Character {
			get { return bufferReader.Peek(); }
		}

		public bool IsAtSnapshotStart {
			get { return this.Offset == 0; }
		}

		public bool IsAtSnapshotEnd {
			get { return this.Offset >= this.Text.Length; }
		}

		public bool IsAtSnapshotLineStart {
			get { return (this.Offset == 0) || (this.Text[this.Offset - 1] == '\n'); }
		}

		public bool IsAtSnapshotLineEnd {
			get { return (this.Offset >= this.Text.Length) || (this.Text[this.Offset] == '\n'); }
		}

		public char PeekCharacter() {
			return bufferReader.Peek();
		}

		public char PeekCharacterReverse() {
			// Returns '\0' at the start, as Peek does at the end.
			return (this.Offset > 0 ? this.Text[this.Offset - 1] : '\0');
		}

		public char ReadCharacter() {
			return bufferReader.Read();
		}

		public char ReadCharacterReverse() {
			if (this.Offset == 0)
				return '\0';
			this.Offset--;
			return this.Text[this.Offset];
		}

		public bool GoToCurrentWordStart() {
			TextRange range = snapshot.GetWordTextRange(this.Offset);
			return this.MoveTo(range.StartOffset);
		}

		public bool GoToCurrentWordEnd() {
			// At a line end nothing moves, even when a word ends just before the offset.
			if (this.IsAtSnapshotLineEnd)
				return false;
			return this.MoveTo(snapshot.GetWordTextRange(this.Offset).EndOffset);
		}

		public bool GoToNextWordStart() {
			string text = this.Text;
			int offset = this.Offset;
			if (offset >= text.Length)
				return false;
			// A line feed is passed alone. From whitespace, only the whitespace run is skipped.
			// Any other run is passed whole, then the whitespace after it: in "ab  cd", 0 moves to
			// 4.
			int characterClass = TextSnapshot.GetCharacterClass(text[offset]);
			if (characterClass == 0)
				offset++;
			else if (characterClass != 1) {
				while ((offset < text.Length) && (TextSnapshot.GetCharacterClass(text[offset]) == characterClass))
					offset++;
			}
			while ((offset < text.Length) && (TextSnapshot.GetCharacterClass(text[offset]) == 1))
				offset++;
			return this.MoveTo(offset);
		}

		public bool GoToPreviousWordStart() {
			string text = this.Text;
			int offset = this.Offset;
			if (offset == 0)
				return false;
			// Whitespace before the offset is skipped first. A line feed is then stepped over only
			// if no whitespace was, so from after leading spaces the move stops at the line start.
			while ((offset > 0) && (TextSnapshot.GetCharacterClass(text[offset - 1]) == 1))
				offset--;
			if (offset > 0) {
				int characterClass = TextSnapshot.GetCharacterClass(text[offset - 1]);
				if (characterClass == 0) {
					if (offset == this.Offset)
						offset--;
				}
				else {
					while ((offset > 0) && (TextSnapshot.GetCharacterClass(text[offset - 1]) == characterClass))
						offset--;
				}
			}
			return this.MoveTo(offset);
		}

		private bool MoveTo(int offset) {
			// Returns false when the offset would not change, so callers can tell whether a move
			// happened.
			if (offset == this.Offset)
				return false;
			this.Offset = offset;
			return true;
		}
	}
}
