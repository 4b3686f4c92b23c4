using System;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>An immutable version of a <see cref="TextDocument"/>'s text; lines end with a single line feed.</summary>
	public class TextSnapshot : ITextSnapshot {

		private readonly TextDocument document;
		private readonly TextVersion version;
		private readonly string text;
		private TextSnapshotLineCollection lines;

		internal TextSnapshot(TextDocument document, TextVersion version, string text) {
			this.document = document;
			this.version = version;
			this.text = text;
		}

		internal TextDocument TextDocument {
			get { return document; }
		}

		/// <inheritdoc/>
		public ITextDocument Document {
			get { return document; }
		}

		/// <inheritdoc/>
		public ITextVersion Version {
			get { return version; }
		}

		/// <inheritdoc/>
		public int Length {
			get { return text.Length; }
		}

		/// <inheritdoc/>
		public char this[int offset] {
			get { return text[offset]; }
		}

		/// <inheritdoc/>
		public string Text {
			get { return text; }
		}

		/// <inheritdoc/>
		public ITextSnapshotLineCollection Lines {
			get {
				// Line starts are computed on first use and kept; the snapshot's text never
				// changes, so the cache stays valid.
				if (lines == null)
					lines = new TextSnapshotLineCollection(this);
				return lines;
			}
		}

		/// <inheritdoc/>
		public TextSnapshotRange SnapshotRange {
			get { return new TextSnapshotRange(this, 0, text.Length); }
		}

		/// <inheritdoc/>
		public ITextChange CreateTextChange(ITextChangeType type, ITextChangeOptions options) {
			return new TextChange(this, type, options);
		}

		/// <inheritdoc/>
		public ITextSnapshotReader GetReader(int offset) {
			return new TextSnapshotReader(this, offset);
		}

		/// <inheritdoc/>
		public string GetSubstring(TextRange textRange) {
			return text.Substring(textRange.FirstOffset, textRange.AbsoluteLength);
		}

		/// <inheritdoc/>
		public string GetSubstring(TextRange textRange, LineTerminator lineTerminator) {
			string result = this.GetSubstring(textRange);
			switch (lineTerminator) {
				case LineTerminator.None:
					// None joins lines: "a\nb" becomes "ab".
					return result.Replace("\n", string.Empty);
				case LineTerminator.CarriageReturn:
					return result.Replace('\n', '\r');
				case LineTerminator.CarriageReturnNewline:
					return result.Replace("\n", "\r\n");
				default:
					return result;
			}
		}

		/// <inheritdoc/>
		public TextRange GetWordTextRange(int offset) {
			if ((offset < 0) || (offset > text.Length))
				throw new ArgumentOutOfRangeException("offset");
			int classOffset = offset;
			// At a line feed or at the end, the word is the one just before the offset. At the
			// start of an empty line, the result is an empty range at the offset.
			if ((offset == text.Length) || (text[offset] == '\n')) {
				if ((offset == 0) || (text[offset - 1] == '\n'))
					return new TextRange(offset);
				classOffset = offset - 1;
			}
			int characterClass = GetCharacterClass(text[classOffset]);
			int start = classOffset;
			// classOffset never lands on a line feed, and a line feed has a class of its own, so
			// the range never crosses a line.
			while ((start > 0) && (GetCharacterClass(text[start - 1]) == characterClass))
				start--;
			int end = classOffset + 1;
			while ((end < text.Length) && (GetCharacterClass(text[end]) == characterClass))
				end++;
			return new TextRange(start, end);
		}

		/// <inheritdoc/>
		public TextPosition OffsetToPosition(int offset) {
			if ((offset < 0) || (offset > text.Length))
				throw new ArgumentOutOfRangeException("offset");
			return TextSnapshotLineCollection.OffsetToPosition(this.LineStarts, offset);
		}

		/// <inheritdoc/>
		public int PositionToOffset(TextPosition position) {
			// Lines before the first clamp to 0, and lines past the last clamp to the end. The
			// character is clamped into the line, so "ab\ncd" at (0, 9) gives offset 2.
			if (position.Line < 0)
				return 0;
			int[] lineStarts = this.LineStarts;
			if (position.Line >= lineStarts.Length)
				return text.Length;
			TextRange lineRange = this.Lines.GetLineTextRange(position.Line);
			return lineRange.StartOffset + Math.Max(0, Math.Min(position.Character, lineRange.Length));
		}

		/// <inheritdoc/>
		public override string ToString() {
			return text;
		}

		/// <summary>Gets the start offset of each line.</summary>
		internal int[] LineStarts {
			get { return ((TextSnapshotLineCollection)this.Lines).LineStarts; }
		}

		/// <summary>Returns the class of a character for word moves: 0 line feed, 1 whitespace, 2 word, 3 other.</summary>
		internal static int GetCharacterClass(char c) {
			if (c == '\n')
				return 0;
			if (char.IsWhiteSpace(c))
				return 1;
			if (char.IsLetterOrDigit(c) || (c == '_'))
				return 2;
			return 3;
		}

		/// <summary>Returns the text with each carriage return/line feed pair or lone carriage return made a line feed.</summary>
		internal static string NormalizeLineTerminators(string text) {
			if (text == null)
				return string.Empty;
			if (text.IndexOf('\r') == -1)
				return text;
			// Pairs are replaced first, so "\r\n" becomes one line feed, not two.
			return text.Replace("\r\n", "\n").Replace('\r', '\n');
		}
	}
}
