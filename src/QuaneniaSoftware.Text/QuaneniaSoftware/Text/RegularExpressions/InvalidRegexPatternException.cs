using System;

namespace QuaneniaSoftware.Text.RegularExpressions {

	/// <summary>The exception thrown when a search pattern is not a valid regular expression.</summary>
	[Serializable]
	public class InvalidRegexPatternException : Exception {

		private readonly string pattern;

		/// <summary>Initializes a new instance of the <c>InvalidRegexPatternException</c> class.</summary>
		public InvalidRegexPatternException(string pattern, string message, Exception innerException) : base(message, innerException) {
			this.pattern = pattern;
		}

		/// <summary>Gets the pattern that failed to parse.</summary>
		public string Pattern {
			get { return pattern; }
		}

	}

}
