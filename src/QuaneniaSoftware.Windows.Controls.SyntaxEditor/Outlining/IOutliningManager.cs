using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining {

	/// <summary>
	/// Manages the outline (the collapsible nodes) of a document.
	/// </summary>
	public interface IOutliningManager {

		/// <summary>Gets or sets the active outlining mode.</summary>
		OutliningMode ActiveMode { get; set; }

		/// <summary>Gets the root node, which spans the document.</summary>
		IOutliningNode RootNode { get; }

		/// <summary>Adds a manual node over the range and collapses it.</summary>
		/// <param name="snapshotRange">The range.</param>
		/// <param name="definition">The definition, or <c>null</c> for the default manual definition.</param>
		void AddManualNode(TextSnapshotRange snapshotRange, IOutliningNodeDefinition definition);

		/// <summary>Collapses the implementation nodes and expands the others.</summary>
		void CollapseToDefinitions();

		/// <summary>Removes the innermost manual node that contains the offset.</summary>
		void RemoveManualNode(TextSnapshotOffset snapshotOffset);

		/// <summary>Collapses all nodes if none is collapsed, else expands all.</summary>
		void ToggleAllOutliningExpansion();

		/// <summary>Toggles the node that contains the offset.</summary>
		void ToggleOutliningExpansion(TextSnapshotOffset snapshotOffset);

	}

}
