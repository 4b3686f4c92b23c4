using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	
	/// <summary>
	/// Pauses or resumes macro recording.
	/// </summary>
	public class PauseResumeMacroRecordingAction : EditActionBase {
		
		/// <summary>
		/// Executed during idle time to determine if the action can execute.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override bool CanExecute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			switch (view.SyntaxEditor.MacroRecording.State) {
				case MacroRecordingState.Recording:
				case MacroRecordingState.Paused:
					return true;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Returns a value indicating if this action can be recorded in macros
		/// (will be indirectly triggered in playback).
		/// </summary>
		public override bool CanRecordInMacro {
			get { return false; }
		}

		/// <summary>
		/// Executed when the action occurs.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			switch (view.SyntaxEditor.MacroRecording.State) {
				// Pause
				case MacroRecordingState.Recording:
					view.SyntaxEditor.MacroRecording.Pause();
					break;

				// Resume
				case MacroRecordingState.Paused:
					view.SyntaxEditor.MacroRecording.Resume();
					break;
			}
		}

	}

}
