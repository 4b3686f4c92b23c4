namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>Options of an <see cref="ITextChange"/>.</summary>
	public class TextChangeOptions : ITextChangeOptions {

		/// <inheritdoc/>
		public bool CheckReadOnly { get; set; }

		/// <inheritdoc/>
		public TextChangeOffsetDelta OffsetDelta { get; set; }

		/// <inheritdoc/>
		public bool RetainSelection { get; set; }

		/// <inheritdoc/>
		public object Source { get; set; }
	}
}
