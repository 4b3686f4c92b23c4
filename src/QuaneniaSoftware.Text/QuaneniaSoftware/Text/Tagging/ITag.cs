namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>Represents a tag: data attached to a range of text.</summary>
	public interface ITag {
	}

}
