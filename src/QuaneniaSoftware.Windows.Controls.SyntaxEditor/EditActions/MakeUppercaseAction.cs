using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {

	/// <summary>
	/// Changes the character casing of language elements within the current selection to all upper case.
	/// </summary>
	public class MakeUppercaseAction : ChangeCharacterCasingAction {

	/// <summary>
		/// Returns the <see cref="CharacterCasing"/> which indicates the type of casing to perform.
		/// </summary>
		protected override CharacterCasing Casing {
			get { return CharacterCasing.Upper; }
		}
	}
}
