using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class DuplicateLineAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {
				try {
					view.SyntaxEditor.BeginUndoGroup();

					view.Selection.StartPosition = view.Selection.EndPosition;

					// Get the current caret position
					TextPosition caretPosition = view.Selection.EndPosition;

					// Get the preferred location
					double preferredHorizontalLocation = view.Selection.PreferredHorizontalLocation;

					// Go to the current view line since the caret might be in the middle of a soft wrapped line
					IEditorViewLine currentViewLine = view.GetViewLine(caretPosition);
					view.Selection.StartPosition = currentViewLine.StartPosition;

					// Replace selected text only if the current view line is an actual editable line
					if (view.ReplaceSelectedText(TextChangeTypes.DuplicateLine, currentViewLine.Text + Environment.NewLine, new EditorViewTextChangeOptions(view) { CheckReadOnly = true })) {

						// Move the caret down a line
						caretPosition = currentViewLine.NextLine.LocationToPosition(preferredHorizontalLocation, LocationToPositionAlgorithm.BestFit);

						view.Selection.StartPosition = caretPosition;
					}
				}
				finally {
					view.SyntaxEditor.EndUndoGroup();
				}
			}
			else throw new ArgumentNullException("view");
		}
	}
}
