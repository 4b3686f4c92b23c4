using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Parsing.LLParser {

	/// <summary>A node matched while parsing, with the label it was matched under.</summary>
	public interface IAstNodeMatch {

		/// <summary>Gets or sets the label.</summary>
		string Label { get; set; }

		/// <summary>Gets the matched node.</summary>
		IAstNode Node { get; }

	}

	/// <summary>The matches of one level, in text order.</summary>
	public interface IAstNodeMatchCollection : IEnumerable<IAstNodeMatch> {

		/// <summary>Gets the offset that follows the matches.</summary>
		int EndOffset { get; }

		/// <summary>Gets the offset where the matches start.</summary>
		int StartOffset { get; }

	}

	/// <summary>Builds the AST while parsing.</summary>
	public interface IAstNodeBuilder {

		/// <summary>Gets the matches of the current level.</summary>
		IAstNodeMatchCollection Matches { get; }

		/// <summary>Gets the root node, or <c>null</c> before one is built.</summary>
		IAstNode RootNode { get; }

	}

}
