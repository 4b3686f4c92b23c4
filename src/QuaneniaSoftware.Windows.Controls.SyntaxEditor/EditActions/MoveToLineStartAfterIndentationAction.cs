using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	/// <summary>
	/// Moves the selection to the first non-whitespace character of the current line.
	/// </summary>
	public class MoveToLineStartAfterIndentationAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase
	{
		/// <summary>
		/// Performs the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
		/// <exception cref="ArgumentNullException"><paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			if (view == null)
				throw new ArgumentNullException("view");

			// Virtual lines move to their start, others after their indentation
			var newLine = view.GetViewLine(view.Selection.EndPosition);
			if (newLine.IsVirtualLine)
				view.Selection.StartPosition = newLine.StartPosition;
			else
				view.Selection.StartOffset = newLine.FirstNonWhitespaceOffset;
		}
	}
}
