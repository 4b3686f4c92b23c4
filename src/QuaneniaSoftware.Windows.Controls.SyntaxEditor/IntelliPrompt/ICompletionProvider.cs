using System.Collections.Generic;
using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// The language service that opens completion sessions.
	/// </summary>
	public interface ICompletionProvider : IOrderable {

		/// <summary>Opens a completion session in the view.</summary>
		/// <param name="view">The view.</param>
		/// <param name="canCommitWithoutPopup">Whether a single full match may be committed without showing the list.</param>
		/// <returns><c>true</c> if a session was opened (or committed).</returns>
		bool RequestSession(IEditorView view, bool canCommitWithoutPopup);

	}

	/// <summary>
	/// The language service that opens parameter info sessions.
	/// </summary>
	public interface IParameterInfoProvider {

		/// <summary>Opens a parameter info session in the view.</summary>
		/// <returns><c>true</c> if a session was opened.</returns>
		bool RequestSession(IEditorView view);

	}

}
