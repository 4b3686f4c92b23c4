using System.Globalization;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>Replaces a range of text with other text (an insertion or a deletion when one side is empty).</summary>
	internal class TextChangeOperation : ITextChangeRangedOperation {

		internal TextChangeOperation(int startOffset, int deletedLength, string insertedText) {
			this.StartOffset = startOffset;
			this.DeletedLength = deletedLength;
			this.InsertedText = insertedText;
		}

		/// <inheritdoc/>
		public int StartOffset { get; private set; }

		/// <summary>Gets the number of characters deleted.</summary>
		internal int DeletedLength { get; private set; }

		/// <inheritdoc/>
		public int DeletionEndOffset {
			get { return this.StartOffset + this.DeletedLength; }
		}

		/// <inheritdoc/>
		public int LengthDelta {
			get { return this.InsertedText.Length - this.DeletedLength; }
		}

		/// <inheritdoc/>
		public string DeletedText { get; internal set; }

		/// <inheritdoc/>
		public string InsertedText { get; private set; }

		/// <inheritdoc/>
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "{0}-{1} -> \"{2}\"", this.StartOffset, this.DeletionEndOffset, this.InsertedText);
		}
	}
}
