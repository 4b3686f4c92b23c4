namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Provides content (text or visual elements) for IntelliPrompt popups.
	/// </summary>
	public interface IContentProvider {

		/// <summary>Returns the content.</summary>
		object GetContent();

	}

}
