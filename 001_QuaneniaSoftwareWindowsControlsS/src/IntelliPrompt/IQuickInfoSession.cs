namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Represents a quick info session: a popup that shows content about the text near a view offset.
	/// </summary>
	public interface IQuickInfoSession : IIntelliPromptSession {

		/// <summary>Gets or sets the content provider.</summary>
		IContentProvider Content { get; set; }

		/// <summary>Gets the view the session is open in, or <c>null</c>.</summary>
		IEditorView View { get; }

	}

	/// <summary>
	/// Represents a parameter info session: a popup that shows the signature of the call at the caret.
	/// </summary>
	public interface IParameterInfoSession : IIntelliPromptSession {

		/// <summary>Gets or sets the content provider.</summary>
		IContentProvider Content { get; set; }

		/// <summary>Gets the view the session is open in, or <c>null</c>.</summary>
		IEditorView View { get; }

	}

}
