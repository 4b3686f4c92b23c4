using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Changes the character casing of language elements within the current selection to all lower case.
	/// </summary>
	public class MakeLowercaseAction : ChangeCharacterCasingAction {
	/// <summary>
		/// Returns the <see cref="CharacterCasing"/> which indicates the type of casing to perform.
		/// </summary>
		protected override CharacterCasing Casing {
			get { return CharacterCasing.Lower; }
		}
	}
}
