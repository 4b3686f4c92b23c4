using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using System.ComponentModel;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Represents an <see cref="IPrinterViewMargin"/> that displays line numbers.
	/// </summary>
	[DesignTimeVisible(false)]
	public class PrinterLineNumberMargin : TextLineNumberMarginBase, IPrinterViewMargin {
		
		#region Static Constructor
		
		/// <summary>
		/// Called when the type is initialized.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static PrinterLineNumberMargin() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PrinterLineNumberMargin), new FrameworkPropertyMetadata(typeof(PrinterLineNumberMargin)));
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PrinterLineNumberMargin"/> class.
		/// </summary>
		/// <param name="view">The <see cref="IPrinterView"/> that owns this instance.</param>
		public PrinterLineNumberMargin(IPrinterView view) : base(view) {
		}

		#endregion
		
		#region IPrinterViewMargin Implementation
		
		/// <summary>
		/// Gets the orderings used to sort this margin among the other margins.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<QuaneniaSoftware.Text.Utility.Ordering> Orderings => null;
		public virtual PrinterViewMarginPlacement Placement => PrinterViewMarginPlacement.Left;
		string QuaneniaSoftware.Text.Utility.IKeyedObject.Key => "";

		#endregion
	}
}
