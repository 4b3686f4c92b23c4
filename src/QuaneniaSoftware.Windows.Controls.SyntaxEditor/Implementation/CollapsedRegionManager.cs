/*
 * Tracks which parts of a text view's document are covered by collapsed-region tags, keeping them
 * as a sorted list of version ranges that follow later edits. The constructor, a document swap,
 * text edits and tag changes all lead to AddRanges, which asks the tag aggregator for the
 * non-empty tags in the affected span and merges them into the list. If anything changed, it then
 * raises RegionsChanged with the span that changed. Lookups by offset or by range search the same
 * list under the same lock, and drop deleted entries as they go. After Dispose, lookups return
 * Deleted or null.
 */
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Text.Tagging.Implementation;
using System;
using System.Collections.Generic;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation
{
	internal class CollapsedRegionManager : ICollapsedRegionManager
	{
		[Flags]
		private enum Flags
		{
			Empty = 0,
			IsActive = 1
		}

		/// <summary>
		/// Packs boolean switches into one Flags value; the setter sets or clears the given bits.
		/// </summary>
		private class FlagManager
		{
			private CollapsedRegionManager.Flags flags;

			internal bool this[CollapsedRegionManager.Flags flag]
			{
				get
				{
					// True only when every bit of flag is set, so asking for Empty (0) always
					// yields true.
					return (this.flags & flag) == flag;
				}
				set
				{
					if (value)
					{
						this.flags |= flag;
						return;
					}
					this.flags &= ~flag;
				}
			}
		}

		/// <summary>
		/// AddRange keeps the ranges sorted by start offset and not overlapping, which the binary
		/// search relies on. Each range is created with DeleteWhenZeroLength and
		/// DeleteWhenEdgeChanged, so an edit at a region's edge turns it deleted, and it is removed
		/// the next time a search or merge reaches it.
		/// </summary>
		public class NormalizedTextVersionRangeCollection
		{
			private const TextRangeTrackingModes RegionTrackingModes = TextRangeTrackingModes.DeleteWhenZeroLength | TextRangeTrackingModes.DeleteWhenEdgeChanged;

			private List<ITextVersionRange> recordList = new List<ITextVersionRange>();

			public int Count
			{
				get
				{
					return this.recordList.Count;
				}
			}

			public ITextVersionRange this[int index]
			{
				get
				{
					return this.recordList[index];
				}
			}

			/// <summary>
			/// Returns the index of the range that contains the offset, or else the bitwise
			/// complement of the index where such a range would be inserted. For ranges [10,20) and
			/// [30,40) and offset 25: mid=0 ends at 20, so i=1; mid=1 starts after 25, so high=0;
			/// range 0 ends at or before 25, so the result is ~1.
			/// </summary>
			public int BinarySearchForOffset(TextSnapshotOffset snapshotOffset)
			{
				int i = 0;
				int high = this.recordList.Count - 1;
				while (i <= high)
				{
					int mid = (i + high) / 2;
					TextSnapshotRange range;
					if (this.recordList[mid].Document == snapshotOffset.Snapshot.Document)
					{
						range = this.recordList[mid].Translate(snapshotOffset.Snapshot);
					}
					else
					{
						range = TextSnapshotRange.Deleted;
					}
					// Ranges that are deleted or from another document are removed during the
					// search; entries after mid shift down by one, so only high shrinks.
					if (range.IsDeleted)
					{
						this.recordList.RemoveAt(mid);
						high--;
						continue;
					}
					if (range.Contains(snapshotOffset.Offset))
					{
						return mid;
					}
					if (range.EndOffset <= snapshotOffset.Offset)
					{
						i = mid + 1;
					}
					else
					{
						high = mid - 1;
					}
				}
				// The offset lies before every remaining range, or the list is empty; -1 is ~0.
				if (high < 0)
				{
					return -1;
				}
				TextSnapshotRange lastRange = this.recordList[high].Translate(snapshotOffset.Snapshot);
				if (lastRange.EndOffset <= snapshotOffset.Offset)
				{
					return ~(high + 1);
				}
				return ~high;
			}

			public TextSnapshotRange AddRange(TextSnapshotRange snapshotRange, NormalizedTextSnapshotRangeCollection expandedRanges)
			{
				int newStart = int.MaxValue;
				int newEnd = 0;
				// The expanded ranges are normalized, so the first start and the last end bound
				// all of them.
				int startOffset = (expandedRanges.Count > 0 ? expandedRanges[0].StartOffset : snapshotRange.StartOffset);
				int endOffset = (expandedRanges.Count > 0 ? expandedRanges[expandedRanges.Count - 1].EndOffset : snapshotRange.EndOffset);
				// The span is widened to cover every new tag, so old records anywhere under those
				// tags are revisited.
				snapshotRange = new TextSnapshotRange(snapshotRange.Snapshot, Math.Min(snapshotRange.StartOffset, startOffset), Math.Max(snapshotRange.EndOffset, endOffset));
				int recordIndex = this.BinarySearchForOffset(new TextSnapshotOffset(snapshotRange.Snapshot, snapshotRange.StartOffset));
				if (recordIndex < 0)
				{
					recordIndex = ~recordIndex;
				}
				// Existing records and new ranges are walked in step, both in start order;
				// newStart and newEnd collect the span where the two disagree.
				int j = 0;
				while (recordIndex < this.recordList.Count && j < expandedRanges.Count)
				{
					TextSnapshotRange range = this.recordList[recordIndex].Translate(snapshotRange.Snapshot);
					TextSnapshotRange textSnapshotRange = expandedRanges[j];
					if (range.IsDeleted)
					{
						this.recordList.RemoveAt(recordIndex);
						continue;
					}
					if (range.StartOffset >= snapshotRange.EndOffset)
					{
						break;
					}
					// An identical record is kept as is; a record with the same start but a
					// different end is removed and the differing tail is added to the changed
					// span.
					if (range.StartOffset == textSnapshotRange.StartOffset)
					{
						if (range.EndOffset == textSnapshotRange.EndOffset)
						{
							recordIndex++;
							j++;
						}
						else if (range.EndOffset < textSnapshotRange.EndOffset)
						{
							newStart = Math.Min(newStart, range.EndOffset);
							newEnd = Math.Max(newEnd, textSnapshotRange.EndOffset);
							this.recordList.RemoveAt(recordIndex);
						}
						else
						{
							newStart = Math.Min(newStart, textSnapshotRange.EndOffset);
							newEnd = Math.Max(newEnd, range.EndOffset);
							this.recordList.RemoveAt(recordIndex);
						}
					}
					else if (range.StartOffset >= textSnapshotRange.EndOffset)
					{
						// The record lies wholly after the current new range, so the new range is
						// missing and is inserted before it.
						newStart = Math.Min(newStart, textSnapshotRange.StartOffset);
						newEnd = Math.Max(newEnd, textSnapshotRange.EndOffset);
						j++;
						this.recordList.Insert(recordIndex++, textSnapshotRange.ToVersionRange(RegionTrackingModes));
					}
					else
					{
						// The record starts before the current new range, so no tag matches it any
						// more; it is dropped and its extent counts as changed.
						newStart = Math.Min(newStart, range.StartOffset);
						newEnd = Math.Max(newEnd, range.EndOffset);
						this.recordList.RemoveAt(recordIndex);
					}
				}
				// Records still inside the span have no matching tag and are removed. Deleted ones
				// are removed without widening the changed span.
				while (recordIndex < this.recordList.Count)
				{
					TextSnapshotRange range = this.recordList[recordIndex].Translate(snapshotRange.Snapshot);
					if (!range.IsDeleted)
					{
						if (range.StartOffset >= snapshotRange.EndOffset)
						{
							break;
						}
						newStart = Math.Min(newStart, range.StartOffset);
						newEnd = Math.Max(newEnd, range.EndOffset);
					}
					this.recordList.RemoveAt(recordIndex);
				}
				// Remaining new ranges lie after every kept record. For an old [10,20) and a new
				// [10,25), the old one is removed with change span [20,25); inserting [10,25) here
				// widens the result to [10,25).
				while (j < expandedRanges.Count)
				{
					TextSnapshotRange textSnapshotRange = expandedRanges[j++];
					newStart = Math.Min(newStart, textSnapshotRange.StartOffset);
					newEnd = Math.Max(newEnd, textSnapshotRange.EndOffset);
					this.recordList.Insert(recordIndex++, textSnapshotRange.ToVersionRange(RegionTrackingModes));
				}
				// Nothing was inserted or removed, which AddRanges reads as no event to raise.
				if (newStart == int.MaxValue)
				{
					return TextSnapshotRange.Deleted;
				}
				return new TextSnapshotRange(snapshotRange.Snapshot, newStart, newEnd);
			}

			public void Clear()
			{
				this.recordList.Clear();
			}
		}

		/// <summary>
		/// Index of the last region found by GetCollapsedRange; repeated lookups inside the same
		/// region skip the binary search.
		/// </summary>
		private int currentIndex;

		private ITagAggregator<ICollapsedRegionTag> collapsedRegionTagAggregator;

		private CollapsedRegionManager.NormalizedTextVersionRangeCollection collapsedRegions = new CollapsedRegionManager.NormalizedTextVersionRangeCollection();

		private CollapsedRegionManager.FlagManager flagManager = new CollapsedRegionManager.FlagManager();

		private ITextView view;

		public ITextView View
		{
			get
			{
				return this.view;
			}
			private set
			{
				this.view = value;
			}
		}

		public event EventHandler<TextSnapshotRangeEventArgs> RegionsChanged;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public CollapsedRegionManager(ITextView view)
		{
			if (view == null)
			{
				throw new ArgumentNullException("view");
			}
			this.View = view;
			this.flagManager[CollapsedRegionManager.Flags.IsActive] = true;
			this.collapsedRegionTagAggregator = view.CreateTagAggregator<ICollapsedRegionTag>();
			this.collapsedRegionTagAggregator.TagsChanged += this.OnTagsChanged;
			view.SyntaxEditor.DocumentChanged += this.OnSyntaxEditorDocumentChanged;
			view.SyntaxEditor.DocumentTextChanged += this.OnSyntaxEditorDocumentTextChanged;
			// Handlers are attached before the first scan of the whole current snapshot, so edits
			// and tag changes after it keep the list up to date.
			this.AddRanges(view.CurrentSnapshot.SnapshotRange);
		}

		private void OnSyntaxEditorDocumentChanged(object sender, EditorDocumentChangedEventArgs e)
		{
			// Old records belong to the previous document and are discarded; when the new document
			// is null, the list stays empty.
			this.collapsedRegions.Clear();
			if (e.NewValue == null)
			{
				return;
			}
			this.AddRanges(e.NewValue.CurrentSnapshot.SnapshotRange);
		}

		private void OnSyntaxEditorDocumentTextChanged(object sender, EditorSnapshotChangedEventArgs e)
		{
			this.AddRanges(e.ChangedSnapshotRange);
		}

		private void OnTagsChanged(object sender, TagsChangedEventArgs e)
		{
			this.AddRanges(e.SnapshotRange);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		private void OnViewLoaded(object sender, RoutedEventArgs e)
		{
			this.Dispose();
		}

		private void AddRanges(TextSnapshotRange snapshotRange)
		{
			// The same lock guards the lookups, so readers never see a merge half done.
			lock (this.collapsedRegions)
			{
				IEnumerable<TagSnapshotRange<ICollapsedRegionTag>> tags = this.collapsedRegionTagAggregator.GetTags(new NormalizedTextSnapshotRangeCollection(new TextSnapshotRange[]
				{
					snapshotRange
				}), this.View);
				List<TextSnapshotRange> ranges = new List<TextSnapshotRange>();
				if (tags != null)
				{
					foreach (TagSnapshotRange<ICollapsedRegionTag> current in tags)
					{
						// Zero-length tags are skipped; with DeleteWhenZeroLength they would be
						// deleted as soon as they were tracked.
						if (!current.SnapshotRange.IsZeroLength)
						{
							ranges.Add(current.SnapshotRange);
						}
					}
				}
				NormalizedTextSnapshotRangeCollection expandedRanges = new NormalizedTextSnapshotRangeCollection(ranges, false);
				TextSnapshotRange updatedRange = this.collapsedRegions.AddRange(snapshotRange, expandedRanges);
				// No event is raised when the merge found nothing different.
				if (!updatedRange.IsDeleted)
				{
					this.OnRegionsChanged(new TextSnapshotRangeEventArgs(updatedRange));
				}
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public void Dispose()
		{
			// A second call returns here, so unsubscription and the aggregator's disposal run
			// once.
			if (!this.flagManager[CollapsedRegionManager.Flags.IsActive])
			{
				return;
			}
			this.flagManager[CollapsedRegionManager.Flags.IsActive] = false;
			this.OnDisposed();
		}

		public TextSnapshotRange GetCollapsedRange(TextSnapshotOffset snapshotOffset)
		{
			if (!this.flagManager[CollapsedRegionManager.Flags.IsActive])
			{
				return TextSnapshotRange.Deleted;
			}
			lock (this.collapsedRegions)
			{
				if (this.collapsedRegions.Count > 0)
				{
					// A cached range is translated only when it belongs to the same document as
					// the snapshot.
					if (this.currentIndex < this.collapsedRegions.Count && this.collapsedRegions[this.currentIndex].Document == snapshotOffset.Snapshot.Document)
					{
						TextSnapshotRange range = this.collapsedRegions[this.currentIndex].Translate(snapshotOffset.Snapshot);
						if (range.Contains(snapshotOffset.Offset))
						{
							return range;
						}
					}
					// A negative result means no region contains the offset; the cached index then
					// stays as it was.
					int index = this.collapsedRegions.BinarySearchForOffset(snapshotOffset);
					if (index >= 0)
					{
						this.currentIndex = index;
						return this.collapsedRegions[index].Translate(snapshotOffset.Snapshot);
					}
				}
				return TextSnapshotRange.Deleted;
			}
		}

		public NormalizedTextSnapshotRangeCollection GetCollapsedRanges(TextSnapshotRange snapshotRange)
		{
			NormalizedTextSnapshotRangeCollection result;
			int index;
			if (!this.flagManager[CollapsedRegionManager.Flags.IsActive])
			{
				return null;
			}
			lock (this.collapsedRegions)
			{
				if (this.collapsedRegions.Count <= 0)
				{
					return null;
				}
				// Starts at the region that contains the start offset, or at the first region
				// after it.
				index = this.collapsedRegions.BinarySearchForOffset(new TextSnapshotOffset(snapshotRange.Snapshot, snapshotRange.StartOffset));
				if (index < 0)
				{
					index = ~index;
				}
				if (index >= this.collapsedRegions.Count)
				{
					return null;
				}
				List<TextSnapshotRange> ranges = null;
				while (index < this.collapsedRegions.Count)
				{
					TextSnapshotRange textSnapshotRange = this.collapsedRegions[index].Translate(snapshotRange.Snapshot);
					if (!textSnapshotRange.IsDeleted)
					{
						// Regions are sorted, so the first live one that misses the span ends the
						// scan.
						if (!textSnapshotRange.OverlapsWith(snapshotRange))
						{
							break;
						}
						if (ranges == null)
						{
							ranges = new List<TextSnapshotRange>();
						}
						ranges.Add(textSnapshotRange);
					}
					index++;
				}
				// Null, not an empty collection, is returned when no region overlaps.
				if (ranges == null)
				{
					result = null;
				}
				else
				{
					result = new NormalizedTextSnapshotRangeCollection(ranges, false);
				}
			}
			return result;
		}

		protected virtual void OnDisposed()
		{
			// Undoes the constructor's three subscriptions, then disposes the aggregator it
			// created.
			this.View.SyntaxEditor.DocumentTextChanged -= this.OnSyntaxEditorDocumentTextChanged;
			this.View.SyntaxEditor.DocumentChanged -= this.OnSyntaxEditorDocumentChanged;
			this.collapsedRegionTagAggregator.TagsChanged -= this.OnTagsChanged;
			((IDisposable)this.collapsedRegionTagAggregator).Dispose();
		}

		protected virtual void OnRegionsChanged(TextSnapshotRangeEventArgs e)
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a null invocation.
			EventHandler<TextSnapshotRangeEventArgs> eventHandler = this.RegionsChanged;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}
	}
}
