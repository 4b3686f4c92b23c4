using System;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Toggles recording of a new macro.
	/// </summary>
	public class ToggleMacroRecordingAction : EditActionBase {
		/// <summary>
		/// When overridden in a derived class, indicates if the edit action can be recorded in a macro.
		/// </summary>
		public override bool CanRecordInMacro {
			get {
				return false;
			}
		}


		/// <summary>
		/// Executes the edit action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to use as context when executing the edit action.</param>
		/// <exception cref="System.ArgumentNullException">
		///		<i>view</i> is <see langword="null"/>.
		///	</exception>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");

			if (view.SyntaxEditor.MacroRecording.State == MacroRecordingState.Ready)
				view.SyntaxEditor.MacroRecording.Record();
			else
				view.SyntaxEditor.MacroRecording.Stop();
		}
	}
}
