using System;
using System.Text;

namespace QuaneniaSoftware.Text {

	/// <summary>String helpers for editing.</summary>
	public static class StringHelper {

		private static readonly char[] lineTerminators = new char[] { '\r', '\n' };

		/// <summary>Returns whitespace <paramref name="indentAmount"/> columns wide: spaces only, or tabs followed by the spaces left.</summary>
		public static string GetIndentText(bool useSpaces, int tabSize, int indentAmount) {
			if (indentAmount <= 0)
				return string.Empty;
			if (useSpaces || (tabSize <= 0))
				return new string(' ', indentAmount);
			return new string('\t', indentAmount / tabSize) + new string(' ', indentAmount % tabSize);
		}

		/// <summary>Trims trailing whitespace from every line of <paramref name="text"/>; returns whether anything was trimmed.</summary>
		public static bool TrimTrailingWhitespace(ref string text) {
			if (string.IsNullOrEmpty(text))
				return false;
			StringBuilder result = new StringBuilder(text.Length);
			int lineStart = 0;
			while (lineStart <= text.Length) {
				int lineEnd = text.IndexOfAny(lineTerminators, lineStart);
				if (lineEnd == -1)
					lineEnd = text.Length;
				int trimmedEnd = lineEnd;
				while ((trimmedEnd > lineStart) && char.IsWhiteSpace(text[trimmedEnd - 1]))
					trimmedEnd--;
				result.Append(text, lineStart, trimmedEnd - lineStart);
				if (lineEnd == text.Length)
					break;
				int terminatorLength = (((text[lineEnd] == '\r') && (lineEnd + 1 < text.Length) && (text[lineEnd + 1] == '\n')) ? 2 : 1);
				result.Append(text, lineEnd, terminatorLength);
				lineStart = lineEnd + terminatorLength;
			}
			if (result.Length == text.Length)
				return false;
			text = result.ToString();
			return true;
		}
	}
}
