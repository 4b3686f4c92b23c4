namespace QuaneniaSoftware.Text {

	/// <summary>Reads the characters of a text buffer forward.</summary>
	public interface ITextBufferReader {

		/// <summary>Gets whether the offset is at the end of the buffer.</summary>
		bool IsAtEnd { get; }

		/// <summary>Gets or sets the offset.</summary>
		int Offset { get; set; }

		/// <summary>Returns the character at the offset without moving (<c>'\0'</c> at the end).</summary>
		char Peek();

		/// <summary>Returns the character at the offset and moves past it (<c>'\0'</c> at the end).</summary>
		char Read();

		/// <summary>Reads up to and including <paramref name="character"/>, stopping at <paramref name="maxOffset"/>; returns whether it was read.</summary>
		bool ReadThrough(char character, int maxOffset);
	}
}
