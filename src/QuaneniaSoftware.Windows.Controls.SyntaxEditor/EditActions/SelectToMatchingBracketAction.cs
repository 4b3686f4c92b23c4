namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	#region Using Directives
	using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
	#endregion // Using Directives

	/// <summary>
	/// A select to matching bracket action for the editor.
	/// </summary>
	public class SelectToMatchingBracketAction : EditActionBase {
		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> instance to execute within.</param>
		public override void Execute(IEditorView view) {
			if (view == null) throw new System.ArgumentNullException("view");
			int offset = BracketHelper.GetMatchingBracketCaretOffset(view);
			if (offset != -1)
				view.Selection.EndOffset = offset;
		}
	}
}
