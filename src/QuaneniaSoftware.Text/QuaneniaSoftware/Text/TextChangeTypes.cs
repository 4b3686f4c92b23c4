using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Text {

	/// <summary>The built-in <see cref="ITextChangeType"/> values.</summary>
	public static class TextChangeTypes {
		/// <summary>
		/// Each field is created once at type initialization, so every caller shares one instance
		/// per kind of change. The name passed in matches the field name. Undo and redo reuse the
		/// recorded change's type, so an inverse keeps its original kind.
		/// </summary>
		public static readonly ITextChangeType AutoIndent = new TextChangeType("AutoIndent");
		public static readonly ITextChangeType Backspace = new TextChangeType("Backspace");
		public static readonly ITextChangeType ChangeCase = new TextChangeType("ChangeCase");
		public static readonly ITextChangeType ConvertSpacesToTabs = new TextChangeType("ConvertSpacesToTabs");
		public static readonly ITextChangeType ConvertTabsToSpaces = new TextChangeType("ConvertTabsToSpaces");
		public static readonly ITextChangeType Cut = new TextChangeType("Cut");
		public static readonly ITextChangeType Delete = new TextChangeType("Delete");
		public static readonly ITextChangeType DuplicateLine = new TextChangeType("DuplicateLine");
		public static readonly ITextChangeType Enter = new TextChangeType("Enter");
		public static readonly ITextChangeType Indent = new TextChangeType("Indent");
		public static readonly ITextChangeType OpenLine = new TextChangeType("OpenLine");
		public static readonly ITextChangeType Paste = new TextChangeType("Paste");
		public static readonly ITextChangeType TextReplacement = new TextChangeType("TextReplacement");
		public static readonly ITextChangeType ToggleCase = new TextChangeType("ToggleCase");
		public static readonly ITextChangeType TransposeCharacters = new TextChangeType("TransposeCharacters");
		public static readonly ITextChangeType TransposeLines = new TextChangeType("TransposeLines");
		public static readonly ITextChangeType TransposeWords = new TextChangeType("TransposeWords");
		public static readonly ITextChangeType TrimTrailingWhitespace = new TextChangeType("TrimTrailingWhitespace");
		public static readonly ITextChangeType Typing = new TextChangeType("Typing");
	}
}
