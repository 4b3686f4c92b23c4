namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	
	/// <summary>
	/// Requests an IntelliPrompt parameter info session.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
	public class RequestIntelliPromptParameterInfoSessionAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase {
		
		/// <summary>
		/// Executed when the action occurs.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override void Execute(IEditorView view) {
			if (view == null) throw new System.ArgumentNullException("view");

			// A language is required
			if (view.SyntaxEditor.Document.Language == null) return;

			view.Activate();
			foreach (QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.IParameterInfoProvider provider in view.SyntaxEditor.GetServices<QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.IParameterInfoProvider>(true)) {
				// Stop at the first provider that opens a session
				if (provider.RequestSession(view))
					return;
			}
		}
		
	}

}
