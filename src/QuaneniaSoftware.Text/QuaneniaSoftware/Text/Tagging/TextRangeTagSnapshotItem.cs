namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>
	/// Places an intra-text spacer tag within a laid-out line: the character index it sits at,
	/// the number of offsets it takes, and its tagged range.
	/// </summary>
	public class TextRangeTagSnapshotItem {

		private readonly int characterIndex;
		private readonly int length;
		private readonly TagSnapshotRange<IIntraTextSpacerTag> tagRange;

		/// <summary>Initializes a new instance of the <c>TextRangeTagSnapshotItem</c> class.</summary>
		/// <param name="characterIndex">The index, in the line's text source, of the character the spacer sits before.</param>
		/// <param name="length">The number of offsets the spacer takes in the line.</param>
		/// <param name="tagRange">The tagged range.</param>
		public TextRangeTagSnapshotItem(int characterIndex, int length, TagSnapshotRange<IIntraTextSpacerTag> tagRange) {
			this.characterIndex = characterIndex;
			this.length = length;
			this.tagRange = tagRange;
		}

		/// <summary>Returns the character index the spacer sits at.</summary>
		public int GetCharacterIndex() {
			return characterIndex;
		}

		/// <summary>Returns the number of offsets the spacer takes.</summary>
		public int GetLength() {
			return length;
		}

		/// <summary>Returns the tagged range.</summary>
		public TagSnapshotRange<IIntraTextSpacerTag> GetTagRange() {
			return tagRange;
		}

		/// <summary>Returns the length of the tagged snapshot range.</summary>
		public int GetTagRangeLength() {
			return (tagRange != null ? tagRange.SnapshotRange.TextRange.AbsoluteLength : 0);
		}

	}

}
