using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {

	/// <summary>
	/// Represents an edit action that collapses all outlining expansion regions in a document, except for definition headers and their bodies, which remain expanded.
	/// </summary>
	public class CollapseToDefinitionsAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase {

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
			
			if (document.OutliningManager.ActiveMode == QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.OutliningMode.None) return false;
			if ((document.Language == null) || (document.Language.GetService<QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.IOutliner>() == null)) return false;
			
			return true;
		}

		/// <summary>
		/// Executes the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that has focus.</param>
		public override void Execute(IEditorView view) {
            if (view == null) throw new System.ArgumentNullException("view");

			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.IOutliningManager outliningManager = view.SyntaxEditor.Document.OutliningManager;
			if (outliningManager == null) return;
			
			// Force outlining to be enabled if in manual mode
			if (outliningManager.ActiveMode != QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.OutliningMode.Automatic) outliningManager.ActiveMode = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.OutliningMode.Automatic;
			
			outliningManager.CollapseToDefinitions();
		}
	}
}
