using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
    
	/// <summary>
	/// Represents an edit action that stops hiding the current selection.
	/// </summary>
	public class StopHidingCurrentAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase {
		
		/// <summary>
		/// Gets a value indicating whether the action can be executed.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that has focus.</param>
		/// <returns>
		/// <c>true</c> if the action can be executed; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanExecute(IEditorView view) {
            if (view == null) throw new System.ArgumentNullException("view");

			QuaneniaSoftware.Text.IEditorDocument document = view.SyntaxEditor.Document;
			if ((document == null) || (document.OutliningManager == null)) return false;
			
			return (document.OutliningManager.ActiveMode == QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.OutliningMode.Manual);
		}

		/// <summary>
		/// Executes the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that has focus.</param>
		public override void Execute(IEditorView view) {
            if (view == null) throw new System.ArgumentNullException("view");

			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.IOutliningManager outliningManager = view.SyntaxEditor.Document.OutliningManager;
			if (outliningManager == null) return;
			
			outliningManager.RemoveManualNode(new QuaneniaSoftware.Text.TextSnapshotOffset(view.CurrentSnapshot, view.Selection.EndOffset));
		}
	}
}
