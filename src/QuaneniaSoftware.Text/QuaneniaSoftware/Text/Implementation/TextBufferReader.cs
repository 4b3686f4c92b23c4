using System;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>Reads the characters of a string forward.</summary>
	internal class TextBufferReader : ITextBufferReader {

		private readonly string text;
		private int offset;

		internal TextBufferReader(string text, int offset) {
			this.text = text;
			this.Offset = offset;
		}

		internal string Text {
			get { return text; }
		}

		public bool IsAtEnd {
			get { return offset >= text.Length; }
		}

		public int Offset {
			get { return offset; }
			set {
				// Offset may equal the text length, the position after the last character; Peek
				// and Read then return '\0'.
				if ((value < 0) || (value > text.Length))
					throw new ArgumentOutOfRangeException("value");
				offset = value;
			}
		}

		public char Peek() {
			return (offset < text.Length ? text[offset] : '\0');
		}

		public char Read() {
			return (offset < text.Length ? text[offset++] : '\0');
		}

		public bool ReadThrough(char character, int maxOffset) {
			// Stops at maxOffset or at the text end, whichever comes first; on success the offset
			// is just past the found character.
			int end = Math.Min(maxOffset, text.Length);
			while (offset < end) {
				if (text[offset++] == character)
					return true;
			}
			return false;
		}
	}
}
