using QuaneniaSoftware.Windows.Chrome;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {
	/// <summary>
	/// Represents an <see cref="IEditorViewMargin"/> that displays indicators for locations within a document.
	/// </summary>
	[DesignTimeVisible(false)]
	public class EditorIndicatorMargin : Control, IEditorViewMargin {
		
		/// <summary>
		/// Called when the type is initialized.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static EditorIndicatorMargin() {
			IsTabStopProperty.OverrideMetadata(typeof(EditorIndicatorMargin), new FrameworkPropertyMetadata(false));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorIndicatorMargin), new FrameworkPropertyMetadata(typeof(EditorIndicatorMargin)));
			FocusableProperty.OverrideMetadata(typeof(EditorIndicatorMargin), new FrameworkPropertyMetadata(false));
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EditorIndicatorMargin"/> class.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that owns this instance.</param>
		public EditorIndicatorMargin(IEditorView view) {
			if (view == null)
				throw new ArgumentNullException("view");

			view.MarginsDestroyed += new EventHandler(OnViewMarginsDestroyed);
		}
		
		/// <summary>
		/// Called when the <see cref="IEditorView.MarginsDestroyed"/> event is raised by the associated <see cref="IEditorView"/>.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnViewMarginsDestroyed(object sender, EventArgs e) {
			IEditorView view = (IEditorView)sender;
			view.MarginsDestroyed -= new EventHandler(OnViewMarginsDestroyed);
		}
		
		#region IEditorViewMargin Implementation
		
		/// <summary>
		/// Gets the orderings used to sort this margin among the other margins.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<QuaneniaSoftware.Text.Utility.Ordering> Orderings => new QuaneniaSoftware.Text.Utility.Ordering[] {
			new QuaneniaSoftware.Text.Utility.Ordering("", QuaneniaSoftware.Text.Utility.OrderPlacement.Before),
			new QuaneniaSoftware.Text.Utility.Ordering("", QuaneniaSoftware.Text.Utility.OrderPlacement.Before),
			new QuaneniaSoftware.Text.Utility.Ordering("", QuaneniaSoftware.Text.Utility.OrderPlacement.Before)
		};
		public virtual EditorViewMarginPlacement Placement => EditorViewMarginPlacement.ScrollableLeft;
		public FrameworkElement VisualElement => this;
		string QuaneniaSoftware.Text.Utility.IKeyedObject.Key => "";

		#endregion
	}
}
