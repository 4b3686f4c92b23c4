using System.Collections.Generic;

namespace QuaneniaSoftware.Text {

	/// <summary>A line of an <see cref="ITextSnapshot"/>.</summary>
	public interface ITextSnapshotLine {

		/// <summary>Gets the offset of the line's first character.</summary>
		int StartOffset { get; }

		/// <summary>Gets the offset of the line's end, before its line terminator.</summary>
		int EndOffset { get; }

		/// <summary>Gets the number of characters, without the line terminator.</summary>
		int Length { get; }

		/// <summary>Gets the range from <see cref="StartOffset"/> to <see cref="EndOffset"/>.</summary>
		TextRange TextRange { get; }

		/// <summary>Gets the text, without the line terminator.</summary>
		string Text { get; }

		/// <summary>Gets the column width of the leading whitespace, with tabs expanded to the document's tab size.</summary>
		int IndentAmount { get; }
	}

	/// <summary>The lines of an <see cref="ITextSnapshot"/>.</summary>
	public interface ITextSnapshotLineCollection : IEnumerable<ITextSnapshotLine> {

		/// <summary>Gets the number of lines (at least one).</summary>
		int Count { get; }

		/// <summary>Gets the line at <paramref name="index"/>.</summary>
		ITextSnapshotLine this[int index] { get; }

		/// <summary>Returns the text range of the line at <paramref name="index"/>, without its line terminator.</summary>
		TextRange GetLineTextRange(int index);

		/// <summary>Returns the index of the line that contains <paramref name="offset"/>.</summary>
		int IndexOf(int offset);
	}
}
