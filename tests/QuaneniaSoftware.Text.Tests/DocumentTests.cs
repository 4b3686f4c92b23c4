using System.Collections.Generic;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Undo;
using Xunit;

namespace QuaneniaSoftware.Text.Tests {

	public class DocumentTests {

		/// <summary>
		/// Collects each line's text without its terminator.
		/// </summary>
		private static string[] LineTexts(ITextSnapshot snapshot) {
			List<string> texts = new List<string>();
			foreach (ITextSnapshotLine line in snapshot.Lines)
				texts.Add(line.Text);
			return texts.ToArray();
		}

		[Fact]
		public void MultiOperationChangeGivesNewSnapshotLinesAndVersion() {
			TextDocument document = new TextDocument("one\ntwo\nthree");
			ITextSnapshot oldSnapshot = document.CurrentSnapshot;
			TextSnapshotChangedEventArgs raised = null;
			document.TextChanged += (sender, e) => raised = e;

			// Offsets of the original snapshot, in ascending order
			ITextChange change = oldSnapshot.CreateTextChange(TextChangeTypes.Indent, new TextChangeOptions() { OffsetDelta = TextChangeOffsetDelta.SequentialOnly });
			// "one" is 0-3. The insert goes before the "\n" at 7, and the delete removes "th" at
			// 8-10.
			change.ReplaceText(0, 3, "1");
			change.InsertText(7, "\r\nnew");
			change.DeleteText(new TextRange(8, 10));
			Assert.True(change.Apply());

			ITextSnapshot snapshot = document.CurrentSnapshot;
			// The inserted "\r\n" is normalized to "\n", which gives four lines.
			Assert.Equal("1\ntwo\nnew\nree", snapshot.Text);
			Assert.Equal(new[] { "1", "two", "new", "ree" }, LineTexts(snapshot));
			Assert.Equal(1, snapshot.Version.Number);
			Assert.Same(change, oldSnapshot.Version.Change);
			Assert.Same(snapshot.Version, oldSnapshot.Version.Next);
			Assert.Equal("one\ntwo\nthree", oldSnapshot.Text);
			Assert.Same(oldSnapshot, raised.OldSnapshot);
			Assert.Same(snapshot, raised.NewSnapshot);
			// No operation replaces the whole text, so the index is -1.
			Assert.Equal(-1, change.LastTextReplacementOperationIndex);
			// A change applies only once.
			Assert.False(change.Apply());
		}

		[Fact]
		public void OperationOffsetsFollowEarlierOperationsByDefault() {
			// The transpose-words pattern: delete the second word, replace the first, insert at the shifted offset
			TextDocument document = new TextDocument("ab cdef");
			// By default each offset refers to the text left by the earlier operations.
			ITextChange change = document.CreateTextChange(TextChangeTypes.TransposeWords, null);
			TextRange first = new TextRange(0, 2), second = new TextRange(3, 7);
			// Deleting 3 to 7 leaves "ab ".
			change.DeleteText(second);
			change.ReplaceText(first, "cdef");
			// The second word now starts 2 later, because "cdef" is 2 longer than "ab": 3 + (4 -
			// 2) = 5.
			change.InsertText(second.StartOffset + (second.Length - first.Length), "ab");
			Assert.True(change.Apply());
			Assert.Equal("cdef ab", document.CurrentSnapshot.Text);

			ITextChangeRangedOperation operation = (ITextChangeRangedOperation)change.Operations[1];
			Assert.Equal(0, operation.StartOffset);
			Assert.Equal(2, operation.DeletionEndOffset);
			// Operations[1] is the replace: "ab" at 0-2 becomes "cdef", a delta of 4 - 2 = 2.
			Assert.Equal(2, operation.LengthDelta);
		}

		[Fact]
		public void ChangesThatCannotApplyAreRefused() {
			TextDocument document = new TextDocument("text");
			ITextSnapshot stale = document.CurrentSnapshot;
			document.IsReadOnly = true;
			// Read-only blocks a change only when the options ask for the check. Without options
			// it applies.
			Assert.False(document.InsertText(TextChangeTypes.Typing, 0, "x", new TextChangeOptions() { CheckReadOnly = true }));
			Assert.True(document.InsertText(TextChangeTypes.Typing, 0, "x"));
			Assert.Equal("xtext", document.CurrentSnapshot.Text);

			ITextChange change = stale.CreateTextChange(TextChangeTypes.Typing, null);
			change.InsertText(0, "y");
			// This change was built on a snapshot that is no longer current.
			Assert.False(change.Apply());
			// An empty insert changes nothing and reports false.
			Assert.False(document.InsertText(TextChangeTypes.Typing, 0, string.Empty));
			// Offset 3 plus length 5 reaches 8, past the end of "xtext" (length 5).
			Assert.Throws<System.ArgumentOutOfRangeException>(() => document.CreateTextChange(TextChangeTypes.Typing, null).DeleteText(3, 5));
		}

		[Fact]
		public void SetTextIsAWholeTextReplacement() {
			TextDocument document = new TextDocument("old");
			ITextChange change = null;
			document.TextChanged += (sender, e) => change = e.TextChange;
			document.SetText("new\r\ntext\r");
			// Both "\r\n" and a lone "\r" become "\n". The trailing one leaves an empty third
			// line.
			Assert.Equal("new\ntext\n", document.CurrentSnapshot.Text);
			// The single operation replaces the whole text, so its index is 0.
			Assert.Equal(0, change.LastTextReplacementOperationIndex);
			Assert.Equal(3, document.CurrentSnapshot.Lines.Count);
		}

		[Fact]
		public void OffsetsAndPositionsConvertBothWaysAcrossLineEnds() {
			ITextSnapshot snapshot = new TextDocument("ab\ncd\n\nef").CurrentSnapshot;
			for (int offset = 0; offset <= snapshot.Length; offset++)
				Assert.Equal(offset, snapshot.PositionToOffset(snapshot.OffsetToPosition(offset)));

			// An offset on a line terminator maps to the column after the line's text.
			Assert.Equal(new TextPosition(0, 2), snapshot.OffsetToPosition(2));
			Assert.Equal(new TextPosition(1, 0), snapshot.OffsetToPosition(3));
			Assert.Equal(new TextPosition(2, 0), snapshot.OffsetToPosition(6));
			Assert.Equal(new TextPosition(3, 2), snapshot.OffsetToPosition(9));
			// A character past the line end maps to the line end; a line past the end to the snapshot end
			Assert.Equal(5, snapshot.PositionToOffset(new TextPosition(1, 40)));
			Assert.Equal(9, snapshot.PositionToOffset(new TextPosition(9, 0)));

			Assert.Equal(1, snapshot.Lines.IndexOf(5));
			Assert.Equal(2, snapshot.Lines.IndexOf(6));
			Assert.Equal(new TextRange(3, 5), snapshot.Lines.GetLineTextRange(1));
			Assert.True(snapshot.Lines[2].TextRange.IsZeroLength);
			Assert.Equal(4, ((System.Collections.ICollection)snapshot.Lines).Count);
		}

		[Fact]
		public void SubstringsAndIndentFollowTheDocumentSettings() {
			TextDocument document = new TextDocument("\t  x\nab");
			document.TabSize = 4;
			ITextSnapshot snapshot = document.CurrentSnapshot;
			// The tab runs to column 4, and the two spaces then give 6.
			Assert.Equal(6, snapshot.Lines[0].IndentAmount);
			Assert.Equal("x\r\nab", snapshot.GetSubstring(new TextRange(3, 7), LineTerminator.CarriageReturnNewline));
			// A reversed range is read in order, and LineTerminator.None drops the "\n".
			Assert.Equal("xab", snapshot.GetSubstring(new TextRange(7, 3), LineTerminator.None));
			Assert.Equal(new TextRange(5, 7), snapshot.GetWordTextRange(7));
			// Offset 2 lies in the leading whitespace, and that run, 0 to 3, is returned as the
			// word range.
			Assert.Equal(new TextRange(0, 3), snapshot.GetWordTextRange(2));
		}

		[Fact]
		public void ReaderWalksForwardAndBack() {
			ITextSnapshotReader reader = new TextDocument("ab\ncd").CurrentSnapshot.GetReader(0);
			Assert.True(reader.IsAtSnapshotStart && reader.IsAtSnapshotLineStart);
			// ReadCharacter returns the character at the offset, then advances.
			Assert.Equal('a', reader.ReadCharacter());
			Assert.Equal('b', reader.ReadCharacter());
			Assert.True(reader.IsAtSnapshotLineEnd);
			Assert.Equal('\n', reader.ReadCharacter());
			Assert.True(reader.IsAtSnapshotLineStart);
			Assert.Equal('c', reader.Character);
			// ReadCharacterReverse steps back first and returns the "\n" at 2. The peek does not
			// move the reader.
			Assert.Equal('\n', reader.ReadCharacterReverse());
			Assert.Equal('b', reader.PeekCharacterReverse());
			reader.Offset = 5;
			Assert.True(reader.IsAtSnapshotEnd && reader.IsAtSnapshotLineEnd);
			// At the end '\0' is returned and the offset stays at 5.
			Assert.Equal('\0', reader.ReadCharacter());
			Assert.Equal(5, reader.Offset);

			// The buffer reader shares the offset
			ITextBufferReader bufferReader = reader.BufferReader;
			bufferReader.Offset = 0;
			// The second argument bounds the read. The "\n" at 2 lies before 5, so the reader
			// stops just after it, at 3.
			Assert.True(bufferReader.ReadThrough('\n', 5));
			Assert.Equal(3, reader.Offset);
			// There is no "\n" between 3 and 4, so the result is false and the reader stops at the
			// bound.
			Assert.False(bufferReader.ReadThrough('\n', 4));
			Assert.Equal(4, bufferReader.Offset);
		}

		[Fact]
		public void ReaderMovesByWords() {
			ITextSnapshotReader reader = new TextDocument("foo.bar  baz\n  qux").CurrentSnapshot.GetReader(1);
			// "." is at 3, spaces at 7-8, "\n" at 12, spaces at 13-14 and "qux" at 15.
			reader.GoToCurrentWordStart();
			Assert.Equal(0, reader.Offset);
			reader.GoToCurrentWordEnd();
			Assert.Equal(3, reader.Offset);
			reader.GoToNextWordStart();
			// Moving forward skips the "." and stops at the line end at 12.
			Assert.Equal(4, reader.Offset);
			reader.GoToNextWordStart();
			Assert.Equal(9, reader.Offset);
			reader.GoToNextWordStart();
			Assert.Equal(12, reader.Offset);
			reader.GoToNextWordStart();
			// The leading whitespace at 13 is skipped going forward but is a stop going back.
			Assert.Equal(15, reader.Offset);
			reader.GoToPreviousWordStart();
			Assert.Equal(13, reader.Offset);
			reader.GoToPreviousWordStart();
			Assert.Equal(12, reader.Offset);
			reader.GoToPreviousWordStart();
			Assert.Equal(9, reader.Offset);
			reader.GoToPreviousWordStart();
			Assert.Equal(4, reader.Offset);
		}

		[Fact]
		public void VersionRangeTracksEditsBeforeInsideAndAfter() {
			TextDocument document = new TextDocument("hello world foo");
			ITextVersionRange range = new TextSnapshotRange(document.CurrentSnapshot, 6, 11).ToVersionRange(TextRangeTrackingModes.Default);
			ITextSnapshot first = document.CurrentSnapshot;

			document.InsertText(TextChangeTypes.Typing, 0, ">> ");
			// Three inserted characters shift 6-11 to 9-14.
			Assert.Equal(new TextRange(9, 14), range.Translate(document.CurrentSnapshot).TextRange);
			document.ReplaceText(TextChangeTypes.Typing, 10, 1, "OOO");
			// Replacing one character inside the range with three grows it by 2.
			Assert.Equal(new TextRange(9, 16), range.Translate(document.CurrentSnapshot).TextRange);
			// Offset 17 is past the range end at 16, so the range is unchanged.
			document.InsertText(TextChangeTypes.Typing, 17, "bar ");
			TextSnapshotRange translated = range.Translate(document.CurrentSnapshot);
			Assert.Equal("wOOOrld", document.CurrentSnapshot.GetSubstring(translated.TextRange));
			// Text typed at the edges stays outside by default and goes inside when the edges expand
			document.InsertText(TextChangeTypes.Typing, 16, "!");
			Assert.Equal(new TextRange(9, 16), range.Translate(document.CurrentSnapshot).TextRange);
			TextSnapshotRange expanded = new TextSnapshotRange(first, 6, 11).TranslateTo(document.CurrentSnapshot, TextRangeTrackingModes.ExpandBothEdges);
			// Translated from the first snapshot, ExpandBothEdges takes in the "!" at 16.
			Assert.Equal(new TextRange(9, 17), expanded.TextRange);
			// Back to an older snapshot
			Assert.Equal(new TextRange(6, 11), translated.TranslateTo(first, TextRangeTrackingModes.Default).TextRange);
			Assert.Same(document, range.Document);
		}

		[Fact]
		public void VersionRangeIsLostAsItsModesSay() {
			TextDocument document = new TextDocument("0123456789");
			ITextSnapshot snapshot = document.CurrentSnapshot;
			ITextVersionRange zeroLength = new TextSnapshotRange(snapshot, 2, 5).ToVersionRange(TextRangeTrackingModes.DeleteWhenZeroLength);
			ITextVersionRange edge = new TextSnapshotRange(snapshot, 6, 9).ToVersionRange(TextRangeTrackingModes.DeleteWhenEdgeChanged);
			ITextVersionRange kept = new TextSnapshotRange(snapshot, 6, 9).ToVersionRange(TextRangeTrackingModes.Default);

			// Removes "12345". Range 2-5 lies wholly inside and is lost, while 6-9 is untouched
			// and shifts to 1-4.
			document.DeleteText(TextChangeTypes.Delete, 1, 5);
			Assert.True(zeroLength.Translate(document.CurrentSnapshot).IsDeleted);
			Assert.Equal(new TextRange(1, 4), edge.Translate(document.CurrentSnapshot).TextRange);
			document.DeleteText(TextChangeTypes.Delete, 0, 2);
			// Removing "06" cuts the start edge of 1-4. The edge-tracked range is lost, while the
			// default one clamps to 0-2.
			Assert.True(edge.Translate(document.CurrentSnapshot).IsDeleted);
			Assert.Equal(new TextRange(0, 2), kept.Translate(document.CurrentSnapshot).TextRange);
			Assert.True(zeroLength.Translate(document.CurrentSnapshot).IsDeleted);
		}

		[Fact]
		public void UndoAndRedoRestoreTheText() {
			TextDocument document = new TextDocument("abc");
			IUndoHistory history = document.UndoHistory;
			Assert.False(history.CanUndo);
			document.InsertText(TextChangeTypes.Typing, 3, "def");
			// "ab" at 0-2 becomes "X\nY".
			document.ReplaceText(TextChangeTypes.Typing, 0, 2, "X\nY");

			Assert.True(history.Undo());
			Assert.Equal("abcdef", document.CurrentSnapshot.Text);
			Assert.True(history.Undo());
			Assert.Equal("abc", document.CurrentSnapshot.Text);
			Assert.False(history.CanUndo);
			Assert.True(history.Redo());
			Assert.True(history.Redo());
			Assert.Equal("X\nYcdef", document.CurrentSnapshot.Text);
			Assert.False(history.CanRedo);

			// A new change drops what was undone
			history.Undo();
			document.DeleteText(TextChangeTypes.Delete, 0, 1);
			Assert.False(history.CanRedo);
			Assert.Equal("bcdef", document.CurrentSnapshot.Text);
		}

		[Fact]
		public void UndoGroupUndoesAsOne() {
			TextDocument document = new TextDocument("line");
			IUndoHistory history = document.UndoHistory;
			// Groups nest, and only the outer EndGroup closes the undo unit.
			history.BeginGroup();
			document.InsertText(TextChangeTypes.Typing, 0, "1 ");
			history.BeginGroup();
			ITextChange change = document.CreateTextChange(TextChangeTypes.Indent, new TextChangeOptions() { OffsetDelta = TextChangeOffsetDelta.SequentialOnly });
			change.InsertText(0, "\t");
			// With SequentialOnly, (2, 4) is an offset and length in "1 line", which removes
			// "line".
			change.DeleteText(2, 4);
			change.Apply();
			history.EndGroup();
			Assert.Equal("\t1 ", document.CurrentSnapshot.Text);
			history.EndGroup();

			Assert.True(history.Undo());
			Assert.Equal("line", document.CurrentSnapshot.Text);
			Assert.False(history.CanUndo);
			Assert.True(history.Redo());
			Assert.Equal("\t1 ", document.CurrentSnapshot.Text);
		}

		[Fact]
		public void LinesKnowWhetherTheyChangedSinceTheSavePoint() {
			TextDocument document = new TextDocument("a\nb\nc\nd");
			IUndoHistory history = document.UndoHistory;
			document.InsertText(TextChangeTypes.Typing, 2, "x");
			history.SetSavePoint();
			document.ReplaceText(TextChangeTypes.Typing, 5, 1, "y\nz");
			Assert.Equal(SavePointChangeType.Unmodified, history.GetChangeTypeForLineRange(0, 0));
			Assert.Equal(SavePointChangeType.Saved, history.GetChangeTypeForLineRange(1, 1));
			Assert.Equal(SavePointChangeType.Unsaved, history.GetChangeTypeForLineRange(3, 3));
			Assert.Equal(SavePointChangeType.Unmodified, history.GetChangeTypeForLineRange(4, 4));
			// A range holding all three kinds of line reports Unsaved.
			Assert.Equal(SavePointChangeType.Unsaved, history.GetChangeTypeForLineRange(0, 4));
		}
	}
}
