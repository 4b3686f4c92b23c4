namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>Represents a tag that marks a range of text as collapsed (hidden) in a view.</summary>
	public interface ICollapsedRegionTag : ITag {
	}

}
