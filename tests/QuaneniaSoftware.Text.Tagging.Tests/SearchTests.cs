using System.Linq;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.RegularExpressions;
using QuaneniaSoftware.Text.Searching;
using QuaneniaSoftware.Text.Searching.Implementation;
using Xunit;

namespace QuaneniaSoftware.Text.Tagging.Tests {

	public class SearchTests {

		[Fact]
		public void FindNextStartsAfterTheSelectionAndWrapsAround() {
			// In "cat Cat\ncat" the candidate matches start at 0, 4 and 8.
			TextDocument document = new TextDocument("cat Cat\ncat");
			EditorSearchOptions options = new EditorSearchOptions() { FindText = "cat", MatchCase = true };

			// With MatchCase the "Cat" at 4 is skipped, so the first match after the selection is
			// the one at 8.
			ISearchResultSet first = SnapshotSearcher.FindNext(document.CurrentSnapshot, new TextRange(0, 3), options);
			Assert.Equal(new TextRange(8, 11), first.Results.Single().FindRange);
			Assert.False(first.PassedDocumentEnd);

			// Nothing follows offset 11, so the search wraps to the start and sets
			// PassedDocumentEnd.
			ISearchResultSet wrapped = SnapshotSearcher.FindNext(document.CurrentSnapshot, new TextRange(8, 11), options);
			Assert.Equal(new TextRange(0, 3), wrapped.Results.Single().FindRange);
			Assert.True(wrapped.PassedDocumentEnd);

			options.MatchCase = false;
			options.SearchUp = true;
			// Ignoring case and searching up from 8, the "Cat" at 4 is found before any wrap.
			Assert.Equal(new TextRange(4, 7), SnapshotSearcher.FindNext(document.CurrentSnapshot, new TextRange(8, 11), options).Results.Single().FindRange);
		}

		[Fact]
		public void ReplaceNextReplacesAMatchingSelectionThenFindsTheNext() {
			TextDocument document = new TextDocument("a.b a.b axb");
			EditorSearchOptions options = new EditorSearchOptions() { FindText = "a.b", ReplaceText = "$0!" };

			// The selection is not a match: only find
			ISearchResultSet found = SnapshotSearcher.ReplaceNext(document.CurrentSnapshot, new TextRange(0, 1), options);
			// The match at 0 begins before the selection end, so the search moves on to 4. "axb"
			// is no plain match.
			Assert.Equal(new TextRange(4, 7), found.Results.Single().FindRange);
			Assert.Equal("a.b a.b axb", document.CurrentSnapshot.Text);

			// Plain text: "." and "$0" are literal
			ISearchResultSet replaced = SnapshotSearcher.ReplaceNext(document.CurrentSnapshot, new TextRange(4, 7), options);
			Assert.Equal("a.b $0! axb", document.CurrentSnapshot.Text);
			// "$0!" has the same length as "a.b", so the replaced range stays 4 to 7. The next
			// find then wraps to 0.
			Assert.Equal(new TextRange(4, 7), replaced.Results[0].ReplaceRange);
			Assert.Equal(new TextRange(0, 3), replaced.Results[1].FindRange);
		}

		[Fact]
		public void ReplaceAllPlainAndWithARegularExpression() {
			TextDocument document = new TextDocument("x1 y22 x3");
			EditorSearchOptions options = new EditorSearchOptions() { FindText = "x", ReplaceText = "xx" };
			Assert.Equal(2, SnapshotSearcher.ReplaceAll(document.CurrentSnapshot, options).Results.Count);
			Assert.Equal("xx1 y22 xx3", document.CurrentSnapshot.Text);

			options.PatternProvider = SearchPatternProviders.RegularExpression;
			options.FindText = @"([a-z]+)(\d+)";
			options.ReplaceText = "$2$1";
			ISearchResultSet results = SnapshotSearcher.ReplaceAll(document.CurrentSnapshot, options);
			// Each match swaps its letters and digits with no change in length, so the ranges stay
			// 0-3, 4-7 and 8-11.
			Assert.Equal("1xx 22y 3xx", document.CurrentSnapshot.Text);
			Assert.Equal(new[] { new TextRange(0, 3), new TextRange(4, 7), new TextRange(8, 11) }, results.Results.Select(r => r.ReplaceRange).ToArray());

			// One change: one undo restores the text
			document.UndoHistory.Undo();
			Assert.Equal("xx1 y22 xx3", document.CurrentSnapshot.Text);
		}

		[Fact]
		public void AnInvalidPatternThrowsInvalidRegexPatternException() {
			TextDocument document = new TextDocument("abc");
			EditorSearchOptions options = new EditorSearchOptions() { FindText = "a(b", PatternProvider = SearchPatternProviders.RegularExpression };
			// "a(b" has an unclosed group.
			InvalidRegexPatternException ex = Assert.Throws<InvalidRegexPatternException>(() => SnapshotSearcher.FindNext(document.CurrentSnapshot, new TextRange(0), options));
			Assert.Equal("a(b", ex.Pattern);

			// The same text is a valid plain pattern
			options.PatternProvider = SearchPatternProviders.Normal;
			options.FindText = "(";
			Assert.Empty(SnapshotSearcher.FindNext(document.CurrentSnapshot, new TextRange(0), options).Results);
		}

	}

}
