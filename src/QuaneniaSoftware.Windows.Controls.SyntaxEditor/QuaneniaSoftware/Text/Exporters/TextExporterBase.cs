using System.Collections.Generic;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;

namespace QuaneniaSoftware.Text.Exporters {

	/// <summary>
	/// The base of the text exporters: a data format, the line terminator written between lines,
	/// and the highlighting style registry that resolves the classified text's styles.
	/// </summary>
	public abstract class TextExporterBase : ITextExporter {

		private LineTerminator lineTerminator = LineTerminator.CarriageReturnNewline;
		private IHighlightingStyleRegistry highlightingStyleRegistry;

		/// <summary>Gets the clipboard data format that the exported text is stored under.</summary>
		public abstract string DataFormat { get; }

		/// <summary>Exports the specified ranges of the snapshot.</summary>
		public abstract string Export(ITextSnapshot snapshot, ICollection<TextRange> textRanges);

		/// <summary>Returns the registry that resolves highlighting styles, or <c>null</c> to use the ambient one.</summary>
		protected IHighlightingStyleRegistry GetHighlightingStyleRegistry() {
			return highlightingStyleRegistry;
		}

		/// <summary>Gets or sets the registry that resolves highlighting styles.</summary>
		public IHighlightingStyleRegistry HighlightingStyleRegistry {
			get { return highlightingStyleRegistry; }
			set { highlightingStyleRegistry = value; }
		}

		/// <summary>Gets or sets the line terminator written between lines.</summary>
		public LineTerminator LineTerminator {
			get { return lineTerminator; }
			set { lineTerminator = value; }
		}

	}

}
