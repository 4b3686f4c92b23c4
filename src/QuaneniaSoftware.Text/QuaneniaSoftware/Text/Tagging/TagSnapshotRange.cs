namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>Pairs a tag with the snapshot range it covers.</summary>
	public class TagSnapshotRange<T> {

		private readonly TextSnapshotRange snapshotRange;
		private readonly T tag;

		/// <summary>Initializes a new instance of the <c>TagSnapshotRange</c> class.</summary>
		public TagSnapshotRange(TextSnapshotRange snapshotRange, T tag) {
			this.snapshotRange = snapshotRange;
			this.tag = tag;
		}

		/// <summary>Gets the snapshot range that the tag covers.</summary>
		public TextSnapshotRange SnapshotRange {
			get { return snapshotRange; }
		}

		/// <summary>Gets the tag.</summary>
		public T Tag {
			get { return tag; }
		}

	}

}
