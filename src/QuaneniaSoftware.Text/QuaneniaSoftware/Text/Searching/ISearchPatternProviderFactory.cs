namespace QuaneniaSoftware.Text.Searching {

	/// <summary>Creates the search pattern providers a search user interface offers.</summary>
	public interface ISearchPatternProviderFactory {

		/// <summary>Creates the providers.</summary>
		ISearchPatternProviderCollection CreateProviders();

	}

}
