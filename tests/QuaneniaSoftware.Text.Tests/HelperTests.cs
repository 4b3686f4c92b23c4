using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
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
			// The markers go at column 2, the smallest indent among the touched lines. The empty
			// line is left alone.
			Assert.Equal("  //a\n  //  b\n\nc", document.CurrentSnapshot.Text);
			Assert.True(commenter.Uncomment(document.CurrentSnapshot.SnapshotRange, null));
			Assert.Equal("  a\n    b\n\nc", document.CurrentSnapshot.Text);
			// Nothing is left to uncomment, so the result is false.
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
			// A reversed range has a negative Length.
			Assert.Equal(-5, reversed.Length);
			Assert.Equal(5, reversed.AbsoluteLength);
			Assert.Equal(new TextRange(3, 8), reversed.NormalizedTextRange);
			// Normalize reorders the offsets of this value itself.
			reversed.Normalize();
			Assert.Equal(3, reversed.StartOffset);
			// Both ranges are normalized before the union: 1-5 and 3-8 give 1-8.
			Assert.Equal(new TextRange(1, 8), TextRange.Union(new TextRange(5, 1), reversed));
			// The end offset is exclusive.
			Assert.True(reversed.Contains(3) && !reversed.Contains(8));
			// Touching ranges intersect but do not overlap
			Assert.True(reversed.IntersectsWith(new TextRange(8, 9)));
			Assert.False(reversed.OverlapsWith(new TextRange(8, 9)));
			Assert.True(TextRange.Deleted.IsDeleted);
			// FromSpan takes a start offset and a length.
			Assert.Equal(new TextRange(4, 6), TextRange.FromSpan(4, 2));

			TextPositionRange positions = new TextPositionRange(new TextPosition(3, 1), new TextPosition(1, 4));
			Assert.Equal(3, positions.Lines);
			Assert.Equal(new TextPosition(1, 4), positions.FirstPosition);
			Assert.True(positions.IntersectsWith(new TextPosition(2, 99)));
			Assert.False(positions.IntersectsWith(new TextPosition(3, 2)));
			// Lines compare before characters.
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
			// Normalized, 2-4 and 3-5 overlap and merge with the touching 5-6 into 2-6. The gap at
			// 6 keeps 7-9 apart, and Deleted is dropped.
			Assert.Equal(new[] { new TextRange(2, 6), new TextRange(7, 9) }, new[] { merged[0].TextRange, merged[1].TextRange });
			NormalizedTextSnapshotRangeCollection apart = new NormalizedTextSnapshotRangeCollection(ranges, false);
			// With false, touching ranges stay separate, giving 2-5, 5-6 and 7-9.
			Assert.Equal(3, apart.Count);
			Assert.Equal(new TextRange(5, 6), apart[1].TextRange);
		}
	}
}
