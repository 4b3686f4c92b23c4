using System.Collections.Generic;
using System.Globalization;

namespace QuaneniaSoftware.Products.Text.LLParser {

	/// <summary>The names of the LL parser's string resources.</summary>
	internal static class SRName {
		/// <summary>
		/// Each constant's value equals its name and serves as the key into StringResources.
		/// </summary>
		public const string DefinitionArgExceptionObjectPropertyDoesNotHaveGetMethod = "DefinitionArgExceptionObjectPropertyDoesNotHaveGetMethod";
		public const string DefinitionArgExceptionObjectPropertyDoesNotHaveSetMethod = "DefinitionArgExceptionObjectPropertyDoesNotHaveSetMethod";
		public const string DefinitionArgExceptionObjectPropertyIdentifierExpressionBodyInvalid = "DefinitionArgExceptionObjectPropertyIdentifierExpressionBodyInvalid";
		public const string DefinitionArgExceptionObjectPropertyNameIsNotPublicProperty = "DefinitionArgExceptionObjectPropertyNameIsNotPublicProperty";
		public const string DefinitionArgExceptionObjectPropertyNoHandlerExists = "DefinitionArgExceptionObjectPropertyNoHandlerExists";
		public const string ExGrammarAmbiguousAlternatives = "ExGrammarAmbiguousAlternatives";
		public const string ExGrammarCircularDependency = "ExGrammarCircularDependency";
		public const string ExGrammarNoProduction = "ExGrammarNoProduction";
		public const string ExGrammarNoRoot = "ExGrammarNoRoot";
		public const string ExParserInvalidOpCode = "ExParserInvalidOpCode";
		public const string LLParser_AstNodePropertyCannotBeWrittenTo = "LLParser_AstNodePropertyCannotBeWrittenTo";
		public const string LLParser_AstNodePropertyTypeNotSupported = "LLParser_AstNodePropertyTypeNotSupported";
		public const string LLParser_AstNodeSimpleMemberExpression = "LLParser_AstNodeSimpleMemberExpression";
		public const string LLParser_AstNodeSimplePropertyNameExpected = "LLParser_AstNodeSimplePropertyNameExpected";
		public const string ParseErrorCompletedParsingBeforeEof = "ParseErrorCompletedParsingBeforeEof";
		public const string ParseErrorExpected = "ParseErrorExpected";
		// A hidden key: its text is its name.
		public const string aa = "aa";
	}

	/// <summary>Returns the LL parser's strings.</summary>
	internal static class StringResources {

		/// <summary>
		/// The arguments must cover every placeholder in a text: ExGrammarAmbiguousAlternatives
		/// needs three, and with fewer, string.Format throws FormatException.
		/// </summary>
		private static readonly Dictionary<string, string> strings = new Dictionary<string, string>() {
			{ SRName.DefinitionArgExceptionObjectPropertyDoesNotHaveGetMethod, "The property '{1}' of '{0}' has no get method." },
			{ SRName.DefinitionArgExceptionObjectPropertyDoesNotHaveSetMethod, "The property '{1}' of '{0}' has no set method." },
			{ SRName.DefinitionArgExceptionObjectPropertyIdentifierExpressionBodyInvalid, "The property expression for '{0}' must name a member." },
			{ SRName.DefinitionArgExceptionObjectPropertyNameIsNotPublicProperty, "'{1}' is not a public property of '{0}'." },
			{ SRName.DefinitionArgExceptionObjectPropertyNoHandlerExists, "No handler exists for the property '{1}' of '{0}' of type '{2}'." },
			{ SRName.ExGrammarAmbiguousAlternatives, "The alternatives '{0}' and '{1}' both start with '{2}'." },
			{ SRName.ExGrammarCircularDependency, "The grammar has a circular dependency at '{0}'." },
			{ SRName.ExGrammarNoProduction, "The non-terminal '{0}' has no production." },
			{ SRName.ExGrammarNoRoot, "The grammar '{0}' has no root non-terminal." },
			{ SRName.ExParserInvalidOpCode, "Invalid parser op code {0}." },
			{ SRName.LLParser_AstNodePropertyCannotBeWrittenTo, "The property '{1}' of '{0}' cannot be written to." },
			{ SRName.LLParser_AstNodePropertyTypeNotSupported, "The type '{2}' of the property '{1}' of '{0}' is not supported." },
			{ SRName.LLParser_AstNodeSimpleMemberExpression, "The property expression for '{0}' must be a simple member expression." },
			{ SRName.LLParser_AstNodeSimplePropertyNameExpected, "'{1}' of '{0}' is not a property." },
			{ SRName.ParseErrorCompletedParsingBeforeEof, "Parsing completed before the end of the input." },
			{ SRName.ParseErrorExpected, "{0} expected" },
		};

		/// <summary>Returns the string of the name, formatted with the arguments when there are any.</summary>
		public static string GetString(string name, params object[] args) {
			string text;
			// A null or unknown name becomes its own text.
			if ((name == null) || !strings.TryGetValue(name, out text))
				text = name;
			// An unknown name comes back unchanged and its arguments are ignored, so it never
			// reaches string.Format. A text called with no arguments keeps its braces as written.
			if ((args == null) || (args.Length == 0) || (text == name))
				return text;
			// For example, ParseErrorExpected with "')'" gives "')' expected"; the arguments are
			// formatted in the current culture.
			return string.Format(CultureInfo.CurrentCulture, text, args);
		}

	}

}
