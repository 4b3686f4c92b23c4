using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Exporters {

	/// <summary>Exports ranges of a snapshot to a text format (plain text, HTML, RTF).</summary>
	public interface ITextExporter {

		/// <summary>Gets the clipboard data format that the exported text is stored under.</summary>
		string DataFormat { get; }

		/// <summary>Exports the specified ranges of the snapshot.</summary>
		/// <param name="snapshot">The snapshot to take the text from.</param>
		/// <param name="textRanges">The ranges to export.</param>
		string Export(ITextSnapshot snapshot, ICollection<TextRange> textRanges);

	}

}
