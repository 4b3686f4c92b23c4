using System;
using System.Text;
using System.Text.RegularExpressions;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Exporters;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Xunit;

namespace QuaneniaSoftware.Text.Tagging.Tests {

	// The RTF exporter and the HTML exporter's styles use WPF colours and brushes and cannot load under Mono;
	// the plain text export and the HTML export of unstyled text can
	public class ExporterTests {

		private static ITextExporter Create(string name) {
			return (ITextExporter)Activator.CreateInstance(typeof(CompletionItem).Assembly.GetType("QuaneniaSoftware.Windows.Controls.SyntaxEditor.Exporters." + name), true);
		}

		[Fact]
		public void PlainTextExportWritesTheRangesWithTheLineTerminator() {
			ITextExporter exporter = Create("PlainTextExporter");
			CodeDocument document = new CodeDocument("int a;\nb = 1;");

			Assert.Equal("int a;\r\nb = 1;", exporter.Export(document.CurrentSnapshot, new[] { new TextRange(0, 13) }));
			// Several ranges (a block selection) are joined by line terminators
			Assert.Equal("int\r\nb =", exporter.Export(document.CurrentSnapshot, new[] { new TextRange(0, 3), new TextRange(7, 10) }));
			Assert.Null(exporter.Export(document.CurrentSnapshot, new TextRange[0]));
		}

		[Fact]
		public void HtmlExportHeaderGivesTheByteOffsetsOfTheFragment() {
			string html = Create("HtmlTextExporter").Export(new CodeDocument("a {0} \u00e9").CurrentSnapshot, new[] { new TextRange(0, 7) });
			byte[] bytes = Encoding.UTF8.GetBytes(html);
			Func<string, int> offset = name => int.Parse(Regex.Match(html, name + ":(\\d+)").Groups[1].Value);

			Assert.Equal("<pre>a {0} \u00e9</pre>", Encoding.UTF8.GetString(bytes, offset("StartFragment"), offset("EndFragment") - offset("StartFragment")));
			Assert.StartsWith("<html>", Encoding.UTF8.GetString(bytes, offset("StartHTML"), 6));
			Assert.Equal(bytes.Length, offset("EndHTML"));
		}

	}

}
