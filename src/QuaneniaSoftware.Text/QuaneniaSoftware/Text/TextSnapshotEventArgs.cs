using System;

namespace QuaneniaSoftware.Text {

	/// <summary>Event data for a document text change.</summary>
	public class TextSnapshotChangedEventArgs : EventArgs {

		/// <summary>Initializes a new instance of the <c>TextSnapshotChangedEventArgs</c> class.</summary>
		public TextSnapshotChangedEventArgs(ITextSnapshot oldSnapshot, ITextSnapshot newSnapshot, ITextChange textChange) {
			this.OldSnapshot = oldSnapshot;
			this.NewSnapshot = newSnapshot;
			this.TextChange = textChange;
		}

		/// <summary>Gets the snapshot before the change.</summary>
		public ITextSnapshot OldSnapshot { get; private set; }

		/// <summary>Gets the snapshot after the change.</summary>
		public ITextSnapshot NewSnapshot { get; private set; }

		/// <summary>Gets the change.</summary>
		public ITextChange TextChange { get; private set; }
	}

	/// <summary>Event data that names a range of a snapshot.</summary>
	public class TextSnapshotRangeEventArgs : EventArgs {

		/// <summary>Initializes a new instance of the <c>TextSnapshotRangeEventArgs</c> class.</summary>
		public TextSnapshotRangeEventArgs(TextSnapshotRange snapshotRange) {
			this.SnapshotRange = snapshotRange;
		}

		/// <summary>Gets the range.</summary>
		public TextSnapshotRange SnapshotRange { get; private set; }
	}
}
