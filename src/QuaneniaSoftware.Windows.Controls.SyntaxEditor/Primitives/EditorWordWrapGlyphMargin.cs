using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Represents an <see cref="IEditorViewMargin"/> that displays word wrap glyphs.
	/// </summary>
	[DesignTimeVisible(false)]
	public class EditorWordWrapGlyphMargin : TextWordWrapGlyphMarginBase, IEditorViewMargin {
		
		#region Static Constructor
		
		/// <summary>
		/// Called when the type is initialized.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static EditorWordWrapGlyphMargin() {
			IsTabStopProperty.OverrideMetadata(typeof(EditorWordWrapGlyphMargin), new FrameworkPropertyMetadata(false));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorWordWrapGlyphMargin), new FrameworkPropertyMetadata(typeof(EditorWordWrapGlyphMargin)));
			FocusableProperty.OverrideMetadata(typeof(EditorWordWrapGlyphMargin), new FrameworkPropertyMetadata(false));
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorWordWrapGlyphMargin"/> class.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that owns this instance.</param>
		public EditorWordWrapGlyphMargin(IEditorView view) : base(view) {
		}

		#endregion
		
		#region IEditorViewMargin Implementation
		
		/// <summary>
		/// Gets the orderings used to sort this margin among the other margins.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<QuaneniaSoftware.Text.Utility.Ordering> Orderings => null;
		public virtual EditorViewMarginPlacement Placement => EditorViewMarginPlacement.ScrollableRight;
		string QuaneniaSoftware.Text.Utility.IKeyedObject.Key => "";

		#endregion
	}
}
