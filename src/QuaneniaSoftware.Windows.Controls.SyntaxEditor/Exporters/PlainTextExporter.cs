using System.Windows;

using DataFormatString = System.String;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Exporters
{

	#region PlainTextExporter

	/// <summary>
	/// Provides a text exporter that exports to the native .NET String format.
	/// </summary>
	internal class PlainTextExporter : PlainTextExporterBase
	{

		/// <summary>
		/// Gets the data format used for setting and reading data to and from a <see cref="System.Windows.DataObject"/> object.
		/// </summary>
		/// <value>The data format that is supported by the exporter.</value>
		/// <remarks>This property should not be used for formats other than copy and paste operations.</remarks>
		public override DataFormatString DataFormat
		{
			get { return DataFormats.UnicodeText; }
		}

		/// <summary>
		/// Gets a value indicating whether highlighting styles should be used in constructing the text to export.
		/// </summary>
		/// <value>
		/// <c>true</c> to use highlighting styles for constructing the text to export; otherwise, <c>false</c>.
		/// </value>
		protected override bool UseHighlightingStyles
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the line terminator structure should be used in constructing the text to export.
		/// </summary>
		/// <value>
		/// <c>true</c> to use the line terminator structure for constructing the text to export; otherwise, <c>false</c>.
		/// </value>
		protected override bool UseLineTerminatorStructure
		{
			get { return true; }
		}
	}

	#endregion

}
