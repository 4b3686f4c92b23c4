using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting {

	/// <summary>
	/// Maps classification types to the highlighting styles that display them.
	/// </summary>
	public interface IHighlightingStyleRegistry {

		/// <summary>Gets the style registered for the classification type, or <c>null</c>.</summary>
		IHighlightingStyle this[IClassificationType classificationType] { get; }

	}

}
