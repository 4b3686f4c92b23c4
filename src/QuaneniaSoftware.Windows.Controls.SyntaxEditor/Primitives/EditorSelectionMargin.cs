using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Undo;


namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Represents an editor display margin used to display changed lines.
	/// </summary>
	[TemplatePart(Name = "PART_Presenter", Type = typeof(CustomDrawElement))]
	[System.ComponentModel.DesignTimeVisible(false)]
	public partial class EditorSelectionMargin : Control, IEditorViewMargin {

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static EditorSelectionMargin() {

			// Register dependency properties
			SavedChangesMarkBrushProperty = DependencyProperty.Register("SavedChangesMarkBrush", typeof(Brush), typeof(EditorSelectionMargin), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0x6C, 0xE2, 0x6C))));
			UnsavedChangesMarkBrushProperty = DependencyProperty.Register("UnsavedChangesMarkBrush", typeof(Brush), typeof(EditorSelectionMargin), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xEE, 0x62))));

			IsTabStopProperty.OverrideMetadata(typeof(EditorSelectionMargin), new FrameworkPropertyMetadata(false));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorSelectionMargin), new FrameworkPropertyMetadata(typeof(EditorSelectionMargin)));
			FocusableProperty.OverrideMetadata(typeof(EditorSelectionMargin), new FrameworkPropertyMetadata(false));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorSelectionMargin"/> class.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to which the margin belongs.</param>
		public EditorSelectionMargin(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			_view = view;
			base.Cursor = SyntaxEditor.DefaultEditorFormattingViewCursor;

			// Hook events
			view.MarginsDestroyed += new EventHandler(OnViewMarginsDestroyed);
			view.TextAreaLayout += new EventHandler<TextViewTextAreaLayoutEventArgs>(OnViewTextAreaLayout);
		}

		/// <summary>
		/// Gets the unique key identifying the object.
		/// </summary>
		string QuaneniaSoftware.Text.Utility.IKeyedObject.Key {
			get { return MarginKey; }
		}

		/// <summary>
		/// Occurs when the template element should perform a custom draw.
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">A <see cref="CustomDrawEventArgs{TElement}"/> instance describing the event data.</param>
		private void OnCustomDraw(object sender, CustomDrawElementCustomDrawEventArgs e) {
			DrawToContext(e.DrawingContext);
		}

		/// <summary>
		/// Occurs when the margins collection is destroyed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> that contain the event data.</param>
		private void OnViewMarginsDestroyed(object sender, EventArgs e) {
			_view.MarginsDestroyed -= new EventHandler(OnViewMarginsDestroyed);
			_view.TextAreaLayout -= new EventHandler<TextViewTextAreaLayoutEventArgs>(OnViewTextAreaLayout);
		}

		/// <summary>
		/// Occurs when text area layouts are completed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="TextViewTextAreaLayoutEventArgs"/> that contains the event data.</param>
		private void OnViewTextAreaLayout(object sender, TextViewTextAreaLayoutEventArgs e) {
			if ((_presenter != null) && (this.Visibility == Visibility.Visible))
				_presenter.InvalidateVisual();
		}

		/// <summary>
		/// Renders to the specified drawing context.
		/// </summary>
		/// <param name="drawingContext">The <see cref="DrawingContext"/> to which to render.</param>
		private void DrawToContext(DrawingContext drawingContext) {
			if (drawingContext == null)
				return;

			Point? topOffset = null;

			IEditorViewLineCollection viewLines = _view.VisibleViewLines;
			IHighlightingStyleRegistry styleRegistry = _view.SyntaxEditor.HighlightingStyleRegistryResolved;
			Brush savedBrush = null;
			Brush unsavedBrush = null;
			foreach (IEditorViewLine viewLine in viewLines) {
				Brush brush = null;

				SavePointChangeType changeType = viewLine.SavePointChangeType;
				switch (changeType) {
					case SavePointChangeType.Saved:
						if (savedBrush == null) {
							IHighlightingStyle savedMarkStyle = styleRegistry[DisplayItemClassificationTypes.SavedChangesMark];
							if (savedMarkStyle != null)
								savedBrush = savedMarkStyle.Background;
							else
								savedBrush = SavedChangesMarkBrush;
						}

						brush = savedBrush;
						break;

					case SavePointChangeType.Unsaved:
						if (unsavedBrush == null) {
							IHighlightingStyle unsavedMarkStyle = styleRegistry[DisplayItemClassificationTypes.UnsavedChangesMark];
							if (unsavedMarkStyle != null)
								unsavedBrush = unsavedMarkStyle.Background;
							else
								unsavedBrush = UnsavedChangesMarkBrush;
						}

						brush = unsavedBrush;
						break;
				}

				if (brush != null) {
					if (topOffset == null)
						topOffset = _view.VisualElement.TransformToVisual(_presenter).Transform(_view.TransformFromTextArea(new Point()));

					Rect viewLineBounds = viewLine.Bounds;
					drawingContext.DrawRectangle(brush, null, new Rect(1d, viewLineBounds.Top + topOffset.Value.Y, Math.Max(1d, _presenter.RenderSize.Width - 2d), viewLineBounds.Height));
				}
			}
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Detach event handlers
			if (_presenter != null)
				_presenter.CustomDraw -= new EventHandler<CustomDrawElementCustomDrawEventArgs>(OnCustomDraw);

			_presenter = this.GetTemplateChild("PART_Presenter") as CustomDrawElement;

			// Attach event handlers
			if (_presenter != null)
				_presenter.CustomDraw += new EventHandler<CustomDrawElementCustomDrawEventArgs>(OnCustomDraw);
		}

		/// <summary>
		/// Called before the MouseLeftButtonDown event occurs.
		/// </summary>
		/// <param name="e">The event data for the event.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			if (e == null)
				throw new ArgumentNullException("e");

			base.OnMouseLeftButtonDown(e);
			if (e.Handled)
				return;

			_view.StartMouseSelection(e);
		}

		#region IEditorViewMargin Implementation

		/// <summary>
		/// Gets an unordered <see cref="IEnumerable{Ordering}"/> of <see cref="Ordering"/> instances describing the ordering of the margin.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<QuaneniaSoftware.Text.Utility.Ordering> Orderings {
			get { return new QuaneniaSoftware.Text.Utility.Ordering[] { new QuaneniaSoftware.Text.Utility.Ordering(EditorViewMarginOrderings.SelectionOrdering, QuaneniaSoftware.Text.Utility.OrderPlacement.Before) }; }
		}

		/// <summary>
		/// Gets the <see cref="EditorViewMarginPlacement"/> describing how the margin is placed in the <see cref="IEditorView.Margins"/> collection.
		/// </summary>
		public virtual EditorViewMarginPlacement Placement {
			get { return EditorViewMarginPlacement.ScrollableLeft; }
		}

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Identifies the <see cref="SavedChangesMarkBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SavedChangesMarkBrushProperty;

		/// <summary>
		/// Identifies the <see cref="UnsavedChangesMarkBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnsavedChangesMarkBrushProperty;

		#endregion

		#region MarginProperties Class

		/// <summary>
		/// Gets or sets the <see cref="Brush"/> used to draw the margin marks.
		/// </summary>
		/// <value>The <see cref="Brush"/> used to draw the margin marks.</value>
		public Brush SavedChangesMarkBrush {
			get { return (Brush)GetValue(SavedChangesMarkBrushProperty); }
			set { SetValue(SavedChangesMarkBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="Brush"/> used to draw the margin marks.
		/// </summary>
		/// <value>The <see cref="Brush"/> used to draw the margin marks.</value>
		public Brush UnsavedChangesMarkBrush {
			get { return (Brush)GetValue(UnsavedChangesMarkBrushProperty); }
			set { SetValue(UnsavedChangesMarkBrushProperty, value); }
		}

		#endregion

		#region Private Members

		private CustomDrawElement _presenter;

		private IEditorView _view;

		#endregion

		#region IEditorViewMargin Implementation

		/// <summary>
		/// Gets the <see cref="FrameworkElement"/> representing the visual element of the margin for layout purposes.
		/// </summary>
		public FrameworkElement VisualElement {
			get { return this; }
		}

		#endregion
	}
}
