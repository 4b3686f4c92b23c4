namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>A version of a <see cref="TextDocument"/>'s text.</summary>
	internal class TextVersion : ITextVersion {

		internal TextVersion(TextDocument document, int number) {
			this.Document = document;
			this.Number = number;
		}

		public ITextDocument Document { get; private set; }

		public int Number { get; private set; }

		public ITextChange Change { get; private set; }

		public ITextVersion Next { get; private set; }

		/// <summary>Links this version to the change that made <paramref name="next"/>.</summary>
		internal void SetNext(ITextChange change, TextVersion next) {
			this.Change = change;
			this.Next = next;
		}
	}
}
