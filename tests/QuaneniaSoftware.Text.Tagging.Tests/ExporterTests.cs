using System;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Exporters;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Xunit;

namespace QuaneniaSoftware.Text.Tagging.Tests {

	// The HTML and RTF exporters write WPF brushes and colours and cannot load under Mono; the plain text one can
	public class ExporterTests {

		[Fact]
		public void PlainTextExportWritesTheRangesWithTheLineTerminator() {
			ITextExporter exporter = (ITextExporter)Activator.CreateInstance(typeof(CompletionItem).Assembly.GetType("QuaneniaSoftware.Windows.Controls.SyntaxEditor.Exporters.PlainTextExporter"), true);
			CodeDocument document = new CodeDocument("int a;\nb = 1;");

			Assert.Equal("int a;\r\nb = 1;", exporter.Export(document.CurrentSnapshot, new[] { new TextRange(0, 13) }));
			// Several ranges (a block selection) are joined by line terminators
			Assert.Equal("int\r\nb =", exporter.Export(document.CurrentSnapshot, new[] { new TextRange(0, 3), new TextRange(7, 10) }));
			Assert.Null(exporter.Export(document.CurrentSnapshot, new TextRange[0]));
		}

	}

}
