using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Searching {

	/// <summary>Represents a collection of <see cref="ISearchPatternProvider"/> objects.</summary>
	public interface ISearchPatternProviderCollection : IList<ISearchPatternProvider> {
	}

}
