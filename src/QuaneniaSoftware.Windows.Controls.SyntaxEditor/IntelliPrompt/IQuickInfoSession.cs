namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Represents a quick info session: a popup that shows content about the text near a view offset.
	/// </summary>
	public interface IQuickInfoSession : IIntelliPromptSession {

		/// <summary>Gets the view the session is open in, or <c>null</c>.</summary>
		IEditorView View { get; }

	}

}
