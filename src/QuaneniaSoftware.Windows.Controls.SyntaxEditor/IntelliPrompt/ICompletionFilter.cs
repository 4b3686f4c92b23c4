using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Decides which items a completion list hides.
	/// </summary>
	public interface ICompletionFilter : IKeyedObject {

		/// <summary>Returns <c>true</c> if the item is filtered out (hidden).</summary>
		bool Filter(ICompletionSession session, ICompletionItem item);

		/// <summary>Gets or sets whether the filter is applied.</summary>
		bool IsActive { get; set; }

	}

}
