using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {
	/// <summary>
	/// Represents the default <see cref="ICompletionFilter"/> implementation.
	/// </summary>
	internal class DefaultCompletionFilter : ICompletionFilter {

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultCompletionFilter"/> class.
		/// </summary>
		public DefaultCompletionFilter() {
			this.IsActive = true;
		}

		/// <summary>
		/// Determines whether the specified item should be filtered out.
		/// </summary>
		/// <param name="session">The <see cref="ICompletionSession"/> instance that is filtering the items.</param>
		/// <param name="item">The candidate item.</param>
		/// <returns><c>true</c> if the item is filtered out because no item matcher accepts it; otherwise, <c>false</c>.</returns>
		public bool Filter(ICompletionSession session, ICompletionItem item) {
			if (session == null)
				return false;

			// Make sure an item is provided
			if (item == null)
				return false;

			// Get the typed text
			string typedText = session.TypedText;

			// Only filter when there's typed text
			if (!String.IsNullOrEmpty(typedText)) {

				// Get the session item matchers
				ICompletionItemMatcherCollection itemMatchers = session.ItemMatchers;
				if (itemMatchers != null) {
					foreach (ICompletionItemMatcher match in itemMatchers) {
						if (match.Match(session, new ICompletionItem[] { item }, typedText, true) != null)
							return false;
					}
					return true;
				}
				return false;
			}

			return false;
		}

		/// <summary>
		/// Gets whether the filter is active.
		/// </summary>
		public bool IsActive {
			get {
				return true;
			}
			set {
			}
		}

		/// <summary>
		/// Gets the unique key used to identify the filter.
		/// </summary>
		public string Key {
			get {
				return "@DefaultCompletionFilter";
			}
		}

	}
}
