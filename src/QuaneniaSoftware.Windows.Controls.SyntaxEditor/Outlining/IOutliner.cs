using System.Collections.Generic;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining {

	/// <summary>
	/// The language service that finds the outlining nodes of a snapshot (automatic outlining).
	/// </summary>
	public interface IOutliner {

		/// <summary>Returns the node ranges of the snapshot with their definitions, outer nodes before the nodes they contain.</summary>
		IEnumerable<TagSnapshotRange<IOutliningNodeDefinition>> GetNodes(ITextSnapshot snapshot);

	}

}
