using System;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Redoes a change.
	/// </summary>
	public class RedoAction : EditActionBase {
		/// <summary>
		/// Determines whether the edit action can execute.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that will be used as context when checking whether the edit action can execute.</param>
		/// <returns><c>true</c> if the edit action can execute; otherwise, <c>false</c>.</returns>
		/// <exception cref="System.ArgumentNullException">
		///		<i>view</i> is <see langword="null"/>.
		///	</exception>
		public override bool CanExecute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			return ((view.SyntaxEditor.Document.UndoHistory.CanRedo) && (!view.SyntaxEditor.Document.IsReadOnly));
		}
	
		/// <summary>
		/// Executes the edit action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to use as context when executing the edit action.</param>
		/// <exception cref="System.ArgumentNullException">
		///		<i>view</i> is <see langword="null"/>.
		///	</exception>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			if (view.SyntaxEditor.Document.IsReadOnly) return;
			view.SyntaxEditor.Document.UndoHistory.Redo();
		}
	}
}
