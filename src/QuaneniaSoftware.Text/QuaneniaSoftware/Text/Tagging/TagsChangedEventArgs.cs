namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>Provides the range whose tags have changed.</summary>
	public class TagsChangedEventArgs : TextSnapshotRangeEventArgs {

		/// <summary>Initializes a new instance of the <c>TagsChangedEventArgs</c> class.</summary>
		public TagsChangedEventArgs(TextSnapshotRange snapshotRange) : base(snapshotRange) {}

	}

}
