using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {

	/// <summary>
	/// Represents an edit action that formats the selected text.
	/// </summary>
	public class FormatSelectionAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase {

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

			try {
				// Lock the control
				view.SyntaxEditor.LockControl();
				
				// Capture the selection state (it will change when the text formatting is done)
				QuaneniaSoftware.Windows.Controls.SyntaxEditor.IEditorViewSelectionState selectionState = view.Selection.CaptureState();
				
				// Do the formatting
				formatter.Format(new QuaneniaSoftware.Text.TextSnapshotRange(view.CurrentSnapshot, view.Selection.TextRange));

				// Restore the selection state
				selectionState.Restore();
			}
			finally {
				// Unlock
				view.SyntaxEditor.UnlockControl();
			}
		}
	}
}
