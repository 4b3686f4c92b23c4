using System.Windows;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace QuaneniaSoftware.Text.Tagging.Implementation {
	/// <summary>
	/// Represents an implementation of <see cref="ISquiggleTag"/>.
	/// </summary>
	public class SquiggleTag : ISquiggleTag {

		/// <summary>
		/// Stays null when built with only a content provider or with the parameterless
		/// constructor; readers of this property must allow for that.
		/// </summary>
		private IClassificationType classificationType = null;
		/// <summary>
		/// Null means the squiggle has nothing to show on hover; the one-argument classification
		/// constructor always leaves it null.
		/// </summary>
		private IContentProvider contentProvider = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="SquiggleTag"/> class.
		/// </summary>
		public SquiggleTag() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="SquiggleTag"/> class.
		/// </summary>
		/// <param name="classificationType">An <see cref="IClassificationType"/> that provides format information for the highlighted text.</param>
		public SquiggleTag(IClassificationType classificationType) : this(classificationType, null) { }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SquiggleTag"/> class.
		/// </summary>
		/// <param name="contentProvider">An <see cref="IContentProvider"/> used to show content when the user hovers over the squiggle.</param>
		public SquiggleTag(IContentProvider contentProvider) : this(null, contentProvider) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="SquiggleTag"/> class.
		/// </summary>
		/// <param name="classificationType">An <see cref="IClassificationType"/> that provides format information for the highlighted text.</param>
		/// <param name="contentProvider">An <see cref="IContentProvider"/> used to show content when the user hovers over the squiggle.</param>
		public SquiggleTag(IClassificationType classificationType, IContentProvider contentProvider) : this() {
			// Either argument may be null; the single-argument constructors pass null for the
			// other, so a squiggle can carry only a classification or only hover content.
			this.ClassificationType = classificationType;
			this.ContentProvider = contentProvider;
		}

		/// <summary>
		/// Gets or sets the classification type associated with the squiggle.
		/// </summary>
		/// <returns>An <see cref="IClassificationType"/> object.</returns>
		public IClassificationType ClassificationType {
			get { return this.classificationType; }
			set { this.classificationType = value; }
		}

		/// <summary>
		/// Gets or sets an <see cref="IContentProvider"/> used to show content when the user hovers over the squiggle.
		/// </summary>
		/// <returns>An <see cref="IContentProvider"/> object.</returns>
		public IContentProvider ContentProvider {
			// Both properties remain settable after construction, so a tag instance can be changed
			// in place instead of being rebuilt.
			get { return this.contentProvider; }
			set { this.contentProvider = value; }
		}

	}
}
