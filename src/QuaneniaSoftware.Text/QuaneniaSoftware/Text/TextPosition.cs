using System;
using System.Globalization;

namespace QuaneniaSoftware.Text {

	/// <summary>Represents a zero-based line and character position within a snapshot.</summary>
	public struct TextPosition : IComparable<TextPosition>, IEquatable<TextPosition> {

		private readonly int line;
		private readonly int character;

		/// <summary>A position that marks "no position".</summary>
		public static readonly TextPosition Empty = new TextPosition(-1, -1);

		/// <summary>The same "no position" value as <see cref="Empty"/>.</summary>
		public static readonly TextPosition Null = Empty;

		/// <summary>Initializes a new instance of the <c>TextPosition</c> structure.</summary>
		public TextPosition(int line, int character) {
			this.line = line;
			this.character = character;
		}

		/// <summary>Gets the zero-based line index.</summary>
		public int Line {
			get { return line; }
		}

		/// <summary>Gets the zero-based character index within the line.</summary>
		public int Character {
			get { return character; }
		}

		/// <summary>Gets whether this is the "no position" value.</summary>
		public bool IsEmpty {
			get { return (line < 0) && (character < 0); }
		}

		/// <summary>Compares two positions, first by line then by character.</summary>
		public int CompareTo(TextPosition other) {
			if (line != other.line)
				return line.CompareTo(other.line);
			return character.CompareTo(other.character);
		}

		/// <inheritdoc/>
		public bool Equals(TextPosition other) {
			return (line == other.line) && (character == other.character);
		}

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			return (obj is TextPosition) && this.Equals((TextPosition)obj);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return (line << 16) ^ character;
		}

		/// <inheritdoc/>
		public override string ToString() {
			return String.Format(CultureInfo.InvariantCulture, "({0},{1})", line, character);
		}

		public static bool operator ==(TextPosition left, TextPosition right) { return left.Equals(right); }
		public static bool operator !=(TextPosition left, TextPosition right) { return !left.Equals(right); }
		public static bool operator <(TextPosition left, TextPosition right) { return left.CompareTo(right) < 0; }
		public static bool operator >(TextPosition left, TextPosition right) { return left.CompareTo(right) > 0; }
		public static bool operator <=(TextPosition left, TextPosition right) { return left.CompareTo(right) <= 0; }
		public static bool operator >=(TextPosition left, TextPosition right) { return left.CompareTo(right) >= 0; }
	}
}
