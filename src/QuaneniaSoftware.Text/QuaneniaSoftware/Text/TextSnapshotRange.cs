using System;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Text {

	/// <summary>Represents a <see cref="TextRange"/> within a specific <see cref="ITextSnapshot"/>.</summary>
	public struct TextSnapshotRange : IEquatable<TextSnapshotRange> {

		private readonly ITextSnapshot snapshot;
		private readonly TextRange textRange;

		/// <summary>The range that marks a deleted (lost) range.</summary>
		public static readonly TextSnapshotRange Deleted = new TextSnapshotRange();

		/// <summary>Initializes a new instance of the <c>TextSnapshotRange</c> structure.</summary>
		public TextSnapshotRange(ITextSnapshot snapshot, TextRange textRange) {
			if (snapshot == null)
				throw new ArgumentNullException("snapshot");
			if ((textRange.FirstOffset < 0) || (textRange.LastOffset > snapshot.Length))
				throw new ArgumentOutOfRangeException("textRange");
			this.snapshot = snapshot;
			this.textRange = textRange;
		}

		/// <summary>Initializes a new instance of the <c>TextSnapshotRange</c> structure.</summary>
		public TextSnapshotRange(ITextSnapshot snapshot, int startOffset, int endOffset) : this(snapshot, new TextRange(startOffset, endOffset)) {}

		/// <summary>Gets the snapshot.</summary>
		public ITextSnapshot Snapshot {
			get { return snapshot; }
		}

		/// <summary>Gets the text range.</summary>
		public TextRange TextRange {
			get { return (snapshot != null ? textRange : TextRange.Deleted); }
		}

		/// <summary>Gets the start offset.</summary>
		public int StartOffset {
			get { return this.TextRange.StartOffset; }
		}

		/// <summary>Gets the end offset.</summary>
		public int EndOffset {
			get { return this.TextRange.EndOffset; }
		}

		/// <summary>Gets whether this is the <see cref="Deleted"/> range.</summary>
		public bool IsDeleted {
			get { return (snapshot == null) || textRange.IsDeleted; }
		}

		/// <summary>Gets whether the range covers no character.</summary>
		public bool IsZeroLength {
			get { return textRange.IsZeroLength; }
		}

		/// <summary>Gets whether <paramref name="offset"/> is covered by the range.</summary>
		public bool Contains(int offset) {
			return !this.IsDeleted && textRange.Contains(offset);
		}

		/// <summary>Gets whether the ranges share at least one character, once <paramref name="range"/> is translated to this snapshot.</summary>
		public bool OverlapsWith(TextSnapshotRange range) {
			if (this.IsDeleted || range.IsDeleted)
				return false;
			if (range.snapshot != snapshot)
				range = range.TranslateTo(snapshot, TextRangeTrackingModes.Default);
			return !range.IsDeleted && textRange.OverlapsWith(range.textRange);
		}

		/// <summary>Returns the range translated to another snapshot of the same document.</summary>
		public TextSnapshotRange TranslateTo(ITextSnapshot targetSnapshot, TextRangeTrackingModes trackingModes) {
			if (this.IsDeleted)
				return Deleted;
			if (targetSnapshot == null)
				throw new ArgumentNullException("targetSnapshot");
			if (targetSnapshot == snapshot)
				return this;
			TextRange range = TextVersionTranslator.TranslateRange(snapshot, targetSnapshot, textRange, trackingModes);
			return (range.IsDeleted ? Deleted : new TextSnapshotRange(targetSnapshot, range));
		}

		/// <summary>Returns an <see cref="ITextVersionRange"/> that tracks this range through later versions.</summary>
		public ITextVersionRange ToVersionRange(TextRangeTrackingModes trackingModes) {
			if (this.IsDeleted)
				throw new InvalidOperationException();
			return new TextVersionRange(snapshot, textRange, trackingModes);
		}

		/// <inheritdoc/>
		public bool Equals(TextSnapshotRange other) {
			return (snapshot == other.snapshot) && (textRange == other.textRange);
		}

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			return (obj is TextSnapshotRange) && this.Equals((TextSnapshotRange)obj);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return textRange.GetHashCode() ^ (snapshot != null ? snapshot.GetHashCode() : 0);
		}

		/// <inheritdoc/>
		public override string ToString() {
			return textRange.ToString();
		}

		public static bool operator ==(TextSnapshotRange left, TextSnapshotRange right) { return left.Equals(right); }
		public static bool operator !=(TextSnapshotRange left, TextSnapshotRange right) { return !left.Equals(right); }
	}
}
