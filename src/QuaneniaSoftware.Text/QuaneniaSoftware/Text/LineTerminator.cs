namespace QuaneniaSoftware.Text {

	/// <summary>Specifies the line terminator written in place of each line feed when text is retrieved.</summary>
	public enum LineTerminator {
		/// <summary>Lines are joined without a terminator.</summary>
		None,
		/// <summary>A carriage return.</summary>
		CarriageReturn,
		/// <summary>A carriage return and a line feed.</summary>
		CarriageReturnNewline,
		/// <summary>A line feed (how the document stores lines).</summary>
		Newline
	}
}
