namespace QuaneniaSoftware.Text.Undo {

	/// <summary>Specifies how lines changed relative to the last save point.</summary>
	public enum SavePointChangeType {
		/// <summary>Not changed since the document was created.</summary>
		Unmodified,
		/// <summary>Changed before the last save point.</summary>
		Saved,
		/// <summary>Changed since the last save point.</summary>
		Unsaved
	}
}
