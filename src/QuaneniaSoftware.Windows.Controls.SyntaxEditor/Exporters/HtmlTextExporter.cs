using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using QuaneniaSoftware.Text;

using DataFormatString = System.String;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Exporters
{

	#region HtmlTextExporter

	/// <summary>
	/// Provides a text exporter that exports to the HTML format.
	/// </summary>
	internal class HtmlTextExporter : HtmlTextExporterBase
	{

		/// <summary>
		/// Gets the data format used for setting and reading data to and from a <see cref="DataObject"/> object.
		/// </summary>
		/// <value>The data format that is supported by the exporter.</value>
		/// <remarks>This property should not be used for formats other than copy and paste operations.</remarks>
		public override DataFormatString DataFormat
		{
			get { return DataFormats.Html; }
		}

		/// <summary>
		/// Performs the exporting of the specified ranges within the snapshot.
		/// </summary>
		/// <param name="snapshot">The <see cref="ITextSnapshot"/> to take the text from.</param>
		/// <param name="textRanges">A collection of <see cref="TextRange"/> instances that identify the segments that should be exported.</param>
		/// <returns>An HTML formatted string representing the text.</returns>
		public override string Export(ITextSnapshot snapshot, ICollection<TextRange> textRanges)
		{
			// From MSDN documentation (http://msdn2.microsoft.com/en-us/library/aa767917.aspx)...
			//   StartHTML:<9 digits>
			//   EndHTML:<9 digits>
			//   StartFragment:<9 digits>
			//   EndFragment:<9 digits>
			//   StartSelection:<9 digits>
			//   EndSelection:<9 digits>
			// DO NOT TRANSLATE
			string templateHeader = "Version:0.9\r\nStartHTML:{0:D8}\r\nEndHTML:{1:D8}\r\nStartFragment:{2:D8}\r\nEndFragment:{3:D8}\r\n";

			// DO NOT TRANSLATE
			string fontFamily = "monospace";

			// DO NOT TRANSLATE
			string htmlBlockStart = "<html>\r\n<body>\r\n<div " +
				"style=\"font-family:" + fontFamily + ";\">\r\n" +
				"<!--StartFragment-->\r\n";

			// DO NOT TRANSLATE
			string htmlBlockEnd = "\r\n<!--EndFragment-->\r\n</div>\r\n</body>\r\n</html>";

			// DO NOT TRANSLATE
			string html = string.Format(CultureInfo.InvariantCulture,
				"<pre>{0}</pre>",
				base.Export(snapshot, textRanges));

			StringBuilder sb = new StringBuilder();
			sb.Append(string.Format(CultureInfo.InvariantCulture, templateHeader, 0, 0, 0, 0));

			int startHTML = sb.Length;
			sb.Append(htmlBlockStart);

			int startFragment = sb.Length;
			sb.Append(html);

			// The offsets count the UTF-8 bytes of the clipboard data; only the exported text can be other than ASCII
			int endFragment = startFragment + Encoding.UTF8.GetByteCount(html);
			sb.Append(htmlBlockEnd);

			int endHTML = endFragment + htmlBlockEnd.Length;

			// replace the header's zero offsets with actual indexes.
			sb.Remove(0, startHTML);
			sb.Insert(0, string.Format(CultureInfo.InvariantCulture, templateHeader, startHTML, endHTML, startFragment, endFragment));

			return sb.ToString();
		}

	}

	#endregion

}
