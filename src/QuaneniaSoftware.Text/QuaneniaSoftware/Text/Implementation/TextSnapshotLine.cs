using System;
using System.Collections;
using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>A line of a <see cref="TextSnapshot"/>.</summary>
	internal class TextSnapshotLine : ITextSnapshotLine {

		private readonly TextSnapshot snapshot;
		private readonly TextRange textRange;

		internal TextSnapshotLine(TextSnapshot snapshot, TextRange textRange) {
			this.snapshot = snapshot;
			this.textRange = textRange;
		}

		public int StartOffset {
			get { return textRange.StartOffset; }
		}

		public int EndOffset {
			get { return textRange.EndOffset; }
		}

		public int Length {
			get { return textRange.Length; }
		}

		public TextRange TextRange {
			get { return textRange; }
		}

		public string Text {
			get { return snapshot.GetSubstring(textRange); }
		}

		public int IndentAmount {
			get {
				// Kept at 1 or more because the modulo below divides by it.
				int tabSize = Math.Max(1, snapshot.Document.TabSize);
				int amount = 0;
				// Counts only leading whitespace; the range excludes the line feed, so a blank
				// line's indent is the width of its whitespace.
				for (int offset = textRange.StartOffset; offset < textRange.EndOffset; offset++) {
					char c = snapshot[offset];
					if (c == '\t')
						amount += tabSize - (amount % tabSize);
					else if (char.IsWhiteSpace(c))
						amount++;
					else
						break;
				}
				return amount;
			}
		}

		public override string ToString() {
			return this.Text;
		}
	}

	/// <summary>The lines of a <see cref="TextSnapshot"/>.</summary>
	internal class TextSnapshotLineCollection : ITextSnapshotLineCollection, ICollection {

		private readonly TextSnapshot snapshot;
		private readonly int[] lineStarts;

		internal TextSnapshotLineCollection(TextSnapshot snapshot) {
			this.snapshot = snapshot;
			lineStarts = GetLineStarts(snapshot.Text);
		}

		/// <summary>Returns the start offset of each line of <paramref name="text"/> (lines end with a line feed).</summary>
		internal static int[] GetLineStarts(string text) {
			List<int> starts = new List<int>();
			starts.Add(0);
			for (int offset = text.IndexOf('\n'); offset != -1; offset = text.IndexOf('\n', offset + 1))
				starts.Add(offset + 1);
			return starts.ToArray();
		}

		/// <summary>Returns the line and character of <paramref name="offset"/>, given the start offset of each line.</summary>
		internal static TextPosition OffsetToPosition(int[] lineStarts, int offset) {
			int line = GetLineIndex(lineStarts, offset);
			return new TextPosition(line, offset - lineStarts[line]);
		}

		private static int GetLineIndex(int[] lineStarts, int offset) {
			int index = Array.BinarySearch(lineStarts, offset);
			return (index >= 0 ? index : ~index - 1);
		}

		internal int[] LineStarts {
			get { return lineStarts; }
		}

		public int Count {
			get { return lineStarts.Length; }
		}

		public ITextSnapshotLine this[int index] {
			// A new line object is made on each access.
			get { return new TextSnapshotLine(snapshot, this.GetLineTextRange(index)); }
		}

		public TextRange GetLineTextRange(int index) {
			if ((index < 0) || (index >= lineStarts.Length))
				throw new ArgumentOutOfRangeException("index");
			int end = (index + 1 < lineStarts.Length ? lineStarts[index + 1] - 1 : snapshot.Length);
			return new TextRange(lineStarts[index], end);
		}

		public int IndexOf(int offset) {
			// The snapshot length is accepted; it belongs to the last line.
			if ((offset < 0) || (offset > snapshot.Length))
				throw new ArgumentOutOfRangeException("offset");
			return GetLineIndex(lineStarts, offset);
		}

		public IEnumerator<ITextSnapshotLine> GetEnumerator() {
			for (int index = 0; index < lineStarts.Length; index++)
				yield return this[index];
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		void ICollection.CopyTo(Array array, int index) {
			foreach (ITextSnapshotLine line in this)
				array.SetValue(line, index++);
		}

		bool ICollection.IsSynchronized {
			get { return false; }
		}

		object ICollection.SyncRoot {
			get { return this; }
		}
	}
}
