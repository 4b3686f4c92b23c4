using QuaneniaSoftware.Windows.Chrome;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Represents an <see cref="IEditorViewMargin"/> that displays an editor ruler.
	/// </summary>
	[TemplatePart(Name = "PART_Presenter", Type = typeof(CustomDrawElement))]
	[DesignTimeVisible(false)]
	public class EditorRulerMargin : Control, IEditorViewMargin {
		
		private double charWidth = 12;
		private CustomDrawElement custDrawElement;
		private double lineOffset;
		private Rect ViewTextAreaLayoutBounds = Rect.Empty;
		
		/// <summary>
		/// Called when the type is initialized.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static EditorRulerMargin() {
			IsTabStopProperty.OverrideMetadata(typeof(EditorRulerMargin), new FrameworkPropertyMetadata(false));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorRulerMargin), new FrameworkPropertyMetadata(typeof(EditorRulerMargin)));
			FocusableProperty.OverrideMetadata(typeof(EditorRulerMargin), new FrameworkPropertyMetadata(false));
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EditorRulerMargin"/> class.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that owns this instance.</param>
		public EditorRulerMargin(IEditorView view) {
			if (view == null)
				throw new ArgumentNullException("view");

			view.MarginsDestroyed += new EventHandler(OnViewMarginsDestroyed);
			view.TextAreaLayout += new EventHandler<QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextViewTextAreaLayoutEventArgs>(OnViewTextAreaLayout);
		}
		
		/// <summary>
		/// Draws text, flipping the drawing when the flow directions are right-to-left.
		/// </summary>
		/// <param name="dc">The <see cref="DrawingContext"/> in which to draw.</param>
		/// <param name="runParentFlow">The <see cref="FlowDirection"/> of the text run container.</param>
		/// <param name="formattedText">The text to draw.</param>
		/// <param name="upperLeft">The position of the top left-hand corner of the text.</param>
		private static void DrawText(DrawingContext dc, FlowDirection runParentFlow, FormattedText formattedText, Point upperLeft) {
			ScaleTransform drawFlip = null;
			if (runParentFlow == FlowDirection.RightToLeft)
				drawFlip = new ScaleTransform(-1, 1);

			if (formattedText.FlowDirection == FlowDirection.RightToLeft)
				upperLeft.X = -upperLeft.X;

			if (drawFlip != null) dc.PushTransform(drawFlip);

			dc.DrawText(formattedText, upperLeft);

			if (drawFlip != null) dc.Pop();
		}
		
		/// <summary>
		/// Called when the <see cref="CustomDrawElement.CustomDraw"/> event is raised by the <see cref="CustomDrawElement"/> within this margin.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="CustomDrawElementCustomDrawEventArgs"/> instance containing the event data.</param>
		private void OnCustomDraw(object sender, CustomDrawElementCustomDrawEventArgs e) {
			if (ViewTextAreaLayoutBounds.IsEmpty)
				return;

			double customDrawAdjust = ViewTextAreaLayoutBounds.Left;

			int cursor = 0;
			double drawPosX = -lineOffset;
			while (drawPosX < RenderSize.Width - customDrawAdjust) {
				if (drawPosX >= 0) {
					int lineTop = 12;
					
					if (cursor % 10 == 0) {
						// Every 10 characters
						lineTop = 3;
						FormattedText tempFormattedText = FormattedTextHelper.CreateFormattedText(this, cursor.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture, FlowDirection, new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground);
						DrawText(e.DrawingContext, FlowDirection, tempFormattedText, new Point(drawPosX + 2 + customDrawAdjust, 1));
					}
					else if (cursor % 5 == 0) {
						// Every 5 characters
						lineTop = 8;
					}

					// Ruler lines
					e.DrawingContext.DrawLine(new Pen(BorderBrush, 1), new Point(drawPosX + 0.5 + customDrawAdjust, lineTop), new Point(drawPosX + 0.5 + customDrawAdjust, RenderSize.Height));
				}

				drawPosX += charWidth;
				cursor++;
			}
		}
		
		/// <summary>
		/// Called when the <see cref="IEditorView.MarginsDestroyed"/> event is raised by the associated <see cref="IEditorView"/>.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnViewMarginsDestroyed(object sender, EventArgs e) {
			IEditorView view = (IEditorView)sender;
			view.MarginsDestroyed -= new EventHandler(OnViewMarginsDestroyed);
			view.TextAreaLayout -= new EventHandler<QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextViewTextAreaLayoutEventArgs>(OnViewTextAreaLayout);
		}

		/// <summary>
		/// Occurs when the associated <see cref="IEditorView"/> is finished performing a layout operation, allowing the text
		/// area to draw its contents.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="TextViewTextAreaLayoutEventArgs"/> instance containing the event data.</param>
		private void OnViewTextAreaLayout(object sender, QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextViewTextAreaLayoutEventArgs e) {
			IEditorView view = (IEditorView)sender;

			// Get information about the text area
			charWidth = view.SyntaxEditor.CharacterWidth;
			lineOffset = view.FirstVisibleX;
			ViewTextAreaLayoutBounds = view.VisualElement.TransformToDescendant(this).TransformBounds(view.TextAreaViewportBounds);

			// Redraw
			if ((custDrawElement != null) && (Visibility == Visibility.Visible)) custDrawElement.InvalidateVisual();
		}
		
		/// <summary>
		/// When overridden in a derived class, gets called <strong>after</strong> the <see cref="M:System.Windows.Controls.Control.ApplyTemplate" /> method
		/// has been called to ensure that the template can be applied.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			
			if (custDrawElement != null) custDrawElement.CustomDraw -= new EventHandler<CustomDrawElementCustomDrawEventArgs>(OnCustomDraw);
			custDrawElement = GetTemplateChild("PART_Presenter") as CustomDrawElement;
			if (custDrawElement != null) custDrawElement.CustomDraw += new EventHandler<CustomDrawElementCustomDrawEventArgs>(OnCustomDraw);
		}

		#region IEditorViewMargin Implementation
		
		/// <summary>
		/// Gets the orderings used to sort this margin among the other margins.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<QuaneniaSoftware.Text.Utility.Ordering> Orderings => null;
		public virtual EditorViewMarginPlacement Placement => EditorViewMarginPlacement.ScrollableTop;
		public FrameworkElement VisualElement => this;
		string QuaneniaSoftware.Text.Utility.IKeyedObject.Key => "";

		#endregion
	}
}
