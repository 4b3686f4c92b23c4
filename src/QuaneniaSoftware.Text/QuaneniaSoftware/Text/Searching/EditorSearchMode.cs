namespace QuaneniaSoftware.Text.Searching {

	/// <summary>Specifies the mode of a search user interface.</summary>
	public enum EditorSearchMode {

		/// <summary>Find only.</summary>
		Find,

		/// <summary>Find and replace.</summary>
		Replace,

	}

}
