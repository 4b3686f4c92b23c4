/*
 * Draws a completion list item's text and, during rendering, highlights the parts of it that match
 * the typed text. One routine serves both layout and drawing: MeasureOverride calls it with no
 * drawing context to get only the desired size, and OnRender calls it with a context to draw.
 * Highlighting needs the enclosing list's session, typed text and item matchers. Matched ranges
 * are drawn piece by piece, left to right, with each piece's width added to a running x position.
 */
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Text;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {
	/// <summary>
	/// Represents a descendant control of an <see cref="IntelliPromptCompletionList"/> control.
	/// </summary>
	/// <remarks>
	/// This control is likely referenced by extensions and should be treated as publicly available.
	/// </remarks>
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
	[DesignTimeVisible(false)]
	public class IntelliPromptCompletionItemText : FrameworkElement {
		
		/// <summary>
		/// Identifies the <see cref="Item"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemProperty = DependencyProperty.Register("Item", typeof(ICompletionItem), typeof(IntelliPromptCompletionItemText), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// Initializes the <see cref="IntelliPromptCompletionItemText"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static IntelliPromptCompletionItemText() {
			// The text element never takes keyboard focus.
			UIElement.FocusableProperty.OverrideMetadata(typeof(IntelliPromptCompletionItemText), new FrameworkPropertyMetadata(false));
			// Marking TypedText as AffectsRender makes each change to the typed text redraw the
			// item, so the highlighted ranges follow typing.
			IntelliPromptCompletionList.TypedTextProperty.OverrideMetadata(typeof(IntelliPromptCompletionItemText), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
		}

		/// <summary>
		/// Draws item text.
		/// </summary>
		/// <param name="drawingContext">The <see cref="DrawingContext"/> to which to draw.</param>
		/// <returns>A <see cref="Size"/> object representing the area the content will occupy.</returns>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "Gg")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.FormattedTextHelper.CreateFormattedText(System.Windows.UIElement,System.String,System.Globalization.CultureInfo,System.Windows.FlowDirection,System.Windows.Media.Typeface,System.Double,System.Windows.Media.Brush)")]
		private Size DrawOrMeasureItemText(DrawingContext drawingContext) {
			// Quit if there is no area to render into
			if ((drawingContext != null) && ((this.RenderSize.Width == 0) || (this.RenderSize.Height == 0)))
				return Size.Empty;

			// Setup rendering objects
			bool isSelected = false;
			// The selection state comes from the nearest ListBoxItem ancestor; without one the
			// item is treated as unselected.
			ListBoxItem listBoxItem = VisualTreeHelperExtended.GetAncestor(this, typeof(ListBoxItem)) as ListBoxItem;
			// A partially selected item is drawn as unselected.
			if (listBoxItem != null) isSelected = (listBoxItem.IsSelected && (!IntelliPromptCompletionList.GetIsPartialSelection(listBoxItem)));
			Typeface typeface = new Typeface(TextElement.GetFontFamily(this), TextElement.GetFontStyle(this), TextElement.GetFontWeight(this), TextElement.GetFontStretch(this));
			double emSize = TextElement.GetFontSize(this);
			// The line height is measured from a fixed sample string rather than the item text, so
			// every item gets the same height, even one with empty text.
			Size totalSize = new Size(0, FormattedTextHelper.CreateFormattedText(this, "Text", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, emSize, Brushes.Black).Height);
			Brush brush = TextElement.GetForeground(this);

			// Setup highlighting
			Brush highlightBrush;
			// When the row is selected, highlighted text gets its own brush so that it stays
			// visible against the selection background.
			if (isSelected) {
				SolidColorBrush solidBrush = brush as SolidColorBrush;
				if (solidBrush != null) {
					// The colour is a blend of the foreground colour and the system highlight
					// colour, using a 0.15 weight.
					UIColor highlightMBGBackgroundColor = UIColor.FromMix(solidBrush.Color, SystemColors.HighlightColor, 0.15);
					// A foreground that is not a SolidColorBrush has no single colour to blend, so
					// the highlight reuses the foreground brush.
					highlightBrush = new SolidColorBrush(highlightMBGBackgroundColor.ToColor());
				}
				else
					highlightBrush = brush;
			}
			else
				highlightBrush = SystemColors.HighlightBrush;

			// Get the item
			ICompletionItem item = this.Item;
			// With no item or no text, the result is zero width at the normal line height, which
			// keeps empty rows from collapsing.
			if ((item == null) || (string.IsNullOrEmpty(item.Text)))
				return totalSize;

			string text = item.Text;

			// Highlighting happens only while drawing; measuring always falls through to the plain
			// full-text width below.
			if (drawingContext != null) {
				ICompletionSession session = IntelliPromptCompletionList.GetSession(this);
				if ((session != null) && (session.CanHighlightMatchedText)) {
					// Highlighting needs matching to target the shown text, or the shown text to
					// equal the auto-complete text, so that the matched offsets refer to this
					// string.
					if (((session.MatchOptions & CompletionMatchOptions.TargetsDisplayText) == CompletionMatchOptions.TargetsDisplayText) || (text == item.AutoCompletePreText)) {
						string typedText = IntelliPromptCompletionList.GetTypedText(this);
						if (!string.IsNullOrEmpty(typedText)) {
							IEnumerator<ICompletionItemMatcher> matchers;
							ICompletionItemMatcherCollection matchersCollection = session.ItemMatchers;
							if (matchersCollection != null) {
								matchers = ((IEnumerable<ICompletionItemMatcher>)matchersCollection).GetEnumerator();
								try {
									// Matchers are tried in order, and the first one that returns
									// non-null ranges decides the highlighting. If every matcher
									// returns null, the plain text is drawn instead.
									while (matchers.MoveNext()) {
										ICompletionItemMatcher matcher = matchers.Current;
										IEnumerable<QuaneniaSoftware.Text.TextRange> matchedTextRanges = matcher.GetHighlightedTextRanges(session, item, typedText);
										if (matchedTextRanges != null) {
											IEnumerator<QuaneniaSoftware.Text.TextRange> textRanges;

											// Draw the highlighted portions
											int lastOffset = 0;
											// The ranges must be ascending, must not overlap and
											// must lie within the text, or the Substring calls
											// below throw.
											textRanges = matchedTextRanges.GetEnumerator();
											try {
												while (textRanges.MoveNext()) {
													QuaneniaSoftware.Text.TextRange textRange = textRanges.Current;
													// Any unmatched gap before a range is drawn first in
													// the normal brush.
													if (lastOffset < textRange.StartOffset) {
														FormattedText formattedText = FormattedTextHelper.CreateFormattedText(this, text.Substring(lastOffset, textRange.StartOffset - lastOffset), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, emSize, brush);
														drawingContext.DrawText(formattedText, new Point(totalSize.Width, 0));
														// Trailing whitespace is counted in the width so
														// that the next piece starts after spaces.
														totalSize.Width += formattedText.WidthIncludingTrailingWhitespace;
													}

													// Example: for text "GetValue" with ranges [0,1) and
													// [3,4), this draws "G" highlighted, then "et"
													// plain, then "V" highlighted; "alue" is drawn after
													// the loop.
													FormattedText highlightedText = FormattedTextHelper.CreateFormattedText(this, text.Substring(textRange.StartOffset, textRange.Length), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, emSize, highlightBrush);
													drawingContext.DrawText(highlightedText, new Point(totalSize.Width, 0));
													totalSize.Width += highlightedText.WidthIncludingTrailingWhitespace;

													// Moving the offset to the range's end marks where
													// the next unmatched gap starts.
													lastOffset = textRange.EndOffset;
												}
											}
											finally { if (textRanges != null) textRanges.Dispose(); }

											// Draw the remaining unmatched text
											if (lastOffset < text.Length) {
												// Whatever text follows the last range is drawn in
												// the normal brush.
												FormattedText formattedText = FormattedTextHelper.CreateFormattedText(this, text.Substring(lastOffset), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, emSize, brush);
												drawingContext.DrawText(formattedText, new Point(totalSize.Width, 0));
												totalSize.Width += formattedText.WidthIncludingTrailingWhitespace;
											}

											// Returning here skips the plain drawing below, so the
											// text is not drawn twice.
											return new Size(totalSize.Width, totalSize.Height);
										}
									}
								}
								finally  { if (matchers != null) matchers.Dispose(); }
							}
						}
					}
				}
			}

			// This fallback is used for measuring and for drawing without highlights.
			FormattedText formattedTextToDraw = FormattedTextHelper.CreateFormattedText(this, text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, emSize, brush);
			// With a null context, the text is only measured.
			if (drawingContext != null) drawingContext.DrawText(formattedTextToDraw, new Point(0, 0));
			// The width comes from the whole string, and the height is the shared line height.
			return new Size(formattedTextToDraw.WidthIncludingTrailingWhitespace, totalSize.Height);
		}

		/// <summary>
		/// Gets or sets the item that the content control is rendering.
		/// </summary>
		public ICompletionItem Item {
			get { return (ICompletionItem)this.GetValue(IntelliPromptCompletionItemText.ItemProperty); }
			set { this.SetValue(IntelliPromptCompletionItemText.ItemProperty, value); }
		}

		/// <summary>
		/// Measures the child element of a <see cref="T:System.Windows.Controls.Decorator"/> and returns the desired size of the element.
		/// </summary>
		/// <param name="availableSize">The available size that can be given to the child.</param>
		/// <returns>
		/// <para>
		/// The desired size of the element.
		/// </para>
		/// </returns>
		protected override Size MeasureOverride(Size availableSize) {
			// The available size is ignored, and the desired width is the natural width of the
			// text.
			return this.DrawOrMeasureItemText(null);
		}
		
		/// <summary>
		/// Invoked when rendering occurs.
		/// </summary>
		/// <param name="drawingContext">The <see cref="DrawingContext"/> to which to draw.</param>
		protected override void OnRender(DrawingContext drawingContext) {
			// The returned size is not needed while rendering and is discarded.
			this.DrawOrMeasureItemText(drawingContext);
		}		
		
	}  // Class

}  // Namespace
