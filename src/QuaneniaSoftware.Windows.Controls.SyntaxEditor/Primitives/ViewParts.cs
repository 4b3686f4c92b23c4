using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Event arguments of <see cref="CustomDrawElement.CustomDraw"/>.
	/// </summary>
	public class CustomDrawElementCustomDrawEventArgs : EventArgs {
		public CustomDrawElementCustomDrawEventArgs(DrawingContext drawingContext) {
			this.DrawingContext = drawingContext;
		}

		public DrawingContext DrawingContext { get; private set; }
	}

	/// <summary>
	/// An element whose rendering is done by handlers of its <see cref="CustomDraw"/> event.
	/// </summary>
	public class CustomDrawElement : FrameworkElement {
		public event EventHandler<CustomDrawElementCustomDrawEventArgs> CustomDraw;

		protected override void OnRender(DrawingContext drawingContext) {
			base.OnRender(drawingContext);
			EventHandler<CustomDrawElementCustomDrawEventArgs> handler = this.CustomDraw;
			if (handler != null)
				handler(this, new CustomDrawElementCustomDrawEventArgs(drawingContext));
		}
	}

	/// <summary>
	/// The grid that holds a scroll bar with its trays and splitter.
	/// </summary>
	public class ScrollBarTrayContainer : Grid {
	}

	/// <summary>
	/// A content control that can report a zero width or height to its parent.
	/// </summary>
	public class ZeroSizeContentControl : ContentControl {
		public ZeroSizeContentControl() {
			this.HasWidth = true;
			this.HasHeight = true;
			this.Focusable = false;
		}

		public bool HasWidth { get; set; }
		public bool HasHeight { get; set; }

		protected override Size MeasureOverride(Size constraint) {
			Size size = base.MeasureOverride(constraint);
			return new Size(this.HasWidth ? size.Width : 0, this.HasHeight ? size.Height : 0);
		}
	}

	/// <summary>
	/// The small thumb beside a scroll bar that starts a view split when dragged.
	/// </summary>
	public class ScrollBarSplitter : Control {
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ScrollBarSplitter), new FrameworkPropertyMetadata(Orientation.Horizontal));

		static ScrollBarSplitter() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ScrollBarSplitter), new FrameworkPropertyMetadata(typeof(ScrollBarSplitter)));
		}

		public ScrollBarSplitter() {
			this.Focusable = false;
			this.Background = Brushes.Transparent;
			this.MinWidth = 4;
			this.MinHeight = 4;
		}

		public Orientation Orientation {
			get { return (Orientation)this.GetValue(OrientationProperty); }
			set { this.SetValue(OrientationProperty, value); }
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			base.OnMouseLeftButtonDown(e);
			if (e.Handled)
				return;
			SyntaxEditor syntaxEditor = VisualTreeHelperExtended.GetAncestor(this, typeof(SyntaxEditor)) as SyntaxEditor;
			if (syntaxEditor == null)
				return;
			// The horizontal splitter sits over the vertical scroll bar and splits the view top/bottom
			if (this.Orientation == Orientation.Horizontal)
				syntaxEditor.HasHorizontalSplit = true;
			else
				syntaxEditor.HasVerticalSplit = true;
			EditorViewHost host = VisualTreeHelperExtended.GetAncestor(this, typeof(EditorViewHost)) as EditorViewHost;
			if (host != null)
				host.StartSplitterDrag(e, this.Orientation);
			e.Handled = true;
		}
	}

	/// <summary>
	/// Hosts an adornment for a region of a view.
	/// </summary>
	public class RegionAdornmentControl : ContentControl {
		public RegionAdornmentControl(ITextView view) {
			this.View = view;
		}

		public ITextView View { get; private set; }
	}

	/// <summary>
	/// Shows a printer view's page number, which is zero-based, counting from one.
	/// </summary>
	internal class PageNumberConverter : System.Windows.Data.IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			return (value is int ? (int)value + 1 : value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
