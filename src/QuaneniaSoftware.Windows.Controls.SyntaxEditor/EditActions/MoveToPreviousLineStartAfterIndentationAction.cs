using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	/// <summary>
	/// Moves the selection to the start of the previous visible line after the first non-whitespace character.
	/// </summary>
	public class MoveToPreviousLineStartAfterIndentationAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase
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
			var newLine = view.GetViewLine(view.PositionFinder.GetPositionForLineDelta(view.Selection.EndPosition, -1, false, false));
			if (newLine.IsVirtualLine)
				view.Selection.StartPosition = newLine.StartPosition;
			else
				view.Selection.StartOffset = newLine.FirstNonWhitespaceOffset;
		}
	}
}
