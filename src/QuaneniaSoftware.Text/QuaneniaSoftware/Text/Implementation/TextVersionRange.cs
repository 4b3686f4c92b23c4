namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>A text range tracked through the versions of a document.</summary>
	internal class TextVersionRange : ITextVersionRange {

		private readonly ITextVersion version;
		private readonly TextRange textRange;
		private readonly TextRangeTrackingModes trackingModes;
		private ITextVersion cachedVersion;
		private TextRange cachedRange;

		internal TextVersionRange(ITextSnapshot snapshot, TextRange textRange, TextRangeTrackingModes trackingModes) {
			this.version = snapshot.Version;
			this.textRange = textRange;
			this.trackingModes = trackingModes;
			cachedVersion = version;
			cachedRange = textRange;
		}

		public ITextDocument Document {
			get { return version.Document; }
		}

		public TextSnapshotRange Translate(ITextSnapshot snapshot) {
			ITextVersion target = snapshot.Version;
			TextRange range;
			// Forward targets start from the last translated version and range, so only new
			// versions are walked. Earlier targets translate from the original version and leave
			// the cache alone.
			if (target.Number >= cachedVersion.Number) {
				// A range once lost stays lost in later versions
				range = (cachedRange.IsDeleted ? cachedRange : TextVersionTranslator.TranslateRange(cachedVersion, target, cachedRange, trackingModes));
				cachedVersion = target;
				cachedRange = range;
			}
			else
				range = TextVersionTranslator.TranslateRange(version, target, textRange, trackingModes);
			// A lost range yields TextSnapshotRange.Deleted, not a range in the snapshot.
			return (range.IsDeleted ? TextSnapshotRange.Deleted : new TextSnapshotRange(snapshot, range));
		}

		public override string ToString() {
			return textRange.ToString();
		}
	}
}
