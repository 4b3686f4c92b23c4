namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining {

	/// <summary>
	/// Specifies how a document is outlined.
	/// </summary>
	public enum OutliningMode {

		/// <summary>No outlining.</summary>
		None,

		/// <summary>Only nodes the user adds (hide selection).</summary>
		Manual,

		/// <summary>Nodes come from the language's <see cref="IOutliner"/>.</summary>
		Automatic,

	}

}
