using System.Collections.Generic;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Printing {

	/// <summary>
	/// The settings used when a SyntaxEditor prints its document.
	/// </summary>
	public class PrintSettings {
		private List<IPrinterViewMarginFactory> viewMarginFactories = new List<IPrinterViewMarginFactory>() { new DefaultPrinterViewMarginFactory() };

		/// <summary>
		/// Gets or sets the title printed at the top of each page.
		/// </summary>
		public string DocumentTitle { get; set; }

		/// <summary>
		/// Gets or sets whether whitespace is printed visibly.
		/// </summary>
		public bool IsWhitespaceVisible { get; set; }

		/// <summary>
		/// Gets the factories that create the margins of each printed page.
		/// </summary>
		public IList<IPrinterViewMarginFactory> ViewMarginFactories {
			get { return this.viewMarginFactories; }
		}
	}
}
