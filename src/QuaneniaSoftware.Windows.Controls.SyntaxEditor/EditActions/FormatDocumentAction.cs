using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {

	/// <summary>
	/// Represents an edit action that formats the entire document.
	/// </summary>
	public class FormatDocumentAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase {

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
			QuaneniaSoftware.Text.IEditorDocument document = view.SyntaxEditor.Document;
			if ((document == null) || (document.Language == null)) return false;
			
			// Ensure it has a text formatter
			return (QuaneniaSoftware.Text.SyntaxLanguageExtensions.GetTextFormatter(document.Language) != null);
		}

		/// <summary>
		/// Executes the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that has focus.</param>
		public override void Execute(IEditorView view) {
            if (view == null) throw new System.ArgumentNullException("view");

            // Validate there is a valid document
			QuaneniaSoftware.Text.ICodeDocument document = view.SyntaxEditor.Document;
			if ((document == null) || (document.Language == null)) return;
			
			// Get the formatter
            QuaneniaSoftware.Text.ITextFormatter formatter = QuaneniaSoftware.Text.SyntaxLanguageExtensions.GetTextFormatter(document.Language);
			if (formatter == null) return;
			
			formatter.Format(view.CurrentSnapshot.SnapshotRange);
		}
	}
}
