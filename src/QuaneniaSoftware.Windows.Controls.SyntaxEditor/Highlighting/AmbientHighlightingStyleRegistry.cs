using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting {

	/// <summary>
	/// The application-wide highlighting style registry, used where an editor sets none. It holds the styles of plain text
	/// and of the margins; the change marks keep the selection margin's own brushes until a style is registered for them.
	/// </summary>
	public class AmbientHighlightingStyleRegistry : HighlightingStyleRegistry {

		private static readonly AmbientHighlightingStyleRegistry instance = new AmbientHighlightingStyleRegistry();

		private AmbientHighlightingStyleRegistry() {
			this.Register(DisplayItemClassificationTypes.PlainText, new HighlightingStyle(Brushes.Black, null) { IsBackgroundEditable = true });
			this.Register(DisplayItemClassificationTypes.LineNumbers, new HighlightingStyle(Brushes.Teal, null) { IsBackgroundEditable = true });
			this.Register(DisplayItemClassificationTypes.IndicatorMargin, new HighlightingStyle(null, null) { IsBackgroundEditable = true });
		}

		/// <summary>Gets the single ambient registry.</summary>
		public static AmbientHighlightingStyleRegistry Instance {
			get { return instance; }
		}

	}

}
