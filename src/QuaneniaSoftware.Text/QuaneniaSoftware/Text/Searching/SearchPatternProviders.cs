using QuaneniaSoftware.Text.Searching.Implementation;

namespace QuaneniaSoftware.Text.Searching {

	/// <summary>Provides the built-in search pattern providers.</summary>
	public static class SearchPatternProviders {

		private static readonly ISearchPatternProvider normal = new SearchPatternProvider("Normal", "Normal", false);
		private static readonly ISearchPatternProvider regularExpression = new SearchPatternProvider("RegularExpression", "Regular expression", true);

		/// <summary>Gets the provider that matches the find text literally.</summary>
		public static ISearchPatternProvider Normal {
			get { return normal; }
		}

		/// <summary>Gets the provider that reads the find text as a regular expression.</summary>
		public static ISearchPatternProvider RegularExpression {
			get { return regularExpression; }
		}

	}

}
