using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation {

	/// <summary>
	/// Represents an editable highlighting style.
	/// </summary>
	public class HighlightingStyle : IHighlightingStyle {

		private Brush background;
		private bool? bold;
		private string fontFamilyName;
		private double fontSize;
		private Brush foreground;
		private bool isBackgroundEditable = true;
		private bool isBoldEditable = true;
		private bool isForegroundEditable = true;
		private bool isItalicEditable = true;
		private bool? italic;
		private HighlightingStyleLineStyle underlineStyle;

		/// <summary>Occurs when a property value changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Initializes a new instance of the <see cref="HighlightingStyle"/> class.</summary>
		public HighlightingStyle() {}

		/// <summary>Initializes a new instance of the <see cref="HighlightingStyle"/> class.</summary>
		/// <param name="foreground">The foreground brush, or <c>null</c>.</param>
		/// <param name="background">The background brush, or <c>null</c>.</param>
		public HighlightingStyle(Brush foreground, Brush background) {
			this.foreground = foreground;
			this.background = background;
		}

		/// <summary>Returns the text decorations that draw the style's underline.</summary>
		/// <param name="style">The style.</param>
		/// <returns>The decorations; empty when the style has no underline.</returns>
		public static TextDecorationCollection GetInstanceTextDecorationsValue(IHighlightingStyle style) {
			TextDecorationCollection decorations = new TextDecorationCollection();
			if (style == null)
				return decorations;

			DashStyle dashStyle;
			switch (style.UnderlineStyle) {
				case HighlightingStyleLineStyle.Solid:
					dashStyle = DashStyles.Solid;
					break;
				case HighlightingStyleLineStyle.Dot:
					dashStyle = DashStyles.Dot;
					break;
				case HighlightingStyleLineStyle.Dash:
					dashStyle = DashStyles.Dash;
					break;
				default:
					return decorations;
			}

			TextDecoration underline = new TextDecoration();
			underline.Location = TextDecorationLocation.Underline;
			Pen pen = new Pen(style.Foreground, 1);
			pen.DashStyle = dashStyle;
			underline.Pen = pen;
			decorations.Add(underline);
			return decorations;
		}

		private void OnPropertyChanged(string name) {
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>Gets or sets the background brush.</summary>
		public Brush Background {
			get { return background; }
			set { background = value; this.OnPropertyChanged("Background"); }
		}

		/// <summary>Gets or sets whether the text is bold.</summary>
		public bool? Bold {
			get { return bold; }
			set { bold = value; this.OnPropertyChanged("Bold"); }
		}

		/// <summary>Gets or sets the font family name.</summary>
		public string FontFamilyName {
			get { return fontFamilyName; }
			set { fontFamilyName = value; this.OnPropertyChanged("FontFamilyName"); }
		}

		/// <summary>Gets or sets the font size in points.</summary>
		public double FontSize {
			get { return fontSize; }
			set { fontSize = value; this.OnPropertyChanged("FontSize"); }
		}

		/// <summary>Gets or sets the foreground brush.</summary>
		public Brush Foreground {
			get { return foreground; }
			set { foreground = value; this.OnPropertyChanged("Foreground"); }
		}

		/// <summary>Gets whether the style changes nothing from the default format.</summary>
		public bool HasDefaultFormatting {
			get {
				return (background == null) && (foreground == null) && (!bold.HasValue) && (!italic.HasValue) && (fontFamilyName == null) && (fontSize <= 0)
					&& ((underlineStyle == HighlightingStyleLineStyle.Default) || (underlineStyle == HighlightingStyleLineStyle.None));
			}
		}

		/// <summary>Gets or sets whether the background may be edited.</summary>
		public bool IsBackgroundEditable {
			get { return isBackgroundEditable; }
			set { isBackgroundEditable = value; this.OnPropertyChanged("IsBackgroundEditable"); }
		}

		/// <summary>Gets or sets whether the bold setting may be edited.</summary>
		public bool IsBoldEditable {
			get { return isBoldEditable; }
			set { isBoldEditable = value; this.OnPropertyChanged("IsBoldEditable"); }
		}

		/// <summary>Gets or sets whether the foreground may be edited.</summary>
		public bool IsForegroundEditable {
			get { return isForegroundEditable; }
			set { isForegroundEditable = value; this.OnPropertyChanged("IsForegroundEditable"); }
		}

		/// <summary>Gets or sets whether the italic setting may be edited.</summary>
		public bool IsItalicEditable {
			get { return isItalicEditable; }
			set { isItalicEditable = value; this.OnPropertyChanged("IsItalicEditable"); }
		}

		/// <summary>Gets or sets whether the text is italic.</summary>
		public bool? Italic {
			get { return italic; }
			set { italic = value; this.OnPropertyChanged("Italic"); }
		}

		/// <summary>Gets or sets the underline style.</summary>
		public HighlightingStyleLineStyle UnderlineStyle {
			get { return underlineStyle; }
			set { underlineStyle = value; this.OnPropertyChanged("UnderlineStyle"); }
		}

	}

}
