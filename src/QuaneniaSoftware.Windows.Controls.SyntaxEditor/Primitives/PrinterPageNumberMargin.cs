using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Represents an <see cref="IPrinterViewMargin"/> that displays the page number.
	/// </summary>
	[DesignTimeVisible(false)]
	public class PrinterPageNumberMargin : Control, IPrinterViewMargin {
		
		#region Static Constructor
		
		/// <summary>
		/// Called when the type is initialized.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static PrinterPageNumberMargin() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PrinterPageNumberMargin), new FrameworkPropertyMetadata(typeof(PrinterPageNumberMargin)));
		}

		#endregion

		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PrinterPageNumberMargin"/> class.
		/// </summary>
		/// <param name="view">The <see cref="IPrinterView"/> that owns this instance.</param>
		public PrinterPageNumberMargin(IPrinterView view) {
			if (view == null)
				throw new ArgumentNullException("view");
		}

		#endregion
		
		#region IPrinterViewMargin Implementation
		
		/// <summary>
		/// Gets the orderings used to sort this margin among the other margins.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<QuaneniaSoftware.Text.Utility.Ordering> Orderings => null;
		public virtual PrinterViewMarginPlacement Placement => PrinterViewMarginPlacement.Bottom;
		public FrameworkElement VisualElement => this;
		string QuaneniaSoftware.Text.Utility.IKeyedObject.Key => "";

		#endregion
	}
}
