using System;
using System.Collections.Generic;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

namespace QuaneniaSoftware.Text.Parsing.LLParser {

	/// <summary>A condition on the look-ahead that decides whether a term is tried.</summary>
	public interface IMatchCondition {

		/// <summary>Gets the number of can-match callbacks.</summary>
		int CallbackCount { get; }

		/// <summary>Returns the terminals that the condition accepts, or <c>null</c> if the grammar is not compiled.</summary>
		IEnumerable<Terminal> GetFirstSet(Grammar grammar);

	}

	/// <summary>An LL parser for a grammar.</summary>
	public interface ILLParser {

		/// <summary>Gets the grammar.</summary>
		Grammar Grammar { get; }

		/// <summary>Parses the text.</summary>
		ParseResult Parse(string text);

	}

	/// <summary>The exception thrown for a grammar that cannot be compiled.</summary>
	[Serializable]
	public class InvalidGrammarException : Exception {

		/// <summary>Initializes a new instance of the <c>InvalidGrammarException</c> class.</summary>
		public InvalidGrammarException(string message) : base(message) {
		}

	}

	/// <summary>The result of a parse: the AST and the errors.</summary>
	public class ParseResult {

		private readonly bool succeeded;
		private readonly IAstNode ast;
		private readonly IList<IParseError> errors;

		/// <summary>Initializes a new instance of the <c>ParseResult</c> class.</summary>
		public ParseResult(bool succeeded, IAstNode ast, IList<IParseError> errors) {
			this.succeeded = succeeded;
			this.ast = ast;
			this.errors = errors;
		}

		/// <summary>Gets the root of the AST, or <c>null</c>.</summary>
		public IAstNode Ast {
			get { return ast; }
		}

		/// <summary>Gets the errors.</summary>
		public IList<IParseError> Errors {
			get { return errors; }
		}

		/// <summary>Gets whether the root matched.</summary>
		public bool Succeeded {
			get { return succeeded; }
		}

	}

}
