using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Represents an <see cref="IPrinterViewMargin"/> that displays the document title.
	/// </summary>
	[DesignTimeVisible(false)]
	public class PrinterDocumentTitleMargin : Control, IPrinterViewMargin {
		
		#region Public DependencyProperties

		/// <summary>
		/// Identifies the DocumentTitle dependency property.
		/// </summary>
		public static readonly DependencyProperty DocumentTitleProperty = DependencyProperty.Register("DocumentTitle", typeof(string), typeof(PrinterDocumentTitleMargin), new FrameworkPropertyMetadata(null));

		#endregion

		#region Static Constructor
		
		/// <summary>
		/// Called when the type is initialized.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static PrinterDocumentTitleMargin() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PrinterDocumentTitleMargin), new FrameworkPropertyMetadata(typeof(PrinterDocumentTitleMargin)));
		}

		#endregion
		
		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PrinterDocumentTitleMargin"/> class.
		/// </summary>
		/// <param name="view">The <see cref="IPrinterView"/> that owns this instance.</param>
		public PrinterDocumentTitleMargin(IPrinterView view) {
			if (view == null)
				throw new ArgumentNullException("view");

			if ((view.SyntaxEditor != null) && (view.SyntaxEditor.PrintSettings != null))
				DocumentTitle = view.SyntaxEditor.PrintSettings.DocumentTitle;
		}

		#endregion

		#region Public Properties
		
		/// <summary>
		/// Gets or sets the document title to display in the margin.
		/// </summary>
		/// <value>The document title.</value>
		public string DocumentTitle {
			get { return (string)GetValue(DocumentTitleProperty); }
			set { SetValue(DocumentTitleProperty, value); }
		}

		#endregion
		
		#region IPrinterViewMargin Implementation
		
		/// <summary>
		/// Gets the orderings used to sort this margin among the other margins.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<QuaneniaSoftware.Text.Utility.Ordering> Orderings => null;
		public virtual PrinterViewMarginPlacement Placement => PrinterViewMarginPlacement.Top;
		public FrameworkElement VisualElement => this;
		string QuaneniaSoftware.Text.Utility.IKeyedObject.Key => "";

		#endregion
	}
}
