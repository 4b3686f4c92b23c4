using System;
using System.Globalization;
using System.Text;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {

	/// <summary>
	/// Changes the character casing of language elements within the current selection.
	/// </summary>
	public abstract class ChangeCharacterCasingAction : EditActionBase {

	/// <summary>
		/// Returns the <see cref="CharacterCasing"/> which indicates the type of casing to perform.
		/// </summary>
		protected abstract CharacterCasing Casing { get; }

		/// <summary>
		/// This method is called when the edit action is invoked.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> context.</param>
		public override void Execute(IEditorView view) {
			if (view == null)
				throw new ArgumentNullException("view");

			TextPositionRange selectionCoords = view.Selection.PositionRange;
			SelectionModes selectionMode = view.Selection.Mode;
			bool reselect = false;

			// A zero-length selection changes the character after the caret
			if (view.Selection.Length == 0) {
				if (view.Selection.EndOffset == view.CurrentSnapshot.Length)
					return;
				if (view.IsVirtualCharacter(selectionCoords.EndPosition, false))
					return;
				view.Selection.SelectRange(new TextRange(view.Selection.EndOffset, view.Selection.EndOffset + 1));
			}
			else
				reselect = true;

			string text = view.SelectedText;

			switch (Casing) {
				case CharacterCasing.Upper:
					text = text.ToUpper(CultureInfo.CurrentCulture);
					break;

				case CharacterCasing.Lower:
					text = text.ToLower(CultureInfo.CurrentCulture);
					break;

				default: {
					// Capitalize the first letter of each word
					bool lastCharIsLetter = false;
					if (view.Selection.FirstOffset > 0)
						lastCharIsLetter = char.IsLetter(view.CurrentSnapshot[view.Selection.FirstOffset - 1]);

					StringBuilder sb = new StringBuilder();
					foreach (char c in text) {
						if (char.IsLetter(c)) {
							if (lastCharIsLetter)
								sb.Append(c);
							else
								sb.Append(char.ToUpper(c, CultureInfo.CurrentCulture));
							lastCharIsLetter = true;
						}
						else {
							lastCharIsLetter = false;
							sb.Append(c);
						}
					}
					text = sb.ToString();
					break;
				}
			}

			// Replace the text and re-select
			try {
				view.SyntaxEditor.BeginUpdate();
				if (view.ReplaceSelectedText(
					 TextChangeTypes.ChangeCase,
					 text,
					 new EditorViewTextChangeOptions(view) { CheckReadOnly = true, VirtualCharacterFill = false, IsBlock = (selectionMode == SelectionModes.Block) }
				)
				  ) {
					if (reselect) {
						view.Selection.SelectRange(selectionCoords, selectionMode);
					}
				}
			}
			finally {
				view.SyntaxEditor.EndUpdate();
			}
		}
	}
}
