using QuaneniaSoftware.Text.Exporters;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Exporters;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Creates the text exporters (plain text, HTML clipboard, RTF) that resolve styles through one highlighting style registry.
	/// </summary>
	public class TextExporterFactory {

		private readonly IHighlightingStyleRegistry highlightingStyleRegistry;

		/// <summary>Initializes a new instance of the <see cref="TextExporterFactory"/> class.</summary>
		/// <param name="highlightingStyleRegistry">The registry, or <c>null</c> to use the ambient one.</param>
		public TextExporterFactory(IHighlightingStyleRegistry highlightingStyleRegistry) {
			this.highlightingStyleRegistry = highlightingStyleRegistry;
		}

		/// <summary>Creates an exporter to the HTML clipboard format.</summary>
		public ITextExporter CreateHtmlClipboard() {
			return new HtmlTextExporter() { HighlightingStyleRegistry = highlightingStyleRegistry };
		}

		/// <summary>Creates an exporter to RTF.</summary>
		public IRtfTextExporter CreateRtf() {
			return new RtfTextExporter() { HighlightingStyleRegistry = highlightingStyleRegistry };
		}

	}

}
