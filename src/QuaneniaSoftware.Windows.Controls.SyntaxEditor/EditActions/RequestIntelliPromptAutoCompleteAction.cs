using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
    
	/// <summary>
	/// Represents an edit action that executes statement completion.
	/// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
    public class RequestIntelliPromptAutoCompleteAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase {

		/// <summary>
		/// Gets a value indicating whether the action can be executed.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that has focus.</param>
		/// <returns>
		/// <c>true</c> if the action can be executed; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanExecute(IEditorView view) {
            if (view == null) throw new System.ArgumentNullException("view");

			// Ensure the language is set
			if (view.SyntaxEditor.Document.Language == null) return false;
			
			// Ensure there are completion providers
			System.Collections.Generic.IList<QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider> activeProviders = view.SyntaxEditor.GetIntelliPromptProviders<QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider>(false);
			if (activeProviders == null) return false;
			return (activeProviders.Count > 0);
		}

		/// <summary>
		/// Executes the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that has focus.</param>
		public override void Execute(IEditorView view) {
            if (view == null) throw new System.ArgumentNullException("view");

			// Validate there is a valid document
			QuaneniaSoftware.Text.ISyntaxLanguage language = view.SyntaxEditor.Document.Language;
			if (language == null) return;

			view.Activate();

			// Try each provider to find a statement completion session
			foreach (QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider completionProvider in view.SyntaxEditor.GetIntelliPromptProviders<QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider>(true)) {
				if (completionProvider.RequestSession(view, true)) break;
			}
		}
	}
}
