#define CODE_ANALYSIS

using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;

namespace QuaneniaSoftware.Internal.Implementation
{
	/// <summary>
	/// Represents a collection of line wrap points, ordered by offset.
	/// </summary>
	internal class LineWrapPointCollection
	{
		private List<TextViewLineCacheRange> points = new List<TextViewLineCacheRange>();

		/// <summary>
		/// Binary-searches for a matched line wrap point within the specified range.
		/// </summary>
		/// <param name="key">The offset to look for</param>
		/// <returns>
		/// Returns the index of the matched line wrap point, or the complement of the insertion index.
		/// </returns>
		private int FindIndex(int key)
		{
			int low = 0;
			int high = this.points.Count - 1;
			while (low <= high)
			{
				int middle = (low + high) / 2;
				QuaneniaSoftware.Text.TextRange textRange = this.points[middle].TextRange;
				if (textRange.Contains(key))
				{
					return middle;
				}
				if (this.points[middle].TextRange.EndOffset <= key)
				{
					low = middle + 1;
				}
				else
				{
					high = middle - 1;
				}
			}
			// The key lies before every entry, or the list is empty. -1 is the complement of
			// insertion index 0.
			if (high < 0)
			{
				return -1;
			}
			// Nothing contains the key here, so the result is the complement of an insertion
			// index. If the entry at high ends at or before the key, the key falls after it;
			// otherwise it falls at high.
			if (this.points[high].TextRange.EndOffset <= key)
			{
				return ~(high + 1);
			}
			return ~high;
		}

		/// <summary>
		/// Finds the line wrap point that contains the start of the specified range, creating and storing one when none exists.
		/// </summary>
		/// <param name="textView">The text view.</param>
		/// <param name="tagAggregator">A tag aggregator of <see cref="T:QuaneniaSoftware.Text.Tagging.IClassificationTag" /> objects.</param>
		/// <param name="intraTextSpacerTagAggregator">An optional tag aggregator of <see cref="T:QuaneniaSoftware.Text.Tagging.IIntraTextSpacerTag" /> objects.</param>
		/// <param name="findTextRange">The range to use to find a matched line wrap point.</param>
		/// <returns>
		/// Returns the matched line wrap point.
		/// </returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
		private TextViewLineCacheRange GetOrCreatePoint(QuaneniaSoftware.Windows.Controls.SyntaxEditor.ITextView textView, ITagAggregator<IClassificationTag> tagAggregator, ITagAggregator<IIntraTextSpacerTag> intraTextSpacerTagAggregator, QuaneniaSoftware.Text.TextRange findTextRange)
		{
			int offset = findTextRange.StartOffset;
			TextViewLineCacheRange point = null;
			int index = this.FindIndex(offset);
			if (index < 0)
			{
				index = ~index;
			}
			if (index >= 0 && index < this.points.Count && this.points[index].TextRange.Contains(offset))
			{
				point = this.points[index];
			}
			if (point != null)
			{
				return point;
			}

			// Build a new point here. The point built for this range may start before the
			// requested offset, so the insertion index below is moved to keep the list ordered by
			// start offset.
			point = TextViewLineCacheRange.Create(textView, tagAggregator, intraTextSpacerTagAggregator, findTextRange);
			if (point.TextRange.StartOffset != offset)
			{
				offset = point.TextRange.StartOffset;
				// The built point starts after the entry at the current index ends, so walk
				// forward past every entry that starts at or before the new start.
				bool moveForward = index < this.points.Count && offset >= this.points[index].TextRange.EndOffset;
				if (moveForward)
				{
					for (int next = index + 1; next < this.points.Count && offset >= this.points[next].TextRange.StartOffset; next++)
					{
						index = next;
					}
				}
				else
				{
					// Otherwise walk back over earlier entries that end after the new start, so
					// the point is inserted in front of them.
					for (int previous = index - 1; previous >= 0 && offset < this.points[previous].TextRange.EndOffset; previous--)
					{
						index = previous;
					}
				}
			}
			this.points.Insert(index, point);

			// Remove following entries that start inside the new point's range. This keeps the
			// ranges from overlapping, which FindIndex relies on.
			offset = point.TextRange.EndOffset;
			index++;
			while (index < this.points.Count && this.points[index].TextRange.StartOffset < offset)
			{
				this.points.RemoveAt(index);
			}
			return point;
		}

		/// <summary>
		/// Gets the text ranges of the display lines that start at the specified offset, widened over collapsed regions.
		/// </summary>
		/// <param name="textView">The text view.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="availableWidth">The width available for rendering.</param>
		/// <param name="availableHeight">The height available for rendering.</param>
		/// <returns>The display line text ranges.</returns>
		private IList<QuaneniaSoftware.Text.TextRange> GetDisplayLineTextRanges(QuaneniaSoftware.Windows.Controls.SyntaxEditor.ITextView textView, int offset, double availableWidth, double availableHeight)
		{
			List<QuaneniaSoftware.Text.TextRange> ranges = new List<QuaneniaSoftware.Text.TextRange>();
			int lineCount;
			if (textView.SyntaxEditor.IsWordWrapEnabled)
			{
				lineCount = 1;
			}
			else
			{
				// Without word wrap, several display lines may be gathered at once, one per unit
				// of height fitting across the width. For example, width 300 and height 20 give 15
				// lines. Zero or negative sizes still give at least one line.
				lineCount = Math.Max(1, (int)(Math.Max(0d, availableWidth) / Math.Max(1d, availableHeight)));
			}

			TextViewLineCacheRange nextPoint = null;
			// A cached point that follows the offset bounds how far gathering may run, so an
			// existing entry is not covered again.
			if (lineCount > 1)
			{
				int index = this.FindIndex(offset);
				if (index < 0)
				{
					index = ~index;
				}
				if (index < this.points.Count)
				{
					nextPoint = this.points[index];
				}
			}

			QuaneniaSoftware.Windows.Controls.SyntaxEditor.ICollapsedRegionManager collapsedRegionManager = textView.CollapsedRegionManager;
			TextPosition position = textView.OffsetToPosition(offset);
			int lineIndex = position.Line;
			ITextSnapshotLineCollection lines = textView.CurrentSnapshot.Lines;
			while (lineCount-- > 0 && lineIndex < lines.Count)
			{
				QuaneniaSoftware.Text.TextRange range = lines.GetLineTextRange(lineIndex++);
				if (collapsedRegionManager != null)
				{
					ITextSnapshot snapshot = textView.CurrentSnapshot;
					// Widen the start back to the first line of any collapsed region that ends
					// just before this line, and repeat for chained regions. A deleted range means
					// there is no region there.
					while (range.StartOffset > 0)
					{
						TextSnapshotRange collapsedRange = collapsedRegionManager.GetCollapsedRange(new TextSnapshotOffset(snapshot, range.StartOffset - 1));
						if (collapsedRange.IsDeleted)
						{
							break;
						}
						QuaneniaSoftware.Text.TextRange startLineRange = lines.GetLineTextRange(lines.IndexOf(collapsedRange.StartOffset));
						range = new QuaneniaSoftware.Text.TextRange(startLineRange.StartOffset, range.EndOffset);
					}
					// Widen the end to cover each collapsed region that starts at the end of this
					// line. lineIndex then skips the lines that the regions hide.
					while (range.EndOffset < snapshot.Length)
					{
						TextSnapshotRange collapsedRange = collapsedRegionManager.GetCollapsedRange(new TextSnapshotOffset(snapshot, range.EndOffset));
						if (collapsedRange.IsDeleted)
						{
							break;
						}
						lineIndex = lines.IndexOf(collapsedRange.EndOffset);
						QuaneniaSoftware.Text.TextRange endLineRange = lines.GetLineTextRange(lineIndex);
						range = new QuaneniaSoftware.Text.TextRange(range.StartOffset, endLineRange.EndOffset);
						lineIndex++;
					}
				}
				ranges.Add(range);
				// Stop once the range reaches or touches the next cached point. The + 1 accounts
				// for a single separating character such as a line end.
				if (nextPoint != null && range.EndOffset + 1 >= nextPoint.TextRange.StartOffset)
				{
					break;
				}
			}
			return ranges;
		}

		/// <summary>
		/// Starting at indexOf, removes consecutive entries whose ranges overlap the invalidation
		/// range, and stops at the first entry that does not overlap.
		/// </summary>
		private void RemoveOverlapping(QuaneniaSoftware.Text.TextRange invalidationRange, int indexOf)
		{
			if (indexOf >= this.points.Count)
			{
				return;
			}
			QuaneniaSoftware.Text.TextRange textRange = this.points[indexOf].TextRange;
			// Re-read the entry at the same index after each removal, because the list shifts
			// down.
			for (; textRange.OverlapsWith(invalidationRange); textRange = this.points[indexOf].TextRange)
			{
				this.points.RemoveAt(indexOf);
				if (indexOf >= this.points.Count)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Removes all line wrap points.
		/// </summary>
		public void Clear()
		{
			this.points.Clear();
		}

		/// <summary>
		/// Returns the number of line wrap points.
		/// </summary>
		public int Count
		{
			get
			{
				return this.points.Count;
			}
		}

		/// <summary>
		/// Gets the line wrap point at the given offset using the given TextView and tag aggregators.
		/// </summary>
		/// <param name="textView">The text view.</param>
		/// <param name="tagAggregator">A tag aggregator of <see cref="T:QuaneniaSoftware.Text.Tagging.IClassificationTag" /> objects.</param>
		/// <param name="intraTextSpacerTagAggregator">An optional tag aggregator of <see cref="T:QuaneniaSoftware.Text.Tagging.IIntraTextSpacerTag" /> objects.</param>
		/// <param name="offset">The offset.</param>
		/// <returns>The line wrap point, or <c>null</c> if there is not exactly one display line.</returns>
		public TextViewLineCacheRange GetPoint(QuaneniaSoftware.Windows.Controls.SyntaxEditor.ITextView textView, ITagAggregator<IClassificationTag> tagAggregator, ITagAggregator<IIntraTextSpacerTag> intraTextSpacerTagAggregator, int offset)
		{
			// Zero width and height always produce one line when word wrap is off. With word wrap
			// on the count is also one, so null is returned only when the offset lies past the
			// last line.
			IList<QuaneniaSoftware.Text.TextRange> displayLineTextRanges = this.GetDisplayLineTextRanges(textView, offset, 0.0, 0.0);
			if (displayLineTextRanges.Count == 1)
			{
				return this.GetOrCreatePoint(textView, tagAggregator, intraTextSpacerTagAggregator, displayLineTextRanges[0]);
			}
			return null;
		}

		/// <summary>
		/// Gets the collection of line wrap points using the given TextView, tag aggregators, and offset.
		/// </summary>
		/// <param name="textView">The text view.</param>
		/// <param name="tagAggregator">A tag aggregator of <see cref="T:QuaneniaSoftware.Text.Tagging.IClassificationTag" /> objects.</param>
		/// <param name="intraTextSpacerTagAggregator">An optional tag aggregator of <see cref="T:QuaneniaSoftware.Text.Tagging.IIntraTextSpacerTag" /> objects.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="availableWidth">The width available for rendering.</param>
		/// <param name="availableHeight">The height available for rendering.</param>
		/// <returns>The collection of line wrap points.</returns>
		public IList<TextViewLineCacheRange> GetPoints(QuaneniaSoftware.Windows.Controls.SyntaxEditor.ITextView textView, ITagAggregator<IClassificationTag> tagAggregator, ITagAggregator<IIntraTextSpacerTag> intraTextSpacerTagAggregator, int offset, double availableWidth, double availableHeight)
		{
			List<TextViewLineCacheRange> list = new List<TextViewLineCacheRange>();
			IList<QuaneniaSoftware.Text.TextRange> displayLineTextRanges = this.GetDisplayLineTextRanges(textView, offset, availableWidth, availableHeight);
			if (displayLineTextRanges.Count > 0)
			{
				using (IEnumerator<QuaneniaSoftware.Text.TextRange> enumerator = displayLineTextRanges.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						QuaneniaSoftware.Text.TextRange current = enumerator.Current;
						list.Add(this.GetOrCreatePoint(textView, tagAggregator, intraTextSpacerTagAggregator, current));
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Invalidates any line wrap points that overlap the specified range.
		/// </summary>
		/// <param name="invalidationRange">The range to invalidate.</param>
		/// <param name="containerModificationCount">The value passed to each following line wrap point; nothing is passed when zero.</param>
		public void Invalidate(QuaneniaSoftware.Text.TextRange invalidationRange, int containerModificationCount)
		{
			// The complement form is turned into an insertion index, so overlapping removal starts
			// at the first entry that could touch the range.
			int index = this.FindIndex(invalidationRange.FirstOffset);
			if (index < 0)
			{
				index = ~index;
			}
			if (index >= 0)
			{
				this.RemoveOverlapping(invalidationRange, index);
			}
			if (containerModificationCount == 0)
			{
				return;
			}
			// Every entry from the first one after the invalidated range to the end of the list is
			// given the count.
			while (index < this.points.Count)
			{
				this.points[index].ApplyOffsetDelta(containerModificationCount);
				index++;
			}
		}

		/// <summary>
		/// Clears the line wrap points when more than 200 are held.
		/// </summary>
		public void OnLayoutCompleted()
		{
			// Clearing drops every entry once the cache grows past 200. Entries are then rebuilt
			// on demand as layout asks for them.
			if (this.points.Count > 200)
			{
				this.Clear();
			}
		}
	}
}
