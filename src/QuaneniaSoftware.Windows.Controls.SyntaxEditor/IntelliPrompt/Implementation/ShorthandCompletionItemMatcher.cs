using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {

	/// <summary>
	/// A completion item matcher that uses the default shorthand matching algorithm.
	/// </summary>
	internal class ShorthandCompletionItemMatcher : RegexCompletionItemMatcherBase {

		/// <summary>
		/// Returns the text ranges that should be highlighted in the display text of the specified completion item.
		/// </summary>
		/// <param name="session">The <see cref="ICompletionSession"/> instance that is filtering the items.</param>
		/// <param name="item">The item.</param>
		/// <param name="text">The text used to match.</param>
		/// <returns>An enumerable set of <see cref="TextRange"/> instances for which to apply highlighting.</returns>
		public override IEnumerable<TextRange> GetHighlightedTextRanges(ICompletionSession session, ICompletionItem item, string text) {
			// Verify the shorthand matching option is enabled
			if ((session != null) && ((session.MatchOptions & CompletionMatchOptions.UseShorthand) == CompletionMatchOptions.UseShorthand))
				return base.GetHighlightedTextRanges(session, item, text);
			return null;
		}

		/// <summary>
		/// Get the unique identifier for this object.
		/// </summary>
		public override string Key {
			get {
				return "@Shorthand";
			}
		}

		/// <summary>
		/// Returns the first item that matches the specified text.
		/// </summary>
		/// <param name="session">The <see cref="ICompletionSession"/> instance that is filtering the items.</param>
		/// <param name="items">The items.</param>
		/// <param name="text">The text to match.</param>
		/// <param name="uniqueFullMatchOnly">Whether a unique full match is required for successful matching.</param>
		/// <returns>A <see cref="CompletionSelection"/> instance for the first item that matches the specified text or <c>null</c> if no item is found.</returns>
		public override CompletionSelection Match(ICompletionSession session, IEnumerable items, string text, bool uniqueFullMatchOnly) {
			// Verify the shorthand matching option is enabled
			if ((session != null) && ((session.MatchOptions & CompletionMatchOptions.UseShorthand) == CompletionMatchOptions.UseShorthand))
				return base.Match(session, items, text, uniqueFullMatchOnly);
			return null;
		}

		/// <summary>
		/// Returns the regular expression that should be used to match the specified text.
		/// </summary>
		/// <param name="text">The text to create the expression from.</param>
		/// <returns>The <see cref="System.Text.RegularExpressions.Regex"/> object used for filtering.</returns>
		/// <remarks>
		/// This returns the following pattern:
		/// .*a.*b.*c.* where a, b, and c are the characters in the specified text.
		/// </remarks>
		protected override Regex GetRegex(string text) {
			if (text == null) throw new ArgumentNullException("text");
			// Create the regular expression pattern
			StringBuilder builder = new StringBuilder();
			builder.Append(".*");
			for (int index = 0; index < text.Length; index++) {
				if (index > 0)
					builder.Append(".*");
				builder.Append(".*(" + Regex.Escape(text[index].ToString()) + ").*");
			}

			// Create and return the regular expression
			return new Regex(builder.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}

	}
}
