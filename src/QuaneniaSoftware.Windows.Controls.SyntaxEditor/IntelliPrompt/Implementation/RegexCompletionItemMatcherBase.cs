using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {

	/// <summary>
	/// A completion item matcher that uses a Regular Expression.
	/// </summary>
	public abstract class RegexCompletionItemMatcherBase : CompletionItemMatcherBase {

		internal Regex regex;
		internal string regexText;

		/// <summary>
		/// Gets or sets the regular expression generated for the last matched text.
		/// </summary>
		protected Regex Regex {
			get { return this.regex; }
			set { this.regex = value; }
		}

		/// <summary>
		/// Returns the text ranges that should be highlighted in the display text of the specified completion item.
		/// </summary>
		/// <param name="session">The <see cref="ICompletionSession"/> instance that is filtering the items.</param>
		/// <param name="item">The item.</param>
		/// <param name="text">The text used to match.</param>
		/// <returns>An enumerable set of <see cref="TextRange"/> instances for which to apply highlighting.</returns>
		public override IEnumerable<TextRange> GetHighlightedTextRanges(ICompletionSession session, ICompletionItem item, string text) {
			if (session == null)
				throw new ArgumentNullException("session");
			if (item == null)
				throw new ArgumentNullException("item");
			if (text == null)
				throw new ArgumentNullException("text");

			// Get the display text
			string displayText = item.Text;
			if (displayText == null)
				displayText = String.Empty;

			// Re-generate the regex if the text has changed
			if (text != this.regexText) {
				this.regexText = text;
				this.regex = this.GetRegex(text);
			}

			Regex regEx = this.regex;
			if (regEx == null)
				return null;

			// Highlight any matches
			Match match = regEx.Match(displayText);
			if ((match.Success) && (match.Groups.Count > 1)) {
				List<TextRange> ranges = new List<TextRange>();
				for (int index = 1; index < match.Groups.Count; index++)
					ranges.Add(TextRange.FromSpan(match.Groups[index].Index, match.Groups[index].Length));
				return ranges;
			}

			return null;
		}

		/// <summary>
		/// Returns the regular expression that should be used to match the specified text.
		/// </summary>
		/// <param name="text">The text to create the expression from.</param>
		/// <returns>The <see cref="Regex"/> object used for filtering.</returns>
		protected abstract Regex GetRegex(string text);

		/// <summary>
		/// Returns the first item that matches the specified text.
		/// </summary>
		/// <param name="session">The <see cref="ICompletionSession"/> instance that is filtering the items.</param>
		/// <param name="items">The items.</param>
		/// <param name="text">The text to match.</param>
		/// <param name="uniqueFullMatchOnly">Whether a unique full match is required for successful matching.</param>
		/// <returns>A <see cref="CompletionSelection"/> instance for the first item that matches the specified text or <c>null</c> if no item is found.</returns>
		public override CompletionSelection Match(ICompletionSession session, IEnumerable items, string text, bool uniqueFullMatchOnly) {
			if (session == null)
				throw new ArgumentNullException("session");
			if (items == null)
				throw new ArgumentNullException("items");
			if (text == null)
				throw new ArgumentNullException("text");

			// Re-generate the regex if the text has changed
			if (text != this.regexText) {
				this.regexText = text;
				this.regex = this.GetRegex(text);
			}

			Regex regEx = this.regex;
			if (regEx == null)
				return null;

			bool useDisplayText = (session.MatchOptions & CompletionMatchOptions.TargetsDisplayText) == CompletionMatchOptions.TargetsDisplayText;
			ICompletionItem completionItem = null;
			bool completeMatch = false;
			foreach (ICompletionItem item in items) {

				// Get the target text
				string targetText = (useDisplayText ? item.Text : (item.AutoCompletePreText ?? item.Text));
				if (targetText == null)
					targetText = String.Empty;

				// Match the item
				if (regEx.IsMatch(targetText)) {

					// Found another match when a unique match is required
					if (completeMatch)
						return new CompletionSelection(completionItem, CompletionSelectionState.Partial);

					// Remember the item
					completionItem = item;

					// Remember whether a unique match is required
					completeMatch = uniqueFullMatchOnly;

					// Determine whether to continue matching
					if (!completeMatch)
						break;
				}
			}

			if (completionItem != null)
				return new CompletionSelection(completionItem, CompletionSelectionState.Full);

			return null;
		}

	}
}
