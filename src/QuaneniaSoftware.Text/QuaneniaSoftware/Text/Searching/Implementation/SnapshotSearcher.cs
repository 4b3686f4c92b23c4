using System;
using System.Text.RegularExpressions;
using QuaneniaSoftware.Text.RegularExpressions;

namespace QuaneniaSoftware.Text.Searching.Implementation {

	/// <summary>
	/// Finds and replaces the text of a snapshot that matches the pattern of an <see cref="IEditorSearchOptions"/>.
	/// </summary>
	public static class SnapshotSearcher {

		/// <summary>Returns the regular expression for the options.</summary>
		/// <exception cref="InvalidRegexPatternException">The pattern is not a valid regular expression.</exception>
		public static Regex CreateRegex(IEditorSearchOptions options, bool rightToLeft) {
			if (options == null)
				throw new ArgumentNullException("options");
			ISearchPatternProvider provider = options.PatternProvider ?? SearchPatternProviders.Normal;
			string pattern = provider.GetFindPattern(options.FindText);
			if (options.MatchWholeWord)
				pattern = @"(?<!\w)(?:" + pattern + @")(?!\w)";

			RegexOptions regexOptions = RegexOptions.Multiline | RegexOptions.CultureInvariant;
			if (!options.MatchCase)
				regexOptions |= RegexOptions.IgnoreCase;
			if (rightToLeft)
				regexOptions |= RegexOptions.RightToLeft;
			try {
				return new Regex(pattern, regexOptions);
			}
			catch (ArgumentException ex) {
				throw new InvalidRegexPatternException(pattern, ex.Message, ex);
			}
		}

		/// <summary>Finds the next match after the selection (before it when searching up), wrapping at the document end.</summary>
		/// <param name="snapshot">The snapshot to search.</param>
		/// <param name="selection">The selected range, where the search starts.</param>
		/// <param name="options">The search options.</param>
		/// <returns>A set holding the match, or no result.</returns>
		public static ISearchResultSet FindNext(ITextSnapshot snapshot, TextRange selection, IEditorSearchOptions options) {
			if (snapshot == null)
				throw new ArgumentNullException("snapshot");
			SearchResultSet resultSet = new SearchResultSet();
			if ((options == null) || String.IsNullOrEmpty(options.FindText))
				return resultSet;

			Regex regex = CreateRegex(options, options.SearchUp);
			string text = snapshot.Text;
			int first = Math.Max(0, Math.Min(text.Length, selection.FirstOffset));
			int last = Math.Max(first, Math.Min(text.Length, selection.LastOffset));

			Match match;
			if (options.SearchUp) {
				match = regex.Match(text, first);
				if ((match.Success) && (match.Length == 0) && (match.Index == first) && (first == last))
					match = (first > 0 ? regex.Match(text, first - 1) : Match.Empty);
				if (!match.Success) {
					match = regex.Match(text, text.Length);
					resultSet.PassedDocumentEnd = match.Success;
				}
			}
			else {
				match = regex.Match(text, last);
				if ((match.Success) && (match.Length == 0) && (match.Index == first) && (first == last))
					match = (last < text.Length ? regex.Match(text, last + 1) : Match.Empty);
				if (!match.Success) {
					match = regex.Match(text, 0);
					resultSet.PassedDocumentEnd = match.Success;
				}
			}

			if (match.Success)
				resultSet.Results.Add(new SearchResult(new TextRange(match.Index, match.Index + match.Length), TextRange.Deleted, null));
			return resultSet;
		}

		/// <summary>Replaces the selection if it is a match, then finds the next match.</summary>
		/// <param name="snapshot">The snapshot to search; its document is changed.</param>
		/// <param name="selection">The selected range.</param>
		/// <param name="options">The search options.</param>
		/// <returns>A set holding the replacement (if one was made) and then the next match (if any), in the new snapshot.</returns>
		public static ISearchResultSet ReplaceNext(ITextSnapshot snapshot, TextRange selection, IEditorSearchOptions options) {
			if (snapshot == null)
				throw new ArgumentNullException("snapshot");
			if ((options == null) || String.IsNullOrEmpty(options.FindText))
				return new SearchResultSet();

			Regex regex = CreateRegex(options, false);
			string text = snapshot.Text;
			int first = Math.Max(0, Math.Min(text.Length, selection.FirstOffset));
			int last = Math.Max(first, Math.Min(text.Length, selection.LastOffset));
			Match match = regex.Match(text, first);

			SearchResult replacement = null;
			if ((match.Success) && (match.Index == first) && (match.Index + match.Length == last)) {
				ISearchPatternProvider provider = options.PatternProvider ?? SearchPatternProviders.Normal;
				string replaceText = match.Result(provider.GetReplacePattern(options.ReplaceText));
				if (snapshot.Document.ReplaceText(TextChangeTypes.TextReplacement, first, last - first, replaceText)) {
					replacement = new SearchResult(new TextRange(first, last), new TextRange(first, first + replaceText.Length), replaceText);
					snapshot = snapshot.Document.CurrentSnapshot;
					selection = replacement.ReplaceRange;
				}
			}

			ISearchResultSet resultSet = FindNext(snapshot, selection, options);
			if (replacement != null)
				resultSet.Results.Insert(0, replacement);
			return resultSet;
		}

		/// <summary>Replaces every match in the snapshot with one text change.</summary>
		/// <param name="snapshot">The snapshot to search; its document is changed.</param>
		/// <param name="options">The search options.</param>
		/// <returns>A set holding one result per replacement, in document order.</returns>
		public static ISearchResultSet ReplaceAll(ITextSnapshot snapshot, IEditorSearchOptions options) {
			if (snapshot == null)
				throw new ArgumentNullException("snapshot");
			SearchResultSet resultSet = new SearchResultSet();
			if ((options == null) || String.IsNullOrEmpty(options.FindText))
				return resultSet;

			Regex regex = CreateRegex(options, false);
			ISearchPatternProvider provider = options.PatternProvider ?? SearchPatternProviders.Normal;
			string replacePattern = provider.GetReplacePattern(options.ReplaceText);
			ITextChange change = snapshot.CreateTextChange(TextChangeTypes.TextReplacement, null);

			// The operations apply in order, each to the text left by the ones before it
			int delta = 0;
			foreach (Match match in regex.Matches(snapshot.Text)) {
				string replaceText = match.Result(replacePattern);
				change.ReplaceText(match.Index + delta, match.Length, replaceText);
				resultSet.Results.Add(new SearchResult(new TextRange(match.Index, match.Index + match.Length), new TextRange(match.Index + delta, match.Index + delta + replaceText.Length), replaceText));
				delta += replaceText.Length - match.Length;
			}

			if ((resultSet.Results.Count > 0) && (!change.Apply()))
				resultSet.Results.Clear();
			return resultSet;
		}

	}

}
