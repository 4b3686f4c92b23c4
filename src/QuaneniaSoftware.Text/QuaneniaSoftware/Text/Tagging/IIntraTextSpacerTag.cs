namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>Represents a tag that reserves space between characters of a line.</summary>
	public interface IIntraTextSpacerTag : ITag {

		/// <summary>Gets the key that identifies the spacer within its line.</summary>
		object Key { get; }

	}

}
