using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Capitalizes the first letter of each word within the current selection.
	/// </summary>
	public class CapitalizeAction : ChangeCharacterCasingAction {

	/// <summary>
		/// Returns the <see cref="CharacterCasing"/> which indicates the type of casing to perform.
		/// </summary>
		protected override CharacterCasing Casing {
			get { return CharacterCasing.Normal; }
		}
	}
}
