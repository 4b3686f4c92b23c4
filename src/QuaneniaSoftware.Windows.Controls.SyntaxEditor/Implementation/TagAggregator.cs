using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// Gathers the tags of one type from the taggers of a view's document (whichever document the view's snapshot belongs to):
	/// those kept in the document's properties (a token tagger also serves classification tags) and the one its language provides.
	/// </summary>
	internal class TagAggregator<T> : QuaneniaSoftware.Text.Tagging.Implementation.TagAggregator<T> {
		private ITextView view;

		public TagAggregator(ITextView view) {
			this.view = view;
		}

		protected override ICodeDocument Document {
			get { return (this.view.CurrentSnapshot != null ? this.view.CurrentSnapshot.Document as ICodeDocument : null); }
		}
	}

	/// <summary>
	/// The tag aggregator of a printed page.
	/// </summary>
	internal class PrinterViewTagAggregator<T> : TagAggregator<T> {
		public PrinterViewTagAggregator(IPrinterView view) : base(view) {
		}
	}
}
