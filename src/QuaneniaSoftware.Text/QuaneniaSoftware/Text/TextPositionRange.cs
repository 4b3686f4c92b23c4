using System;
using System.Globalization;

namespace QuaneniaSoftware.Text {

	/// <summary>Represents a range between two <see cref="TextPosition"/> values; the end may precede the start.</summary>
	public struct TextPositionRange : IEquatable<TextPositionRange> {

		private TextPosition startPosition;
		private TextPosition endPosition;

		/// <summary>Initializes a zero-length range at <paramref name="position"/>.</summary>
		public TextPositionRange(TextPosition position) : this(position, position) {}

		/// <summary>Initializes a new instance of the <c>TextPositionRange</c> structure.</summary>
		public TextPositionRange(TextPosition startPosition, TextPosition endPosition) {
			this.startPosition = startPosition;
			this.endPosition = endPosition;
		}

		/// <summary>Gets the start position.</summary>
		public TextPosition StartPosition {
			get { return startPosition; }
		}

		/// <summary>Gets the end position.</summary>
		public TextPosition EndPosition {
			get { return endPosition; }
		}

		/// <summary>Gets the position that comes first in the text.</summary>
		public TextPosition FirstPosition {
			get { return (startPosition <= endPosition ? startPosition : endPosition); }
		}

		/// <summary>Gets the position that comes last in the text.</summary>
		public TextPosition LastPosition {
			get { return (startPosition <= endPosition ? endPosition : startPosition); }
		}

		/// <summary>Gets whether the start and end positions are the same.</summary>
		public bool IsZeroLength {
			get { return startPosition == endPosition; }
		}

		/// <summary>Gets the number of lines the range touches.</summary>
		public int Lines {
			get { return Math.Abs(endPosition.Line - startPosition.Line) + 1; }
		}

		/// <summary>Gets this range with the first position as its start.</summary>
		public TextPositionRange NormalizedTextPositionRange {
			get { return new TextPositionRange(this.FirstPosition, this.LastPosition); }
		}

		/// <summary>Swaps the positions if the end precedes the start.</summary>
		public void Normalize() {
			if (startPosition > endPosition) {
				TextPosition position = startPosition;
				startPosition = endPosition;
				endPosition = position;
			}
		}

		/// <summary>Gets whether <paramref name="position"/> lies within the range, both ends included.</summary>
		public bool IntersectsWith(TextPosition position) {
			return (position >= this.FirstPosition) && (position <= this.LastPosition);
		}

		/// <summary>Gets whether the two ranges intersect or touch.</summary>
		public bool IntersectsWith(TextPositionRange range) {
			return (range.FirstPosition <= this.LastPosition) && (range.LastPosition >= this.FirstPosition);
		}

		/// <inheritdoc/>
		public bool Equals(TextPositionRange other) {
			return (startPosition == other.startPosition) && (endPosition == other.endPosition);
		}

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			return (obj is TextPositionRange) && this.Equals((TextPositionRange)obj);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return startPosition.GetHashCode() ^ (endPosition.GetHashCode() << 7);
		}

		/// <inheritdoc/>
		public override string ToString() {
			return String.Format(CultureInfo.InvariantCulture, "{0}-{1}", startPosition, endPosition);
		}

		public static bool operator ==(TextPositionRange left, TextPositionRange right) { return left.Equals(right); }
		public static bool operator !=(TextPositionRange left, TextPositionRange right) { return !left.Equals(right); }
	}
}
