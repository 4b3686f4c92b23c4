using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining {

	/// <summary>
	/// Represents a node of a document's outline.
	/// </summary>
	public interface IOutliningNode {

		/// <summary>Gets the definition of the node (<c>null</c> for the root).</summary>
		IOutliningNodeDefinition Definition { get; }

		/// <summary>Gets or sets whether the node is collapsed.</summary>
		bool IsCollapsed { get; set; }

		/// <summary>Gets the range the node covers in the document's current snapshot.</summary>
		TextSnapshotRange SnapshotRange { get; }

		/// <summary>Returns the innermost node below this one that contains the offset, or <c>null</c>.</summary>
		IOutliningNode FindNodeRecursive(int offset);

	}

}
