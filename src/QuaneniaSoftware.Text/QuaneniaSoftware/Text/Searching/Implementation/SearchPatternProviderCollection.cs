using System.Collections.ObjectModel;

namespace QuaneniaSoftware.Text.Searching.Implementation {

	/// <summary>Represents a collection of <see cref="ISearchPatternProvider"/> objects.</summary>
	public class SearchPatternProviderCollection : Collection<ISearchPatternProvider>, ISearchPatternProviderCollection {
	}

}
