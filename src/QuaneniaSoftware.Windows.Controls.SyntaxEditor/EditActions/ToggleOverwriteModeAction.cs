/*
 * Flips the editor's overwrite mode each time it runs; a null view raises ArgumentNullException
 * instead.
 */
using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class ToggleOverwriteModeAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null)
				view.SyntaxEditor.IsOverwriteModeActive = (!view.SyntaxEditor.IsOverwriteModeActive);
			else throw new ArgumentNullException("view");
		}
	}
}
