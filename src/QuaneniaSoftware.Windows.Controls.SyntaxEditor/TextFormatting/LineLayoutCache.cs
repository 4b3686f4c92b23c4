using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using QuaneniaSoftware.Internal.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting {

	/// <summary>
	/// The run properties and formatter an editor lays out its text with.
	/// </summary>
	internal class RenderingCache {
		private SyntaxEditor editor;
		private Dictionary<IHighlightingStyle, TextFormattingRunProperties> styleProperties = new Dictionary<IHighlightingStyle, TextFormattingRunProperties>();

		public RenderingCache(SyntaxEditor editor) {
			this.editor = editor;
			this.Typeface = new Typeface(editor.FontFamily, editor.FontStyle, editor.FontWeight, editor.FontStretch);
			this.DefaultTextRunProperties = new TextFormattingRunProperties(editor, this.Typeface, editor.FontSize, editor.Foreground, null, null);
			this.TextFormatter = TextFormatter.Create(TextFormattingMode.Display);
			this.CollapsedTextRunProperties = new TextFormattingRunProperties(editor, this.Typeface, editor.FontSize, Brushes.Gray, null, null);
		}

		/// <summary>
		/// Gets the run properties of the marker shown for a collapsed region.
		/// </summary>
		public TextFormattingRunProperties CollapsedTextRunProperties { get; private set; }

		public Typeface Typeface { get; private set; }
		public TextFormattingRunProperties DefaultTextRunProperties { get; private set; }
		public TextFormatter TextFormatter { get; private set; }

		/// <summary>
		/// Returns the run properties of a highlighting style.
		/// </summary>
		public TextFormattingRunProperties GetRunProperties(IHighlightingStyle style) {
			if (style == null)
				return this.DefaultTextRunProperties;
			TextFormattingRunProperties properties;
			// Properties are built once per style instance from the editor font at that time.
			// Later calls return the same object.
			if (!this.styleProperties.TryGetValue(style, out properties)) {
				// A Bold or Italic that is not true falls back to the editor's weight or style.
				FontWeight weight = (style.Bold == true ? FontWeights.Bold : this.editor.FontWeight);
				FontStyle fontStyle = (style.Italic == true ? FontStyles.Italic : this.editor.FontStyle);
				FontFamily family = (string.IsNullOrEmpty(style.FontFamilyName) ? this.editor.FontFamily : new FontFamily(style.FontFamilyName));
				// A size of zero or less uses the editor font size.
				double size = (style.FontSize > 0 ? style.FontSize : this.editor.FontSize);
				// A null background is kept. Such runs are left out of the background transforms.
				properties = new TextFormattingRunProperties(this.editor, new Typeface(family, fontStyle, weight, this.editor.FontStretch), size, style.Foreground ?? this.editor.Foreground, style.Background, null);
				this.styleProperties[style] = properties;
			}
			return properties;
		}
	}

	/// <summary>
	/// A text run over a classified range of a line.
	/// </summary>
	internal class TextTagTransform : TextCharacters {
		private string text;

		public TextTagTransform(string text, int offsetInText, int length, TextFormattingRunProperties properties, TextRange textRange)
			: base(text, offsetInText, length, properties) {
			// This copies only the run's characters, so Text indexes from 0 for the run.
			this.text = text.Substring(offsetInText, length);
			this.TextRange = textRange;
		}

		/// <summary>
		/// Gets the text of the run.
		/// </summary>
		public string Text {
			get { return this.text; }
		}

		/// <summary>
		/// Gets the document range of the run.
		/// </summary>
		public TextRange TextRange { get; internal set; }

		/// <summary>
		/// Gets the background of the run.
		/// </summary>
		public Brush Background {
			get { return this.Properties.BackgroundBrush; }
		}
	}

	/// <summary>
	/// Feeds the text of a display line, run by run, to the WPF text formatter.
	/// </summary>
	internal class LineTextSource : TextSource {
		private string text;
		private List<TextTagTransform> runs;
		private TextRunProperties defaultProperties;

		public LineTextSource(string text, List<TextTagTransform> runs, TextRunProperties defaultProperties) {
			this.text = text;
			this.runs = runs;
			this.defaultProperties = defaultProperties;
		}

		public override TextRun GetTextRun(int textSourceCharacterIndex) {
			// At or past the end, a one character paragraph end is returned. That character is the
			// one counted in isLast.
			if (textSourceCharacterIndex >= this.text.Length)
				return new TextEndOfParagraph(1, this.defaultProperties);
			int start = 0;
			foreach (TextTagTransform run in this.runs) {
				int length = run.Length;
				if (textSourceCharacterIndex < start + length) {
					if (textSourceCharacterIndex == start)
						return run;
					int skip = textSourceCharacterIndex - start;
					// After a wrap the formatter asks for an index inside a run. run.Text already
					// starts at the run, so skip is relative to it, and the document range moves
					// by the same count because each run maps one to one onto its range.
					return new TextTagTransform(run.Text, skip, length - skip, (TextFormattingRunProperties)run.Properties, new TextRange(run.TextRange.StartOffset + skip, run.TextRange.EndOffset));
				}
				start += length;
			}
			return new TextEndOfParagraph(1, this.defaultProperties);
		}

		public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit) {
			// The limit is clamped to the text length, so a limit past the end yields the whole
			// text.
			CharacterBufferRange range = new CharacterBufferRange(this.text, 0, Math.Min(this.text.Length, textSourceCharacterIndexLimit));
			return new TextSpan<CultureSpecificCharacterBufferRange>(range.Length, new CultureSpecificCharacterBufferRange(CultureInfo.CurrentCulture, range));
		}

		public override int GetTextEffectCharacterIndexFromTextSourceCharacterIndex(int textSourceCharacterIndex) {
			return textSourceCharacterIndex;
		}
	}

	/// <summary>
	/// Paragraph settings of a display line.
	/// </summary>
	internal class LineParagraphProperties : TextParagraphProperties {
		private TextRunProperties defaultProperties;
		private TextWrapping wrapping;
		private double tabWidth;

		public LineParagraphProperties(TextRunProperties defaultProperties, TextWrapping wrapping, double tabWidth) {
			this.defaultProperties = defaultProperties;
			this.wrapping = wrapping;
			this.tabWidth = tabWidth;
		}

		public override FlowDirection FlowDirection { get { return FlowDirection.LeftToRight; } }
		public override TextAlignment TextAlignment { get { return TextAlignment.Left; } }
		public override double LineHeight { get { return 0; } }
		public override bool FirstLineInParagraph { get { return false; } }
		public override TextRunProperties DefaultTextRunProperties { get { return this.defaultProperties; } }
		public override TextWrapping TextWrapping { get { return this.wrapping; } }
		public override TextMarkerProperties TextMarkerProperties { get { return null; } }
		public override double Indent { get { return 0; } }
		public override double DefaultIncrementalTab { get { return this.tabWidth; } }
	}

	/// <summary>
	/// The laid out lines of one display line range (a document line with any collapsed lines it joins).
	/// </summary>
	internal class TextViewLineCacheRange {
		private List<TextViewLineLayout> lines;
		private TextRange textRange;
		private TextTokenLineTransformCollection transforms;

		private TextViewLineCacheRange(TextRange textRange, List<TextViewLineLayout> lines, TextTokenLineTransformCollection transforms) {
			this.textRange = textRange;
			this.lines = lines;
			this.transforms = transforms;
		}

		/// <summary>
		/// Gets the document range of the lines.
		/// </summary>
		public TextRange TextRange {
			get { return this.textRange; }
		}

		public IList<TextViewLineLayout> GetLines() {
			return this.lines;
		}

		/// <summary>
		/// Returns the line that holds the offset.
		/// </summary>
		public TextViewLineLayout GetLine(int offset) {
			foreach (TextViewLineLayout line in this.lines) {
				// Lines are in offset order. An offset at or past the last line's end gets the
				// last line, and an empty list gives null.
				if (offset < line.EndOffset)
					return line;
			}
			return (this.lines.Count > 0 ? this.lines[this.lines.Count - 1] : null);
		}

		/// <summary>
		/// Shifts the lines by an offset delta after a text change before them.
		/// </summary>
		public void ApplyOffsetDelta(int offsetDelta) {
			this.textRange = new TextRange(this.textRange.StartOffset + offsetDelta, this.textRange.EndOffset + offsetDelta);
			foreach (TextViewLineLayout line in this.lines)
				line.ApplyOffsetDelta(offsetDelta);
			// Transform ranges move too, so BinarySearch keeps matching document offsets after the
			// shift.
			foreach (TextTagTransform transform in this.transforms)
				transform.TextRange = new TextRange(transform.TextRange.StartOffset + offsetDelta, transform.TextRange.EndOffset + offsetDelta);
		}

		/// <summary>
		/// Formats the text of a display line range into one or more (word wrapped) line layouts.
		/// </summary>
		public static TextViewLineCacheRange Create(ITextView view, ITagAggregator<IClassificationTag> classificationTagAggregator, ITagAggregator<IIntraTextSpacerTag> intraTextSpacerTagAggregator, TextRange textRange) {
			ITextSnapshot snapshot = view.CurrentSnapshot;
			RenderingCache cache = view.SyntaxEditor.RenderingCache;
			TextFormattingRunProperties defaultProperties = cache.DefaultTextRunProperties;

			// Build the source text: the visible text, with a short marker in place of each collapsed region
			StringBuilder source = new StringBuilder();
			List<TextTagTransform> runs = new List<TextTagTransform>();
			List<TextRangeTagSnapshotItem> hiddenItems = new List<TextRangeTagSnapshotItem>();
			List<KeyValuePair<int, TextRange>> pieces = new List<KeyValuePair<int, TextRange>>();
			List<TextFormattingRunProperties> pieceProperties = new List<TextFormattingRunProperties>();
			int offset = textRange.StartOffset;
			foreach (TextRange hidden in GetCollapsedRanges(view, textRange)) {
				AddVisibleText(view, classificationTagAggregator, new TextRange(offset, hidden.StartOffset), source, pieces, pieceProperties);
				// A collapsed range shorter than the marker shows only that many marker
				// characters. Each shown marker character then lines up with one document
				// character of the piece range.
				int markerLength = Math.Min(CollapsedMarker.Length, hidden.Length);
				pieces.Add(new KeyValuePair<int, TextRange>(source.Length, new TextRange(hidden.StartOffset, hidden.StartOffset + markerLength)));
				pieceProperties.Add(cache.CollapsedTextRunProperties);
				source.Append(CollapsedMarker, 0, markerLength);
				// The item records where the marker ends in the source text and how many document
				// characters it stands for beyond its own. A 40 character region gives a length of
				// 37.
				hiddenItems.Add(new TextRangeTagSnapshotItem(source.Length, hidden.Length - markerLength, null));
				offset = hidden.EndOffset;
			}
			AddVisibleText(view, classificationTagAggregator, new TextRange(offset, textRange.EndOffset), source, pieces, pieceProperties);
			string text = source.ToString();
			for (int index = 0; index < pieces.Count; index++) {
				TextRange pieceRange = pieces[index].Value;
				runs.Add(new TextTagTransform(text, pieces[index].Key, pieceRange.Length, pieceProperties[index], pieceRange));
			}

			TextTokenLineTransformCollection transforms = new TextTokenLineTransformCollection();
			foreach (TextTagTransform run in runs) {
				// Only runs with a background are kept. They are added in run order, so the
				// collection stays ordered by offset as BinarySearch requires.
				if (run.Background != null)
					transforms.Add(run);
			}

			// Format the lines
			bool wrap = (view is IPrinterView) || view.SyntaxEditor.IsWordWrapEnabled;
			// A wrapping width is never less than four characters. Without wrap, the maximum line
			// width keeps each display line on one formatted line.
			double width = wrap ? Math.Max(defaultProperties.CharacterSize.Width * 4, view.TransformToTextArea(view.TextAreaViewportBounds).Width) : TextViewLineLayoutManager.MaxLineWidth;
			// A tab size below 1 is treated as 1, so tab stops never have zero width.
			double tabWidth = Math.Max(1, view.SyntaxEditor.Document.TabSize) * defaultProperties.SpaceSize.Width;
			LineParagraphProperties paragraph = new LineParagraphProperties(defaultProperties, (wrap ? TextWrapping.Wrap : TextWrapping.NoWrap), tabWidth);
			LineTextSource textSource = new LineTextSource(text, runs, defaultProperties);
			double lineHeight = defaultProperties.CharacterSize.Height;

			List<TextViewLineLayout> lines = new List<TextViewLineLayout>();
			int characterIndex = 0;
			TextLineBreak lineBreak = null;
			int wordWrapIndex = 0;
			while (true) {
				TextLine textLine = cache.TextFormatter.FormatLine(textSource, characterIndex, width, paragraph, lineBreak);
				// The formatter counts the one character of the end-of-paragraph run, so the last
				// line runs one past the text. With 10 characters and no wrap, the single line has
				// Length 11, and 0 + 11 > 10 ends the loop.
				bool isLast = (characterIndex + textLine.Length > text.Length);
				int startOffset = textRange.StartOffset + characterIndex;
				// This maps a source character index back to a document offset by adding the
				// hidden characters of every collapsed region whose marker ends at or before the
				// line start. With the range at 100, a 40 character region collapsed to "..." at
				// source index 5, and a wrapped line at index 20, the start is 100 + 20 + 37 =
				// 157.
				foreach (TextRangeTagSnapshotItem item in hiddenItems) {
					if (item.GetCharacterIndex() <= characterIndex)
						startOffset += item.GetLength();
				}
				// Null is passed instead of an empty list when nothing is collapsed.
				TextViewLineLayout layout = new TextViewLineLayout(wordWrapIndex++, startOffset, characterIndex, isLast, lineHeight, textLine, transforms, (hiddenItems.Count > 0 ? hiddenItems : null));
				layout.Transform = new TextViewLineTransform(1, 1);
				lines.Add(layout);
				characterIndex += textLine.Length;
				lineBreak = textLine.GetTextLineBreak();
				// A zero length line would never advance characterIndex, so it also ends the loop.
				if (isLast || (textLine.Length == 0))
					break;
			}

			// The range covers the text and its line terminator
			return new TextViewLineCacheRange(new TextRange(textRange.StartOffset, textRange.EndOffset + 1), lines, transforms);
		}

		private const string CollapsedMarker = "...";

		/// <summary>
		/// Returns the collapsed ranges within a display line range, in order.
		/// </summary>
		private static IList<TextRange> GetCollapsedRanges(ITextView view, TextRange textRange) {
			List<TextRange> ranges = new List<TextRange>();
			if ((view.CollapsedRegionManager == null) || textRange.IsZeroLength)
				return ranges;
			NormalizedTextSnapshotRangeCollection collapsed = view.CollapsedRegionManager.GetCollapsedRanges(new TextSnapshotRange(view.CurrentSnapshot, textRange));
			if (collapsed == null)
				return ranges;
			int offset = textRange.StartOffset;
			foreach (TextSnapshotRange snapshotRange in collapsed) {
				TextRange range = snapshotRange.TranslateTo(view.CurrentSnapshot, TextRangeTrackingModes.Default).TextRange;
				// Each range is clamped to the display range and to the end of the previous one,
				// and empty results are skipped. The list stays ordered and free of overlaps,
				// which Create needs when it walks it with a single offset.
				int start = Math.Max(offset, range.StartOffset), end = Math.Min(textRange.EndOffset, range.EndOffset);
				if (end <= start)
					continue;
				ranges.Add(new TextRange(start, end));
				offset = end;
			}
			return ranges;
		}

		/// <summary>
		/// Appends the text of a visible range, split into runs by its classification.
		/// </summary>
		private static void AddVisibleText(ITextView view, ITagAggregator<IClassificationTag> classificationTagAggregator, TextRange range, StringBuilder source, List<KeyValuePair<int, TextRange>> pieces, List<TextFormattingRunProperties> pieceProperties) {
			if (range.Length <= 0)
				return;
			ITextSnapshot snapshot = view.CurrentSnapshot;
			RenderingCache cache = view.SyntaxEditor.RenderingCache;
			int sourceStart = source.Length;
			// Line breaks become spaces one for one. The appended text keeps the length of the
			// range, which the source index arithmetic below relies on, and no break splits the
			// paragraph.
			source.Append(snapshot.GetSubstring(range, LineTerminator.None).Replace('\n', ' ').Replace('\r', ' '));
			int position = range.StartOffset;
			if (classificationTagAggregator != null) {
				IHighlightingStyleRegistry registry = view.SyntaxEditor.HighlightingStyleRegistryResolved;
				NormalizedTextSnapshotRangeCollection ranges = new NormalizedTextSnapshotRangeCollection(new TextSnapshotRange[] { new TextSnapshotRange(snapshot, range) });
				foreach (TagSnapshotRange<IClassificationTag> tagRange in classificationTagAggregator.GetTags(ranges, null)) {
					TextRange tagTextRange = tagRange.SnapshotRange.TranslateTo(snapshot, TextRangeTrackingModes.Default).TextRange;
					// Tags are clamped to the current position, so overlapping tags never produce
					// overlapping pieces.
					int start = Math.Max(position, tagTextRange.StartOffset);
					int end = Math.Min(range.EndOffset, tagTextRange.EndOffset);
					if (end <= start)
						continue;
					// The gap before a tag gets default properties, so the pieces cover the whole
					// range without holes.
					if (start > position) {
						// Source index = sourceStart + (document offset - range start). This holds
						// because the appended text is as long as the range.
						pieces.Add(new KeyValuePair<int, TextRange>(sourceStart + position - range.StartOffset, new TextRange(position, start)));
						pieceProperties.Add(cache.DefaultTextRunProperties);
					}
					IHighlightingStyle style = (tagRange.Tag != null) ? TextUtility.GetHighlightingStyle(registry, tagRange.Tag, tagRange.Tag.ClassificationType) : null;
					pieces.Add(new KeyValuePair<int, TextRange>(sourceStart + start - range.StartOffset, new TextRange(start, end)));
					pieceProperties.Add(cache.GetRunProperties(style));
					position = end;
				}
			}
			if (position < range.EndOffset) {
				pieces.Add(new KeyValuePair<int, TextRange>(sourceStart + position - range.StartOffset, new TextRange(position, range.EndOffset)));
				pieceProperties.Add(cache.DefaultTextRunProperties);
			}
		}
	}

	/// <summary>
	/// Caches the laid out display lines of a view by document offset.
	/// </summary>
	internal class LineLayoutCache {
		private LineWrapPointCollection points = new LineWrapPointCollection();

		public int Count {
			get { return this.points.Count; }
		}

		public void BeginLayout() {
			this.points.OnLayoutCompleted();
		}

		public void Clear() {
			this.points.Clear();
		}

		public void Invalidate(TextRange range, int lengthDelta) {
			this.points.Invalidate(range, lengthDelta);
		}

		public TextViewLineCacheRange LayoutView(ITextView view, ITagAggregator<IClassificationTag> classificationTagAggregator, ITagAggregator<IIntraTextSpacerTag> intraTextSpacerTagAggregator, int offset) {
			return this.points.GetPoint(view, classificationTagAggregator, intraTextSpacerTagAggregator, offset);
		}

		public IList<TextViewLineCacheRange> LayoutView(ITextView view, ITagAggregator<IClassificationTag> classificationTagAggregator, ITagAggregator<IIntraTextSpacerTag> intraTextSpacerTagAggregator, int offset, double availableHeight, double lineHeight) {
			return this.points.GetPoints(view, classificationTagAggregator, intraTextSpacerTagAggregator, offset, availableHeight, lineHeight);
		}
	}

	/// <summary>
	/// The laid out lines of a view.
	/// </summary>
	internal class TextViewLines : ViewLineLayoutCollection {
	}
}

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {
	using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;

	/// <summary>
	/// A collection of view line layouts with the count of those that are visible.
	/// </summary>
	internal class ViewLineLayoutCollection : List<TextViewLineLayout> {
		public int VisibleLineCount { get; set; }

		public int GetVisibleLineCount() {
			return this.VisibleLineCount;
		}
	}

	/// <summary>
	/// The runs of a line that draw a background, ordered by offset.
	/// </summary>
	internal class TextTokenLineTransformCollection : List<TextTagTransform> {
		/// <summary>
		/// Returns the index of the run that holds the offset, or the complement of the index of the next run.
		/// </summary>
		public int BinarySearch(int offset) {
			// This needs ordered, non-overlapping ranges. For ranges [0,5) and [10,15), offset 7
			// returns ~1, which is -2.
			int low = 0, high = this.Count - 1;
			while (low <= high) {
				int middle = (low + high) / 2;
				TextRange range = this[middle].TextRange;
				if (range.Contains(offset))
					return middle;
				if (range.EndOffset <= offset)
					low = middle + 1;
				else
					high = middle - 1;
			}
			return ~low;
		}
	}
}
