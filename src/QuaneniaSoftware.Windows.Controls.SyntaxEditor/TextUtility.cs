using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Provides helpers for resolving the display of text.
	/// </summary>
	public static class TextUtility {

		/// <summary>
		/// Returns the highlighting style for a classification type, taken from the tag's own registry
		/// where the tag provides one, else from the specified registry.
		/// </summary>
		/// <param name="registry">The registry to use when the tag provides none.</param>
		/// <param name="tag">The tag, which may be an <see cref="IHighlightingStyleRegistryProvider"/>.</param>
		/// <param name="classificationType">The classification type.</param>
		/// <returns>The style, or <c>null</c> if none is registered.</returns>
		public static IHighlightingStyle GetHighlightingStyle(IHighlightingStyleRegistry registry, object tag, IClassificationType classificationType) {
			if (classificationType == null)
				return null;
			IHighlightingStyleRegistryProvider provider = tag as IHighlightingStyleRegistryProvider;
			if ((provider != null) && (provider.HighlightingStyleRegistry != null))
				registry = provider.HighlightingStyleRegistry;
			return (registry != null ? registry[classificationType] : null);
		}

	}

}
