namespace QuaneniaSoftware.Text.Tagging.Implementation {

	/// <summary>Represents a tag that applies an <see cref="IClassificationType"/> to a range of text.</summary>
	public class ClassificationTag : IClassificationTag {

		private IClassificationType classificationType;

		/// <summary>Initializes a new instance of the <c>ClassificationTag</c> class.</summary>
		public ClassificationTag() {}

		/// <summary>Initializes a new instance of the <c>ClassificationTag</c> class.</summary>
		public ClassificationTag(IClassificationType classificationType) {
			this.classificationType = classificationType;
		}

		/// <summary>Gets or sets the classification type of the range.</summary>
		public IClassificationType ClassificationType {
			get { return classificationType; }
			set { classificationType = value; }
		}

	}

}
