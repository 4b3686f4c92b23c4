using System;
using System.Collections.Generic;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// Gathers the tags of one type from the taggers of a view's document: those kept in the document's
	/// properties under <c>typeof(ITagger&lt;T&gt;)</c> (a token tagger also serves classification tags)
	/// and the one its language provides.
	/// </summary>
	internal class TagAggregator<T> : ITagAggregator<T> {
		private ITextView view;
		private List<ITagger<T>> subscribed = new List<ITagger<T>>();

		public TagAggregator(ITextView view) {
			this.view = view;
		}

		public event EventHandler<TagsChangedEventArgs> TagsChanged;

		private IList<ITagger<T>> GetTaggers() {
			List<ITagger<T>> taggers = new List<ITagger<T>>();
			ICodeDocument document = (this.view.CurrentSnapshot != null ? this.view.CurrentSnapshot.Document as ICodeDocument : null);
			if (document == null)
				return taggers;
			object value;
			if ((document.Properties != null) && document.Properties.TryGetValue(typeof(ITagger<T>), out value) && (value is ITagger<T>))
				taggers.Add((ITagger<T>)value);
			if ((document.Properties != null) && (typeof(T) == typeof(IClassificationTag)) && document.Properties.TryGetValue(typeof(ITagger<ITokenTag>), out value) && (value is ITagger<T>) && !taggers.Contains((ITagger<T>)value))
				taggers.Add((ITagger<T>)value);
			if (document.Language != null) {
				ITagger<T> languageTagger = document.Language.GetService<ITagger<T>>();
				if ((languageTagger != null) && !taggers.Contains(languageTagger))
					taggers.Add(languageTagger);
			}
			foreach (ITagger<T> tagger in taggers) {
				if (!this.subscribed.Contains(tagger)) {
					tagger.TagsChanged += this.OnTaggerTagsChanged;
					this.subscribed.Add(tagger);
				}
			}
			return taggers;
		}

		public IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter) {
			List<TagSnapshotRange<T>> result = new List<TagSnapshotRange<T>>();
			foreach (ITagger<T> tagger in this.GetTaggers()) {
				IEnumerable<TagSnapshotRange<T>> tags = tagger.GetTags(snapshotRanges, parameter);
				if (tags != null)
					result.AddRange(tags);
			}
			result.Sort((x, y) => x.SnapshotRange.StartOffset.CompareTo(y.SnapshotRange.StartOffset));
			return result;
		}

		private void OnTaggerTagsChanged(object sender, TagsChangedEventArgs e) {
			EventHandler<TagsChangedEventArgs> handler = this.TagsChanged;
			if (handler != null)
				handler(this, e);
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
