using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuaneniaSoftware.Text {

	/// <summary>
	/// A read-only list of normalized ranges of one snapshot, sorted by offset, with overlapping ranges merged;
	/// ranges of other snapshots are translated to the first range's snapshot, and deleted ranges are dropped.
	/// </summary>
	public class NormalizedTextSnapshotRangeCollection : ReadOnlyCollection<TextSnapshotRange> {

		/// <summary>Initializes a new instance that also merges ranges that touch.</summary>
		public NormalizedTextSnapshotRangeCollection(IEnumerable<TextSnapshotRange> snapshotRanges) : this(snapshotRanges, true) {}

		/// <summary>Initializes a new instance; <paramref name="mergeAdjacent"/> tells whether ranges that only touch are merged.</summary>
		public NormalizedTextSnapshotRangeCollection(IEnumerable<TextSnapshotRange> snapshotRanges, bool mergeAdjacent) : base(Normalize(snapshotRanges, mergeAdjacent)) {}

		private static IList<TextSnapshotRange> Normalize(IEnumerable<TextSnapshotRange> snapshotRanges, bool mergeAdjacent) {
			if (snapshotRanges == null)
				throw new ArgumentNullException("snapshotRanges");
			ITextSnapshot snapshot = null;
			List<TextRange> ranges = new List<TextRange>();
			foreach (TextSnapshotRange snapshotRange in snapshotRanges) {
				if (snapshotRange.IsDeleted)
					continue;
				if (snapshot == null)
					snapshot = snapshotRange.Snapshot;
				TextSnapshotRange range = snapshotRange.TranslateTo(snapshot, TextRangeTrackingModes.Default);
				if (!range.IsDeleted)
					ranges.Add(range.TextRange.NormalizedTextRange);
			}
			ranges.Sort(delegate(TextRange x, TextRange y) {
				return (x.StartOffset != y.StartOffset ? x.StartOffset.CompareTo(y.StartOffset) : x.EndOffset.CompareTo(y.EndOffset));
			});

			List<TextSnapshotRange> result = new List<TextSnapshotRange>();
			for (int index = 0; index < ranges.Count; ) {
				int start = ranges[index].StartOffset;
				int end = ranges[index].EndOffset;
				for (index++; index < ranges.Count; index++) {
					TextRange next = ranges[index];
					if ((next.StartOffset > end) || ((next.StartOffset == end) && !mergeAdjacent))
						break;
					end = Math.Max(end, next.EndOffset);
				}
				result.Add(new TextSnapshotRange(snapshot, start, end));
			}
			return result;
		}
	}
}
