/*
 * Finds the completion item whose text starts with the typed text. A case-insensitive match is
 * taken first; when matching is case sensitive, a later exact-case match replaces it. When
 * uniqueFullMatchOnly is set, a second match returns a partial selection instead.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
internal class StartsWithCompletionItemMatcher : RegexCompletionItemMatcherBase
{
	/// <summary>
	/// Text behind the cached case-insensitive regex in base.Regex.
	/// </summary>
	private string _matchedText;

	public override string Key
	{
		get
		{
			return "";
		}
	}

	public override CompletionSelection Match(ICompletionSession session, IEnumerable items, string text, bool uniqueFullMatchOnly)
	{
		if (session == null)
		{
			throw new ArgumentNullException("session");
		}
		if (items == null)
		{
			throw new ArgumentNullException("items");
		}
		if (text == null)
		{
			throw new ArgumentNullException("text");
		}
		bool isCaseSensitive = (session.MatchOptions & CompletionMatchOptions.IsCaseInsensitive) == 0;
		bool useDisplayText = (session.MatchOptions & CompletionMatchOptions.TargetsDisplayText) == CompletionMatchOptions.TargetsDisplayText;
		ICompletionItem completionItem = null;
		bool needsUniqueMatch = false;
		// Rebuilt on every call; only the case-insensitive regex is cached.
		Regex caseSensitiveRegex = GetRegex(text, ignoreCase: false);
		if (text != _matchedText)
		{
			_matchedText = text;
			base.Regex = GetRegex(text);
		}
		Regex regex = base.Regex;
		if (regex == null)
		{
			return null;
		}
		foreach (ICompletionItem item in items)
		{
			// The display text is the fallback when AutoCompletePreText is null.
			string targetText = (useDisplayText ? item.Text : (item.AutoCompletePreText ?? item.Text)) ?? string.Empty;
			if (!regex.IsMatch(targetText))
			{
				continue;
			}
			// A second match in unique mode means the prefix is ambiguous.
			if (needsUniqueMatch)
			{
				return new CompletionSelection(completionItem, CompletionSelectionState.Partial);
			}
			if (completionItem == null)
			{
				completionItem = item;
				needsUniqueMatch = uniqueFullMatchOnly;
			}
			if (!isCaseSensitive && !needsUniqueMatch)
			{
				break;
			}
			// With text "ab" and items "Abc" and "abd", "Abc" is kept first, then "abd" replaces
			// it and ends the loop.
			if (caseSensitiveRegex.IsMatch(targetText))
			{
				completionItem = item;
				if (!needsUniqueMatch)
				{
					break;
				}
			}
		}
		if (completionItem == null)
		{
			return null;
		}
		return new CompletionSelection(completionItem, CompletionSelectionState.Full);
	}

	protected override Regex GetRegex(string text)
	{
		return GetRegex(text, ignoreCase: true);
	}

	private static Regex GetRegex(string text, bool ignoreCase)
	{
		// The text is escaped, so "a.b" matches "a.bc" but not "axb"; Singleline lets the tail
		// span newlines.
		string pattern = "^(" + Regex.Escape(text) + ").*$";
		return new Regex(pattern, RegexOptions.Singleline | (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None));
	}
}
