using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using System.ComponentModel;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Represents an <see cref="IPrinterViewMargin"/> that displays word wrap glyphs.
	/// </summary>
	[DesignTimeVisible(false)]
	public class PrinterWordWrapGlyphMargin : TextWordWrapGlyphMarginBase, IPrinterViewMargin {
		
		#region Static Constructor
		
		/// <summary>
		/// Called when the type is initialized.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static PrinterWordWrapGlyphMargin() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PrinterWordWrapGlyphMargin), new FrameworkPropertyMetadata(typeof(PrinterWordWrapGlyphMargin)));
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PrinterWordWrapGlyphMargin"/> class.
		/// </summary>
		/// <param name="view">The <see cref="IPrinterView"/> that owns this instance.</param>
		public PrinterWordWrapGlyphMargin(IPrinterView view) : base(view) {
		}

		#endregion
		
		#region IPrinterViewMargin Implementation
		
		/// <summary>
		/// Gets the orderings used to sort this margin among the other margins.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<QuaneniaSoftware.Text.Utility.Ordering> Orderings => null;
		public virtual PrinterViewMarginPlacement Placement => PrinterViewMarginPlacement.Right;
		string QuaneniaSoftware.Text.Utility.IKeyedObject.Key => "";

		#endregion
	}
}
