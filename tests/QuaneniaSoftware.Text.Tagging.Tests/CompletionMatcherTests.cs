using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Xunit;

namespace QuaneniaSoftware.Text.Tagging.Tests {

	public class CompletionMatcherTests {

		// The matchers and the filter are internal to the editor assembly
		private static T Create<T>(string name) {
			// The types are internal, so the nonPublic flag lets their non-public constructors be
			// used.
			return (T)Activator.CreateInstance(typeof(CompletionItem).Assembly.GetType("QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation." + name), true);
		}

		private static readonly ICompletionItemMatcher StartsWith = Create<ICompletionItemMatcher>("StartsWithCompletionItemMatcher");
		private static readonly ICompletionItemMatcher Fuzzy = Create<ICompletionItemMatcher>("FuzzyCompletionItemMatcher");
		private static readonly ICompletionItemMatcher Shorthand = Create<ICompletionItemMatcher>("ShorthandCompletionItemMatcher");

		private class Matchers : List<ICompletionItemMatcher>, ICompletionItemMatcherCollection {
		}

		// The session members the matchers and the filter read
		private class Session : ICompletionSession {
			private readonly Matchers matchers = new Matchers();
			public Session(string typedText, CompletionMatchOptions options, params ICompletionItemMatcher[] itemMatchers) {
				TypedText = typedText;
				MatchOptions = options;
				foreach (ICompletionItemMatcher matcher in itemMatchers)
					matchers.Add(matcher);
			}
			public string TypedText { get; set; }
			public CompletionMatchOptions MatchOptions { get; set; }
			public ICompletionItemMatcherCollection ItemMatchers { get { return matchers; } }
			public bool CanHighlightMatchedText { get; set; }
			public ICompletionItemCollection Items { get { return null; } }
			public CompletionSelection Selection { get { return null; } }
			public bool IsOpen { get { return true; } }
			public IIntelliPromptSessionType SessionType { get { return null; } }
			public void Commit() { }
			public void Close(bool sendNotification) { }
			public void Reposition() { }
		}

		/// <summary>
		/// Order matters: Apple precedes apricot, so a caseless "ap" finds Apple first.
		/// </summary>
		private static readonly ICompletionItem[] Items = { new CompletionItem("Apple"), new CompletionItem("apricot"), new CompletionItem("GetFileName"), new CompletionItem("Banana") };

		private static string Text(CompletionSelection selection) {
			return (selection == null ? null : selection.Item.Text + "/" + selection.State);
		}

		private static string Highlights(ICompletionItemMatcher matcher, ICompletionSession session, string itemText) {
			var ranges = matcher.GetHighlightedTextRanges(session, new CompletionItem(itemText), session.TypedText);
			return (ranges == null ? null : string.Join(",", ranges.Select(r => itemText.Substring(r.StartOffset, r.Length))));
		}

		[Fact]
		public void StartsWithMatchesThePrefixPreferringTheSameCase() {
			ICompletionItemMatcher matcher = StartsWith;
			Session caseless = new Session("ap", CompletionMatchOptions.IsCaseInsensitive);
			Session caseSensitive = new Session("ap", CompletionMatchOptions.None);

			Assert.Equal("Apple/Full", Text(matcher.Match(caseless, Items, "ap", false)));
			// Case-sensitive "ap" matches only apricot.
			Assert.Equal("apricot/Full", Text(matcher.Match(caseSensitive, Items, "ap", false)));
			// Two items start with "ap": no unique full match, the first is a partial one
			Assert.Equal("Apple/Partial", Text(matcher.Match(caseless, Items, "ap", true)));
			// A prefix that only one item has gives a full match even with the last argument true.
			Assert.Equal("Banana/Full", Text(matcher.Match(caseless, Items, "ban", true)));
			Assert.Null(matcher.Match(caseless, Items, "cherry", false));
			// The highlight takes the item's own casing.
			Assert.Equal("Ap", Highlights(matcher, caseless, "Apple"));
		}

		[Fact]
		public void FuzzyMatchesAcronymsOnlyWhenEnabled() {
			ICompletionItemMatcher matcher = Fuzzy;
			Session acronyms = new Session("gfn", CompletionMatchOptions.UseAcronyms | CompletionMatchOptions.IsCaseInsensitive);

			Assert.Equal("GetFileName/Full", Text(matcher.Match(acronyms, Items, "gfn", false)));
			// The acronym letters match the capitals of each word.
			Assert.Equal("G,F,N", Highlights(matcher, acronyms, "GetFileName"));
			Assert.Null(matcher.Match(new Session("gfn", CompletionMatchOptions.None), Items, "gfn", false));
		}

		[Fact]
		public void ShorthandMatchesCharactersInOrderOnlyWhenEnabled() {
			ICompletionItemMatcher matcher = Shorthand;
			Session shorthand = new Session("pct", CompletionMatchOptions.UseShorthand);

			// p, c and t appear in this order only in apricot.
			Assert.Equal("apricot/Full", Text(matcher.Match(shorthand, Items, "pct", false)));
			Assert.Equal("p,c,t", Highlights(matcher, shorthand, "apricot"));
			Assert.Null(matcher.Match(new Session("pct", CompletionMatchOptions.None), Items, "pct", false));
		}

		[Fact]
		public void DefaultFilterHidesItemsNoMatcherAccepts() {
			ICompletionFilter filter = Create<ICompletionFilter>("DefaultCompletionFilter");
			Session session = new Session("ba", CompletionMatchOptions.IsCaseInsensitive, StartsWith, Shorthand);

			// Filter returns true to hide an item. Banana matches by prefix, and Apple matches no
			// matcher.
			Assert.False(filter.Filter(session, new CompletionItem("Banana")));
			Assert.True(filter.Filter(session, new CompletionItem("Apple")));
			// No typed text: nothing is hidden
			Assert.False(filter.Filter(new Session("", CompletionMatchOptions.None, StartsWith), new CompletionItem("Apple")));
		}

	}

}
