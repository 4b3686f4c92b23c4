using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Cancels recording of the current macro.
	/// </summary>
	public class CancelMacroRecordingAction : EditActionBase {
		/// <summary>
		/// Determines whether the edit action can execute.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that will be used as context when checking whether the edit action can execute.</param>
		/// <returns><c>true</c> if the edit action can execute; otherwise, <c>false</c>.</returns>
		/// <exception cref="System.ArgumentNullException">
		///		<i>view</i> is <see langword="null"/>.
		///	</exception>
		public override bool CanExecute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			MacroRecordingState state = view.SyntaxEditor.MacroRecording.State;
			switch (state) {
				case MacroRecordingState.Recording:
				case MacroRecordingState.Paused:
					return true;
			}
			return false;
		}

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
			view.SyntaxEditor.MacroRecording.Cancel();
		}
	}
}
