using QuaneniaSoftware.Text.Tagging;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Represents a collapsed region that comes from a collapsed outlining node.
	/// </summary>
	public interface ITaggedOutlineCollapsedRegion : ICollapsedRegionTag {
	}

}
