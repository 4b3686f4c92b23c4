using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Searching;
using QuaneniaSoftware.Text.Searching.Implementation;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	public partial class EditorView {

		/// <summary>
		/// The state flags of the view.
		/// </summary>
		[Flags]
		private enum Flags {
			None = 0x0,
			/// <summary>
			/// Each flag is a distinct bit so several can be set at once.
			/// </summary>
			HasFocus = 0x1,
			IsFocusingFromMouse = 0x2,
			IsLayingOut = 0x4,
			IsClosed = 0x8
		}

		/// <summary>
		/// The kinds of mouse selection in progress.
		/// </summary>
		private enum SelectionState {
			None,
			SelectingContinuousStreamCharacters,
			SelectingContinuousStreamWords,
			SelectingBlockCharacters,
			SelectingBlockWords
		}

		private TextPosition firstVisiblePosition = new TextPosition(0, 0);
		private double firstVisibleX;
		private bool scrollToCaretOnSelectionChange = true;
		private SelectionState mouseSelectionState = SelectionState.None;
		private SelectionLayer selectionLayer;
		private UniversalTimer hoverTimer;
		private bool isUpdatingScrollBars;
		private bool isWhitespaceVisible;
		private CustomAdornmentLayer collapsedRegionLayer;
		private ITagAggregator<ICollapsedRegionTag> collapsedRegionTagAggregator;

		#region Properties

		public IEditorViewSelection Selection {
			get { return this.selection; }
		}

		public ITextPositionFinder PositionFinder {
			get { return this; }
		}

		public IEditorViewScroller Scroller {
			get { return this; }
		}

		public IEditorViewSearcher Searcher {
			get { return this; }
		}

		public ICollapsedRegionManager CollapsedRegionManager {
			get { return this.collapsedRegionManager; }
		}

		public ITextViewLineFormattingOptions ViewLineFormattingOptions {
			get { return this; }
		}

		/// <summary>
		/// Gets or sets whether spaces and tabs are drawn as glyphs.
		/// </summary>
		public bool IsWhitespaceVisible {
			get { return this.isWhitespaceVisible; }
			set {
				if (this.isWhitespaceVisible == value)
					return;
				this.isWhitespaceVisible = value;
				this.InvalidateAll();
			}
		}

		public IEditorViewLineCollection VisibleViewLines {
			get { return this.viewLineCollection; }
		}

		public IEditorViewLine CurrentViewLine {
			get { return this.GetViewLine(this.selection.EndPosition); }
		}

		public EditorViewPlacement Placement {
			get { return this.placement; }
		}

		public bool CanSplitHorizontally {
			get { return (bool)this.GetValue(CanSplitHorizontallyProperty); }
			internal set { this.SetValue(canSplitHorizontallyPropertyKey, value); }
		}

		public bool CanSplitVertically {
			get { return (bool)this.GetValue(CanSplitVerticallyProperty); }
			internal set { this.SetValue(canSplitVerticallyPropertyKey, value); }
		}

		public bool IsActive {
			get { return (bool)this.GetValue(IsActiveProperty); }
			internal set { this.SetValue(isActivePropertyKey, value); }
		}

		public bool ScrollToCaretOnSelectionChange {
			get { return this.scrollToCaretOnSelectionChange; }
			set { this.scrollToCaretOnSelectionChange = value; }
		}

		public string SelectedText {
			get {
				StringBuilder text = new StringBuilder();
				TextRange[] ranges = this.selection.GetTextRanges();
				for (int index = 0; index < ranges.Length; index++) {
					// Each selected range, such as a block line, is joined with '\n', and
					// terminators inside a range are converted to Newline.
					if (index > 0)
						text.Append('\n');
					text.Append(this.CurrentSnapshot.GetSubstring(ranges[index].NormalizedTextRange, LineTerminator.Newline));
				}
				return text.ToString();
			}
		}

		/// <summary>
		/// Gets or sets the position shown at the top of the view.
		/// </summary>
		public TextPosition FirstVisiblePosition {
			get { return this.firstVisiblePosition; }
			set {
				// The position snaps to the start of its view line. A position with no line falls
				// back to the document start, and an unchanged start skips the relayout.
				int offset = this.PositionToOffset(value);
				IEditorViewLine line = this.GetViewLine(offset);
				TextPosition position = (line != null ? line.StartPosition : new TextPosition(0, 0));
				if (position == this.firstVisiblePosition)
					return;
				this.firstVisiblePosition = position;
				this.RealizeViewLines();
				this.InvalidateArrange();
				this.UpdateScrollBars();
			}
		}

		/// <summary>
		/// Gets or sets the horizontal scroll position of the text area.
		/// </summary>
		public double FirstVisibleX {
			get { return this.firstVisibleX; }
			set {
				// Negative offsets are clamped to 0. The layer stack moves left by the offset, and
				// the scroll bar gets the value truncated to an integer.
				value = Math.Max(0, value);
				if (value == this.firstVisibleX)
					return;
				this.firstVisibleX = value;
				if (this.layerStack != null)
					Canvas.SetLeft(this.layerStack, -value);
				this.InvalidateArrange();
				if (this.scrollBarManager != null)
					this.scrollBarManager.UpdateHorizontalOffset((int)value);
			}
		}

		public Rect TextAreaViewportBounds {
			get {
				if (this.scrollableCanvas == null)
					return Rect.Empty;
				return VisualHelper.GetTransformToAncestor(this.scrollableCanvas, this).TransformBounds(new Rect(new Point(0, 0), this.scrollableCanvas.RenderSize));
			}
		}

		#endregion

		#region Transforms

		public Point TransformFromTextArea(Point location) {
			return VisualHelper.GetTransformToAncestor(this.layerStack, this).Transform(location);
		}

		public Rect TransformFromTextArea(Rect bounds) {
			return VisualHelper.GetTransformToAncestor(this.layerStack, this).TransformBounds(bounds);
		}

		public Point TransformToTextArea(Point location) {
			return VisualHelper.GetTransformToDescendant(this, this.layerStack).Transform(location);
		}

		public Rect TransformToTextArea(Rect bounds) {
			return VisualHelper.GetTransformToDescendant(this, this.layerStack).TransformBounds(bounds);
		}

		#endregion

		#region Setup and teardown

		/// <summary>
		/// Builds the layout and margins for the editor's document.
		/// </summary>
		internal void OnDocumentChanged() {
			if (this.mouseSelectionData == null)
				this.mouseSelectionData = new MouseSelectionData();
			// The layout and layers are built once; later document changes only clear the margins
			// and reset the selection.
			if (this.outerGrid == null) {
				this.marginCollection = new EditorViewMarginCollection();
				this.CreateLayout();
				this.layerStack.Background = Brushes.Transparent;
				this.selectionLayer = new SelectionLayer(this);
				this.layerStack.AddViewLayer(this.selectionLayer);
				this.collapsedRegionLayer = new CustomAdornmentLayer(this, new Adornments.AdornmentLayerDefinition("CollapsedRegions"));
				this.layerStack.AddViewLayer(this.collapsedRegionLayer);
				this.collapsedRegionTagAggregator = this.CreateTagAggregator<ICollapsedRegionTag>();
			}
			else {
				this.ClearMargins();
				this.selection.SelectRange(new TextPositionRange(new TextPosition(0, 0)), SelectionModes.ContinuousStream);
			}
			this.firstVisiblePosition = new TextPosition(0, 0);

			// Create the margins, listed from the text outwards: left margins show in reverse order
			this.marginCollection.AddRange(new IEditorViewMargin[] {
				new EditorSelectionMargin(this),
				new EditorLineNumberMargin(this),
				new EditorIndicatorMargin(this),
				new EditorWordWrapGlyphMargin(this),
				new EditorRulerMargin(this)
			});
			foreach (EditorViewMarginPlacement marginPlacement in Enum.GetValues(typeof(EditorViewMarginPlacement))) {
				IEditorViewMargin[] margins = this.marginCollection.Get(marginPlacement);
				if (margins.Length == 0)
					continue;
				// For left and top placements the list is reversed, so the margin listed first is
				// added last.
				if ((marginPlacement == EditorViewMarginPlacement.ScrollableLeft) || (marginPlacement == EditorViewMarginPlacement.FixedLeft)
					|| (marginPlacement == EditorViewMarginPlacement.ScrollableTop) || (marginPlacement == EditorViewMarginPlacement.FixedTop))
					Array.Reverse(margins);
				MarginPanel panel = this.GetMarginPanel(marginPlacement);
				foreach (IEditorViewMargin margin in margins)
					panel.Children.Add(margin.VisualElement);
			}
			this.InvalidateAll();
		}

		/// <summary>
		/// Drops all laid out lines so they are formatted again from the document start.
		/// </summary>
		internal void RetokenizeFromStart() {
			this.ViewLineLayoutManager.InvalidateAll();
			this.InvalidateArrange();
		}

		internal void Shutdown() {
			// IsClosed is set first so that layout requests made during teardown return at once.
			this.flagManager.Set(Flags.IsClosed, true);
			this.MouseHoverTimerStop();
			if (this.caret != null)
				this.caret.Hide();
			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.CollapsedRegionManager regionManager = this.collapsedRegionManager as QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.CollapsedRegionManager;
			if (regionManager != null)
				regionManager.Dispose();
			this.CloseView();
			this.ClearMargins();
		}

		internal void OnClosed() {
			this.IncrementalSearchStop();
		}

		private void IncrementalSearchStop() {
			IncrementalSearcher.Get(this).Stop();
		}

		private void OnMarginsDestroyed() {
			this.RaiseMarginsDestroyed();
		}

		/// <summary>
		/// Drops the view lines; closing the view then releases the layers' visuals.
		/// </summary>
		internal void ClearLines() {
			this.viewLines.Clear();
		}

		internal void Invalidate() {
			this.InvalidateArrange();
			if (this.selectionLayer != null)
				this.selectionLayer.InvalidateVisual();
		}

		internal void InvalidateAll() {
			this.ViewLineLayoutManager.InvalidateAll();
			this.Invalidate();
		}

		internal void InvalidateLayout(bool updatePlacementLayout, bool updateNonPlacementLayout) {
			if (updatePlacementLayout)
				this.InvalidateMeasure();
			if (updateNonPlacementLayout)
				this.InvalidateAll();
		}

		internal void INTERNAL_ClearCache() {
			this.ViewLineLayoutManager.InvalidateAll();
		}

		internal void Refresh() {
			this.InvalidateAll();
			this.UpdateLayout();
		}

		internal void Reset() {
			this.FirstVisiblePosition = new TextPosition(0, 0);
			this.FirstVisibleX = 0;
			this.selection.SelectRange(new TextPositionRange(new TextPosition(0, 0)), SelectionModes.ContinuousStream);
			this.InvalidateAll();
		}

		internal void InvalidateCaret() {
			if (this.selectionLayer != null)
				this.selectionLayer.InvalidateVisual();
		}

		#endregion

		#region Text changes

		/// <summary>
		/// Sets the scroll bar ranges and positions from the view.
		/// </summary>
		private void UpdateScrollBars() {
			// The guard keeps a nested call made while the scroll bar manager is updating from
			// starting a second update.
			if ((this.scrollBarManager == null) || this.isUpdatingScrollBars || (this.viewLines.Count == 0))
				return;
			this.isUpdatingScrollBars = true;
			try {
				this.scrollBarManager.UpdateScrollBars();
				this.scrollBarManager.UpdateScrollRanges(true, true);
				this.scrollBarManager.UpdateFirstVisiblePosition(this.firstVisiblePosition);
				this.scrollBarManager.UpdateHorizontalOffset((int)this.firstVisibleX);
			}
			finally {
				this.isUpdatingScrollBars = false;
			}
		}

		internal override void INTERNAL_InvalidateTextSnapshot(ITextSnapshot snapshot, ITextChange change) {
			// Offsets are read before the base call and pushed through each ranged operation in
			// order. The results are clamped to the new snapshot length before being turned back
			// into positions.
			int anchor = this.PositionToOffset(this.selection.StartPosition);
			int caretOffset = this.PositionToOffset(this.selection.EndPosition);
			int firstVisible = this.PositionToOffset(this.firstVisiblePosition);
			bool retain = (change != null) && (change.Options != null) && change.Options.RetainSelection;
			if (change != null) {
				foreach (ITextChangeOperation operation in change.Operations) {
					ITextChangeRangedOperation ranged = operation as ITextChangeRangedOperation;
					if (ranged == null)
						continue;
					anchor = TranslateOffset(anchor, ranged);
					caretOffset = TranslateOffset(caretOffset, ranged);
					firstVisible = TranslateOffset(firstVisible, ranged);
				}
			}
			base.INTERNAL_InvalidateTextSnapshot(snapshot, change);
			this.firstVisiblePosition = snapshot.OffsetToPosition(Math.Max(0, Math.Min(snapshot.Length, firstVisible)));
			this.RealizeViewLines();
			// With RetainSelection set, the selection is not moved here; only the first visible
			// position follows the change.
			if (!retain)
				((EditorViewSelection)this.selection).SetOffsets(Math.Max(0, Math.Min(snapshot.Length, anchor)), Math.Max(0, Math.Min(snapshot.Length, caretOffset)));
			this.Invalidate();
		}

		/// <summary>
		/// Moves an offset through a text change: offsets after the changed range shift with it, and offsets in
		/// the replaced text move to the end of the inserted text.
		/// </summary>
		private static int TranslateOffset(int offset, ITextChangeRangedOperation operation) {
			// Offsets at or past the end of the deleted text shift by the length change, and
			// offsets inside the deleted text move to the end of the inserted text. For example,
			// replacing 10..13 with five characters gives a delta of 2, so offset 20 becomes 22,
			// offset 11 becomes 15 and offset 5 stays. For a pure insertion the start and deletion
			// end are equal, so an offset at the insertion point moves past the inserted text.
			if (offset >= operation.DeletionEndOffset)
				return offset + operation.LengthDelta;
			if (offset >= operation.StartOffset)
				return operation.DeletionEndOffset + operation.LengthDelta;
			return offset;
		}

		private void OnViewLineLineChanged(TextSnapshotRange snapshotRange) {
			this.INTERNAL_InvalidateTextSnapshot(snapshotRange);
		}

		private void OnCollapsedRegionManagerRegionsChanged(object sender, TextSnapshotRangeEventArgs e) {
			this.INTERNAL_InvalidateTextSnapshot(e.SnapshotRange);
		}

		private void OnViewLineLayoutManagerLayoutRequested(object sender, EventArgs e) {
			this.InvalidateArrange();
		}

		private void OnViewLineLayoutManagerLayoutRequired(object sender, EventArgs e) {
			this.InvalidateArrange();
		}

		/// <summary>
		/// Runs an edit action against this view, recording it when a macro is recording.
		/// </summary>
		public void ExecuteEditAction(IEditAction action) {
			if (action == null)
				throw new ArgumentNullException("action");
			// An action that cannot run is neither recorded nor executed; one that can is recorded
			// before it runs.
			if (!action.CanExecute(this))
				return;
			this.SyntaxEditor.MacroRecording.Add(action);
			action.Execute(this);
		}

		public bool ReplaceSelectedText(ITextChangeType type, string text, IEditorViewTextChangeOptions options) {
			if (options == null)
				options = new EditorViewTextChangeOptions(this);
			// The read-only check runs only when the options ask for it, and a blocked change
			// returns false without editing.
			if (options.CheckReadOnly && (this.SyntaxEditor.Document.IsReadOnly || this.selection.IsReadOnly))
				return false;
			return this.OnPerform_LogicalSelection(type, text, options);
		}

		public bool DeleteSelectedText(ITextChangeType type, IEditorViewTextChangeOptions options) {
			return this.ReplaceSelectedText(type, string.Empty, options);
		}

		#endregion

		#region Lines

		/// <summary>
		/// Returns the view line that holds the offset.
		/// </summary>
		public IEditorViewLine GetViewLine(int offset) {
			ITextSnapshot snapshot = this.CurrentSnapshot;
			offset = Math.Max(0, Math.Min(snapshot.Length, offset));
			foreach (IEditorViewLine line in this.viewLines) {
				// An offset equal to a line's end belongs to that line only after a hard break or
				// on the last line. At a soft wrap the same offset is the start of the next view
				// line.
				if ((offset >= line.StartOffset) && ((offset < line.EndOffset) || ((offset == line.EndOffset) && (line.HasHardLineBreak || line.IsLastLine))))
					return line;
			}
			// An offset outside the laid out lines gets a fresh line from the layout manager. That
			// line is marked NoneVisible and is not added to the visible lines.
			TextViewLineLayout layout = this.ViewLineLayoutManager.GetLineLayout(this, this.classificationTagAggregator, this.spacerTagAggregator, offset);
			if (layout == null)
				return null;
			EditorViewLine viewLine = new EditorViewLine(this, layout);
			viewLine.SetVisibility(TextViewLineVisibility.NoneVisible);
			return viewLine;
		}

		public IEditorViewLine GetViewLine(TextPosition position) {
			return this.GetViewLine(this.PositionToOffset(position));
		}

		public IEditorViewLine GetViewLine(IEditorViewLine viewLine, int lineDelta) {
			return this.GetViewLine(viewLine, lineDelta, false);
		}

		/// <summary>
		/// Returns the view line that is a number of lines away from another, stopping at the document edges.
		/// </summary>
		public IEditorViewLine GetViewLine(IEditorViewLine viewLine, int lineDelta, bool allowVirtualLines) {
			IEditorViewLine current = viewLine;
			while ((lineDelta > 0) && (current != null) && !current.IsLastLine) {
				// After a hard break the next line starts one past EndOffset; after a wrap it
				// starts at EndOffset itself.
				current = this.GetViewLine(current.HasHardLineBreak ? current.EndOffset + 1 : current.EndOffset);
				lineDelta--;
			}
			// Both loops stop at the document edges, so the line returned can be closer than
			// lineDelta asks.
			while ((lineDelta < 0) && (current != null) && !current.IsFirstLine) {
				current = this.GetViewLine(current.StartOffset - 1);
				lineDelta++;
			}
			return current;
		}

		public TextBounds GetCharacterBounds(TextPosition position) {
			IEditorViewLine line = this.GetViewLine(position);
			return (line != null ? line.GetCharacterBounds(position) : TextBounds.Empty);
		}

		public bool IsVirtualLine(int lineIndex) {
			return (lineIndex >= this.CurrentSnapshot.Lines.Count);
		}

		public bool IsVirtualLine(TextPosition position) {
			return this.IsVirtualLine(position.Line);
		}

		public bool IsVirtualCharacter(TextPosition position, bool lineTerminatorsAreVirtual) {
			if (this.IsVirtualLine(position.Line))
				return true;
			int length = this.CurrentSnapshot.Lines[position.Line].Length;
			// With lineTerminatorsAreVirtual, the position just past the last character is virtual
			// too.
			return (position.Character > length) || (lineTerminatorsAreVirtual && (position.Character == length));
		}

		/// <summary>
		/// Returns the whitespace that fills the virtual space up to a position past its line end.
		/// </summary>
		public string GetVirtualCharacterFillString(TextPosition position, bool fill) {
			if (!fill || this.IsVirtualLine(position.Line))
				return string.Empty;
			int length = this.CurrentSnapshot.Lines[position.Line].Length;
			int count = position.Character - length;
			if (count <= 0)
				return string.Empty;
			if (this.SyntaxEditor.Document.AutoConvertTabsToSpaces)
				return new string(' ', count);
			// The tab size is held at 1 or more so the tab stop division never divides by zero.
			int tabSize = Math.Max(1, this.SyntaxEditor.Document.TabSize);
			StringBuilder text = new StringBuilder();
			int column = length;
			// Tabs are added while a whole tab stop fits, then spaces fill the rest. For example,
			// with tab size 4, line length 2 and character 9, the stops at 4 and 8 give two tabs,
			// then one space: "\t\t ".
			while (column < position.Character) {
				int nextStop = (column / tabSize + 1) * tabSize;
				if (nextStop <= position.Character) {
					text.Append('\t');
					column = nextStop;
				}
				else {
					text.Append(' ', position.Character - column);
					column = position.Character;
				}
			}
			return text.ToString();
		}

		public int GetCharacterColumn(TextPosition position) {
			TextViewLine line = this.GetViewLine(position) as TextViewLine;
			return (line != null ? line.GetCharacterColumn(position) : position.Character);
		}

		public TextRange GetCurrentWordTextRange() {
			// The caret offset is clamped to the snapshot length before the word lookup.
			return this.CurrentSnapshot.GetWordTextRange(Math.Min(this.CurrentSnapshot.Length, this.selection.EndOffset));
		}

		public int FindNextWordStart() {
			ITextSnapshotReader reader = this.CurrentSnapshot.GetReader(Math.Min(this.CurrentSnapshot.Length, this.selection.EndOffset));
			reader.GoToNextWordStart();
			return reader.Offset;
		}

		public int FindPreviousWordStart() {
			ITextSnapshotReader reader = this.CurrentSnapshot.GetReader(Math.Min(this.CurrentSnapshot.Length, this.selection.EndOffset));
			reader.GoToPreviousWordStart();
			return reader.Offset;
		}

		#endregion

		#region Position finder

		public TextPosition GetPositionForLineDelta(TextPosition position, int lineDelta, bool usePreferredLocation, bool allowVirtualSpace) {
			IEditorViewLine line = this.GetViewLine(position);
			if (line == null)
				return position;
			IEditorViewLine target = this.GetViewLine(line, lineDelta, allowVirtualSpace);
			// A zero delta, or a line that cannot be resolved, returns the position unchanged.
			if ((target == null) || (lineDelta == 0))
				return position;
			double x;
			// The preferred x keeps the column steady over repeated up and down moves through
			// short lines.
			if (usePreferredLocation) {
				x = this.selection.PreferredHorizontalLocation;
				this.selection.PreferredHorizontalLocation = x;
			}
			else {
				TextBounds bounds = line.GetCharacterBounds(position);
				x = (bounds.Rect.IsEmpty ? 0 : bounds.Left);
			}
			return target.LocationToPosition(x, LocationToPositionAlgorithm.BestFit, allowVirtualSpace);
		}

		public TextPosition GetPositionForCharacterDelta(TextPosition position, int characterDelta, bool moveToAdjacentLines, bool allowVirtualSpace) {
			ITextSnapshotLineCollection lines = this.CurrentSnapshot.Lines;
			bool virtualSpace = allowVirtualSpace || this.SyntaxEditor.IsVirtualSpaceAtLineEndEnabled;
			// The line index is clamped to the last snapshot line so a virtual line maps onto real
			// text.
			int line = Math.Min(position.Line, lines.Count - 1);
			int character = position.Character;
			while (characterDelta > 0) {
				ITextSnapshotLine snapshotLine = lines[line];
				if (character < snapshotLine.Length) {
					character++;
					// A low surrogate is skipped so the caret never lands between the two halves
					// of a surrogate pair.
					if ((character < snapshotLine.Length) && char.IsLowSurrogate(this.CurrentSnapshot[snapshotLine.StartOffset + character]))
						character++;
				}
				else if (virtualSpace)
					character++;
				else if (moveToAdjacentLines && (line < lines.Count - 1)) {
					line++;
					character = 0;
				}
				// A step that can neither move nor change line is still used up, so the position
				// stops at the line edge.
				characterDelta--;
			}
			while (characterDelta < 0) {
				ITextSnapshotLine snapshotLine = lines[line];
				// Outside virtual space a position past the line end snaps back to the line end in
				// a single step.
				if (character > snapshotLine.Length)
					character = (virtualSpace ? character - 1 : snapshotLine.Length);
				else if (character > 0) {
					character--;
					if ((character > 0) && char.IsLowSurrogate(this.CurrentSnapshot[snapshotLine.StartOffset + character]))
						character--;
				}
				else if (moveToAdjacentLines && (line > 0)) {
					line--;
					character = lines[line].Length;
				}
				characterDelta++;
			}
			return new TextPosition(line, character);
		}

		public TextPosition GetPositionForLineEnd(TextPosition position) {
			IEditorViewLine line = this.GetViewLine(position);
			return (line != null ? line.EndPosition : position);
		}

		#endregion

		#region Scroller

		public void ScrollVerticallyByLine(int lineDelta) {
			IEditorViewLine line = this.GetViewLine(this.firstVisiblePosition);
			if (line == null)
				return;
			IEditorViewLine target = this.GetViewLine(line, lineDelta);
			// Scrolling down is limited so the last line stays at the bottom of the view. For
			// example, with 20 fully visible lines the lowest top line is 19 lines above the last.
			if (!this.SyntaxEditor.CanScrollPastDocumentEnd && (lineDelta > 0)) {
				IEditorViewLine last = this.GetViewLine(this.CurrentSnapshot.Length);
				IEditorViewLine lowest = this.GetViewLine(last, -(this.viewLineCollection.FullyVisibleCount - 1));
				if ((lowest != null) && (target.StartOffset > lowest.StartOffset))
					target = lowest;
			}
			this.FirstVisiblePosition = target.StartPosition;
		}

		/// <summary>
		/// Scrolls so the caret is in view.
		/// </summary>
		public void ScrollToCaret() {
			IEditorViewLine caretLine = this.GetViewLine(this.selection.EndPosition);
			if (caretLine == null)
				return;
			IEditorViewLine firstLine = this.GetViewLine(this.firstVisiblePosition);
			int fullyVisible = this.viewLineCollection.FullyVisibleCount;
			// A caret above the view becomes the top line. A caret that is below the view or only
			// partly shown becomes the bottom fully visible line.
			if ((firstLine != null) && (caretLine.StartOffset < firstLine.StartOffset))
				this.FirstVisiblePosition = caretLine.StartPosition;
			else if ((this.viewLines.Count > 0) && (caretLine.Visibility != TextViewLineVisibility.FullyVisible))
				this.FirstVisiblePosition = this.GetViewLine(caretLine, -(fullyVisible - 1)).StartPosition;

			TextBounds bounds = caretLine.GetCharacterBounds(this.selection.EndPosition);
			Rect viewport = this.TextAreaViewportBounds;
			if (!bounds.Rect.IsEmpty && !viewport.IsEmpty) {
				// Horizontal scrolling leaves a quarter of the viewport as margin. For example,
				// with width 400, FirstVisibleX 300 and the caret's right edge at 900, the new
				// FirstVisibleX is 900 - 400 + 100 = 600.
				if (bounds.Left < this.firstVisibleX)
					this.FirstVisibleX = Math.Max(0, bounds.Left - viewport.Width / 4);
				else if (bounds.Right > this.firstVisibleX + viewport.Width)
					this.FirstVisibleX = bounds.Right - viewport.Width + viewport.Width / 4;
			}
		}

		#endregion

		#region Searcher

		private bool IsDocumentReadOnly {
			get { return (this.SyntaxEditor.Document == null) || this.SyntaxEditor.Document.IsReadOnly; }
		}

		/// <summary>
		/// Selects the next match.
		/// </summary>
		public ISearchResultSet FindNext(IEditorSearchOptions options) {
			ISearchResultSet resultSet = SnapshotSearcher.FindNext(this.CurrentSnapshot, this.selection.TextRange, options);
			this.SelectFoundRange(resultSet);
			return resultSet;
		}

		/// <summary>
		/// Replaces the selection if it is a match, then selects the next match.
		/// </summary>
		public ISearchResultSet ReplaceNext(IEditorSearchOptions options) {
			if (this.IsDocumentReadOnly)
				return this.FindNext(options);
			ISearchResultSet resultSet = SnapshotSearcher.ReplaceNext(this.CurrentSnapshot, this.selection.TextRange, options);
			this.SelectFoundRange(resultSet);
			return resultSet;
		}

		/// <summary>
		/// Replaces every match in the document.
		/// </summary>
		public ISearchResultSet ReplaceAll(IEditorSearchOptions options) {
			// A read-only document gets an empty result set and no replacements.
			if (this.IsDocumentReadOnly)
				return new SearchResultSet();
			return SnapshotSearcher.ReplaceAll(this.SyntaxEditor.Document.CurrentSnapshot, options);
		}

		private void SelectFoundRange(ISearchResultSet resultSet) {
			// Results are walked from the last one, and only the find range of a result whose
			// ReplaceRange reports IsDeleted is selected. With no such result the selection stays
			// as it is.
			for (int index = resultSet.Results.Count - 1; index >= 0; index--) {
				ISearchResult result = resultSet.Results[index];
				if (result.ReplaceRange.IsDeleted) {
					this.selection.SelectRange(result.FindRange);
					return;
				}
			}
		}

		#endregion

		#region Layout

		/// <summary>
		/// Lays out the visible lines and arranges the view.
		/// </summary>
		protected override Size ArrangeOverride(Size arrangeBounds) {
			Size result = base.ArrangeOverride(arrangeBounds);
			this.RealizeViewLines();
			return result;
		}

		private void RealizeViewLines() {
			// IsLayingOut stops re-entry from work done during layout, and IsClosed stops layout
			// after Shutdown. A canvas with no size has nothing to lay out.
			if ((this.layerStack == null) || this.flagManager.IsSet(Flags.IsLayingOut) || this.flagManager.IsSet(Flags.IsClosed))
				return;
			double width = this.scrollableCanvas.ActualWidth, height = this.scrollableCanvas.ActualHeight;
			if ((width <= 0) || (height <= 0))
				return;
			this.flagManager.Set(Flags.IsLayingOut, true);
			List<EditorViewLine> previousLines = new List<EditorViewLine>();
			List<double> previousTops = new List<double>();
			try {
				// The old lines and their tops are kept so each new layout can reuse a matching
				// line.
				foreach (IEditorViewLine line in this.viewLines) {
					previousLines.Add((EditorViewLine)line);
					previousTops.Add(line.Bounds.Top);
				}
				TextViewLines layouts = this.ViewLineLayoutManager.LayoutView(this, this.classificationTagAggregator, this.spacerTagAggregator, new Size(width, height), this.firstVisiblePosition, true);
				this.viewLines.Clear();
				// When the layout manager returns nothing, the view is left with no lines, and the
				// return skips the scroll bar update and the layout event.
				if (layouts == null)
					return;
				double top = 0;
				CreateViewLine<EditorViewLine> create = (layout => new EditorViewLine(this, layout));
				foreach (TextViewLineLayout layout in layouts) {
					EditorViewLine line = TextView.InitializePrinterViewLine<EditorViewLine>(previousLines, previousTops, layout, create);
					top += layout.Size.Height;
					line.SetVisibility(top <= height ? TextViewLineVisibility.FullyVisible : TextViewLineVisibility.PartiallyVisible);
					this.viewLines.Add(line);
				}
				// Every line still in the old list is marked Removed for the layout event.
				foreach (EditorViewLine line in previousLines)
					line.Change = TextViewLineChange.Removed;

				// The layer stack is at least the viewport plus the horizontal offset wide, so
				// scrolled-in text is not clipped.
				this.layerStack.Width = Math.Max(width + this.firstVisibleX, this.viewLineCollection.GetMaximumWidth());
				this.layerStack.Height = height;
				this.layerStack.Snapshot = this.CurrentSnapshot;
				this.backgroundLayer.OnLayoutChanged(layouts);
				this.foregroundLayer.OnLayoutChanged(layouts);
				Rect clip = new Rect(this.firstVisibleX, 0, width, height);
				foreach (TextViewLineLayout layout in layouts)
					layout.Render(this, clip);
				this.selectionLayer.InvalidateVisual();
				this.UpdateCollapsedRegionAdornments();
			}
			finally {
				this.flagManager.Set(Flags.IsLayingOut, false);
			}
			// These calls run after the flag is cleared, so layout they trigger is not blocked.
			this.UpdateScrollBars();
			this.RaiseTextAreaLayoutEvent(new TextViewTextAreaLayoutEventArgs(this, previousLines));
		}

		/// <summary>
		/// Places a collapsed region adornment over the marker of each collapsed region in view.
		/// </summary>
		private void UpdateCollapsedRegionAdornments() {
			// Adornments are rebuilt from scratch on every layout.
			this.collapsedRegionLayer.RemoveAllAdornments();
			if ((this.viewLines.Count == 0) || (this.collapsedRegionManager == null))
				return;
			ITextSnapshot snapshot = this.CurrentSnapshot;
			TextSnapshotRange visibleRange = new TextSnapshotRange(snapshot, this.viewLines[0].StartOffset, this.viewLines[this.viewLines.Count - 1].EndOffset);
			foreach (TagSnapshotRange<ICollapsedRegionTag> tagRange in this.collapsedRegionTagAggregator.GetTags(new NormalizedTextSnapshotRangeCollection(new TextSnapshotRange[] { visibleRange }), this)) {
				ITaggedOutlineCollapsedRegion region = tagRange.Tag as ITaggedOutlineCollapsedRegion;
				if (region == null)
					continue;
				TextRange range = tagRange.SnapshotRange.TranslateTo(snapshot, TextRangeTrackingModes.Default).TextRange;
				if (range.IsZeroLength || this.collapsedRegionManager.GetCollapsedRange(new TextSnapshotOffset(snapshot, range.StartOffset)).IsDeleted)
					continue;
				IEditorViewLine line = this.GetViewLine(range.StartOffset);
				if ((line == null) || (line.Visibility == TextViewLineVisibility.NoneVisible))
					continue;
				IList<TextBounds> bounds = line.GetTextBounds(new TextRange(range.StartOffset, range.StartOffset + 1));
				if ((bounds.Count == 0) || bounds[0].Rect.IsEmpty)
					continue;
				CollapsedRegionAdornment adornment = new CollapsedRegionAdornment(new TagSnapshotRange<ITaggedOutlineCollapsedRegion>(tagRange.SnapshotRange, region)) {
					Content = "...",
					Background = this.SyntaxEditor.Background,
					MinWidth = bounds[0].Width * Math.Min(3, range.Length),
					Height = bounds[0].Height
				};
				this.collapsedRegionLayer.AddAdornment(new RegionAdornmentControl(this) { Content = adornment }, new Point(bounds[0].Left, bounds[0].Top));
			}
		}

		private void OnScrollableCanvasSizeChanged(object sender, SizeChangedEventArgs e) {
			// Only a width change needs re-wrapping; a height change just rearranges.
			if (this.SyntaxEditor.IsWordWrapEnabled && (e.PreviousSize.Width != e.NewSize.Width))
				this.InvalidateWordWrap();
			this.InvalidateArrange();
		}

		#endregion

		#region Focus and selection events

		internal void OnSelectionChanged() {
			if (this.caret != null)
				this.caret.Show();
			if (this.scrollToCaretOnSelectionChange && (this.viewLines.Count > 0))
				this.ScrollToCaret();
			this.InvalidateCaret();
			this.RaiseEvent(new EditorViewSelectionEventArgs(this) { RoutedEvent = SelectionChangedEvent, Source = this });
		}

		private static void OnSelectionChangedEvent(object sender, EditorViewSelectionEventArgs e) {
			// The event bubbles on to the editor; the view has nothing more to do
		}

		private static void OnMouseHoverEvent(object sender, MouseEventArgs e) {
			EditorView view = sender as EditorView;
			if (view != null)
				view.OnMouseHover(e);
		}

		private static void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e) {
			// The view scrolls itself; its parents are not asked to scroll
			if (sender is EditorView)
				e.Handled = true;
		}

		public void Activate() {
			this.SyntaxEditor.ActivateView(this);
		}

		private void OnFocusGained() {
			this.flagManager.Set(Flags.HasFocus, true);
			this.Activate();
			if (this.caret != null)
				this.caret.Show();
		}

		private void OnFocusLost() {
			this.flagManager.Set(Flags.HasFocus, false);
			if (this.caret != null)
				this.caret.Hide();
			// Ending a mouse selection on focus loss also releases mouse capture.
			this.SetMouseSelectionState(SelectionState.None);
			this.InvalidateCaret();
		}

		#endregion

		#region Mouse and text input

		private bool IsMouseOverTextArea(MouseEventArgs e) {
			if (this.scrollableCanvas == null)
				return false;
			Point location = e.GetPosition(this.scrollableCanvas);
			// The right and bottom edges count as outside the text area.
			return (location.X >= 0) && (location.Y >= 0) && (location.X < this.scrollableCanvas.ActualWidth) && (location.Y < this.scrollableCanvas.ActualHeight);
		}

		private TextPosition LocationToPositionInternal(Point location, LocationToPositionAlgorithm algorithm, bool forceVirtualSpace) {
			IEditorViewLine line = this.GetViewLine(location.Y, algorithm);
			if (line == null)
				return TextPosition.Empty;
			return line.LocationToPosition(location.X, algorithm, forceVirtualSpace || (algorithm == LocationToPositionAlgorithm.Block));
		}

		private void SetMouseSelectionState(SelectionState state) {
			this.mouseSelectionState = state;
			// Capture is released only when selection ends, and UpdateSelectionState captures when
			// it starts.
			if (state == SelectionState.None) {
				if (this.IsMouseCaptured)
					this.ReleaseMouseCapture();
			}
		}

		private void UpdateSelectionState(SelectionState state) {
			this.mouseSelectionState = state;
			if ((state != SelectionState.None) && !this.IsMouseCaptured)
				this.CaptureMouse();
		}

		private void ProcessOnMouseLeftButtonDown(MouseButtonEventArgs e) {
			this.StartMouseSelection(e);
		}

		private void ProcessOnMouseMove(MouseEventArgs e) {
			this.lastMouseEventArgs = e;
			if ((this.mouseSelectionState == SelectionState.None) || (e.LeftButton != MouseButtonState.Pressed))
				return;
			bool block = (this.mouseSelectionState == SelectionState.SelectingBlockCharacters) || (this.mouseSelectionState == SelectionState.SelectingBlockWords);
			TextPosition position = this.LocationToPosition(e.GetPosition(this.layerStack), block ? LocationToPositionAlgorithm.Block : LocationToPositionAlgorithm.BestFit);
			if (position == TextPosition.Empty)
				return;
			switch (this.mouseSelectionState) {
				case SelectionState.SelectingContinuousStreamWords:
				case SelectionState.SelectingBlockWords: {
						TextRange anchorWord = this.CurrentSnapshot.GetWordTextRange(this.mouseSelectionData.AnchorWordOffset);
						TextRange word = this.CurrentSnapshot.GetWordTextRange(this.PositionToOffset(position));
						SelectionModes mode = block ? SelectionModes.Block : SelectionModes.ContinuousStream;
						// When the mouse moves before the anchor word, the selection runs from the
						// anchor word's end, so that whole word stays selected.
						if (word.StartOffset < anchorWord.StartOffset)
							this.selection.SelectRange(new TextRange(anchorWord.EndOffset, word.StartOffset), mode);
						else
							this.selection.SelectRange(new TextRange(anchorWord.StartOffset, word.EndOffset), mode);
						break;
					}
				default:
					if (!this.mouseSelectionData.AnchorInTextArea) {
						// A selection started in a margin extends by whole lines
						IEditorViewLine line = this.GetViewLine(position);
						IEditorViewLine anchorLine = this.GetViewLine(this.mouseSelectionData.AnchorViewLineStartPosition);
						if ((line == null) || (anchorLine == null))
							break;
						// Whole-line selection reaches the start of the next line, so the
						// terminator is included. The last line has none, so it ends at its end.
						if (position >= anchorLine.StartPosition)
							this.selection.SelectRange(new TextPositionRange(anchorLine.StartPosition, (line.IsLastLine ? line.EndPosition : line.NextLine.StartPosition)), SelectionModes.ContinuousStream);
						else
							this.selection.SelectRange(new TextPositionRange((anchorLine.IsLastLine ? anchorLine.EndPosition : anchorLine.NextLine.StartPosition), line.StartPosition), SelectionModes.ContinuousStream);
					}
					else
						this.selection.SelectRange(this.selection.StartPosition, position, block ? SelectionModes.Block : SelectionModes.ContinuousStream);
					break;
			}
		}

		private void ProcessOnMouseWheel(MouseWheelEventArgs e) {
			// Only the sign of the wheel delta is used. Each notch scrolls three lines, and a
			// positive delta scrolls up.
			this.ScrollVerticallyByLine(-Math.Sign(e.Delta) * 3);
			e.Handled = true;
		}

		private void OnMouseUpGeneric(MouseButtonEventArgs e) {
			if (e.ChangedButton == MouseButton.Left)
				this.SetMouseSelectionState(SelectionState.None);
		}

		private void ProcessOnTextInput(TextCompositionEventArgs e) {
			// && binds tighter than ||, so control characters are dropped except a tab; backspace
			// and escape are dropped by name.
			if (string.IsNullOrEmpty(e.Text) || (e.Text == "\b") || (e.Text == "\u001b") || char.IsControl(e.Text[0]) && (e.Text != "\t"))
				return;
			this.ExecuteEditAction(new EditActions.TypingAction(e.Text, this.SyntaxEditor.IsOverwriteModeActive));
			e.Handled = true;
		}

		private void MouseHoverTimerStart(MouseEventArgs e) {
			this.lastMouseEventArgs = e;
			if (this.hoverTimer == null)
				this.hoverTimer = new UniversalTimer(this.OnHoverTimerTick, MouseHoverDelay);
			this.hoverTimer.Start(MouseHoverDelay);
		}

		private void MouseHoverTimerRestart(MouseEventArgs e) {
			this.MouseHoverTimerStart(e);
		}

		private void MouseHoverTimerStop() {
			if (this.hoverTimer != null)
				this.hoverTimer.Stop();
		}

		private void OnHoverTimerTick(UniversalTimer timer) {
			// Hover is raised only if the mouse is still over the view when the timer fires.
			if ((this.lastMouseEventArgs != null) && this.IsMouseOver)
				this.RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, Environment.TickCount) { RoutedEvent = MouseHoverEvent, Source = this });
		}

		#endregion

		/// <summary>
		/// Draws the selection and the caret over the text.
		/// </summary>
		private class SelectionLayer : FrameworkElement, ITextViewLayer {
			private EditorView view;

			public SelectionLayer(EditorView view) {
				this.view = view;
				// The layer takes no hits, so mouse input reaches the text beneath it.
				this.IsHitTestVisible = false;
			}

			public string Key {
				get { return "Selection"; }
			}

			public FrameworkElement VisualElement {
				get { return this; }
			}

			protected override void OnRender(DrawingContext drawingContext) {
				IEditorViewSelection selection = this.view.selection;
				if (selection == null)
					return;
				// Alpha 0x60 keeps the highlight see-through, so text under the selection stays
				// readable.
				Brush selectionBrush = new SolidColorBrush(Color.FromArgb(0x60, SystemColors.HighlightColor.R, SystemColors.HighlightColor.G, SystemColors.HighlightColor.B));
				if (!selection.IsZeroLength) {
					TextPositionRange positionRange = selection.PositionRange.NormalizedTextPositionRange;
					double blockLeft = 0, blockRight = 0;
					// Block selection uses the same x range on every line, so all lines span the
					// same columns.
					if (selection.Mode == SelectionModes.Block) {
						double startX = this.view.GetCharacterBounds(positionRange.StartPosition).Left, endX = this.view.GetCharacterBounds(positionRange.EndPosition).Left;
						blockLeft = Math.Min(startX, endX);
						blockRight = Math.Max(startX, endX);
					}
					foreach (IEditorViewLine line in this.view.viewLines) {
						if ((line.EndPosition < positionRange.StartPosition) || (line.StartPosition > positionRange.EndPosition))
							continue;
						IList<TextBounds> bounds;
						if (selection.Mode == SelectionModes.Block) {
							// Virtual space is forced so lines shorter than the block still get a
							// full-width highlight.
							TextPosition start = line.LocationToPosition(blockLeft, LocationToPositionAlgorithm.Block, true);
							TextPosition end = line.LocationToPosition(blockRight, LocationToPositionAlgorithm.Block, true);
							bounds = line.GetTextBounds(new TextPositionRange(start, end));
						}
						else {
							TextPosition start = (positionRange.StartPosition > line.StartPosition ? positionRange.StartPosition : line.StartPosition);
							TextPosition end = (positionRange.EndPosition < line.EndPosition ? positionRange.EndPosition : line.EndPosition);
							bounds = line.GetTextBounds(new TextPositionRange(start, end));
						}
						foreach (TextBounds textBounds in bounds)
							drawingContext.DrawRectangle(selectionBrush, null, textBounds.Rect);
					}
				}
				EditorViewCaret caret = this.view.caret;
				// The caret is drawn only while the view has focus and the caret line is on
				// screen.
				if ((caret != null) && caret.IsVisible && this.view.HasFocus) {
					IEditorViewLine caretLine = this.view.GetViewLine(selection.EndPosition);
					if ((caretLine != null) && (caretLine.Visibility != TextViewLineVisibility.NoneVisible)) {
						TextBounds caretBounds = caretLine.GetCharacterBounds(selection.EndPosition);
						if (!caretBounds.Rect.IsEmpty) {
							bool overwrite = this.view.SyntaxEditor.IsOverwriteModeActive;
							// The overwrite caret is at least 2 wide and covers the character,
							// while the insert caret is at least 1 wide.
							double width = (overwrite ? Math.Max(2, caretBounds.Width) : Math.Max(1, caret.InsertWidth));
							drawingContext.DrawRectangle(this.view.SyntaxEditor.Foreground, null, new Rect(caretBounds.Left, caretBounds.Top, width, caretBounds.Height));
						}
					}
				}
			}
		}
	}
}
