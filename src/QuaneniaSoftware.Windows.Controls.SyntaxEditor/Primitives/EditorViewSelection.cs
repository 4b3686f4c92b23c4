using System;
using System.Collections.Generic;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// The selection of an editor view: an anchor (start) and a caret (end) position, in stream or block mode.
	/// </summary>
	internal class EditorViewSelection : IEditorViewSelection {
		private EditorView view;
		/// <summary>
		/// Both ends start at the document start, so a new selection is an empty stream selection
		/// there.
		/// </summary>
		private TextPosition startPosition = new TextPosition(0, 0);
		private TextPosition endPosition = new TextPosition(0, 0);
		private SelectionModes mode = SelectionModes.ContinuousStream;
		/// <summary>
		/// NaN means unset; the getter then falls back to the caret's location.
		/// </summary>
		private double preferredHorizontalLocation = double.NaN;

		/// <summary>
		/// A saved selection.
		/// </summary>
		private class State : IEditorViewSelectionState {
			private EditorViewSelection selection;
			private TextPosition startPosition;
			private TextPosition endPosition;
			private SelectionModes mode;

			public State(EditorViewSelection selection) {
				this.selection = selection;
				// Restore goes back through SelectRange, so the saved ends are clamped to the
				// snapshot current at restore time, the preferred location is reset, and a mode no
				// longer allowed falls back to ContinuousStream.
				this.startPosition = selection.startPosition;
				this.endPosition = selection.endPosition;
				this.mode = selection.mode;
			}

			public void Restore() {
				this.selection.SelectRange(this.startPosition, this.endPosition, this.mode);
			}
		}

		public EditorViewSelection(EditorView view) {
			this.view = view;
		}

		#region Positions and offsets

		public TextPosition StartPosition {
			get { return this.startPosition; }
			// Setting the start collapses the selection onto the value and switches to stream
			// mode; only EndPosition keeps the anchor.
			set { this.SelectRange(value, value, SelectionModes.ContinuousStream); }
		}

		public TextPosition EndPosition {
			get { return this.endPosition; }
			// Keeps the anchor and the current mode and moves only the caret end.
			set { this.SelectRange(this.startPosition, value, this.mode); }
		}

		public int StartOffset {
			get { return this.view.PositionToOffset(this.startPosition); }
			set { this.StartPosition = this.view.OffsetToPosition(value); }
		}

		public int EndOffset {
			get { return this.view.PositionToOffset(this.endPosition); }
			set { this.EndPosition = this.view.OffsetToPosition(value); }
		}

		public TextPosition FirstPosition {
			// Compares positions, so a reversed selection (caret before anchor) returns the caret
			// here.
			get { return (this.startPosition <= this.endPosition ? this.startPosition : this.endPosition); }
		}

		public TextPosition LastPosition {
			get { return (this.startPosition <= this.endPosition ? this.endPosition : this.startPosition); }
		}

		public int FirstOffset {
			get { return Math.Min(this.StartOffset, this.EndOffset); }
		}

		public int LastOffset {
			get { return Math.Max(this.StartOffset, this.EndOffset); }
		}

		public int Length {
			// Spans offsets from first to last in any mode, e.g. start 10 and end 4 give 6; in
			// block mode this is not the sum of the per-line ranges.
			get { return this.LastOffset - this.FirstOffset; }
		}

		public bool IsZeroLength {
			// Compares positions, not offsets, and ignores the mode.
			get { return this.startPosition == this.endPosition; }
		}

		public bool IsNormalized {
			get { return this.startPosition <= this.endPosition; }
		}

		public bool IsReadOnly {
			get { return this.view.SyntaxEditor.Document.IsReadOnly; }
		}

		public SelectionModes Mode {
			get { return this.mode; }
		}

		public TextPositionRange PositionRange {
			get { return new TextPositionRange(this.startPosition, this.endPosition); }
		}

		public TextRange TextRange {
			get { return new TextRange(this.StartOffset, this.EndOffset); }
		}

		public TextSnapshotRange SnapshotRange {
			// Normalized, so start is at most end even when the caret is before the anchor.
			get { return new TextSnapshotRange(this.view.CurrentSnapshot, this.TextRange.NormalizedTextRange); }
		}

		/// <summary>
		/// Gets or sets the location that vertical caret moves keep; unset, it is the caret's location.
		/// </summary>
		public double PreferredHorizontalLocation {
			get {
				if (!double.IsNaN(this.preferredHorizontalLocation))
					return this.preferredHorizontalLocation;
				TextBounds bounds = this.view.GetCharacterBounds(this.endPosition);
				// An empty character rectangle gives 0 instead of an undefined left edge.
				return (bounds.Rect.IsEmpty ? 0 : bounds.Left);
			}
			set { this.preferredHorizontalLocation = value; }
		}

		#endregion

		#region SelectRange

		public void SelectRange(int startOffset, int length) {
			this.SelectRange(startOffset, length, SelectionModes.ContinuousStream);
		}

		public void SelectRange(int startOffset, int length, SelectionModes mode) {
			this.SelectRange(new TextRange(startOffset, startOffset + length), mode);
		}

		public void SelectRange(TextRange textRange) {
			this.SelectRange(textRange, SelectionModes.ContinuousStream);
		}

		public void SelectRange(TextRange textRange, SelectionModes mode) {
			this.SelectRange(this.view.OffsetToPosition(textRange.StartOffset), this.view.OffsetToPosition(textRange.EndOffset), mode);
		}

		public void SelectRange(TextPositionRange positionRange) {
			this.SelectRange(positionRange, SelectionModes.ContinuousStream);
		}

		public void SelectRange(TextPositionRange positionRange, SelectionModes mode) {
			// Public overloads reset the preferred location; only the three-argument overload with
			// false and SetOffsets keep it.
			this.SelectRange(positionRange, mode, true);
		}

		public void SelectRange(TextPositionRange positionRange, SelectionModes mode, bool resetPreferredHorizontalLocation) {
			this.SetPositions(positionRange.StartPosition, positionRange.EndPosition, mode, resetPreferredHorizontalLocation);
		}

		public void SelectRange(TextPosition startPosition, TextPosition endPosition, SelectionModes mode) {
			this.SetPositions(startPosition, endPosition, mode, true);
		}

		/// <summary>
		/// Moves the selection after a text change without clearing the preferred location.
		/// </summary>
		internal void SetOffsets(int startOffset, int endOffset) {
			// Keeps the current mode, so a block selection stays a block after a text change.
			this.SetPositions(this.view.OffsetToPosition(startOffset), this.view.OffsetToPosition(endOffset), this.mode, false);
		}

		private void SetPositions(TextPosition startPosition, TextPosition endPosition, SelectionModes mode, bool resetPreferredHorizontalLocation) {
			// IsSelectionModeAllowed needs every flag of the mode to be allowed; None and
			// disallowed modes fall back to ContinuousStream.
			if ((mode == SelectionModes.None) || !this.view.SyntaxEditor.IsSelectionModeAllowed(mode))
				mode = SelectionModes.ContinuousStream;
			// Clamp runs after the mode is settled, because block mode may keep positions past a
			// line end.
			startPosition = this.Clamp(startPosition, mode);
			endPosition = this.Clamp(endPosition, mode);
			// The reset happens before the no-change check, so selecting the same range again
			// still clears the preferred location.
			if (resetPreferredHorizontalLocation)
				this.preferredHorizontalLocation = double.NaN;
			// An unchanged selection raises no OnSelectionChanged.
			if ((startPosition == this.startPosition) && (endPosition == this.endPosition) && (mode == this.mode))
				return;
			this.startPosition = startPosition;
			this.endPosition = endPosition;
			this.mode = mode;
			// Fields are updated before the view is told, so handlers read the new selection.
			this.view.OnSelectionChanged();
		}

		/// <summary>
		/// Keeps a position within the document's lines; past a line end only with virtual space or in block mode.
		/// </summary>
		private TextPosition Clamp(TextPosition position, SelectionModes mode) {
			ITextSnapshotLineCollection lines = this.view.CurrentSnapshot.Lines;
			int line = Math.Max(0, Math.Min(lines.Count - 1, position.Line));
			// A negative character becomes 0.
			int character = Math.Max(0, position.Character);
			// A position whose line was moved always has its character capped to that line's
			// length, even with virtual space or in block mode.
			if ((line != position.Line) || (!this.view.SyntaxEditor.IsVirtualSpaceAtLineEndEnabled && (mode != SelectionModes.Block) && (character > lines[line].Length)))
				character = Math.Min(character, lines[line].Length);
			return new TextPosition(line, character);
		}

		#endregion

		public void CollapseLeft() {
			TextPosition first = this.FirstPosition;
			// Collapses to the earlier end, whichever end the caret is on, and leaves block mode.
			this.SelectRange(first, first, SelectionModes.ContinuousStream);
		}

		public void CollapseRight() {
			TextPosition last = this.LastPosition;
			this.SelectRange(last, last, SelectionModes.ContinuousStream);
		}

		public bool Contains(TextPosition position) {
			// An empty selection contains nothing, not even the caret position.
			if (this.IsZeroLength)
				return false;
			TextPosition first = this.FirstPosition, last = this.LastPosition;
			if (this.mode == SelectionModes.Block) {
				int left = Math.Min(this.startPosition.Character, this.endPosition.Character);
				int right = Math.Max(this.startPosition.Character, this.endPosition.Character);
				return (position.Line >= first.Line) && (position.Line <= last.Line) && (position.Character >= left) && (position.Character < right);
			}
			// Stream: first position inclusive, last exclusive.
			return (position >= first) && (position < last);
		}

		public IEditorViewSelectionState CaptureState() {
			return new State(this);
		}

		/// <summary>
		/// Returns the selected ranges: one for a stream selection, one per line for a block.
		/// </summary>
		public TextRange[] GetTextRanges() {
			if (this.mode != SelectionModes.Block)
				return new TextRange[] { this.TextRange.NormalizedTextRange };
			List<TextRange> ranges = new List<TextRange>();
			IEditorViewLine line = this.view.GetViewLine(this.FirstPosition);
			// Ranges exclude virtual space and are paired with consecutive view lines from the
			// first; the loop stops when view lines run out.
			foreach (Range range in this.GetCharacterIndexRanges(false, 0)) {
				if (line == null)
					break;
				ranges.Add(new TextRange(line.CharacterIndexToOffset(range.Min), line.CharacterIndexToOffset(range.Max)));
				line = (line.IsLastLine ? null : line.NextLine);
			}
			return ranges.ToArray();
		}

		/// <summary>
		/// Returns, for each line from the first selected one, the range of character indices covered by the
		/// selection's columns (at least <paramref name="minimumLineCount"/> lines).
		/// </summary>
		public Range[] GetCharacterIndexRanges(bool includeVirtualSpace, int minimumLineCount) {
			TextPosition first = this.FirstPosition, last = this.LastPosition;
			// Columns come from the x location of both ends, not from character counts, so every
			// line is cut at the same visual column.
			double startX = this.view.GetCharacterBounds(this.startPosition).Left;
			double endX = this.view.GetCharacterBounds(this.endPosition).Left;
			double left = Math.Min(startX, endX), right = Math.Max(startX, endX);
			// Outside block mode every range is empty at the leftmost end's column.
			if (this.mode != SelectionModes.Block)
				right = left;

			List<Range> ranges = new List<Range>();
			IEditorViewLine line = this.view.GetViewLine(first);
			IEditorViewLine lastLine = this.view.GetViewLine(last);
			int count = 0;
			while (line != null) {
				int startIndex = line.PositionToCharacterIndex(line.LocationToPosition(left, LocationToPositionAlgorithm.Block, true));
				int endIndex = line.PositionToCharacterIndex(line.LocationToPosition(right, LocationToPositionAlgorithm.Block, true));
				if (!includeVirtualSpace) {
					// Without virtual space the indices are capped at the line's character count,
					// so a short line gives a shorter or empty range.
					startIndex = Math.Min(startIndex, line.CharacterCount);
					endIndex = Math.Min(endIndex, line.CharacterCount);
				}
				// Ordered so Min is never past Max.
				ranges.Add(new Range(Math.Min(startIndex, endIndex), Math.Max(startIndex, endIndex)));
				count++;
				// With no view line for the last position the walk counts as finished after each
				// line; minimumLineCount can extend it past the last selected line but never past
				// the document's last line.
				bool reachedLast = (lastLine == null) || (line.StartOffset >= lastLine.StartOffset);
				if ((reachedLast && (count >= minimumLineCount)) || line.IsLastLine)
					break;
				line = this.view.GetViewLine(line, 1, true);
			}
			return ranges.ToArray();
		}
	}
}
