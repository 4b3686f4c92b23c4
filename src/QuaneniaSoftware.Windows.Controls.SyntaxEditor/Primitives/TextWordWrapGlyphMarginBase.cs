using QuaneniaSoftware.Properties.Shared;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.Implementation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {
	/// <summary>
	/// Provides a base word wrap glyph margin class.
	/// </summary>
	[System.Windows.TemplatePart(Name = TemplateElementGlyph, Type = typeof(CustomDrawElement))]
	public abstract class TextWordWrapGlyphMarginBase : Control {

		private const string TemplateElementGlyph = "PART_Presenter";

		private CustomDrawElement presenter;
		private ITextView view;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextWordWrapGlyphMarginBase" /> class.
		/// </summary>
		/// <param name="view">The <see cref="ITextView" /> the element is associated with.</param>
		/// <exception cref="System.ArgumentNullException">
		/// 	<para><paramref name="view" /> is <see langword="null" />.</para>
		/// </exception>
		protected TextWordWrapGlyphMarginBase(ITextView view) {
			if (view == null) throw new System.ArgumentNullException("view");

			this.view = view;

			// Hook up to the view events
			view.MarginsDestroyed += OnViewMarginsDestroyed;
			view.TextAreaLayout += OnViewTextAreaLayout;
		}

		private void OnCustomDraw(object sender, CustomDrawElementCustomDrawEventArgs e) {
			Geometry arrowLeft = Geometry.Parse("M 0,0 L 5,5 L 10,0 M 5,0 L 5,7");
			Geometry arrowRight = Geometry.Parse("M 0,7 L 5,2 L 10,7");

			ITextViewLineCollection lines = view.VisibleViewLines;
			foreach (ITextViewLine line in lines) {
				if (line.HasHardLineBreak || line.IsLastLine) continue;

				// Get the bounds of the line
				Rect bounds = view.TransformFromTextArea(line.Bounds);
				bounds = view.VisualElement.TransformToDescendant(presenter).TransformBounds(bounds);

				// Paint the arrows
				Size arrowSize = new Size(10, 7);
				double middleX = 0d;
				double middleY = bounds.Top + (int)((bounds.Height - arrowSize.Height) / 2d);
				e.DrawingContext.PushTransform(new TranslateTransform(middleX, middleY));
				e.DrawingContext.DrawGeometry(null, new Pen(Foreground, 1), arrowLeft);
				e.DrawingContext.DrawGeometry(Foreground, null, arrowRight);
				e.DrawingContext.Pop();
			}
		}

		private void OnViewMarginsDestroyed(object sender, System.EventArgs e) {
			// Unhook elements and events
			view.MarginsDestroyed -= OnViewMarginsDestroyed;
			view.TextAreaLayout -= OnViewTextAreaLayout;
		}

		private void OnViewTextAreaLayout(object sender, TextViewTextAreaLayoutEventArgs e) {
			if ((presenter != null) && (Visibility == Visibility.Visible)) presenter.InvalidateVisual();
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.  In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			if (presenter != null) {
				presenter.CustomDraw -= OnCustomDraw;
			}

			presenter = GetTemplateChild(TemplateElementGlyph) as CustomDrawElement;

			if (presenter != null) {
				presenter.MinWidth = 10.0;
				presenter.CustomDraw += OnCustomDraw;
			}
		}

		/// <summary>
		/// Gets the associated view.
		/// </summary>
		/// <value>The associated <see cref="ITextView" />.</value>
		protected ITextView View { 
			get { return view; }
		}

		/// <summary>
		/// Gets the visual element.
		/// </summary>
		/// <value>The visual element.</value>
		public FrameworkElement VisualElement {
			get { return this; }
		}
	}
}
