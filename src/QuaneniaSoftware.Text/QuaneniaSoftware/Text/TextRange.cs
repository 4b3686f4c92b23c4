using System;
using System.Globalization;

namespace QuaneniaSoftware.Text {

	/// <summary>Represents a range of offsets; the end may precede the start.</summary>
	public struct TextRange : IEquatable<TextRange> {

		private int startOffset;
		private int endOffset;

		/// <summary>The range that marks a deleted (lost) range.</summary>
		public static readonly TextRange Deleted = new TextRange(-1, -1);

		/// <summary>Initializes a zero-length range at <paramref name="offset"/>.</summary>
		public TextRange(int offset) : this(offset, offset) {}

		/// <summary>Initializes a new instance of the <c>TextRange</c> structure.</summary>
		public TextRange(int startOffset, int endOffset) {
			this.startOffset = startOffset;
			this.endOffset = endOffset;
		}

		/// <summary>Creates a range from a start offset and a length.</summary>
		public static TextRange FromSpan(int offset, int length) {
			return new TextRange(offset, offset + length);
		}

		/// <summary>Returns the smallest normalized range that covers both ranges.</summary>
		public static TextRange Union(TextRange range1, TextRange range2) {
			return new TextRange(Math.Min(range1.FirstOffset, range2.FirstOffset), Math.Max(range1.LastOffset, range2.LastOffset));
		}

		/// <summary>Gets the start offset.</summary>
		public int StartOffset {
			get { return startOffset; }
		}

		/// <summary>Gets the end offset.</summary>
		public int EndOffset {
			get { return endOffset; }
		}

		/// <summary>Gets the lower of the two offsets.</summary>
		public int FirstOffset {
			get { return Math.Min(startOffset, endOffset); }
		}

		/// <summary>Gets the higher of the two offsets.</summary>
		public int LastOffset {
			get { return Math.Max(startOffset, endOffset); }
		}

		/// <summary>Gets the end offset minus the start offset (negative when not normalized).</summary>
		public int Length {
			get { return endOffset - startOffset; }
		}

		/// <summary>Gets the number of characters covered.</summary>
		public int AbsoluteLength {
			get { return Math.Abs(endOffset - startOffset); }
		}

		/// <summary>Gets whether the range is <see cref="Deleted"/>.</summary>
		public bool IsDeleted {
			get { return (startOffset < 0) || (endOffset < 0); }
		}

		/// <summary>Gets whether the range covers no character.</summary>
		public bool IsZeroLength {
			get { return startOffset == endOffset; }
		}

		/// <summary>Gets this range with the first offset as its start.</summary>
		public TextRange NormalizedTextRange {
			get { return new TextRange(this.FirstOffset, this.LastOffset); }
		}

		/// <summary>Swaps the offsets if the end precedes the start.</summary>
		public void Normalize() {
			if (startOffset > endOffset) {
				int offset = startOffset;
				startOffset = endOffset;
				endOffset = offset;
			}
		}

		/// <summary>Gets whether <paramref name="offset"/> is covered by the range (a zero-length range contains its own offset).</summary>
		public bool Contains(int offset) {
			if (this.IsZeroLength)
				return offset == startOffset;
			return (offset >= this.FirstOffset) && (offset < this.LastOffset);
		}

		/// <summary>Gets whether the ranges overlap or touch.</summary>
		public bool IntersectsWith(TextRange range) {
			return (range.FirstOffset <= this.LastOffset) && (range.LastOffset >= this.FirstOffset);
		}

		/// <summary>Gets whether the ranges share at least one character.</summary>
		public bool OverlapsWith(TextRange range) {
			return (range.FirstOffset < this.LastOffset) && (range.LastOffset > this.FirstOffset);
		}

		/// <inheritdoc/>
		public bool Equals(TextRange other) {
			return (startOffset == other.startOffset) && (endOffset == other.endOffset);
		}

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			return (obj is TextRange) && this.Equals((TextRange)obj);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return (startOffset << 16) ^ endOffset;
		}

		/// <inheritdoc/>
		public override string ToString() {
			return String.Format(CultureInfo.InvariantCulture, "{0}-{1}", startOffset, endOffset);
		}

		public static bool operator ==(TextRange left, TextRange right) { return left.Equals(right); }
		public static bool operator !=(TextRange left, TextRange right) { return !left.Equals(right); }
	}
}
