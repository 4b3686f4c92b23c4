using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

/// <summary>Represents a schema node that returns the first child node of the match with the specified label.</summary>
internal class LabelledChildNode : TreeConstructionNodeBase {
    private string group;

    /// <summary>Initializes a new instance of the <see cref="LabelledChildNode"/> class.</summary>
    /// <param name="group">The group in which to include.</param>
    public LabelledChildNode(string group) {
        if (string.IsNullOrEmpty(group)) throw new System.ArgumentNullException("group");
        this.group = group;
    }

    /// <summary>Creates an AST node.</summary>
    /// <param name="matches">The <see cref="IAstNodeMatchCollection"/> that are the results of the parsing.</param>
    /// <returns>An AST node.</returns>
    public override IAstNode CreateNode(IAstNodeMatchCollection matches) {
        if (matches != null) {
            foreach (IAstNodeMatch match in matches) {
                if (match.Label == this.group) {
                    // Only return the first child of the group
                    if (match.Node.HasChildren && match.Node.Children.Count > 0)
                        return match.Node.Children[0];
                    break;
                }
            }
        }

        return null;
    }

    /// <summary>Writes the schema node to an EBNF string.</summary>
    /// <returns>The schema node as an EBNF string.</returns>
    public override string ToEbnfString() {
        return "[" + this.group + "]";
    }
}
