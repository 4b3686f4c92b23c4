using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>Provides tags of type <typeparamref name="T"/> over ranges of a snapshot.</summary>
	public interface ITagger<T> {

		/// <summary>Returns the tags that overlap the specified snapshot ranges.</summary>
		/// <param name="snapshotRanges">The ranges to examine.</param>
		/// <param name="parameter">An optional object (such as a view) that the tagger may use.</param>
		IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter);

		/// <summary>Occurs when tags within a range have changed.</summary>
		event EventHandler<TagsChangedEventArgs> TagsChanged;

	}

}
