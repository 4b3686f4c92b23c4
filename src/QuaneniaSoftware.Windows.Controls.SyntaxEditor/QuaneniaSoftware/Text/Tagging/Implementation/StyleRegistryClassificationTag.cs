using System.Linq;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;

namespace QuaneniaSoftware.Text.Tagging.Implementation {
	/// <summary>
	/// Represents a classification tag that applies a classification using the default formats from a <see cref="IHighlightingStyleRegistry"/>.
	/// </summary>
	public class StyleRegistryClassificationTag : ClassificationTag, IHighlightingStyleRegistryProvider {

		/// <summary>
		/// Null until assigned through the constructor or the property; the getter never
		/// substitutes a default, so callers must handle a null registry.
		/// </summary>
		private IHighlightingStyleRegistry highlightingStyleRegistry = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleRegistryClassificationTag"/> class.
		/// </summary>
		public StyleRegistryClassificationTag() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleRegistryClassificationTag"/> class.
		/// </summary>
		/// <param name="classificationType">An <see cref="IClassificationType"/> object.</param>
		/// <param name="highlightingStyleRegistry">An <see cref="IHighlightingStyleRegistry"/> that provides the text format.</param>
		public StyleRegistryClassificationTag(IClassificationType classificationType, IHighlightingStyleRegistry highlightingStyleRegistry) : this() {
			// ClassificationType is inherited from ClassificationTag, so it is assigned through
			// the base property rather than a field of this class.
			this.ClassificationType = classificationType;
			this.HighlightingStyleRegistry = highlightingStyleRegistry;
		}

		/// <summary>
		/// Gets or sets the <see cref="IHighlightingStyleRegistry"/> used to determine the text format used for the classification.
		/// </summary>
		/// <returns>An <see cref="IHighlightingStyleRegistry"/> instance.</returns>
		public IHighlightingStyleRegistry HighlightingStyleRegistry {
			get { return highlightingStyleRegistry; }
			set { highlightingStyleRegistry = value; }
		}

	}
}
