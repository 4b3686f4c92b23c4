using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>Merges the tags of type <typeparamref name="T"/> that several taggers provide.</summary>
	public interface ITagAggregator<T> {

		/// <summary>Returns the tags of all taggers that overlap the specified snapshot ranges, ordered by start offset.</summary>
		/// <param name="snapshotRanges">The ranges to examine.</param>
		/// <param name="parameter">An optional object (such as a view) handed to each tagger.</param>
		IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter);

		/// <summary>Occurs when tags within a range have changed in any tagger.</summary>
		event EventHandler<TagsChangedEventArgs> TagsChanged;

	}

}
