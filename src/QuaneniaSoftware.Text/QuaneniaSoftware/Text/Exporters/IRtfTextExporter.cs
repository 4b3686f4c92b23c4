namespace QuaneniaSoftware.Text.Exporters {

	/// <summary>Exports ranges of a snapshot to RTF.</summary>
	public interface IRtfTextExporter : ITextExporter {

		/// <summary>Gets or sets the font family name written to the RTF font table.</summary>
		string FontFamily { get; set; }

		/// <summary>Gets or sets the font size in typographical points.</summary>
		double FontSizeInPoints { get; set; }

	}

}
