using System;
using System.Collections;
using System.Collections.Generic;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {
	/// <summary>
	/// A completion item matcher that finds the first item starting with the longest leading portion of the specified text.
	/// </summary>
	internal class StartsWithCompletionItemMatcher : CompletionItemMatcherBase {

		/// <summary>
		/// Gets the unique key used to identify the object.
		/// </summary>
		public override string Key {
			get {
				return "@StartsWith";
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
			// This matcher never provides unique full matches
			if (uniqueFullMatchOnly)
				return null;

			if (session == null)
				throw new ArgumentNullException("session");
			if (items == null)
				throw new ArgumentNullException("items");
			if (text == null)
				throw new ArgumentNullException("text");

			bool useDisplayText = (session.MatchOptions & CompletionMatchOptions.TargetsDisplayText) == CompletionMatchOptions.TargetsDisplayText;
			int charCount = text.Length;
			ICompletionItem completionItem = null;

			// Shorten the text until an item starts with it
			while ((completionItem == null) && (charCount > 1)) {
				// Remove the last character
				text = text.Substring(0, text.Length - 1);
				charCount = text.Length;

				foreach (ICompletionItem item in items) {

					// Get the target text
					string targetText = (useDisplayText ? item.Text : (item.AutoCompletePreText ?? item.Text));
					if (targetText == null)
						targetText = String.Empty;

					// Make sure the target text starts with the text
					if (string.Compare(text, 0, targetText, 0, charCount, StringComparison.OrdinalIgnoreCase) != 0)
						continue;

					// Remember the item
					completionItem = item;
					break;
				}
			}

			if (completionItem != null)
				return new CompletionSelection(completionItem, CompletionSelectionState.Partial);

			return null;
		}

	}
}
