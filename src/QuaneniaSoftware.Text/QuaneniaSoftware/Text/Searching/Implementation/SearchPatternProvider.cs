using System.Text.RegularExpressions;

namespace QuaneniaSoftware.Text.Searching.Implementation {

	/// <summary>A search pattern provider that passes the text through as a pattern or escapes it.</summary>
	internal class SearchPatternProvider : ISearchPatternProvider {

		private readonly string key;
		private readonly string description;
		private readonly bool isRegex;

		/// <summary>
		/// isRegex decides whether find and replace text are used as typed or made literal.
		/// </summary>
		internal SearchPatternProvider(string key, string description, bool isRegex) {
			this.key = key;
			this.description = description;
			this.isRegex = isRegex;
		}

		public string Key {
			get { return key; }
		}

		public string Description {
			get { return description; }
		}

		public string GetFindPattern(string findText) {
			if (findText == null)
				return string.Empty;
			// Regex.Escape makes every metacharacter literal, so "a.b" matches only "a.b" and not
			// "axb".
			return isRegex ? findText : Regex.Escape(findText);
		}

		public string GetReplacePattern(string replaceText) {
			if (replaceText == null)
				return string.Empty;
			// Doubling "$" stops literal text being read as a substitution: "$1" becomes "$$1",
			// which the replacement writes out as "$1".
			return isRegex ? replaceText : replaceText.Replace("$", "$$");
		}

		public override string ToString() {
			return description;
		}

	}

}
