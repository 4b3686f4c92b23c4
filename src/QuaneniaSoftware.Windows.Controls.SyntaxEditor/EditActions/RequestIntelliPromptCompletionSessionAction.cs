using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	
	/// <summary>
	/// Requests an IntelliPrompt completion session.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
	public class RequestIntelliPromptCompletionSessionAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase {
		
		/// <summary>
		/// Executed during idle time to determine if the action can execute.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override bool CanExecute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			
			// A language is required
			if (view.SyntaxEditor.Document.Language == null) return false;
			
			System.Collections.Generic.IList<QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider> completionProviders;
			completionProviders = view.SyntaxEditor.GetServices<QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider>(false);
			return ((completionProviders != null) && (completionProviders.Count > 0));
		}
		
		/// <summary>
		/// Executed when the action occurs.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			
			// A language is required
			if (view.SyntaxEditor.Document.Language == null) return;
			
			view.Activate();
			System.Collections.Generic.IList<QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider> iCompletionProviders = view.SyntaxEditor.GetServices<QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider>(true);
			foreach (QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider iCompletionProvider in iCompletionProviders) {
				// Stop at the first provider that opens a session
				if (iCompletionProvider.RequestSession(view, false)) {
					return;
				}
			}
		}
		
	}

}
