/*
 * Builds the WPF outline geometries an editor view uses to paint highlighted text: a column block
 * between two positions, a text span, or full-width whole lines. The block and span builders
 * collect one row of text bounds per view line, add a pixel-aligned rectangle for each bound, then
 * call AddRowConnectors to bridge vertically touching rows. The merged shape comes from
 * GetOutlinedPathGeometry. AddRowConnectors first runs PositionFirstRow and PositionLastRow, which
 * give a Y to an edge row whose bounds lack a valid vertical position, using the row next to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation
{
	internal static class SpanGeometryBuilder
	{
		/// <summary>
		/// Normalizes the range, so the first and last positions are in order before they are used.
		/// </summary>
		internal static Geometry CreateBlockGeometry(IEditorView view, TextPositionRange positionRange)
		{
			positionRange.Normalize();
			if (positionRange.IsZeroLength)
			{
				return null;
			}
			// Adds the line just before and just after the visible lines, so a shape that runs off
			// the view continues past its top and bottom edges instead of closing there.
			List<IEditorViewLine> viewLines = new List<IEditorViewLine>(view.VisibleViewLines);
			if (viewLines.Count == 0)
			{
				return null;
			}
			IEditorViewLine adjacentLine = viewLines[0].PreviousLine;
			if (adjacentLine != null)
			{
				viewLines.Insert(0, adjacentLine);
			}
			adjacentLine = viewLines[viewLines.Count - 1].NextLine;
			if (adjacentLine != null)
			{
				viewLines.Add(adjacentLine);
			}
			PathGeometry pathGeometry = new PathGeometry();
			pathGeometry.FillRule = FillRule.Nonzero;
			IList<IList<TextBounds>> rows = new List<IList<TextBounds>>();
			TextPosition firstPosition = positionRange.FirstPosition;
			TextPosition lastPosition = positionRange.LastPosition;
			IEditorViewLine firstViewLine = view.GetViewLine(firstPosition);
			IEditorViewLine lastViewLine = view.GetViewLine(lastPosition);
			TextBounds firstCharacterBounds = firstViewLine.GetCharacterBounds(firstPosition);
			TextBounds lastCharacterBounds = lastViewLine.GetCharacterBounds(lastPosition);
			// The horizontal edge of a character is its left side for left-to-right text and its
			// right side otherwise; the two rounded edges give the block's column range.
			double left = firstCharacterBounds.IsLeftToRight ? firstCharacterBounds.Left : firstCharacterBounds.Right;
			int roundedLeft = (int)Math.Round(left);
			double right = lastCharacterBounds.IsLeftToRight ? lastCharacterBounds.Left : lastCharacterBounds.Right;
			int roundedRight = (int)Math.Round(right);
			Range range = new Range(roundedLeft, roundedRight);
			range.Normalize();
			// When both ends fall in the same column, the block uses a fixed range from 0 to
			// 3578000 instead.
			if (range.Length == 0)
			{
				range = new Range(0, 3578000);
			}
			foreach (IEditorViewLine current in viewLines)
			{
				// A line outside the range is skipped, unless it ends in a hard line break on the
				// range's start line before the start character.
				if (!positionRange.IntersectsWith(new TextPositionRange(current.StartPosition, current.EndPosition)))
				{
					if (!current.HasHardLineBreak)
					{
						continue;
					}
					TextPosition endPosition = current.EndPosition;
					if (endPosition.Line != positionRange.StartPosition.Line || endPosition.Character >= positionRange.StartPosition.Character)
					{
						continue;
					}
				}
				// Maps the column range back to text positions on this line with best-fit hit
				// testing, so each line contributes the same horizontal slice.
				TextPositionRange textRange = new TextPositionRange(current.LocationToPosition(range.Min, LocationToPositionAlgorithm.BestFit, true), current.LocationToPosition(range.Max, LocationToPositionAlgorithm.BestFit, true));
				IList<TextBounds> textBounds = current.GetTextBounds(textRange);
				if (textBounds.Count <= 0)
				{
					continue;
				}
				rows.Add(textBounds);
				foreach (TextBounds bounds in textBounds)
				{
					if (bounds.IsYValid)
					{
						// Rounds the edges and shifts them by half a unit, shrinking width and
						// height by one, so one-pixel outlines fall on pixel centers. For Left
						// 10.3 and Right 50.6: X is 10.5, width 51 - 10 - 1 = 40, right edge 50.5.
						Rect rect = new Rect(Math.Round(bounds.Left) + 0.5, Math.Round(bounds.Top) + 0.5, Math.Max(0.0, Math.Round(bounds.Right) - Math.Round(bounds.Left) - 1.0), Math.Max(0.0, Math.Round(bounds.Height - 1.0)));
						RectangleGeometry rectangleGeometry = new RectangleGeometry();
						rectangleGeometry.Rect = rect;
						rectangleGeometry.Freeze();
						pathGeometry.AddGeometry(rectangleGeometry);
					}
				}
			}
			AddRowConnectors(pathGeometry, rows);
			pathGeometry.Freeze();
			// GetOutlinedPathGeometry merges the overlapping rectangles and connectors under the
			// nonzero fill rule into one outline.
			return pathGeometry.GetOutlinedPathGeometry();
		}

		internal static Geometry CreateSpanGeometry(IEditorView view, ITextRangeProvider textRangeProvider, bool extendToEdges)
		{
			if (textRangeProvider == null)
			{
				throw new ArgumentNullException(nameof(textRangeProvider));
			}
			TextRange textRange = textRangeProvider.TextRange;
			if (textRange.IsZeroLength)
			{
				return null;
			}
			List<IEditorViewLine> viewLines = new List<IEditorViewLine>(view.VisibleViewLines);
			if (viewLines.Count == 0)
			{
				return null;
			}
			IEditorViewLine adjacentLine = viewLines[0].PreviousLine;
			if (adjacentLine != null)
			{
				viewLines.Insert(0, adjacentLine);
			}
			adjacentLine = viewLines[viewLines.Count - 1].NextLine;
			if (adjacentLine != null)
			{
				viewLines.Add(adjacentLine);
			}
			var pathGeometry = new PathGeometry();
			pathGeometry.FillRule = FillRule.Nonzero;
			IList<IList<TextBounds>> rows = new List<IList<TextBounds>>();
			foreach (IEditorViewLine current in viewLines)
			{
				if (!textRange.IntersectsWith(current.TextRange))
				{
					continue;
				}
				IList<TextBounds> textBounds = current.GetTextBounds(textRange);
				if (textBounds.Count <= 0)
				{
					continue;
				}
				if (extendToEdges)
				{
					TextBounds firstBounds = textBounds[0];
					// If the range started on an earlier line and this row begins at x 0, the
					// first bound is widened one unit to the left, to -1.
					if (firstBounds.Left == 0.0 && textRange.StartOffset < current.StartOffset)
					{
						firstBounds = new TextBounds(-1.0, firstBounds.Top, firstBounds.Width + 1.0, firstBounds.Height, firstBounds.FlowDirection);
						textBounds[0] = firstBounds;
					}
					// When the range continues past this line, a single bound is stretched so its
					// right side sits at 1000000. Otherwise a bound is appended from the line's
					// end character to that x.
					if (textRange.EndOffset > current.EndOffset)
					{
						if (textBounds.Count == 1)
						{
							textBounds[0] = new TextBounds(firstBounds.Left, firstBounds.Top, 1000000.0 - firstBounds.Left, firstBounds.Height, firstBounds.FlowDirection);
						}
						else
						{
							TextBounds characterBounds = current.GetCharacterBounds(current.EndOffset);
							textBounds.Add(new TextBounds(characterBounds.Left, characterBounds.Top, 1000000.0 - characterBounds.Left, characterBounds.Height, characterBounds.FlowDirection));
						}
					}
				}
				rows.Add(textBounds);
				foreach (TextBounds bounds in textBounds)
				{
					if (bounds.IsYValid)
					{
						Rect rect = new Rect(Math.Round(bounds.Left) + 0.5, Math.Round(bounds.Top) + 0.5, Math.Max(0.0, Math.Round(bounds.Right) - Math.Round(bounds.Left) - 1.0), Math.Max(0.0, Math.Round(bounds.Height - 1.0)));
						RectangleGeometry rectangleGeometry = new RectangleGeometry();
						rectangleGeometry.Rect = rect;
						rectangleGeometry.Freeze();
						pathGeometry.AddGeometry(rectangleGeometry);
					}
				}
			}
			AddRowConnectors(pathGeometry, rows);
			pathGeometry.Freeze();
			return pathGeometry.GetOutlinedPathGeometry();
		}

		internal static Geometry CreateLineGeometry(IEditorView view, ITextRangeProvider highlight)
		{
			if (highlight == null)
			{
				throw new ArgumentNullException("highlight");
			}
			TextRange normalizedTextRange = highlight.TextRange.NormalizedTextRange;
			if (normalizedTextRange.IsZeroLength)
			{
				return null;
			}
			List<IEditorViewLine> viewLines = new List<IEditorViewLine>(view.VisibleViewLines);
			if (viewLines.Count == 0)
			{
				return null;
			}
			double top = double.PositiveInfinity;
			double bottom = double.NegativeInfinity;
			foreach (IEditorViewLine current in viewLines)
			{
				// Collects the vertical extent of every visible line whose offsets overlap the
				// range, so the rectangle covers whole lines from the topmost to the bottommost.
				if (current.EndOffset >= normalizedTextRange.StartOffset && current.StartOffset - (normalizedTextRange.IsZeroLength ? 1 : 0) < normalizedTextRange.EndOffset)
				{
					Rect bounds = current.Bounds;
					top = Math.Min(top, bounds.Top);
					bottom = Math.Max(bottom, bounds.Bottom);
				}
			}
			if (double.IsInfinity(top) || double.IsInfinity(bottom))
			{
				return null;
			}
			RectangleGeometry rectangleGeometry = new RectangleGeometry();
			// Starts at x -1 with width 1000000, and insets the top by half a unit and the height
			// by one, as the span rectangles do.
			rectangleGeometry.Rect = new Rect(-1.0, top + 0.5, 1000000.0, bottom - top - 1.0);
			rectangleGeometry.Freeze();
			return rectangleGeometry.GetOutlinedPathGeometry();
		}

		/// <summary>
		/// Rows are linked only when the previous row's first bound ends exactly where this row's
		/// first bound begins.
		/// </summary>
		private static void AddRowConnectors(PathGeometry pathGeometry, IList<IList<TextBounds>> rows)
		{
			PositionFirstRow(rows);
			PositionLastRow(rows);
			if (rows.Count <= 1)
			{
				return;
			}
			for (int rowIndex = 1; rowIndex < rows.Count; rowIndex++)
			{
				IList<TextBounds> row = rows[rowIndex];
				IList<TextBounds> previousRow = rows[rowIndex - 1];
				if (previousRow == null || previousRow[0].Bottom != row[0].Top)
				{
					continue;
				}
				// Walks both rows left to right like a merge, always advancing the bound with the
				// smaller right edge, and both when they are equal. This pairs every horizontally
				// overlapping pair once.
				int previousIndex = 0;
				int index = 0;
				while (previousIndex < previousRow.Count && index < row.Count)
				{
					Rect rect = previousRow[previousIndex].Rect;
					if (rect.IntersectsWith(row[index].Rect))
					{
						// Two touching rows intersect in a zero-height strip at their shared edge.
						// Growing it by 2 and moving it up 1 covers the one-unit gaps the row
						// rectangles leave. For rows meeting at y 20, the connector spans y 19 to
						// 21.
						Rect connector = Rect.Intersect(previousRow[previousIndex].Rect, row[index].Rect);
						connector.Width = Math.Max(0.0, Math.Round(connector.Right) - Math.Round(connector.Left) - 1.0);
						connector.Height += 2.0;
						connector.X = Math.Round(connector.X) + 0.5;
						connector.Y -= 1.0;
						RectangleGeometry rectangleGeometry = new RectangleGeometry();
						rectangleGeometry.Rect = connector;
						rectangleGeometry.Freeze();
						pathGeometry.AddGeometry(rectangleGeometry);
					}
					if (row[index].Right == previousRow[previousIndex].Right)
					{
						previousIndex++;
						index++;
					}
					else if (row[index].Right > previousRow[previousIndex].Right)
					{
						previousIndex++;
					}
					else
					{
						index++;
					}
				}
			}
		}

		/// <summary>
		/// An invalid-Y last row is moved to start at the previous row's bottom. Its own rectangles
		/// were already skipped by the callers' IsYValid check, so it takes part only in
		/// connectors.
		/// </summary>
		private static void PositionLastRow(IList<IList<TextBounds>> rows)
		{
			if (rows.Count <= 0 || rows[rows.Count - 1].Count <= 0)
			{
				return;
			}
			TextBounds textBounds = rows[rows.Count - 1][0];
			if (textBounds.IsYValid)
			{
				return;
			}
			IList<TextBounds> lastRow = rows[rows.Count - 1];
			// The row is taken out before the previous row is looked up, so index Count - 1 then
			// refers to the row above it.
			rows.RemoveAt(rows.Count - 1);
			double y = double.NaN;
			if (rows.Count > 0 && rows[rows.Count - 1].Count > 0 && rows[rows.Count - 1][0].IsYValid)
			{
				y = rows[rows.Count - 1][0].Bottom;
			}
			if (double.IsNaN(y))
			{
				return;
			}
			for (int i = lastRow.Count - 1; i >= 0; i--)
			{
				Rect rect = lastRow[i].Rect;
				rect.Y = y;
				lastRow[i] = new TextBounds(rect, lastRow[i].FlowDirection);
			}
			rows.Add(lastRow);
		}

		/// <summary>
		/// An invalid-Y first row is placed directly above the next row: its Y is that row's Y
		/// minus its own first bound's height. For a next row at Y 40 and height 16, the first row
		/// moves to Y 24.
		/// </summary>
		private static void PositionFirstRow(IList<IList<TextBounds>> rows)
		{
			if (rows.Count <= 0 || rows[0].Count <= 0)
			{
				return;
			}
			TextBounds textBounds = rows[0][0];
			if (textBounds.IsYValid)
			{
				return;
			}
			IList<TextBounds> firstRow = rows[0];
			rows.RemoveAt(0);
			double y = double.NaN;
			if (rows.Count > 0 && rows[0].Count > 0 && rows[0][0].IsYValid)
			{
				y = rows[0][0].Y - firstRow[0].Height;
			}
			if (double.IsNaN(y))
			{
				return;
			}
			for (int i = firstRow.Count - 1; i >= 0; i--)
			{
				Rect rect = firstRow[i].Rect;
				rect.Y = y;
				firstRow[i] = new TextBounds(rect, firstRow[i].FlowDirection);
			}
			rows.Insert(0, firstRow);
		}
	}
}
