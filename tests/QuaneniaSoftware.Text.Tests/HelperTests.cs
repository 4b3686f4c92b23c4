using System.Collections.Generic;
using System.Threading;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Utility;
using Xunit;

namespace QuaneniaSoftware.Text.Tests {

	public class HelperTests {

		[Fact]
		public void LanguageLineCommenterCommentsAndUncommentsTheTouchedLines() {
			SyntaxLanguage language = new SyntaxLanguage("C#");
			language.RegisterService<ILineCommenter>(new LineCommenter("//"));
			CodeDocument document = new CodeDocument("  a\n    b\n\nc");
			document.Language = language;

			ILineCommenter commenter = ((IServiceLocator)document.Language).GetService<ILineCommenter>();
			// The range ends at the start of the last line, which is left out
			Assert.True(commenter.Comment(new TextSnapshotRange(document.CurrentSnapshot, 1, 11), new TextChangeOptions()));
			Assert.Equal("  //a\n  //  b\n\nc", document.CurrentSnapshot.Text);
			Assert.True(commenter.Uncomment(document.CurrentSnapshot.SnapshotRange, null));
			Assert.Equal("  a\n    b\n\nc", document.CurrentSnapshot.Text);
			Assert.False(commenter.Uncomment(document.CurrentSnapshot.SnapshotRange, null));

			// The plain formatter trims the trailing whitespace of the touched lines
			language.RegisterService<ITextFormatter>(new TextFormatter());
			document.SetText("a \nb\t\nc  ");
			document.Language.GetTextFormatter().Format(new TextSnapshotRange(document.CurrentSnapshot, 3, 5));
			Assert.Equal("a \nb\nc  ", document.CurrentSnapshot.Text);
		}

		[Fact]
		public void TextRangeRules() {
			TextRange reversed = new TextRange(8, 3);
			Assert.Equal(-5, reversed.Length);
			Assert.Equal(5, reversed.AbsoluteLength);
			Assert.Equal(new TextRange(3, 8), reversed.NormalizedTextRange);
			reversed.Normalize();
			Assert.Equal(3, reversed.StartOffset);
			Assert.Equal(new TextRange(1, 8), TextRange.Union(new TextRange(5, 1), reversed));
			Assert.True(reversed.Contains(3) && !reversed.Contains(8));
			// Touching ranges intersect but do not overlap
			Assert.True(reversed.IntersectsWith(new TextRange(8, 9)));
			Assert.False(reversed.OverlapsWith(new TextRange(8, 9)));
			Assert.True(TextRange.Deleted.IsDeleted);
			Assert.Equal(new TextRange(4, 6), TextRange.FromSpan(4, 2));

			TextPositionRange positions = new TextPositionRange(new TextPosition(3, 1), new TextPosition(1, 4));
			Assert.Equal(3, positions.Lines);
			Assert.Equal(new TextPosition(1, 4), positions.FirstPosition);
			Assert.True(positions.IntersectsWith(new TextPosition(2, 99)));
			Assert.False(positions.IntersectsWith(new TextPosition(3, 2)));
			Assert.True(TextPosition.Empty.IsEmpty && (new TextPosition(0, 5) < new TextPosition(1, 0)));
		}

		[Fact]
		public void NormalizedRangeCollectionSortsAndMerges() {
			ITextSnapshot snapshot = new TextDocument("0123456789").CurrentSnapshot;
			TextSnapshotRange[] ranges = {
				new TextSnapshotRange(snapshot, 7, 9), new TextSnapshotRange(snapshot, 4, 2), new TextSnapshotRange(snapshot, 3, 5),
				new TextSnapshotRange(snapshot, 5, 6), TextSnapshotRange.Deleted
			};
			NormalizedTextSnapshotRangeCollection merged = new NormalizedTextSnapshotRangeCollection(ranges);
			Assert.Equal(new[] { new TextRange(2, 6), new TextRange(7, 9) }, new[] { merged[0].TextRange, merged[1].TextRange });
			NormalizedTextSnapshotRangeCollection apart = new NormalizedTextSnapshotRangeCollection(ranges, false);
			Assert.Equal(3, apart.Count);
			Assert.Equal(new TextRange(5, 6), apart[1].TextRange);
		}

		[Fact]
		public void StringHelperIndentsAndTrims() {
			Assert.Equal("\t\t  ", StringHelper.GetIndentText(false, 4, 10));
			Assert.Equal("      ", StringHelper.GetIndentText(true, 4, 6));
			string text = "a  \r\nb\t\nc ";
			Assert.True(StringHelper.TrimTrailingWhitespace(ref text));
			Assert.Equal("a\r\nb\nc", text);
			Assert.False(StringHelper.TrimTrailingWhitespace(ref text));
		}

		[Fact]
		public void TypeResolverFindsTypesByNameAndAssembly() {
			Assert.Equal(typeof(TextDocument), TypeResolver.Resolve("QuaneniaSoftware.Text.Implementation.TextDocument, QuaneniaSoftware.Text"));
			Assert.Null(TypeResolver.Resolve("No.Such.Type, QuaneniaSoftware.Text"));
		}

		[Fact]
		public void SimpleDataStoreConvertsTextFormats() {
			SimpleDataStore store = new SimpleDataStore();
			store.SetData("Text", "abc", true);
			store.SetData("Custom", 5, false);
			Assert.Equal("abc", store.GetData("UnicodeText"));
			Assert.True(store.GetDataPresent("Custom"));
			store.SetData("Text", "abc", false);
			Assert.False(store.GetDataPresent("UnicodeText"));
		}

		private class Item : IOrderable {
			public Item(string key, params Ordering[] orderings) { this.Key = key; this.Orderings = orderings; }
			public string Key { get; private set; }
			public IEnumerable<Ordering> Orderings { get; private set; }
		}

		[Fact]
		public void OrderableHelperPlacesItemsBeforeAndAfterOthers() {
			Item[] sorted = OrderableHelper.Sort(new[] {
				new Item("a", new Ordering("c", OrderPlacement.After)), new Item("b"), new Item("c", new Ordering("b", OrderPlacement.Before)), new Item("d", new Ordering("x", OrderPlacement.Before))
			});
			Assert.Equal("c,a,b,d", string.Join(",", System.Array.ConvertAll(sorted, item => item.Key)));
		}

		[Fact]
		public void UniversalTimerTicksOnceOrRepeatedly() {
			int ticks = 0;
			using (ManualResetEvent done = new ManualResetEvent(false)) {
				UniversalTimer timer = new UniversalTimer(t => { if (Interlocked.Increment(ref ticks) == 3) { t.Stop(); done.Set(); } }, 10);
				timer.Start(0);
				Assert.True(done.WaitOne(5000));
				Assert.False(timer.IsRunning);

				int onceTicks = 0;
				UniversalTimer once = new UniversalTimer(t => { Interlocked.Increment(ref onceTicks); done.Set(); }, 10);
				done.Reset();
				once.StartOnce(0, 20);
				Assert.True(done.WaitOne(5000));
				Thread.Sleep(100);
				Assert.Equal(1, onceTicks);
				Assert.False(once.IsRunning);
			}
		}
	}
}
