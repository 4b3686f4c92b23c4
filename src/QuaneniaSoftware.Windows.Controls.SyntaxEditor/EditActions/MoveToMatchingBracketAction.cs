using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	/// <summary>
	/// Moves the selection to the bracket matching the one preceeding the current insertion point.
	/// </summary>
	public class MoveToMatchingBracketAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase
	{
		/// <summary>
		/// Performs the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
		/// <exception cref="ArgumentNullException"><paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			int offset = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.BracketHelper.GetMatchingBracketCaretOffset(view);
			if (offset != -1)
				view.Selection.StartOffset = offset;
		}
	}
}
