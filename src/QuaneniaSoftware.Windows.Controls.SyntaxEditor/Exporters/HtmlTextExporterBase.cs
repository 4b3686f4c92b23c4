using System.Globalization;
using System.Text;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Exporters {

	/// <summary>
	/// The base of exporters that write the text as HTML, each piece of classified text in a <c>span</c> with its highlighting style.
	/// </summary>
	public abstract class HtmlTextExporterBase : PlainTextExporterBase {

		/// <summary>Gets whether highlighting styles are used; always <c>true</c>.</summary>
		protected override bool UseHighlightingStyles {
			get { return true; }
		}

		/// <summary>Gets whether line terminators are written as the exporter's line terminator; always <c>true</c>.</summary>
		protected override bool UseLineTerminatorStructure {
			get { return true; }
		}

		/// <summary>Appends the text HTML-encoded, in a styled <c>span</c> when the style has formatting.</summary>
		protected override void AppendText(StringBuilder builder, string text, IHighlightingStyle style) {
			string css = (style != null ? GetCss(style) : null);
			if (!string.IsNullOrEmpty(css))
				builder.Append("<span style=\"").Append(css).Append("\">");
			foreach (char c in text) {
				switch (c) {
					case '&':
						builder.Append("&amp;");
						break;
					case '<':
						builder.Append("&lt;");
						break;
					case '>':
						builder.Append("&gt;");
						break;
					case '"':
						builder.Append("&quot;");
						break;
					default:
						builder.Append(c);
						break;
				}
			}
			if (!string.IsNullOrEmpty(css))
				builder.Append("</span>");
		}

		private static string GetCss(IHighlightingStyle style) {
			if (style.HasDefaultFormatting)
				return null;
			StringBuilder css = new StringBuilder();
			AppendColor(css, "color", style.Foreground);
			AppendColor(css, "background-color", style.Background);
			if (style.Bold == true)
				css.Append("font-weight:bold;");
			if (style.Italic == true)
				css.Append("font-style:italic;");
			if ((style.UnderlineStyle != HighlightingStyleLineStyle.Default) && (style.UnderlineStyle != HighlightingStyleLineStyle.None))
				css.Append("text-decoration:underline;");
			if (style.FontFamilyName != null)
				css.Append("font-family:").Append(style.FontFamilyName).Append(';');
			if (style.FontSize > 0)
				css.Append("font-size:").Append(style.FontSize.ToString(CultureInfo.InvariantCulture)).Append("pt;");
			return css.ToString();
		}

		private static void AppendColor(StringBuilder css, string name, Brush brush) {
			SolidColorBrush solidBrush = brush as SolidColorBrush;
			if ((solidBrush == null) || (solidBrush.Color.A == 0))
				return;
			css.AppendFormat(CultureInfo.InvariantCulture, "{0}:#{1:X2}{2:X2}{3:X2};", name, solidBrush.Color.R, solidBrush.Color.G, solidBrush.Color.B);
		}

	}

}
