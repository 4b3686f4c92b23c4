namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// Represents the top and bottom margins applied to a view line.
	/// </summary>
	internal struct TextViewLineTransform {

		private double bottomMargin;
		private double topMargin;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextViewLineTransform"/> structure.
		/// </summary>
		/// <param name="topMargin">The top margin.</param>
		/// <param name="bottomMargin">The bottom margin.</param>
		public TextViewLineTransform(double topMargin, double bottomMargin) {
			this.topMargin = topMargin;
			this.bottomMargin = bottomMargin;
		}

		/// <summary>
		/// Gets the bottom margin.
		/// </summary>
		public double BottomMargin {
			get { return this.bottomMargin; }
		}

		/// <summary>
		/// Gets the top margin.
		/// </summary>
		public double TopMargin {
			get { return this.topMargin; }
		}
	}
}
