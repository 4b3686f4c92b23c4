using System;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Represents an edit action that sets the <see cref="IOutliningManager.ActiveMode"/> property to <see cref="OutliningMode.Manual"/>.
	/// </summary>
	public class StopOutliningAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase {

		/// <summary>
		/// Gets a value indicating whether the action can be executed.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that has focus.</param>
		/// <returns>
		/// <c>true</c> if the action can be executed; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanExecute(IEditorView view) {
            if (view == null) throw new System.ArgumentNullException("view");

			QuaneniaSoftware.Text.IEditorDocument document = view.SyntaxEditor.Document;
			if ((document == null) || (document.OutliningManager == null)) return false;
			
			if (document.OutliningManager.ActiveMode != QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.OutliningMode.Manual) {
				QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.OutliningMode mode = document.OutliningMode;
				switch (mode) {
					case QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.OutliningMode.None:
						return false;
				}
				
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Executes the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that has focus.</param>
		public override void Execute(IEditorView view) {
            if (view == null) throw new System.ArgumentNullException("view");

			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.IOutliningManager outliningManager = view.SyntaxEditor.Document.OutliningManager;
			if (outliningManager == null) return;
			
			outliningManager.ActiveMode = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.OutliningMode.Manual;
		}
	}
}
