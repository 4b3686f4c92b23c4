using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting {
	internal class TextViewLineLayoutManager {
		// Fields
		// +++++
		internal const int MaxCachedLineCount = 200;

		// The maximum amount of range change entries before invalidate-all is faster
		private const int MaxRangesBeforeInvalidateAll = 35;

		internal const double MaxLineWidth = 3.578e+06;


		// Methods
		// +++++++
		/// <summary>
		/// Adds a range that is pending invalidation at the next layout operation.
		/// </summary>
		/// <param name="range">The range to invalidate.</param>
		/// <param name="newLength">The length change of the range.</param>
		/// <returns>Whether a range or an invalidate-all was added.</returns>
		private bool AddInvalidationRange(QuaneniaSoftware.Text.TextRange range, Int32 newLength) {
			// Check not invalidate all
			if (this.HasPendingInvalidateAll)
				return false;

			// Check too many ranges
			if (pendingInvalidateRanges.Count <= TextViewLineLayoutManager.MaxRangesBeforeInvalidateAll) {
				// Add the range
				pendingInvalidateRanges.Add(new PendingInvalidateRange() {
					Range = new QuaneniaSoftware.Text.TextRange(range.StartOffset, range.EndOffset + 1), 
					NewLength = newLength
				});
				return true;
			}

			// Clear contents and invalidate everything
			return this.RequestInvalidateAll();
		}

		/// <summary>
		/// Gets the layout of the line at the specified offset of the <see cref="ITextView"/>.
		/// </summary>
		/// <param name="view">The <see cref="ITextView"/> to layout.</param>
		/// <param name="classificationTagAggregator">The classification tag aggregator.</param>
		/// <param name="intraTextSpacerTagAggregator">The intra-text spacer tag aggregator.</param>
		/// <param name="offset">The offset of the line.</param>
		/// <returns>The <see cref="TextViewLineLayout"/>, if any.</returns>
		public TextViewLineLayout GetLineLayout(ITextView view, ITagAggregator<IClassificationTag> classificationTagAggregator, ITagAggregator<IIntraTextSpacerTag> intraTextSpacerTagAggregator, Int32 offset) {
			// Check has a snapshot
			if (currentSnapshot == null)
				return null;
			
			TextViewLineCacheRange cacheRange = lineLayoutCache.LayoutView(view, classificationTagAggregator, intraTextSpacerTagAggregator, offset);
			if (cacheRange == null)
				return null;
			
			return cacheRange.GetLine(offset);
		}

		/// <summary>
		/// Clears the cache or invalidates the pending ranges in it.
		/// Invalidated layouts will be rebuilt on demand.
		/// </summary>
		private void ProcessPendingInvalidateRanges() {
			// Check cache has content
			if (lineLayoutCache.Count > 0) {
				// Check has pending invalidate-all operation
				if (this.HasPendingInvalidateAll) {
					// Clear cache
					lineLayoutCache.Clear();
				} else {
					// Iterate through each range
					foreach (PendingInvalidateRange currentPendingInvalidateRange in pendingInvalidateRanges) {
						// Invalidate current range
						this.lineLayoutCache.Invalidate(currentPendingInvalidateRange.Range, currentPendingInvalidateRange.NewLength);
					}
				}
			}
			
			// Clear the ranges
			if (pendingInvalidateRanges.Count > 0)
				pendingInvalidateRanges.Clear();
		}

		/// <summary>
		/// Processes the pending invalidations and makes the pending snapshot the current one.
		/// </summary>
		public void MoveToPendingSnapshot() {
			this.ProcessPendingInvalidateRanges();
			this.currentSnapshot = this.pendingSnapshot;
		}

		/// <summary>
		/// Gets whether the pending snapshot should have an invalidate-all requested.
		/// </summary>
		private bool HasPendingInvalidateAll {
			get {
				if (pendingInvalidateRanges.Count > 0)
					return (pendingInvalidateRanges[0].Range.IsDeleted);
				return false;
			}
		}

		/// <summary>
		/// Requests an invalidate-all.
		/// </summary>
		/// <returns>Whether the request succeeded or not</returns>
		public bool RequestInvalidateAll() {
			// Check has invalidate all
			if (this.HasPendingInvalidateAll) {
				// Return false
				return false;
			}
			
			// Clear the ranges
			pendingInvalidateRanges.Clear();
			pendingInvalidateRanges.Add(new PendingInvalidateRange() {
				Range = QuaneniaSoftware.Text.TextRange.Deleted,
				NewLength = 0
			});
			
			// Return true
			return true;
		}


		// Properties -Public
		// +++++++++++++++++++
		/// <summary>
		/// Gets the current snapshot.
		/// </summary>
		/// <returns>The current snapshot.</returns>
		/// <remarks>This property may return a <b>null</b> reference if the layout manager has no snapshot information.</remarks>
		public QuaneniaSoftware.Text.ITextSnapshot CurrentSnapshot {
			get { return this.currentSnapshot; }
		}

		/// <summary>
		/// Layouts a specific <see cref="ITextView"/>.
		/// </summary>
		/// <returns>A <see cref="TextViewLines"/> collection of <see cref="TextViewLineLayout"/> items.</returns>
		public TextViewLines LayoutView(
			ITextView view,
			ITagAggregator<IClassificationTag> classificationTagAggregator,
			ITagAggregator<IIntraTextSpacerTag> intraTextSpacerTagAggregator,
			Size viewSize,
			TextPosition firstVisibleLinePosition,
			Boolean truncateTextOutsideViewport)
		{
			// Initialize local variables
			TextViewLines lineLayouts;
			TextViewLineLayout.TextViewLineVisual backgroundVisual, foregroundVisual;
			Double currentTop, lineHeight;
			Int32 firstVisibleOffset, endOffset, snapshotTextLength;
			
			// Verify renderer has been initialized
			if ((currentSnapshot == null) || (view == null) || (view.SyntaxEditor == null) || (view.SyntaxEditor.RenderingCache == null)) return null;
			
			// Prepare the cache and move to the pending snapshot
			lineLayoutCache.BeginLayout();
			this.MoveToPendingSnapshot();

			// Calculate (roughly) the height of a line
			Size lineSize = view.SyntaxEditor.RenderingCache.DefaultTextRunProperties.CharacterSize;
			lineHeight = lineSize.Height + 2;

			// Get snapshot's text length for comparing the end of lines
			snapshotTextLength = this.currentSnapshot.Length;
			
			currentTop = 0;
			lineLayouts = new TextViewLines();

			firstVisibleOffset = view.PositionToOffset(firstVisibleLinePosition);
			endOffset = firstVisibleOffset;
			
			while (endOffset <= snapshotTextLength) {
				IList<TextViewLineCacheRange> cacheRanges = this.lineLayoutCache.LayoutView(
					view, 
					classificationTagAggregator, 
					intraTextSpacerTagAggregator, 
					endOffset,
					viewSize.Height - currentTop,
					lineHeight);
				if (cacheRanges.Count == 0)
					return lineLayouts;

				// Enumerate each computed line layout and add to our collection
				foreach (TextViewLineCacheRange currentCacheRange in cacheRanges) {
					// Enumerate line layouts in the range
					foreach (TextViewLineLayout lineLayout in currentCacheRange.GetLines()) {
						// Check if not visible yet
						if (lineLayout.EndOffset <= firstVisibleOffset)
							continue;
						
						// Add line
						lineLayouts.Add(lineLayout);
						lineLayouts.VisibleLineCount++;

						// Update visual y positions
						backgroundVisual = lineLayout.VisualBackground;
						if (backgroundVisual != null)
							backgroundVisual.Y = currentTop;
						
						foregroundVisual = lineLayout.VisualForeground;
						if (foregroundVisual != null)
							foregroundVisual.Y = currentTop;
						
						// Update top
						currentTop += lineLayout.Size.Height;

						// Check has processed enough lines to fill current area
						if (currentTop >= viewSize.Height) {
							if (currentTop > viewSize.Height) {
								lineLayouts.VisibleLineCount--;
								if (!truncateTextOutsideViewport)
									lineLayouts.RemoveAt(lineLayouts.Count - 1);
							}
							break;
						}
					}
					
					endOffset = currentCacheRange.TextRange.EndOffset;
					if (currentTop >= viewSize.Height)
						break;
				}

				if (currentTop >= viewSize.Height)
					return lineLayouts;

				this.ProcessPendingInvalidateRanges();
			}
			return lineLayouts;
		}

		/// <summary>
		/// Prepares the specified snapshot for a <see cref="LayoutView"/> operation that will occur in the future (usually).
		/// </summary>
		/// <param name="snapshot">The <see cref="ITextSnapshot"/> that becomes the pending snapshot.</param>
		/// <param name="change">The <see cref="ITextChange"/> containing the changes that were made to the new snapshot.</param>
		public void SetSnapshot(ITextSnapshot snapshot, ITextChange change) {
			
			// Check for previous snapshot of the same document with a change
			if ((currentSnapshot != null) && (change != null) && (currentSnapshot.Document == snapshot.Document)) {
				IList<ITextChangeOperation> operations = change.Operations;
				Int32 lastTextChangeOperationIndex = change.LastTextReplacementOperationIndex;
				if (lastTextChangeOperationIndex == -1) {
					// Iterate through changes
					foreach (ITextChangeOperation currentOperation in operations) {
						ITextChangeRangedOperation rangedOperation = (ITextChangeRangedOperation)currentOperation;
						this.AddInvalidationRange(new QuaneniaSoftware.Text.TextRange(rangedOperation.StartOffset, rangedOperation.DeletionEndOffset), rangedOperation.LengthDelta);
					}
				} else {
					// Flag invalidate all
					this.RequestInvalidateAll();
				}
			} else {
				// Flag invalidate all
				this.RequestInvalidateAll();
			}
			
			// Set new snapshot
			pendingSnapshot = snapshot;
			
			// Check event handler
			EventHandler handler = this.LayoutRequired;
			
			// Check handler
			if (handler == null) return;
			
			// Raise event
			handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets the snapshot for which changes are still pending.
		/// </summary>
		/// <value>The snapshot for which changes are still pending.</value>
		public ITextSnapshot PendingSnapshot {
			get { return this.pendingSnapshot; }
		}

		/// <summary>
		/// Returns if there is a second snapshot that requires layout update.
		/// </summary>
		/// <returns>True if a second snapshot is available.</returns>
		public Boolean HasPendingSnapshot {
			get {
				if (pendingSnapshot != null)
					return (currentSnapshot != pendingSnapshot);
				
				// Return flag
				return false;
			}
		}

		/// <summary>
		/// Invalidates all layout information and raises the <see cref="LayoutInvalidated"/> event.
		/// </summary>
		public void InvalidateAll()
		{
			// Invalidate all
			this.RequestInvalidateAll();
			
			// Check event handler
			EventHandler handler = this.LayoutRequested;
			
			// Check handler
			if (handler == null) return;
			
			// Raise event
			handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Notifies the layout manager of a range of the document that is pending invalidation at the next layout operation.
		/// </summary>
		/// <param name="range">The <see cref="TextSnapshotRange"/> for which to invalidate.</param>
		public void RaisePendingRangeInvalidated(TextSnapshotRange range)
		{
			QuaneniaSoftware.Text.TextRange currentRange;
			
			// Check came from a different document
			if (range.Snapshot.Document != this.CurrentSnapshot.Document) {
				// Invalidate all
				this.InvalidateAll();
				
				// Return
				return;
			}
			
			// Translate the origin range to our current snapshot
			TextSnapshotRange newSnapshotRange = range.TranslateTo(this.CurrentSnapshot, TextRangeTrackingModes.Default);
			currentRange = newSnapshotRange.TextRange;
			
			// Add the invalidation range
			this.AddInvalidationRange(currentRange, 0);
			
			// Check event handler
			EventHandler handler = this.LayoutRequested;
			
			// Check handler
			if (handler == null) return;
			
			// Raise event
			handler(this, EventArgs.Empty);
		}
		
		// Members
		// +++++++
		/// <summary>
		/// Container structure for a pending invalidate range.
		/// </summary>
		private struct PendingInvalidateRange {
			internal Int32 NewLength;
			internal QuaneniaSoftware.Text.TextRange Range;
		}


		// Events
		// ++++++
		public event EventHandler LayoutRequested;
		public event EventHandler LayoutRequired;


		// Fields
		// ++++++
		// The list of ranges that have changed since the last layout operation
		private List<PendingInvalidateRange> pendingInvalidateRanges = new List<PendingInvalidateRange>();
		
		private LineLayoutCache lineLayoutCache = new LineLayoutCache();
		private QuaneniaSoftware.Text.ITextSnapshot currentSnapshot;
		private QuaneniaSoftware.Text.ITextSnapshot pendingSnapshot;
        

		// Constructor
		// +++++++++++
		/// <summary>
		/// Initializes a new instance of the <see cref="TextViewLineLayoutManager"/> class.
		/// </summary>
		internal TextViewLineLayoutManager(QuaneniaSoftware.Text.ITextSnapshot snapshot) {
			// Flag needs new snapshot
			this.SetSnapshot(snapshot, null);

			// Update snapshots
			this.MoveToPendingSnapshot();
		}
	}
}
