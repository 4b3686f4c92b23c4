using System.Collections;
using System.Collections.Generic;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Matches typed text against completion items.
	/// </summary>
	public interface ICompletionItemMatcher : IKeyedObject {

		/// <summary>Returns the text ranges of the item's display text to highlight, or <c>null</c>.</summary>
		IEnumerable<TextRange> GetHighlightedTextRanges(ICompletionSession session, ICompletionItem item, string text);

		/// <summary>Returns the first item that matches the text, or <c>null</c>.</summary>
		CompletionSelection Match(ICompletionSession session, IEnumerable items, string text, bool uniqueFullMatchOnly);

	}

}
