namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>Represents a tag that marks a range of text as one lexical token.</summary>
	public interface ITokenTag : ITag {
	}

}
