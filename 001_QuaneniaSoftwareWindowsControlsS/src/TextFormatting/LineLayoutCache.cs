using System;
using System.Collections.Generic;
using System.Globalization;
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
		}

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
			if (!this.styleProperties.TryGetValue(style, out properties)) {
				FontWeight weight = (style.Bold == true ? FontWeights.Bold : this.editor.FontWeight);
				FontStyle fontStyle = (style.Italic == true ? FontStyles.Italic : this.editor.FontStyle);
				FontFamily family = (string.IsNullOrEmpty(style.FontFamilyName) ? this.editor.FontFamily : new FontFamily(style.FontFamilyName));
				double size = (style.FontSize > 0 ? style.FontSize : this.editor.FontSize);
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
		public TextRange TextRange { get; private set; }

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
			if (textSourceCharacterIndex >= this.text.Length)
				return new TextEndOfParagraph(1, this.defaultProperties);
			int start = 0;
			foreach (TextTagTransform run in this.runs) {
				int length = run.Length;
				if (textSourceCharacterIndex < start + length) {
					if (textSourceCharacterIndex == start)
						return run;
					int skip = textSourceCharacterIndex - start;
					return new TextTagTransform(run.Text, skip, length - skip, (TextFormattingRunProperties)run.Properties, new TextRange(run.TextRange.StartOffset + skip, run.TextRange.EndOffset));
				}
				start += length;
			}
			return new TextEndOfParagraph(1, this.defaultProperties);
		}

		public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit) {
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

		private TextViewLineCacheRange(TextRange textRange, List<TextViewLineLayout> lines) {
			this.textRange = textRange;
			this.lines = lines;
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
		}

		/// <summary>
		/// Formats the text of a display line range into one or more (word wrapped) line layouts.
		/// </summary>
		public static TextViewLineCacheRange Create(ITextView view, ITagAggregator<IClassificationTag> classificationTagAggregator, ITagAggregator<IIntraTextSpacerTag> intraTextSpacerTagAggregator, TextRange textRange) {
			ITextSnapshot snapshot = view.CurrentSnapshot;
			RenderingCache cache = view.SyntaxEditor.RenderingCache;
			TextFormattingRunProperties defaultProperties = cache.DefaultTextRunProperties;
			string text = snapshot.GetSubstring(textRange, LineTerminator.None).Replace('\n', ' ').Replace('\r', ' ');

			// Split the text into classified runs
			List<TextTagTransform> runs = new List<TextTagTransform>();
			int position = 0;
			if ((classificationTagAggregator != null) && (text.Length > 0)) {
				IHighlightingStyleRegistry registry = view.SyntaxEditor.HighlightingStyleRegistryResolved;
				NormalizedTextSnapshotRangeCollection ranges = new NormalizedTextSnapshotRangeCollection(new TextSnapshotRange[] { new TextSnapshotRange(snapshot, textRange) });
				foreach (TagSnapshotRange<IClassificationTag> tagRange in classificationTagAggregator.GetTags(ranges, null)) {
					TextRange tagTextRange = tagRange.SnapshotRange.TranslateTo(snapshot, TextRangeTrackingModes.Default).TextRange;
					int start = Math.Max(position, tagTextRange.StartOffset - textRange.StartOffset);
					int end = Math.Min(text.Length, tagTextRange.EndOffset - textRange.StartOffset);
					if (end <= start)
						continue;
					if (start > position)
						runs.Add(new TextTagTransform(text, position, start - position, defaultProperties, new TextRange(textRange.StartOffset + position, textRange.StartOffset + start)));
					IHighlightingStyle style = ((registry != null) && (tagRange.Tag != null)) ? registry[tagRange.Tag.ClassificationType] : null;
					runs.Add(new TextTagTransform(text, start, end - start, cache.GetRunProperties(style), new TextRange(textRange.StartOffset + start, textRange.StartOffset + end)));
					position = end;
				}
			}
			if (position < text.Length)
				runs.Add(new TextTagTransform(text, position, text.Length - position, defaultProperties, new TextRange(textRange.StartOffset + position, textRange.EndOffset)));

			TextTokenLineTransformCollection transforms = new TextTokenLineTransformCollection();
			foreach (TextTagTransform run in runs) {
				if (run.Background != null)
					transforms.Add(run);
			}

			// Format the lines
			bool wrap = (view is IPrinterView) || view.SyntaxEditor.IsWordWrapEnabled;
			double width = wrap ? Math.Max(defaultProperties.CharacterSize.Width * 4, view.TextAreaViewportBounds.Width) : TextViewLineLayoutManager.MaxLineWidth;
			double tabWidth = Math.Max(1, view.SyntaxEditor.Document.TabSize) * defaultProperties.SpaceSize.Width;
			LineParagraphProperties paragraph = new LineParagraphProperties(defaultProperties, (wrap ? TextWrapping.Wrap : TextWrapping.NoWrap), tabWidth);
			LineTextSource source = new LineTextSource(text, runs, defaultProperties);
			double lineHeight = defaultProperties.CharacterSize.Height;

			List<TextViewLineLayout> lines = new List<TextViewLineLayout>();
			int characterIndex = 0;
			TextLineBreak lineBreak = null;
			int wordWrapIndex = 0;
			while (true) {
				TextLine textLine = cache.TextFormatter.FormatLine(source, characterIndex, width, paragraph, lineBreak);
				bool isLast = (characterIndex + textLine.Length > text.Length);
				TextViewLineLayout layout = new TextViewLineLayout(wordWrapIndex++, textRange.StartOffset + characterIndex, characterIndex, isLast, lineHeight, textLine, transforms, null);
				layout.Transform = new TextViewLineTransform(1, 1);
				lines.Add(layout);
				characterIndex += textLine.Length;
				lineBreak = textLine.GetTextLineBreak();
				if (isLast || (textLine.Length == 0))
					break;
			}

			// The range covers the text and its line terminator
			return new TextViewLineCacheRange(new TextRange(textRange.StartOffset, textRange.EndOffset + 1), lines);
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
