namespace QuaneniaSoftware.Text {

	/// <summary>An object that covers a text range.</summary>
	public interface ITextRangeProvider {

		/// <summary>Gets the text range.</summary>
		TextRange TextRange { get; }
	}
}
