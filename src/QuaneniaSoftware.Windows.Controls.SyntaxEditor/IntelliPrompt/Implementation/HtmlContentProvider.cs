/*
 * Turns a small HTML-like snippet into a wrapping WPF TextBlock for IntelliPrompt content.
 * GetContent wraps the snippet in a root element and reads it with an XmlReader. A top-level loop
 * hands each element to CreateInlineFromXml, which maps a few tags to Bold, Italic, Underline,
 * Span, Hyperlink, LineBreak or image inlines and recurses through the three-argument traversal
 * for their children. Style attributes are applied afterward by ApplyCSSRule, and image sources go
 * through ResolveImage, which handles "Common:" names itself and defers all others to the
 * overridable GetImage. Escape prepares plain text for embedding in such a snippet.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {
  /// <summary>
  /// Represents an <see cref="IContentProvider"/> that supports HTML strings.
  /// </summary>
  public class HtmlContentProvider : IContentProvider {

    private string htmlSnippet;

    /// <summary>
    /// Initializes a new instance of the <see cref="HtmlContentProvider"/> class.
    /// </summary>
    /// <param name="htmlSnippet">The HTML snippet.</param>
    public HtmlContentProvider(string htmlSnippet) {
      this.HtmlSnippet = htmlSnippet;
    }
    
    /// <summary>
    /// Parses a style attribute as semicolon-separated name:value pairs and sets the matching
    /// properties on the inline. Names are compared case-insensitively. Pairs without exactly one
    /// colon, with an empty value, or with an unknown name are skipped, so a value that itself
    /// contains a colon is ignored.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private static void ApplyCSSRule(Inline inline, string rule) {

      if (rule != null) {
        string[] rules = rule.Split(';');
        foreach (var item in rules) {
          string ruleItem = item.Trim();
          if (ruleItem.Length > 0) {
            var nameValue = ruleItem.Trim().Split(':');
            if (nameValue.Length == 2) {
              string name = nameValue[0].Trim();
              string value = nameValue[1].Trim();
              if (value.Length > 0) {
                switch (name.ToUpper(CultureInfo.InvariantCulture)) {
                  case "FONT-FAMILY":
                    inline.FontFamily = new FontFamily(value);
                    break;
                  case "FONT-SIZE":
                    double doubleValue;
                    // A value whose second-to-last character isn't a digit is treated as having a
                    // two-letter unit, which is stripped whatever it is. The number is then scaled
                    // from points to device-independent pixels, so "12pt" becomes 12 * 96 / 72 =
                    // 16, and a bare "9" becomes 12.
                    if ((value.Length > 2) && (!char.IsNumber(value[value.Length - 2]))) {
                      if (double.TryParse(value.Substring(0, value.Length - 2), out doubleValue)) {
                        inline.FontSize = doubleValue * 96d / 72d;
                      }
                    }
                    else if (double.TryParse(value, out doubleValue)) {
                      inline.FontSize = doubleValue * 96d / 72d;
                    }
                    break;
                  case "FONT-WEIGHT":
                    // Only bold and bolder turn weight on; any other value, including a numeric
                    // weight, resets it to Normal.
                    switch (value.ToUpper(CultureInfo.InvariantCulture)) {
                      case "BOLD":
                      case "BOLDER":
                        inline.FontWeight = FontWeights.Bold;
                        break;
                      default:
                        inline.FontWeight = FontWeights.Normal;
                        break;
                    }
                    break;
                  case "FONT-STYLE":
                    // Only italic and oblique set the italic style; anything else resets it to
                    // Normal.
                    switch (value.ToUpper(CultureInfo.InvariantCulture)) {
                      case "ITALIC":
                      case "OBLIQUE":
                        inline.FontStyle = FontStyles.Italic;
                        break;
                      default:
                        inline.FontStyle = FontStyles.Normal;
                        break;
                    }
                    break;
                  case "COLOR":
                    // An unrecognized color string throws ArgumentException, which is swallowed so
                    // the brush keeps its previous value.
                    try {
                      inline.Foreground = new SolidColorBrush(UIColor.FromWebColor(value).ToColor());
                    }
                    catch (ArgumentException) { }
                    break;
                  case "BACKGROUND-COLOR":
                    try {
                      inline.Background = new SolidColorBrush(UIColor.FromWebColor(value).ToColor());
                    }
                    catch (ArgumentException) { }
                    break;
                  case "TEXT-DECORATION":
                    // Values other than underline and line-through clear all decorations.
                    switch (value.ToUpper(CultureInfo.InvariantCulture)) {
                      case "UNDERLINE":
                        inline.TextDecorations = TextDecorations.Underline;
                        break;
                      case "LINE-THROUGH":
                        inline.TextDecorations = TextDecorations.Strikethrough;
                        break;
                      default:
                        inline.TextDecorations = null;
                        break;
                    }
                    break;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Fills the given span with the element's children until the reader reaches the closing tag
    /// whose lowercased name equals rootElementName, then returns that span. Nested elements of the
    /// same name consume their own end tags in the recursive call, so the match here is this
    /// element's own close. If the input runs out first it returns null, and the caller then drops
    /// the element.
    /// </summary>
    private Span BuildChildElementTraverse(XmlReader xmlReader, string rootElementName, Span me) {
      while (xmlReader.Read()) {
        switch (xmlReader.NodeType) {
          // Unknown child elements yield null and are skipped, but their text is still read by
          // this loop and lands in the current span.
          case XmlNodeType.Element: {
            var child = CreateInlineFromXml(xmlReader);
            if (child != null)
              me.Inlines.Add(child);
            break;
          }
          // Read does not stop on attribute nodes; attributes are taken through GetAttribute while
          // the reader is on the element.
          case XmlNodeType.Attribute:
          break;
          case XmlNodeType.Text:
          me.Inlines.Add(xmlReader.Value);
          break;
          case XmlNodeType.EndElement:
          if (xmlReader.Name.ToLower(CultureInfo.CurrentCulture) == rootElementName)
            return me;
            break;
          case XmlNodeType.Whitespace:
          case XmlNodeType.SignificantWhitespace:
          me.Inlines.Add(xmlReader.Value);
          break;
        }
      }
      return null;
    }

    /// <summary>
    /// Top-level traversal over the whole document. Unlike the overload above, it stops only at end
    /// of input. The synthetic html root is an unrecognized tag, so it adds nothing itself, while
    /// its contents are collected into one Span.
    /// </summary>
    private Span BuildChildElementTraverse(XmlReader xmlReader) {
      var span = new Span();
      while (xmlReader.Read()) {
        switch (xmlReader.NodeType) {
          case XmlNodeType.Element: {
              var child = CreateInlineFromXml(xmlReader);
              if (child != null)
                span.Inlines.Add(child);
              break;
            }
          case XmlNodeType.Attribute:
          break;
          case XmlNodeType.Text:
          span.Inlines.Add(xmlReader.Value);
          break;
          case XmlNodeType.Whitespace:
          case XmlNodeType.SignificantWhitespace:
          span.Inlines.Add(xmlReader.Value);
          break;
        }
      }
      return span;
    }

    /// <summary>
    /// Wrapping in a root element lets a snippet with several top-level nodes or bare text parse as
    /// one XML document. Carriage returns are removed so line endings reach the inlines as lone
    /// newlines. A snippet that isn't well-formed makes the reader throw XmlException, which is not
    /// caught here.
    /// </summary>
    private UIElement FromSimpleXml(string xml) {
      string fullXml = string.Format(CultureInfo.InvariantCulture, "<html>{0}</html>", xml);
      fullXml = fullXml.Replace("\r", "");

      using (var stringReader = new StringReader(fullXml)) {
        var reader = XmlReader.Create(stringReader);
        var tb = new TextBlock();
        tb.SnapsToDevicePixels = true;
        tb.TextWrapping = TextWrapping.Wrap;
        tb.Inlines.Add(BuildChildElementTraverse(reader));
        return tb;
      }
    }

    // This function returns an inline based on the html element
    // and the limited and supported tags.
    // The unrecognized tags will be ignored.
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private Inline CreateInlineFromXml(XmlReader xmlReader) {

      // The style attribute is read before any traversal because reading the children moves the
      // reader off this element and its attributes.
      Inline inline = null;
      var style = xmlReader.GetAttribute("style");
      string name = xmlReader.Name.ToLower(CultureInfo.CurrentCulture);
      switch (name) {
        // A Hyperlink is built only when an href is present and the element has content; otherwise
        // the anchor yields nothing.
        case "a": {
            var href = xmlReader.GetAttribute("href");
            if ((href != null) && (!xmlReader.IsEmptyElement))
              inline = BuildChildElementTraverse(xmlReader, name, new Hyperlink { NavigateUri = new Uri(href) });
          }
          break;
        case "b":
        case "big":
          // Self-closing formatting tags are dropped. An empty element produces no EndElement
          // node, so traversing it would consume the rest of the document looking for a close.
          if (!xmlReader.IsEmptyElement) {
            inline = BuildChildElementTraverse(xmlReader, name, new Bold());
          }
          break;
        case "br":
          // A br needs no traversal, so it is handled even when self-closing.
          inline = new LineBreak();
          break;
        case "i":
          if (!xmlReader.IsEmptyElement) {
            inline = BuildChildElementTraverse(xmlReader, name, new Italic());
          }
          break;
        case "img": {
            // The image is wrapped in an InlineUIContainer. If src is missing or ResolveImage
            // returns null, the tag yields nothing.
            var src = xmlReader.GetAttribute("src");
            if (src != null) {
              var image = ResolveImage(src);
              if (image != null) {
                inline = new InlineUIContainer { Child = image };
                var align = xmlReader.GetAttribute("");
                if (align != null) {
                  switch (align.ToLower(CultureInfo.CurrentCulture)) {
                    case "":
                      inline.BaselineAlignment = BaselineAlignment.Bottom;
                      break;
                    default:
                      inline.BaselineAlignment = BaselineAlignment.Baseline;
                      break;
                  }
                }
              }
            }
          }
          break;
        case "span":
          if (!xmlReader.IsEmptyElement) {
            inline = BuildChildElementTraverse(xmlReader, name, new Span());
          }
          break;
        case "u":
          if (!xmlReader.IsEmptyElement) {
            inline = BuildChildElementTraverse(xmlReader, name, new Underline());
          }
          break;
      }
      // Style is applied last so CSS overrides what the tag implies. For example, a b element with
      // font-weight:normal renders at normal weight. This also reaches br and img inlines.
      if ((inline != null) && (style != null))
        ApplyCSSRule(inline, style);
      return inline;
    }

    /// <summary>
    /// Encodes the four XML-special characters as entities and drops carriage returns. Any
    /// character at or above 160 is written as a decimal character reference, so 'é' (233) becomes
    /// "&amp;#233;". Null input returns null.
    /// </summary>
    internal static string Escape(string origText, bool translate) {
      if (origText == null)
        return null;

      var stringBuilder = new StringBuilder();
      var text = origText;

      for (int i = 0; i < text.Length; ++i) {
        char ch = text[i];
        switch (ch) {
          case '<':
          stringBuilder.Append("&lt;");
          break;
          case '>':
          stringBuilder.Append("&gt;");
          break;
          case '&':
          stringBuilder.Append("&amp;");
          break;
          case '"':
          stringBuilder.Append("&quot;");
          break;
          case '\r':
          break;
          case '\n':
          if (translate)
            stringBuilder.Append("");
          else
            stringBuilder.Append("");
          break;
          default:
          if (ch >= 160)
            stringBuilder.Append("&#" + ((int)ch).ToString(NumberFormatInfo.InvariantInfo) + ";");
          else
            stringBuilder.Append(ch);
          break;
        }
      }

      return stringBuilder.ToString();
    }

    /// <summary>
    /// Escapes the specified text so that it can be used within an HTML snippet.
    /// </summary>
    /// <param name="text">The text to escape.</param>
    /// <returns>The escaped text.</returns>
    public static string Escape(string text) {
      return Escape(text, true);
    }

    /// <summary>
    /// Gets the content.
    /// </summary>
    public virtual object GetContent() {
      // Builds a new TextBlock on each call, so callers never share one visual element. A null
      // snippet formats into an empty root and gives an empty block.
      return this.FromSimpleXml(this.HtmlSnippet);
    }

    private System.Windows.Controls.Image ResolveImage(string source) {
      if (source != null) {
        // The prefix is matched ignoring case, and the remainder is parsed case-insensitively as a
        // CommonImage name. A parse failure falls through to GetImage with the full original
        // source string.
        if (source.StartsWith("Common:", StringComparison.OrdinalIgnoreCase)) {
          try {
            var value = source.Substring("Common:".Length);
            var common = (CommonImage)Enum.Parse(typeof(CommonImage), value, true);
            return new System.Windows.Controls.Image {
              SnapsToDevicePixels = true,
              Stretch = Stretch.None,
              Source = new CommonImageSourceProvider(common).GetImageSource()
            };
          }
          catch (ArgumentNullException) { }
          catch (ArgumentException) { }
        }
      }
      return GetImage(source);
    }

    /// <summary>
    /// Gets the image for the given source.
    /// </summary>
    /// <param name="source">The source string for the image.</param>
    protected virtual System.Windows.Controls.Image GetImage(string source) {
      // The default returns null, so images that are not "Common:" ones are omitted unless a
      // subclass resolves them.
      return null;
    }

    /// <summary>
    /// Gets or sets the HTML snippet.
    /// </summary>
    public string HtmlSnippet {
      get { return htmlSnippet; }
      set { htmlSnippet = value; }
    }
  }
}
