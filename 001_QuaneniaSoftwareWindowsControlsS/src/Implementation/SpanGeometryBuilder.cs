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
		internal static Geometry CreateBlockGeometry(IEditorView view, TextPositionRange positionRange)
		{
			positionRange.Normalize();
			if (positionRange.IsZeroLength)
			{
				return null;
			}
			List<IEditorViewLine> viewLines = new List<IEditorViewLine>(view.VisibleViewLines);
			if (viewLines.Count == 0)
			{
				return null;
			}
			IEditorViewLine item = viewLines[0].PreviousLine;
			if (item != null)
			{
				viewLines.Insert(0, item);
			}
			item = viewLines[viewLines.Count - 1].NextLine;
			if (item != null)
			{
				viewLines.Add(item);
			}
			PathGeometry pathGeometry = new PathGeometry();
			pathGeometry.FillRule = FillRule.Nonzero;
			IList<IList<TextBounds>> list2 = new List<IList<TextBounds>>();
			TextPosition firstPosition = positionRange.FirstPosition;
			TextPosition lastPosition = positionRange.LastPosition;
			IEditorViewLine viewLine = view.GetViewLine(firstPosition);
			IEditorViewLine viewLine2 = view.GetViewLine(lastPosition);
			TextBounds characterBounds = viewLine.GetCharacterBounds(firstPosition);
			TextBounds characterBounds2 = viewLine2.GetCharacterBounds(lastPosition);
			double left = characterBounds.IsLeftToRight ? characterBounds.Left : characterBounds.Right;
			int num = (int)Math.Round(left);
			double right = characterBounds2.IsLeftToRight ? characterBounds2.Left : characterBounds2.Right;
			int num2 = (int)Math.Round(right);
			Range range = new Range(num, num2);
			range.Normalize();
			bool flag = range.Length == 0;
			if (flag)
			{
				range = new Range(0, 3578000);
			}
			foreach (IEditorViewLine current in viewLines)
			{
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
				TextPositionRange textRange = new TextPositionRange(current.LocationToPosition(range.Min, LocationToPositionAlgorithm.BestFit, true), current.LocationToPosition(range.Max, LocationToPositionAlgorithm.BestFit, true));
				IList<TextBounds> textBounds = current.GetTextBounds(textRange);
				if (textBounds.Count <= 0)
				{
					continue;
				}
				list2.Add(textBounds);
				foreach (TextBounds current2 in textBounds)
				{
					if (current2.IsYValid)
					{
						Rect rect = new Rect(Math.Round(current2.Left) + 0.5, Math.Round(current2.Top) + 0.5, Math.Max(0.0, Math.Round(current2.Right) - Math.Round(current2.Left) - 1.0), Math.Max(0.0, Math.Round(current2.Height - 1.0)));
						RectangleGeometry rectangleGeometry = new RectangleGeometry();
						rectangleGeometry.Rect = rect;
						RectangleGeometry rectangleGeometry2 = rectangleGeometry;
						rectangleGeometry2.Freeze();
						pathGeometry.AddGeometry(rectangleGeometry2);
					}
				}
			}
			AddRowConnectors(pathGeometry, list2);
			pathGeometry.Freeze();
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
			IEditorViewLine item = viewLines[0].PreviousLine;
			if (item != null)
			{
				viewLines.Insert(0, item);
			}
			item = viewLines[viewLines.Count - 1].NextLine;
			if (item != null)
			{
				viewLines.Add(item);
			}
			var pathGeometry = new PathGeometry();
			pathGeometry.FillRule = FillRule.Nonzero;
			IList<IList<TextBounds>> list = new List<IList<TextBounds>>();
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
					if (firstBounds.Left == 0.0 && textRange.StartOffset < current.StartOffset)
					{
						firstBounds = new TextBounds(-1.0, firstBounds.Top, firstBounds.Width + 1.0, firstBounds.Height, firstBounds.FlowDirection);
						textBounds[0] = firstBounds;
					}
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
				list.Add(textBounds);
				foreach (TextBounds current2 in textBounds)
				{
					if (current2.IsYValid)
					{
						Rect rect = new Rect(Math.Round(current2.Left) + 0.5, Math.Round(current2.Top) + 0.5, Math.Max(0.0, Math.Round(current2.Right) - Math.Round(current2.Left) - 1.0), Math.Max(0.0, Math.Round(current2.Height - 1.0)));
						RectangleGeometry rectangleGeometry = new RectangleGeometry();
						rectangleGeometry.Rect = rect;
						RectangleGeometry rectangleGeometry2 = rectangleGeometry;
						rectangleGeometry2.Freeze();
						pathGeometry.AddGeometry(rectangleGeometry2);
					}
				}
			}
			AddRowConnectors(pathGeometry, list);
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
			List<IEditorViewLine> list = new List<IEditorViewLine>(view.VisibleViewLines);
			if (list.Count == 0)
			{
				return null;
			}
			double num = double.PositiveInfinity;
			double num2 = double.NegativeInfinity;
			foreach (IEditorViewLine current in list)
			{
				if (current.EndOffset >= normalizedTextRange.StartOffset && current.StartOffset - (normalizedTextRange.IsZeroLength ? 1 : 0) < normalizedTextRange.EndOffset)
				{
					Rect bounds = current.Bounds;
					num = Math.Min(num, bounds.Top);
					num2 = Math.Max(num2, bounds.Bottom);
				}
			}
			if (double.IsInfinity(num) || double.IsInfinity(num2))
			{
				return null;
			}
			RectangleGeometry rectangleGeometry = new RectangleGeometry();
			rectangleGeometry.Rect = new Rect(-1.0, num + 0.5, 1000000.0, num2 - num - 1.0);
			RectangleGeometry rectangleGeometry2 = rectangleGeometry;
			rectangleGeometry2.Freeze();
			return rectangleGeometry2.GetOutlinedPathGeometry();
		}

		private static void AddRowConnectors(PathGeometry pathGeometry, IList<IList<TextBounds>> rows)
		{
			PositionFirstRow(rows);
			PositionLastRow(rows);
			if (rows.Count <= 1)
			{
				return;
			}
			for (int num = 1; num < rows.Count; num++)
			{
				IList<TextBounds> list = rows[num];
				IList<TextBounds> list2 = rows[num - 1];
				if (list2 == null || list2[0].Bottom != list[0].Top)
				{
					continue;
				}
				int num2 = 0;
				int num3 = 0;
				while (num2 < list2.Count && num3 < list.Count)
				{
					Rect rect = list2[num2].Rect;
					if (rect.IntersectsWith(list[num3].Rect))
					{
						Rect connector = Rect.Intersect(list2[num2].Rect, list[num3].Rect);
						connector.Width = Math.Max(0.0, Math.Round(connector.Right) - Math.Round(connector.Left) - 1.0);
						connector.Height += 2.0;
						connector.X = Math.Round(connector.X) + 0.5;
						connector.Y -= 1.0;
						RectangleGeometry rectangleGeometry = new RectangleGeometry();
						rectangleGeometry.Rect = connector;
						RectangleGeometry rectangleGeometry2 = rectangleGeometry;
						rectangleGeometry2.Freeze();
						pathGeometry.AddGeometry(rectangleGeometry2);
					}
					if (list[num3].Right == list2[num2].Right)
					{
						num2++;
						num3++;
					}
					else if (list[num3].Right > list2[num2].Right)
					{
						num2++;
					}
					else
					{
						num3++;
					}
				}
			}
		}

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
			IList<TextBounds> item = rows[rows.Count - 1];
			rows.RemoveAt(rows.Count - 1);
			double num = double.NaN;
			if (rows.Count > 0 && rows[rows.Count - 1].Count > 0 && rows[rows.Count - 1][0].IsYValid)
			{
				num = rows[rows.Count - 1][0].Bottom;
			}
			if (double.IsNaN(num))
			{
				return;
			}
			for (int num2 = item.Count - 1; num2 >= 0; num2--)
			{
				Rect rect = item[num2].Rect;
				rect.Y = num;
				item[num2] = new TextBounds(rect, item[num2].FlowDirection);
			}
			rows.Add(item);
		}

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
			IList<TextBounds> item = rows[0];
			rows.RemoveAt(0);
			double num = double.NaN;
			if (rows.Count > 0 && rows[0].Count > 0 && rows[0][0].IsYValid)
			{
				num = rows[0][0].Y - item[0].Height;
			}
			if (double.IsNaN(num))
			{
				return;
			}
			for (int num2 = item.Count - 1; num2 >= 0; num2--)
			{
				Rect rect = item[num2].Rect;
				rect.Y = num;
				item[num2] = new TextBounds(rect, item[num2].FlowDirection);
			}
			rows.Insert(0, item);
		}
	}
}
