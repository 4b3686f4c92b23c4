using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {

	/// <summary>
	/// A completion item matcher that uses the default fuzzy matching algorithm.
	/// </summary>
	internal class FuzzyCompletionItemMatcher : RegexCompletionItemMatcherBase {

		/// <summary>
		/// Returns the text ranges that should be highlighted in the display text of the specified completion item.
		/// </summary>
		/// <param name="session">The <see cref="ICompletionSession"/> instance that is filtering the items.</param>
		/// <param name="item">The item.</param>
		/// <param name="text">The text used to match.</param>
		/// <returns>An enumerable set of <see cref="TextRange"/> instances for which to apply highlighting.</returns>
		public override IEnumerable<TextRange> GetHighlightedTextRanges(ICompletionSession session, ICompletionItem item, string text) {
			// Verify the acronyms matching option is enabled
			if ((session != null) && ((session.MatchOptions & CompletionMatchOptions.UseAcronyms) == CompletionMatchOptions.UseAcronyms))
				return base.GetHighlightedTextRanges(session, item, text);
			return null;
		}

		/// <summary>
		/// Returns the regular expression that should be used to match the specified text.
		/// </summary>
		/// <param name="text">The text to create the expression from.</param>
		/// <returns>The <see cref="System.Text.RegularExpressions.Regex"/> object used for filtering, or <c>null</c> if the text is empty.</returns>
		protected override Regex GetRegex(string text) {
			if (String.IsNullOrEmpty(text))
				return null;

			text = text.ToUpperInvariant();

			// Create the regular expression pattern
			StringBuilder builder = new StringBuilder();
			if (char.IsLetter(text[0])) {
				builder.Append("\\A.*?([" + Regex.Escape(char.ToLowerInvariant(text[0]).ToString()) + Regex.Escape(char.ToUpperInvariant(text[0]).ToString()) + "])");
			} else {
				builder.Append("\\A.*?([" + Regex.Escape(text[0].ToString()) + "])");
			}
			for (int index = 1; index < text.Length; index++) {
				builder.Append(".*?");
				builder.Append("([" + Regex.Escape(text[index].ToString()) + "])");
			}

			// Create and return the regular expression
			return new Regex(builder.ToString(), RegexOptions.Singleline);
		}

		/// <summary>
		/// Gets the unique key used to identify the object.
		/// </summary>
		public override string Key {
			get {
				return "@Fuzzy";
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
			// Verify the acronyms matching option is enabled
			if ((session != null) && ((session.MatchOptions & CompletionMatchOptions.UseAcronyms) == CompletionMatchOptions.UseAcronyms))
				return base.Match(session, items, text, uniqueFullMatchOnly);
			return null;
		}

	}
}
