using System; using System.Collections.Generic; using System.Diagnostics.CodeAnalysis; using System.Globalization;
using System.Windows; using System.Windows.Documents; using System.Windows.Media; using System.Windows.Media.TextFormatting;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting {

	/// <summary>
	/// Represents that basic formatting properties applied to text runs that have no additional formatting.
	/// </summary>
	internal class TextFormattingRunProperties : TextRunProperties {

		private Brush backgroundBrush;
		private Size characterSize;
		private CultureInfo cultureInfo;
		private double fontHintingEmSize;
		private Brush foregroundBrush;
		private Size spaceSize;
		private TextDecorationCollection textDecorations;
		private Typeface typeface;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextFormattingRunProperties"/> class.
		/// </summary>
		/// <param name="editor">A <see cref="SyntaxEditor"/>.</param>
		/// <param name="typeface">The <see cref="Typeface"/> to use.</param>
		/// <param name="emSize">The size of the em.</param>
		/// <param name="foregroundBrush">The foreground <see cref="Brush"/>.</param>
		/// <param name="backgroundBrush">The background <see cref="Brush"/>.</param>
		/// <param name="textDecorations">A <see cref="TextDecorationCollection"/>.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.FormattedTextHelper.CreateFormattedText(System.Windows.UIElement,System.String,System.Globalization.CultureInfo,System.Windows.FlowDirection,System.Windows.Media.Typeface,System.Double,System.Windows.Media.Brush)")]
		public TextFormattingRunProperties(SyntaxEditor editor, Typeface typeface, double emSize, Brush foregroundBrush, Brush backgroundBrush, TextDecorationCollection textDecorations) {
			this.typeface = typeface;
			fontHintingEmSize = emSize;
			this.foregroundBrush = foregroundBrush;
			this.backgroundBrush = backgroundBrush;
			this.textDecorations = textDecorations;

			cultureInfo = CultureInfo.CurrentCulture;

			FormattedText spaceFormattedText = FormattedTextHelper.CreateFormattedText(editor, " ", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, emSize, Brushes.Black);
			spaceSize = new Size(spaceFormattedText.WidthIncludingTrailingWhitespace, spaceFormattedText.Height);

			FormattedText characterFormattedText = FormattedTextHelper.CreateFormattedText(editor, "W", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, emSize, Brushes.Black);
			characterSize = new Size(characterFormattedText.WidthIncludingTrailingWhitespace, characterFormattedText.Height);
		}

		#region Publics

		/// <summary>
		/// Gets the character size.
		/// </summary>
		/// <value>The character size.</value>
		internal Size CharacterSize {
			get { return characterSize; }
		}

		/// <summary>
		/// Gets the space size.
		/// </summary>
		/// <value>The space size.</value>
		internal Size SpaceSize {
			get { return spaceSize; }
		}

		#endregion
	
		#region TextRunProperties Overrides

		/// <summary>
		/// Gets a <see cref="Brush"/> that specifies how the background of a run of text is formatted.
		/// </summary>
		/// <value>The background <see cref="Brush"/>.</value>
		public sealed override Brush BackgroundBrush {
			get { return backgroundBrush; }
		}

		/// <summary>
		/// Gets the <see cref="T:System.Globalization.CultureInfo"></see> of a run of text.
		/// </summary>
		/// <value>The run of text's language <see cref="T:System.Globalization.CultureInfo"></see>. </value>
		public sealed override CultureInfo CultureInfo {
			get { return cultureInfo; }
		}

		/// <summary>
		/// Gets the optimal font size, in pixels, that text is formatted for running in.
		/// </summary>
		/// <value>The font size used to compute glyph hinting. </value>
		public sealed override double FontHintingEmSize {
			get { return fontHintingEmSize; }
		}

		/// <summary>
		/// Gets the device-independent size of text rendering.
		/// </summary>
		/// <value>A value that represents the height of a run of text, in pixels. </value>
		public sealed override double FontRenderingEmSize {
			get { return fontHintingEmSize; }
		}

		/// <summary>
		/// Gets a <see cref="Brush"/> that specifies how the foreground of a run of text is formatted.
		/// </summary>
		/// <value>The foreground <see cref="Brush"/>.</value>
		public sealed override Brush ForegroundBrush {
			get { return foregroundBrush; }
		}

		/// <summary>
		/// Gets the <see cref="TextDecoration"/> objects for a run of text.
		/// </summary>
		/// <value>The <see cref="TextDecorationCollection"/> objects attached to the run of text. </value>
		public sealed override TextDecorationCollection TextDecorations {
			get { return textDecorations; }
		}

		/// <summary>
		/// Gets the <see cref="TextEffectCollection"/> objects used for rendering a run of text.
		/// </summary>
		/// <value><c>null</c>.</value>
		public sealed override TextEffectCollection TextEffects {
			get { return null; }
		}

		/// <summary>
		/// Gets the font properties for a run of text.
		/// </summary>
		/// <value>The <see cref="Typeface"/> used to format a run of text. </value>
		public sealed override Typeface Typeface {
			get { return typeface; }
		}

		#endregion

	}

}
