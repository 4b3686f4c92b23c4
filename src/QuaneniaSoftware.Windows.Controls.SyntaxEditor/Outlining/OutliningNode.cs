using System.Collections.Generic;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining {

	/// <summary>
	/// Represents a node of a document's outline. Offsets are relative to the parent's start;
	/// an open node (end offset <c>-1</c>) ends where its parent ends.
	/// </summary>
	public class OutliningNode : IOutliningNode, ITaggedOutlineCollapsedRegion {

		private readonly IOutliningNodeDefinition definition;
		private readonly List<OutliningNode> nodes = new List<OutliningNode>();
		private readonly bool isRoot;
		private bool isCollapsed;
		internal OutliningManager manager;

		/// <summary>Initializes a new instance of the <see cref="OutliningNode"/> class.</summary>
		/// <param name="definition">The definition of the node.</param>
		public OutliningNode(IOutliningNodeDefinition definition) {
			this.definition = definition;
		}

		internal OutliningNode(OutliningManager manager) {
			this.manager = manager;
			this.isRoot = true;
			this.EndOffset = -1;
		}

		/// <summary>Returns the innermost node below this one that contains the offset, or <c>null</c>.</summary>
		public IOutliningNode FindNodeRecursive(int offset) {
			if (manager == null)
				return null;
			OutliningNode found = manager.FindNode(this, offset);
			if (found != null)
				found.manager = manager;
			return found;
		}

		internal void SetCollapsedWithoutNotification(bool value) {
			isCollapsed = value;
		}

		/// <summary>Gets the definition of the node.</summary>
		public IOutliningNodeDefinition Definition {
			get { return definition; }
		}

		/// <summary>Gets or sets the end offset, relative to the parent's start; <c>-1</c> when open.</summary>
		public int EndOffset { get; set; }

		/// <summary>Gets or sets whether the node is collapsed.</summary>
		public bool IsCollapsed {
			get { return isCollapsed; }
			set {
				if (isCollapsed == value)
					return;
				isCollapsed = value;
				if ((manager != null) && (!isRoot))
					manager.NotifyNodeChanged(this);
			}
		}

		/// <summary>Gets whether the node has no end of its own.</summary>
		public bool IsOpen {
			get { return this.EndOffset < 0; }
		}

		/// <summary>Gets whether the node is the root of an outline.</summary>
		public bool IsRoot {
			get { return isRoot; }
		}

		/// <summary>Gets the child nodes, in offset order.</summary>
		public IList<OutliningNode> Nodes {
			get { return nodes; }
		}

		/// <summary>Gets the range the node covers in the document's current snapshot.</summary>
		public TextSnapshotRange SnapshotRange {
			get { return (manager != null ? manager.GetSnapshotRange(this) : TextSnapshotRange.Deleted); }
		}

		/// <summary>Gets or sets the start offset, relative to the parent's start.</summary>
		public int StartOffset { get; set; }

	}

}
