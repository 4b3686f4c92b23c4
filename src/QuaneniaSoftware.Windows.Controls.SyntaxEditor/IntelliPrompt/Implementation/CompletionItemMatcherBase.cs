using System.Collections;
using System.Collections.Generic;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {
	/// <summary>
	/// Represents an object that can filter completion list items based on session text.
	/// </summary>
	public abstract class CompletionItemMatcherBase : ICompletionItemMatcher {

		/// <summary>
		/// Gets the unique key used to identify the object.
		/// </summary>
		public abstract string Key {
			get;
		}

		/// <summary>
		/// Returns the first item that matches the specified text.
		/// </summary>
		/// <param name="session">The <see cref="ICompletionSession"/> instance that is filtering the items.</param>
		/// <param name="items">The items.</param>
		/// <param name="text">The text to match.</param>
		/// <param name="uniqueFullMatchOnly">Whether a unique full match is required for successful matching.</param>
		/// <returns>A <see cref="CompletionSelection"/> instance for the first item that matches the specified text or <c>null</c> if no item is found.</returns>
		public abstract CompletionSelection Match(ICompletionSession session, IEnumerable items, string text, bool uniqueFullMatchOnly);

		/// <summary>
		/// Returns the text ranges that should be highlighted in the display text of the specified completion item.
		/// </summary>
		/// <param name="session">The <see cref="ICompletionSession"/> instance that is filtering the items.</param>
		/// <param name="item">The item.</param>
		/// <param name="text">The text used to match.</param>
		/// <returns>An enumerable set of <see cref="TextRange"/> instances for which to apply highlighting.</returns>
		public virtual IEnumerable<TextRange> GetHighlightedTextRanges(ICompletionSession session, ICompletionItem item, string text) {
			return null;
		}

	}
}
