namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>An <see cref="ITextChangeType"/> identified by its key.</summary>
	public class TextChangeType : ITextChangeType {

		/// <summary>Initializes a new instance of the <c>TextChangeType</c> class.</summary>
		public TextChangeType(string key) {
			this.Key = key;
		}

		/// <inheritdoc/>
		public string Key { get; private set; }

		/// <inheritdoc/>
		public override string ToString() {
			return this.Key;
		}
	}
}
