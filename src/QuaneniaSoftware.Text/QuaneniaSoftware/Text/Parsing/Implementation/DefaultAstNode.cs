using System.Collections.Generic;
using System.Text;

namespace QuaneniaSoftware.Text.Parsing.Implementation {

	/// <summary>An AST node with a value and child nodes.</summary>
	public class DefaultAstNode : IAstNode {

		private readonly List<IAstNode> children = new List<IAstNode>();

		/// <summary>Gets the child nodes.</summary>
		public IList<IAstNode> Children {
			get { return children; }
		}

		/// <summary>Gets or sets the offset that follows the node.</summary>
		public int? EndOffset { get; set; }

		/// <summary>Gets whether the node has child nodes.</summary>
		public bool HasChildren {
			get { return children.Count > 0; }
		}

		/// <summary>Gets or sets the offset where the node starts.</summary>
		public int? StartOffset { get; set; }

		/// <summary>Gets or sets the node's value.</summary>
		public string Value { get; set; }

		/// <summary>Returns the node and its descendants as indented text, one node a line.</summary>
		public string ToTreeString(int indentLevel) {
			StringBuilder builder = new StringBuilder();
			builder.Append(' ', indentLevel * 2);
			builder.Append(this.Value ?? GetType().Name);
			builder.Append("[" + StartOffset + "-" + EndOffset + "]");
			builder.AppendLine();
			foreach (IAstNode child in children) {
				if (child != null)
					builder.Append(child.ToTreeString(indentLevel + 1));
			}
			return builder.ToString();
		}

		/// <summary>Returns the tree string of the node.</summary>
		public override string ToString() {
			return ToTreeString(0);
		}

	}

}
