namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	
	/// <summary>
	/// Requests an IntelliPrompt parameter info session.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
	public class RequestIntelliPromptParameterInfoSessionAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase {
		
		/// <summary>
		/// Executed when the action occurs.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override void Execute(IEditorView view) {
		}
		
	}

}
