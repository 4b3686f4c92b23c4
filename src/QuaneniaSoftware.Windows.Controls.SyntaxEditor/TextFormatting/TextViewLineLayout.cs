using QuaneniaSoftware.Products.SyntaxEditor;
using QuaneniaSoftware.Properties;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Text.Utility;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting {

	/// <summary>
	/// Describes the layout of a <see cref="TextViewLine"/>.
	/// </summary>
	internal class TextViewLineLayout : DisposableObject, ITextRangeProvider {

		/// <summary>
		/// Provides a basic text view line visual.
		/// </summary>
		internal abstract class TextViewLineVisual : DrawingVisual, IDisposable {
			internal TextViewLineLayout layout;

			/// <summary>
			/// Dispose the visual.
			/// </summary>
			public void Dispose() {
				this.layout = null;
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Returns the Y location of the visual.
			/// </summary>
			public double Y {
				get {
					return ((TranslateTransform)this.Transform).Y;
				}
				set {
					this.Transform = new TranslateTransform(0, value);
					this.Transform.Freeze();
				}
			}

			/// <summary>
			/// Renders the visual in it's entirety.
			/// </summary>
			/// <param name="view">The <see cref="ITextView"/> for which the visual is being rendered.</param>
			/// <param name="clipRect">The bounding box that describes the area of the UIElement content to be rendered, in local coordinates.</param>
			public abstract void Render(ITextView view, Rect clipRect);

			/// <summary>
			/// Initializes a new instance of the TextViewLineVisual class.
			/// </summary>
			/// <param name="layout">The parent <see cref="TextViewLineLayout"/>.</param>
			protected TextViewLineVisual(TextViewLineLayout layout) {
				this.layout = layout;

				this.Transform = new TranslateTransform();
				this.Transform.Freeze();
			}
		}

		/// <summary>
		/// Provides a text view line background visual that, for the background
		/// content of a <see cref="TextViewLine"/>.
		/// </summary>
		internal class TextViewLineBackgroundVisual : TextViewLineVisual {
			private bool isRendered;

			internal TextViewLineBackgroundVisual(TextViewLineLayout layout)
				: base(layout) {
			}

			public override void Render(ITextView view, Rect clipRect) {
				if ((this.layout == null) || (this.layout.textLine == null) || (this.isRendered))
					return;

				if (this.layout.textLine.WidthIncludingTrailingWhitespace < clipRect.Left)
					return;

				if (this.layout.textTokenTransforms != null) {
					int renderIndex = this.layout.textTokenTransforms.BinarySearch(this.layout.StartOffset);
					if (renderIndex < 0)
						renderIndex = ~renderIndex;

					if ((renderIndex < this.layout.textTokenTransforms.Count) && (this.layout.textTokenTransforms[renderIndex].TextRange.StartOffset < this.layout.EndOffset)) {
						Rect renderBounds = new Rect(new Point(0, 0), this.layout.Size);
						DrawingContext renderContext = this.RenderOpen();

						while (renderIndex < this.layout.textTokenTransforms.Count) {
							TextRange renderRange = this.layout.textTokenTransforms[renderIndex].TextRange;

							if (renderRange.StartOffset >= this.layout.EndOffset)
								break;

							TextRange tokenRange = this.layout.textTokenTransforms[renderIndex].TextRange;

							int startOffset = this.layout.OffsetToCharacterIndex(Math.Max(this.layout.StartOffset, tokenRange.StartOffset));
							int endOffset = this.layout.OffsetToCharacterIndex(Math.Min(this.layout.EndOffset, tokenRange.EndOffset));
							bool caretAtEndOfLine = (this.layout.HasHardLineBreak && (endOffset == this.layout.TextSourceCharacterRange.Max));

							IList<TextBounds> renderBoundsPositions = this.layout.GetLayoutBounds(renderBounds, new Range(startOffset, endOffset), caretAtEndOfLine);
							if (renderBoundsPositions != null) {
								foreach (TextBounds textBounds in renderBoundsPositions)
									renderContext.DrawRectangle(this.layout.textTokenTransforms[renderIndex].Background, null, textBounds.Rect);
							}

							renderIndex++;
						}

						renderContext.Close();
					}
				}

				this.isRendered = true;
			}
		}

		/// <summary>
		/// Provides a "dynamic" text view line foreground visual that, for the foreground
		/// content of a <see cref="TextViewLine"/>.
		/// </summary>
		internal class TextViewLineForegroundVisual : TextViewLineVisual {
			private bool isRendered;

			internal TextViewLineForegroundVisual(TextViewLineLayout layout)
				: base(layout) {
			}

			private static void RenderWhitespace(DrawingContext drawingContext, ITextView view, Rect bounds, TextLine textLine, int characterIndex, double x) {
				Brush visibleWhitespaceBrush = view.SyntaxEditor.VisibleWhitespaceForeground;
				if (visibleWhitespaceBrush == null)
					return;

				int endOfLineIndex = 0;

				IList<TextSpan<TextRun>> textRunSpans = textLine.GetTextRunSpans();
				if (textRunSpans != null) {
					TextTagTransform textRunTransform = null;
					int textRunRelativeOffset = 0;

					foreach (TextSpan<TextRun> textRunSpan in textRunSpans) {
						TextTagTransform actualRunTransform = textRunSpan.Value as TextTagTransform;

						if (actualRunTransform != null) {
							if (textRunTransform != actualRunTransform) {
								textRunTransform = actualRunTransform;
								textRunRelativeOffset = 0;
							}

							string textRunText = textRunTransform.Text;
							int textRunLength = textRunText.Length;
							int lastSpaceIndex = textRunRelativeOffset;

							while (lastSpaceIndex < textRunLength) {
								if (endOfLineIndex + lastSpaceIndex >= textLine.Length)
									break;

								textRunRelativeOffset++;
								char ch = textRunText[lastSpaceIndex];

								if (ch == '\t') {
									// Render tab arrow
									double x1 = Math.Round(x + textLine.GetDistanceFromCharacterHit(new CharacterHit(characterIndex + lastSpaceIndex, 0)));
									double x2 = Math.Round(x + textLine.GetDistanceFromCharacterHit(new CharacterHit(characterIndex + lastSpaceIndex, 1)));

									double y = Math.Round(bounds.Top + ((bounds.Height - 2) / 2)) + 0.5;
									Pen pen = new Pen(visibleWhitespaceBrush, 1d);
									drawingContext.DrawLine(pen, new Point(x1 + 1, y), new Point(x2 - 1, y));

									pen = new Pen(visibleWhitespaceBrush, 0.75);
									drawingContext.DrawLine(pen, new Point(x2 - 1, y + 0.5), new Point(x2 - 4.5, y - 3.5));
									drawingContext.DrawLine(pen, new Point(x2 - 1, y - 0.5), new Point(x2 - 4.5, y + 3.5));
								}
								else if ((ch == ' ') || (ch == '\u00A0')) {
									// Render space dot
									double x1 = Math.Round(x + textLine.GetDistanceFromCharacterHit(new CharacterHit(characterIndex + lastSpaceIndex, 0)));
									double x2 = Math.Round(x + textLine.GetDistanceFromCharacterHit(new CharacterHit(characterIndex + lastSpaceIndex, 1)));

									drawingContext.DrawRectangle(visibleWhitespaceBrush, null, new Rect(x1 + Math.Round((Math.Max(0, x2 - x1) - 2) / 2), Math.Round(bounds.Top + ((bounds.Height - 2) / 2)), 2, 2));
								}

								lastSpaceIndex++;
							}
						}

						characterIndex += textRunSpan.Length;
						endOfLineIndex += textRunSpan.Length;
					}
				}
			}

			public override void Render(ITextView view, Rect clipRect) {
				if ((this.layout == null) || (this.layout.textLine == null) || (this.isRendered))
					return;

				if (this.layout.textLine.WidthIncludingTrailingWhitespace < clipRect.Left)
					return;

				DrawingContext renderContext = this.RenderOpen();

				double y = this.layout.Baseline - this.layout.textLine.Baseline;
				this.layout.textLine.Draw(renderContext, new Point(0, y), InvertAxes.None);

				if (view.ViewLineFormattingOptions.IsWhitespaceVisible)
					TextViewLineForegroundVisual.RenderWhitespace(renderContext, view, new Rect(new Point(0, 0), this.layout.Size), this.layout.textLine, this.layout.TextSourceCharacterRange.Min, 0);

				renderContext.Close();
				this.isRendered = true;
			}
		}

		// Fields
		private TextTokenLineTransformCollection textTokenTransforms;
		private double baseline;
		private IList<TextRangeTagSnapshotItem> intraTextSpacerItems;
		private bool hasHardLineBreak;
		private Dictionary<object, TextRangeTagSnapshotItem> intraTextSpacerItemsByKey;
		private TextLine textLine;
		private TextRange textRange;
		private Size textSize;
		private Range textSourceCharacterRange;
		private Dictionary<int, TextRangeTagSnapshotItem> intraTextSpacerItemsByOffset;
		private TextViewLineTransform transform;
		private TextViewLineVisual visualBackground;
		private TextViewLineVisual visualForeground;
		private int wordWrapIndex;

		// Methods
		internal TextViewLineLayout(int wordWrapIndex, int startOffset, int documentOffsetStart, bool hasHardLineBreak, double lineHeight, TextLine textLine, TextTokenLineTransformCollection textTokenTransforms, IList<TextRangeTagSnapshotItem> inlineIntraTextSpacerItems) {
			this.wordWrapIndex = wordWrapIndex;
			this.hasHardLineBreak = hasHardLineBreak;
			this.textLine = textLine;

			this.textTokenTransforms = textTokenTransforms;
			this.textSize = new Size(0, lineHeight);

			int length = 0;
			if (textLine != null) {
				this.baseline = Math.Max(this.baseline, textLine.Baseline);
				length += textLine.Length;

				this.textSize = new Size(textLine.WidthIncludingTrailingWhitespace, Math.Max(textLine.Height, textLine.TextHeight));
			}
			this.textSourceCharacterRange = new Range(documentOffsetStart, documentOffsetStart + length);

			int spacerLength = 0;
			if (inlineIntraTextSpacerItems != null) {
				this.intraTextSpacerItems = new List<TextRangeTagSnapshotItem>();

				foreach (TextRangeTagSnapshotItem r in inlineIntraTextSpacerItems) {
					if (this.textSourceCharacterRange.Contains(r.GetCharacterIndex()))
						this.intraTextSpacerItems.Add(r);
				}

				if (this.intraTextSpacerItems.Count > 0) {
					foreach (TextRangeTagSnapshotItem item in this.intraTextSpacerItems) {
						if (this.intraTextSpacerItemsByOffset == null)
							this.intraTextSpacerItemsByOffset = new Dictionary<int, TextRangeTagSnapshotItem>();

						this.intraTextSpacerItemsByOffset.Add(item.GetCharacterIndex(), item);
						spacerLength += item.GetLength();

						if ((item.GetTagRange() != null) && (item.GetTagRange().Tag != null) && (item.GetTagRange().Tag.Key != null)) {
							if (this.intraTextSpacerItemsByKey == null)
								this.intraTextSpacerItemsByKey = new Dictionary<object, TextRangeTagSnapshotItem>();

							this.intraTextSpacerItemsByKey.Add(item.GetTagRange().Tag.Key, item);
						}
					}
				}
				else
					this.intraTextSpacerItems = null;
			}

			this.textRange = new TextRange(startOffset, startOffset + length + spacerLength);
		}

		/// <summary>
		/// Returns the layout bounds for the specified offset range.
		/// </summary>
		/// <param name="renderingBounds">The rendering bounds.</param>
		/// <param name="offsetRange">The <see cref="Range"/> of offsets.</param>
		/// <param name="caretAtEndOfLine">Indicates whether to include the end of line space in the bounds.</param>
		/// <returns>The layout bounds for the specified offset range.</returns>
		private IList<TextBounds> GetLayoutBounds(Rect renderingBounds, Range offsetRange, bool caretAtEndOfLine) {
			// Create collection to hold TextBounds objects
			List<TextBounds> resultBounds = new List<TextBounds>();

			if (offsetRange.Length == 0) {
				double distance = this.textLine.GetDistanceFromCharacterHit(new CharacterHit(offsetRange.Min, 0));
				resultBounds.Add(new TextBounds(renderingBounds.Left + distance, renderingBounds.Top, 0, renderingBounds.Height, FlowDirection.LeftToRight));
				return resultBounds;
			}
			else {
				// Iterate the TextBounds results
				TextBounds lastTextBoundsLeg = new TextBounds(0, 0, 0, 0, FlowDirection.LeftToRight);
				int characterLength = Math.Max(0, offsetRange.Length - (caretAtEndOfLine ? 1 : 0));
				double endOfLineSpaceWidth = 0.0d;

				if (characterLength > 0) {
					IList<System.Windows.Media.TextFormatting.TextBounds> detectedTextBounds = this.textLine.GetTextBounds(offsetRange.Min, characterLength);
					foreach (System.Windows.Media.TextFormatting.TextBounds detectedBounds in detectedTextBounds) {
						TextBounds textBounds = new TextBounds(renderingBounds.Left + detectedBounds.Rectangle.Left, renderingBounds.Top, detectedBounds.Rectangle.Width, renderingBounds.Height, detectedBounds.FlowDirection);

						if ((lastTextBoundsLeg.Width > 0) && (lastTextBoundsLeg.TryMerge(textBounds))) {
							resultBounds[resultBounds.Count - 1] = lastTextBoundsLeg;
							continue;
						}

						// Add it to the result collection
						resultBounds.Add(textBounds);
						lastTextBoundsLeg = textBounds;
					}
				}

				if (caretAtEndOfLine) {
					// Detect end of line space to include in the bounds
					endOfLineSpaceWidth = 8.0d;
					IList<TextSpan<TextRun>> textRunSpans = this.textLine.GetTextRunSpans();
					if ((textRunSpans != null) && (textRunSpans.Count > 0)) {
						TextSpan<TextRun> lastTextRunSpan = textRunSpans[textRunSpans.Count - 1];
						if (lastTextRunSpan != null) {
							TextEndOfLine endOfLine = lastTextRunSpan.Value as TextEndOfLine;
							if (endOfLine != null) {
								TextFormattingRunProperties runProperties = endOfLine.Properties as TextFormattingRunProperties;
								if (runProperties != null)
									endOfLineSpaceWidth = runProperties.SpaceSize.Width;
							}
						}
					}

					double endOfLineX = renderingBounds.Left + this.textLine.GetDistanceFromCharacterHit(new CharacterHit(Math.Max(0, offsetRange.Max - 1), 0));
					TextBounds charTextBounds = new TextBounds(endOfLineX, renderingBounds.Top, endOfLineSpaceWidth, renderingBounds.Height, FlowDirection.LeftToRight);
					if ((lastTextBoundsLeg.Width > 0) && (lastTextBoundsLeg.TryMerge(charTextBounds)))
						resultBounds[resultBounds.Count - 1] = lastTextBoundsLeg;
					else
						resultBounds.Add(charTextBounds);
				}

				return resultBounds;
			}
		}

		/// <summary>
		/// Returns the character index from an x-location.
		/// </summary>
		/// <param name="x">The x-location.</param>
		/// <returns>The character index.</returns>
		private int GetCharacterIndexFromDistance(double x) {
			return this.textLine.GetCharacterHitFromDistance(x).FirstCharacterIndex;
		}

		/// <summary>
		/// Applies the difference between the specified offset and the current offset
		/// to the text range of the layout.
		/// </summary>
		/// <param name="offsetDelta">The change in offset.</param>
		public void ApplyOffsetDelta(int offsetDelta) {
			this.textRange = new TextRange(this.textRange.StartOffset + offsetDelta, this.textRange.EndOffset + offsetDelta);
		}

		/// <summary>
		/// Gets the baseline distance from the top of the view line to the baseline of the text.
		/// </summary>
		/// <value>The baseline distance from the top of the view line to the baseline of the text.</value>
		public double Baseline {
			get { return this.transform.TopMargin + this.baseline; }
		}

		/// <summary>
		/// Releases the unmanaged resources used by the object and optionally releases the managed resources
		/// </summary>
		/// <param name="disposing">
		/// <b>true</b> to release both managed and unmanaged resources; 
		/// <b>false</b> to release only unmanaged resources.
		/// </param>
		/// <remarks>
		/// If disposing equals <b>true</b>, the method has been called directly or indirectly by a user's 
		/// code. Managed and unmanaged resources can be disposed.
		/// If disposing equals <b>false</b>, the method has been called by the runtime from inside the 
		/// finalizer and you should not reference other objects. Only unmanaged resources can be disposed.
		/// </remarks>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.textLine != null) {
					this.textLine.Dispose();
					this.textLine = null;
				}

				if (this.visualBackground != null) {
					this.visualBackground.Dispose();
					this.visualBackground = null;
				}

				if (this.visualForeground != null) {
					this.visualForeground.Dispose();
					this.visualForeground = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets the end offset of the line.
		/// </summary>
		/// <value>The end offset of the line</value>
		public int EndOffset {
			get { return this.textRange.EndOffset; }
		}

		/// <summary>
		/// Gets the size of the view line rendering source.
		/// </summary>
		/// <returns>A <see cref="Rect"/> that describes a rendering area with a dimensions of the measured size of the text region.</returns>
		public Rect GetRenderBounds() {
			TextViewLineVisual renderVisual = this.VisualForeground;
			Size renderSize = this.Size;
			return new Rect(0, renderVisual.Y, renderSize.Width, renderSize.Height);
		}

		/// <summary>
		/// Returns the text bounds for the specified offset.
		/// </summary>
		/// <param name="view">The <see cref="ITextView"/> instance.</param>
		/// <param name="offset">The offset to retrieve the text bounds of.</param>
		/// <param name="trailingCharacterCount">The number of characters that are also displaced by the text bounds, which are
		/// typically used by zero-length adornments.</param>
		/// <returns>A <see cref="TextBounds"/> representing the text bounds for the specified offset.</returns>
		public TextBounds GetTextBounds(ITextView view, int offset, int trailingCharacterCount) {
			// Exit if no rendered visual
			Rect renderBounds = this.GetRenderBounds();
			if (renderBounds.IsEmpty)
				return TextBounds.Empty;

			offset = Math.Max(this.textRange.StartOffset, Math.Min(this.textRange.EndOffset - ((!this.hasHardLineBreak || (trailingCharacterCount <= 0)) ? 0 : 1), offset));
			int textSourceCharacterIndex = this.OffsetToCharacterIndex(offset);
			bool caretAtEndOfLine = textSourceCharacterIndex + 1 == this.textSourceCharacterRange.Max;
			bool hasHardLineBreak = this.hasHardLineBreak;
			IList<TextBounds> textBoundsLegs = this.GetLayoutBounds(renderBounds, new Range(textSourceCharacterIndex, textSourceCharacterIndex + 1), (hasHardLineBreak && caretAtEndOfLine));

			if (textBoundsLegs.Count > 0) {
				TextBounds textBoundsLeg = textBoundsLegs[0];
				if ((trailingCharacterCount--) > 0) {
					// Fake trailing spaces
					textBoundsLeg = new TextBounds(textBoundsLeg.Right + (trailingCharacterCount * view.SyntaxEditor.SpaceWidth), textBoundsLeg.Y, textBoundsLeg.Width, textBoundsLeg.Height, textBoundsLeg.FlowDirection);
				}

				return textBoundsLeg;
			}
			else
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, SR.GetString(SRName.ExUnableToRetrieveTextBoundsForOffset), offset));
		}

		/// <summary>
		/// Returns the text bounds for the specified intra-text element.
		/// </summary>
		/// <param name="intraTextElement">The intra-text element to retrieve the text bounds for.</param>
		/// <returns>A <see cref="TextBounds"/> representing the text bounds for the specified element.</returns>
		public TextBounds GetTextBounds(object intraTextElement) {
			TextRangeTagSnapshotItem item;
			if ((this.intraTextSpacerItemsByKey != null) && (this.intraTextSpacerItemsByKey.TryGetValue(intraTextElement, out item))) {
				// Exit if no rendered visual
				Rect renderBounds = this.GetRenderBounds();
				if (renderBounds.IsEmpty)
					return TextBounds.Empty;

				IList<TextBounds> textBoundsLegs = this.GetLayoutBounds(renderBounds, new Range(item.GetCharacterIndex(), item.GetCharacterIndex() + 1), false);
				if (textBoundsLegs.Count > 0)
					return textBoundsLegs[0];
			}

			return TextBounds.Empty;
		}

		/// <summary>
		/// Gets the <see cref="TagSnapshotRange{T}"/> associated with an inline intra-text spacer tag.
		/// </summary>
		/// <param name="startOffset">The start offset of the spacer snapshot.</param>
		/// <returns>A <see cref="TagSnapshotRange{T}"/> instance if successful; otherwise, <b>null</b>.</returns>
		public TagSnapshotRange<IIntraTextSpacerTag> GetIntraTextSpacerTagRange(int startOffset) {
			TextRangeTagSnapshotItem item;
			if ((this.intraTextSpacerItemsByOffset != null) && (this.intraTextSpacerItemsByOffset.TryGetValue(startOffset, out item)) && (item.GetTagRange() != null) && (item.GetTagRange().Tag != null))
				return item.GetTagRange();
			else
				return null;
		}

		/// <summary>
		/// Gets an enumerator used to enumerate intra-text element positions of a specified type.
		/// </summary>
		/// <typeparam name="TIntraTextSpacerTag">The type of intra-text element to enumerate.</typeparam>
		/// <returns>An enumerator used to enumerate intra-text element positions of a specified type.</returns>
		public IEnumerable<TagSnapshotRange<TIntraTextSpacerTag>> GetIntraTextSpacerTagRanges<TIntraTextSpacerTag>() where TIntraTextSpacerTag : IIntraTextSpacerTag {
			if (this.intraTextSpacerItems != null) {
				foreach (TextRangeTagSnapshotItem item in this.intraTextSpacerItems) {
					TagSnapshotRange<IIntraTextSpacerTag> tagRange = item.GetTagRange();
					if ((tagRange != null) && (tagRange.Tag != null) && (tagRange.Tag.GetType() == typeof(TIntraTextSpacerTag)))
						yield return new TagSnapshotRange<TIntraTextSpacerTag>(tagRange.SnapshotRange, (TIntraTextSpacerTag)(object)tagRange.Tag);
				}
			}
		}

		/// <summary>
		/// Returns the layout bounds for the specified <see cref="TextRange"/>.
		/// </summary>
		/// <param name="view">The <see cref="ITextView"/> instance.</param>
		/// <param name="textRange">The <see cref="TextRange"/> describing which portion of the view to consider.</param>
		/// <param name="leadingCharacterCount">The number of characters that are also displaced by the text bounds immediately before the start of the range, which are
		/// typically used by zero-length adornments.</param>
		/// <param name="trailingCharacterCount">The number of characters that are also displaced by the text bounds immediately after the end of the range, which are
		/// typically used by zero-length adornments.</param>
		/// <returns>A list of <see cref="TextBounds"/> describing the layout.</returns>
		public IList<TextBounds> GetTextBounds(ITextView view, TextRange textRange, int leadingCharacterCount, int trailingCharacterCount) {
			// Exit if no rendered visual
			Rect renderBounds = this.GetRenderBounds();
			if (renderBounds.IsEmpty)
				return new List<TextBounds>(new TextBounds[] { TextBounds.Empty });

			int startOffset = Math.Max(this.textRange.StartOffset, Math.Min(this.textRange.EndOffset - ((!this.hasHardLineBreak || (leadingCharacterCount <= 0)) ? 0 : 1), textRange.FirstOffset));
			int endOffset = Math.Max(this.textRange.StartOffset, Math.Min(this.textRange.EndOffset - ((!this.hasHardLineBreak || (trailingCharacterCount <= 0)) ? 0 : 1), textRange.LastOffset));
			textRange = new TextRange(startOffset, endOffset);

			// Create collection to hold TextBounds objects
			List<TextBounds> resultBounds = new List<TextBounds>();

			Range textSourceCharacterRange =
				new Range(
					Math.Max(this.textSourceCharacterRange.Min, this.OffsetToCharacterIndex(textRange.FirstOffset)),
					Math.Min(this.textSourceCharacterRange.Max, this.OffsetToCharacterIndex(textRange.LastOffset))
				);

			bool hasHardLineBreak = this.hasHardLineBreak;
			bool caretAtEndOfLine = textSourceCharacterRange.Max == this.textSourceCharacterRange.Max;
			IList<TextBounds> textBoundsLegs = this.GetLayoutBounds(renderBounds, textSourceCharacterRange, (hasHardLineBreak && caretAtEndOfLine));

			resultBounds.AddRange(textBoundsLegs);

			if (resultBounds.Count > 0) {
				if (leadingCharacterCount > 0) {
					// Fake leading spaces
					double leadingSpacing = leadingCharacterCount * view.SyntaxEditor.SpaceWidth;
					double trailingOffset = (trailingCharacterCount - leadingCharacterCount) * view.SyntaxEditor.SpaceWidth;
					TextBounds originalBounds = resultBounds[resultBounds.Count - 1];
					resultBounds[resultBounds.Count - 1] = new TextBounds(originalBounds.Right + leadingSpacing, originalBounds.Y, trailingOffset, originalBounds.Height, originalBounds.FlowDirection);
				}
				else if (trailingCharacterCount > 0) {
					// Fake trailing spaces
					double trailingSpacing = trailingCharacterCount * view.SyntaxEditor.SpaceWidth;
					TextBounds originalBounds = resultBounds[resultBounds.Count - 1];
					resultBounds[resultBounds.Count - 1] = new TextBounds(originalBounds.X, originalBounds.Y, originalBounds.Width + trailingSpacing, originalBounds.Height, originalBounds.FlowDirection);
				}
			}

			return resultBounds;
		}

		/// <summary>
		/// Returns whether the layout is terminated by a hard line break. 
		/// </summary>
		/// <value>
		/// <b>true</b> if the layout is terminated by a hard line break; otherwise, <b>false</b>.
		/// </value>
		public bool HasHardLineBreak {
			get { return this.hasHardLineBreak; }
		}

		/// <summary>
		/// Converts a point to the nearest character index.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> instance.</param>
		/// <param name="x">The x-location in the view to find the nearest character index for.</param>
		/// <param name="locationToPositionAlgorithm">One of the enumeration values that defines the algorithm to use for location to position conversion.</param>
		/// <returns>The nearest character index, or <c>-1</c> if none was found.</returns>
		public int LocationToCharacterIndex(IEditorView view, double x, LocationToPositionAlgorithm locationToPositionAlgorithm) {
			// Locate offset using hit test
			Point offsetLocation = new Point(x, this.VisualForeground.Y);
			int result = this.GetCharacterIndexFromDistance(offsetLocation.X);

			switch (locationToPositionAlgorithm) {
				case LocationToPositionAlgorithm.BestFit: {
					double leftDistance = this.textLine.GetDistanceFromCharacterHit(new CharacterHit(result, 0));
					double rightDistance = this.textLine.GetDistanceFromCharacterHit(new CharacterHit(result, 1));

					if (leftDistance < rightDistance) {
						// Right hemisphere selection
						if (offsetLocation.X > leftDistance + ((rightDistance - leftDistance) / 2))
							result++;
					}
					else {
						// Right hemisphere selection in right-to-left text
						if (offsetLocation.X < rightDistance + ((leftDistance - rightDistance) / 2))
							result++;
					}

					break;
				}
				case LocationToPositionAlgorithm.Block:
					// Do nothing, since the block result is correct via the HitTest results
					break;
				case LocationToPositionAlgorithm.Absolute: {
					double leftDistance = this.textLine.GetDistanceFromCharacterHit(new CharacterHit(result, 0));
					double rightDistance = this.textLine.GetDistanceFromCharacterHit(new CharacterHit(result, 1));

					// Check for EOL trailing space
					if (offsetLocation.X > Math.Max(leftDistance, rightDistance)) {
						if ((this.hasHardLineBreak) && (offsetLocation.X < Math.Max(leftDistance, rightDistance) + view.SyntaxEditor.SpaceWidth))
							return result + 1;

						return -1;
					}

					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Converts a point to the nearest offset.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> instance.</param>
		/// <param name="x">The x-location in the view to find the nearest position for.</param>
		/// <param name="locationToPositionAlgorithm">One of the enumeration values that defines the algorithm to use for location to position conversion.</param>
		/// <returns>The nearest offset, or <c>-1</c> if none was found.</returns>
		public int LocationToOffset(IEditorView view, double x, LocationToPositionAlgorithm locationToPositionAlgorithm) {
			int charIndex = this.LocationToCharacterIndex(view, x, locationToPositionAlgorithm);
			if (charIndex != -1)
				return this.CharacterIndexToOffset(Math.Min(charIndex, this.textSourceCharacterRange.Max - 1));
			else
				return charIndex;
		}

		/// <summary>
		/// Converts a point to the nearest text position.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> instance.</param>
		/// <param name="x">The x-location in the view to find the nearest position for.</param>
		/// <param name="locationToPositionAlgorithm">One of the enumeration values that defines the algorithm to use for location to position conversion.</param>
		/// <param name="processVirtualSpaceFully">Indicates if virtual space past the end of the line should be calculated even when virtual space at line end is disabled.</param>
		/// <returns>The nearest position.</returns>
		internal TextPosition LocationToPosition(IEditorView view, double x, LocationToPositionAlgorithm locationToPositionAlgorithm, bool processVirtualSpaceFully) {
			if (processVirtualSpaceFully || view.SyntaxEditor.IsVirtualSpaceAtLineEndEnabled) {
				Rect renderBounds = this.GetRenderBounds();

				if (x >= renderBounds.Right) {
					double spaceWidth = view.SyntaxEditor.SpaceWidth;
					int charAdvance = (int)((x - renderBounds.Right + (locationToPositionAlgorithm == LocationToPositionAlgorithm.BestFit ? spaceWidth / 2 : 0)) / spaceWidth);

					TextPosition translatedPosition = view.OffsetToPosition(this.textRange.EndOffset - (this.hasHardLineBreak ? 1 : 0));
					return new TextPosition(translatedPosition.Line, translatedPosition.Character + charAdvance);
				}
			}

			int offset = this.LocationToOffset(view, x, locationToPositionAlgorithm);
			if (offset != -1)
				return view.OffsetToPosition(offset);

			return TextPosition.Empty;
		}

		/// <summary>
		/// Returns the character index for the specified offset.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <returns>The character index.</returns>
		public int OffsetToCharacterIndex(int offset) {
			int result = this.textSourceCharacterRange.Min + offset - this.textRange.StartOffset;

			if (this.intraTextSpacerItems != null) {
				foreach (TextRangeTagSnapshotItem r in this.intraTextSpacerItems) {
					if (r.GetCharacterIndex() + (r.GetTagRangeLength() > 0 ? 1 : 0) > result)
						break;

					result -= r.GetLength();
				}
			}

			return result;
		}

		/// <summary>
		/// Renders the visual in it's entirety.
		/// </summary>
		/// <param name="view">The <see cref="ITextView"/> for which the visual is being rendered.</param>
		/// <param name="clipRect">The bounding box that describes the area of the UIElement content to be rendered, in local coordinates.</param>
		public void Render(ITextView view, Rect clipRect) {
			TextViewLineVisual visual = this.VisualBackground;
			if (visual != null)
				visual.Render(view, clipRect);

			visual = this.VisualForeground;
			if (visual != null)
				visual.Render(view, clipRect);
		}

		/// <summary>
		/// Gets the size of the text region that renders the content of the <see cref="TextViewLine"/>.
		/// </summary>
		/// <returns>Measured size of the text region.</returns>
		public Size Size {
			get {
				double contentHeight = this.transform.TopMargin + this.textSize.Height + this.transform.BottomMargin;
				return new Size(this.textSize.Width, Math.Ceiling(contentHeight));
			}
		}

		/// <summary>
		/// Gets the start offset of the line.
		/// </summary>
		/// <value>The start offset of the line.</value>
		public int StartOffset {
			get { return this.textRange.StartOffset; }
		}

		/// <summary>
		/// Gets the <see cref="TextRange"/> that describes the text within the layout.
		/// </summary>
		/// <value>The <see cref="TextRange"/> that describes the text within the layout.</value>
		public TextRange TextRange {
			get { return this.textRange; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Returns the offset from a character index.
		/// </summary>
		/// <param name="charIndex">The character index.</param>
		/// <returns>The offset.</returns>
		public int CharacterIndexToOffset(int charIndex) {
			int startOffset = this.textRange.StartOffset + (charIndex - this.textSourceCharacterRange.Min);

			if (this.intraTextSpacerItems != null) {
				foreach (TextRangeTagSnapshotItem r in this.intraTextSpacerItems) {
					if (r.GetCharacterIndex() + (r.GetTagRangeLength() > 0 ? 1 : 0) > charIndex)
						break;

					startOffset += r.GetLength();
				}
			}

			return Math.Max(this.textRange.StartOffset, startOffset);
		}

		/// <summary>
		/// Gets the associated "source" range of actual text as a <see cref="Range"/> provided by a <see cref="ITextRangeProvider"/>.
		/// Source Character Range Mappings (SCRM) provide an association between character indices in a control's visual layout and
		/// range of "source" text as would appear in a model (e.g. Document).
		/// </summary>
		/// <value>The "source" range (that which would appear in a model) of actual text as a <see cref="Range"/>.</value>
		public Range TextSourceCharacterRange {
			get { return this.textSourceCharacterRange; }
		}

		public override string ToString() {
			return string.Format(CultureInfo.CurrentCulture, Resources.TextViewLine_ToStringFormat, this.TextRange);
		}

		/// <summary>
		/// Gets or sets the text view line transform.
		/// </summary>
		/// <value>The text view line transform.</value>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public TextViewLineTransform Transform {
			get { return this.transform; }
			set { this.transform = value; }
		}

		/// <summary>
		/// Gets the background <see cref="TextViewLineVisual"/> used for rendering.
		/// </summary>
		/// <value>The background <see cref="TextViewLineVisual"/> used for rendering.</value>
		public TextViewLineVisual VisualBackground {
			get {
				if (this.visualBackground == null) {
					if (this.textTokenTransforms.Count > 0)
						this.visualBackground = new TextViewLineBackgroundVisual(this);
				}

				return this.visualBackground;
			}
		}

		/// <summary>
		/// Gets the foreground <see cref="TextViewLineVisual"/> used for rendering.
		/// </summary>
		/// <value>The foreground <see cref="TextViewLineVisual"/> used for rendering.</value>
		public TextViewLineVisual VisualForeground {
			get {
				if (this.visualForeground == null) this.visualForeground = new TextViewLineForegroundVisual(this);
				return this.visualForeground;
			}
		}

		/// <summary>
		/// Gets the word wrap index of the line.
		/// </summary>
		/// <value>The word wrap index of the line.</value>
		public int WordWrapIndex {
			get { return this.wordWrapIndex; }
		}
	}
}
