using QuaneniaSoftware.Text.Lexing;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Text;

// Generic node creator that creates an instance of the specified AST node type and assigns it's start and end offset using the
//   defined AST node type.
internal class AstNodeCreator<TAstNode> : AwareNodeCreatorBase<TAstNode>
  where TAstNode : class, IAstNode, new()
{
    /// <summary>
    /// Creates and returns a terminating node with the specified match collection.
    /// </summary>
    /// <param name="matches">A collection of matches that form the node.</param>
    /// <returns>The AST node.</returns>
    public override IAstNode CreateNode(IAstNodeMatchCollection matches)
    {
        if (matches != null)
        {
            TAstNode node;

            node = Activator.CreateInstance<TAstNode>();
            node.EndOffset = matches.EndOffset;
            node.StartOffset = matches.StartOffset;

            IEnumerable<INodeBuilder<TAstNode>> callbackSequence = this.GetCallbackSequence();
            if (callbackSequence != null)
            {
                foreach (INodeBuilder<TAstNode> matchCallback in callbackSequence)
                {
                    if (matchCallback != null)
                        matchCallback.Apply(node, matches);
                }
            }

            return node;
        }

        return null;
    }

    /// <summary>
    /// Returns a string representation of the node creator in EBNF format that describes its behavior.
    /// </summary>
    /// <returns>A string in EBNF format.</returns>
    /// <remarks>Generally this should return the EBNF representation of the node with the label stripped out.</remarks>
    public override string ToEbnfString()
    {
        StringBuilder result = new StringBuilder();
        result.Append(typeof(TAstNode).Name);

        result.Append("");
        IEnumerable<INodeBuilder<TAstNode>> callbackSequence = this.GetCallbackSequence();
        if (callbackSequence != null)
        {
            foreach (INodeBuilder<TAstNode> matchCallback in callbackSequence)
            {
                if (matchCallback != null)
                    result.Append(matchCallback.ToEbnfString());
            }
        }

        return result.ToString();
    }
}
