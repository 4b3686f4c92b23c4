using QuaneniaSoftware.Text.Searching;
using QuaneniaSoftware.Text.Searching.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Creates the search pattern providers a search view offers by default: normal and regular expression.
	/// </summary>
	public class DefaultSearchPatternProviderFactory : ISearchPatternProviderFactory {

		/// <summary>Creates the providers.</summary>
		public ISearchPatternProviderCollection CreateProviders() {
			SearchPatternProviderCollection providers = new SearchPatternProviderCollection();
			providers.Add(SearchPatternProviders.Normal);
			providers.Add(SearchPatternProviders.RegularExpression);
			return providers;
		}

	}

}
