using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>
	/// Represents a tag that draws a squiggle line under a range of text and may show content on hover.
	/// </summary>
	public interface ISquiggleTag : IClassificationTag {

		/// <summary>Gets the provider of the content shown when the mouse hovers over the squiggle, or <c>null</c>.</summary>
		IContentProvider ContentProvider { get; }

	}

}
