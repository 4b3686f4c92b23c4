using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {
	/// <summary>
	/// Represents the collection of completion item matchers for a completion session.
	/// </summary>
	internal class CompletionItemMatcherCollection : KeyedObservableCollection<ICompletionItemMatcher> , ICompletionItemMatcherCollection {
	}
}
