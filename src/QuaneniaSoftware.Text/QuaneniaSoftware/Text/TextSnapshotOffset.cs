using System;
using System.Globalization;

namespace QuaneniaSoftware.Text {

	/// <summary>Represents an offset within a specific <see cref="ITextSnapshot"/>.</summary>
	public struct TextSnapshotOffset : IEquatable<TextSnapshotOffset> {

		private readonly ITextSnapshot snapshot;
		private readonly int offset;

		/// <summary>Initializes a new instance of the <c>TextSnapshotOffset</c> structure.</summary>
		public TextSnapshotOffset(ITextSnapshot snapshot, int offset) {
			if (snapshot == null)
				throw new ArgumentNullException("snapshot");
			// Offset equal to Length is allowed because it is the position after the last
			// character: a 10-character snapshot accepts 0 through 10.
			if ((offset < 0) || (offset > snapshot.Length))
				throw new ArgumentOutOfRangeException("offset");
			this.snapshot = snapshot;
			this.offset = offset;
		}

		/// <summary>Gets the snapshot.</summary>
		public ITextSnapshot Snapshot {
			get { return snapshot; }
		}

		/// <summary>Gets the offset within the snapshot.</summary>
		public int Offset {
			get { return offset; }
		}

		/// <inheritdoc/>
		public bool Equals(TextSnapshotOffset other) {
			// Interface == compares references, so the same offset in two different snapshots is
			// not equal.
			return (snapshot == other.snapshot) && (offset == other.offset);
		}

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			return (obj is TextSnapshotOffset) && this.Equals((TextSnapshotOffset)obj);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			// default(TextSnapshotOffset) has a null snapshot and never goes through the
			// constructor check, hence the null test.
			return offset ^ (snapshot != null ? snapshot.GetHashCode() : 0);
		}

		/// <inheritdoc/>
		public override string ToString() {
			return offset.ToString(CultureInfo.InvariantCulture);
		}

		public static bool operator ==(TextSnapshotOffset left, TextSnapshotOffset right) { return left.Equals(right); }
		public static bool operator !=(TextSnapshotOffset left, TextSnapshotOffset right) { return !left.Equals(right); }
	}
}
