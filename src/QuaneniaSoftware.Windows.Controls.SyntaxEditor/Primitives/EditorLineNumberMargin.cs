using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Represents an <see cref="IEditorViewMargin"/> that displays line numbers.
	/// </summary>
	[DesignTimeVisible(false)]
	public class EditorLineNumberMargin : TextLineNumberMarginBase, IEditorViewMargin {
		
		/// <summary>
		/// Called when the type is initialized.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static EditorLineNumberMargin() {
			IsTabStopProperty.OverrideMetadata(typeof(EditorLineNumberMargin), new FrameworkPropertyMetadata(false));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorLineNumberMargin), new FrameworkPropertyMetadata(typeof(EditorLineNumberMargin)));
			FocusableProperty.OverrideMetadata(typeof(EditorLineNumberMargin), new FrameworkPropertyMetadata(false));
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EditorLineNumberMargin"/> class.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that owns this instance.</param>
		public EditorLineNumberMargin(IEditorView view) : base(view) {
			Cursor = SyntaxEditor.GetDefaultTextEditorSelectionCursor();
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.UIElement.MouseLeftButtonDown" /> routed event reaches an element in its route that is derived from this class. Implement
		/// this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs" /> that contains the event data. The event data reports that the left mouse button was pressed.</param>
		/// <exception cref="ArgumentNullException"><paramref name="e"/> is <c>null</c>.</exception>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			if (e == null)
				throw new System.ArgumentNullException("e");

			base.OnMouseLeftButtonDown(e);
			if (!e.Handled) {
				IEditorView view = View as IEditorView;
				if (view == null) return;
				view.StartMouseSelection(e);
			}
		}
		
		#region IEditorViewMargin Implementation
		
		/// <summary>
		/// Gets the orderings used to sort this margin among the other margins.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<QuaneniaSoftware.Text.Utility.Ordering> Orderings => new QuaneniaSoftware.Text.Utility.Ordering[] {
			new QuaneniaSoftware.Text.Utility.Ordering("", QuaneniaSoftware.Text.Utility.OrderPlacement.Before),
			new QuaneniaSoftware.Text.Utility.Ordering("", QuaneniaSoftware.Text.Utility.OrderPlacement.Before)
		};
		public virtual EditorViewMarginPlacement Placement => EditorViewMarginPlacement.ScrollableLeft;
		string QuaneniaSoftware.Text.Utility.IKeyedObject.Key => "";

		#endregion
	}
}
