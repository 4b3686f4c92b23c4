using System.Collections.Generic;
using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>Represents the items of a completion session.</summary>
	public interface ICompletionItemCollection : IList<ICompletionItem> {
	}

	/// <summary>Represents the filters of a completion session.</summary>
	public interface ICompletionFilterCollection : IList<ICompletionFilter> {
	}

	/// <summary>Represents the item matchers of a completion session.</summary>
	public interface ICompletionItemMatcherCollection : IList<ICompletionItemMatcher> {
	}

	/// <summary>Represents the open IntelliPrompt sessions of a view.</summary>
	public interface IIntelliPromptSessionCollection : IList<IIntelliPromptSession> {
	}

}
