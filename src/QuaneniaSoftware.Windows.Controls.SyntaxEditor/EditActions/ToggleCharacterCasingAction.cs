using System;
using System.Text;
using System.Linq;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using System.Globalization;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class ToggleCharacterCasingAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {

				// Setup some variables
				TextPositionRange positionRange = view.Selection.PositionRange;
				SelectionModes selectionMode = view.Selection.Mode;
				bool preserveSelection = false;

				// Select the current character if we're dealing with a 0-length selection
				if (view.Selection.Length == 0) {
					if (view.Selection.EndOffset == view.CurrentSnapshot.Length)
						return;
					if (!view.IsVirtualCharacter(view.Selection.EndPosition, false))
						view.Selection.SelectRange(new TextRange(view.Selection.EndOffset, view.Selection.EndOffset + 1));
					else return;
				}
				else preserveSelection = true;

				// Get the selected text
				string selectedText = view.SelectedText;

				// Build a new version of the current text that should have its casing reversed
				StringBuilder reversedText = new StringBuilder();
				foreach (char currentCharacter in selectedText) {
					if (char.IsLetter(currentCharacter)) {
						if (char.IsUpper(currentCharacter))
							reversedText.Append(char.ToLower(currentCharacter, CultureInfo.CurrentCulture));
						else reversedText.Append(char.ToUpper(currentCharacter, CultureInfo.CurrentCulture));
					}
					else reversedText.Append(currentCharacter);
				}

				try {
					view.SyntaxEditor.BeginUndoGroup();

					// Replace selected text with the reversed text
					if (view.ReplaceSelectedText(TextChangeTypes.ToggleCase, reversedText.ToString(), new EditorViewTextChangeOptions(view) { CheckReadOnly = true, VirtualCharacterFill = false, SelectInsertedText = preserveSelection })) {
						// Select the same text that was previously selected
						view.Selection.SelectRange(positionRange, selectionMode);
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
