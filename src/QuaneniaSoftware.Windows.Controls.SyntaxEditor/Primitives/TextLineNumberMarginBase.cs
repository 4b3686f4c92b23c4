using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {
	/// <summary>Represents the base class for line number margins.</summary>
	[TemplatePart(Name = "PART_Presenter", Type = typeof(CustomDrawElement))]
	public abstract class TextLineNumberMarginBase : Control {

		private const string templatePartNameRoot = "PART_Presenter";

		// Member variables
		private CustomDrawElement presenter;
		private ITextView view;

		/// <summary>Initializes a new instance of the <see cref="TextLineNumberMarginBase"/> class.</summary>
		/// <param name="view">The owner <see cref="ITextView"/>.</param>
		protected TextLineNumberMarginBase(ITextView view) {
			if (view == null)
				throw new ArgumentNullException("view");

			this.view = view;
			view.MarginsDestroyed += this.OnViewMarginsDestroyed;
			view.TextAreaLayout += this.OnViewTextAreaLayout;
		}

		// Event handlers
		private void OnCustomDraw(object sender, CustomDrawElementCustomDrawEventArgs e) {
			this.DrawLines(e.DrawingContext);
		}

		// Event handlers
		private void OnViewMarginsDestroyed(object sender, EventArgs e) {
			this.view.MarginsDestroyed -= this.OnViewMarginsDestroyed;
			this.view.TextAreaLayout -= this.OnViewTextAreaLayout;
		}

		// Event handlers
		private void OnViewTextAreaLayout(object sender, TextViewTextAreaLayoutEventArgs e) {
			// Only continue if the element is initialized
			if ((this.presenter == null) || (this.Visibility != Visibility.Visible))
				return;

			// Auto-size width
			var typeface = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
			var fontSize = this.FontSize;
			var lineCount = this.view.CurrentSnapshot.Lines.Count;
			var lineNumberWidthInCharacters = lineCount.ToString(CultureInfo.CurrentCulture).Length;
			var lineNumberWidthInPixels = FormattedTextHelper.CreateFormattedText(this, new string('0', lineNumberWidthInCharacters), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, this.Foreground);
			var minWidth = Math.Ceiling(lineNumberWidthInPixels.WidthIncludingTrailingWhitespace);

			// Check for a change in MinWidth
			if (this.presenter.MinWidth != minWidth)
				this.presenter.MinWidth = minWidth;

			// Invalidate visual
			this.presenter.InvalidateVisual();
		}

		private void DrawLines(DrawingContext drawingContext) {
			if (drawingContext == null)
				return;

			// Define members that need to be re-assigned for each line we draw
			Point? lineTop = null;
			double lineBaseline = double.NaN;

			// Get the lines that are currently visible
			ITextViewLineCollection viewLines = this.view.VisibleViewLines;
			var typeface = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
			var fontSize = this.FontSize;

			// Iterate over viewable lines
			foreach (ITextViewLine viewLine in viewLines) {
				// Never draw line numbers for word-wrapped lines (except the first of course)
				if (viewLine.WordWrapIndex != 0)
					continue;

				// Calculate starting line number for right-aligned formatting
				var offset = this.view.OffsetToPosition(viewLine.TextRange.StartOffset).Line + 1;
				var lineNumberInDigits = offset.ToString(CultureInfo.CurrentCulture);
				var lineNumberWidthInPixels = FormattedTextHelper.CreateFormattedText(this, lineNumberInDigits, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, this.Foreground);

				// Cache value of line base (using the first text line's BaseLine value)
				if (double.IsNaN(lineBaseline)) {
					// Translate the origin from the owner view's coordinates into this margin's coordinates
					lineTop = this.view.TransformFromTextArea(new Point(0, 0));
					lineTop = this.view.VisualElement.TransformToVisual(this.presenter).Transform(lineTop.Value);
					lineBaseline = lineNumberWidthInPixels.Baseline;
				}

				// Calculate left position of number for right-aligned formatting
				// ... MinWidth might as well equal RenderSize.Width, but you never know
				var xPos = this.presenter.RenderSize.Width - lineNumberWidthInPixels.WidthIncludingTrailingWhitespace;

				// Calculate vertical position
				var yPos = lineTop.Value.Y + viewLine.Bounds.Top + viewLine.Baseline - lineBaseline;

				// Draw text
				drawingContext.DrawText(lineNumberWidthInPixels, new Point(xPos, yPos));
			}
		}

		/// <summary>When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.</summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Detach from old presenter
			if (this.presenter != null) {
				this.presenter.CustomDraw -= this.OnCustomDraw;
				this.presenter = null;
			}

			// Attach to new presenter
			this.presenter = this.GetTemplateChild(templatePartNameRoot) as CustomDrawElement;
			if (this.presenter != null)
				this.presenter.CustomDraw += this.OnCustomDraw;
		}

		/// <summary>Gets the owner <see cref="ITextView"/>.</summary>
		protected ITextView View {
			get { return this.view; }
		}

		/// <summary>Gets a <see cref="FrameworkElement"/> that implements visuals for this element.</summary>
		/// <value>A <see cref="FrameworkElement"/> that implements visuals for this element.</value>
		public FrameworkElement VisualElement {
			get { return this; }
		}

	}

}
