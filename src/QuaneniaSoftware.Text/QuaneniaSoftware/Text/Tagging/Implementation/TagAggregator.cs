using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaneniaSoftware.Text.Tagging.Implementation {

	/// <summary>
	/// Merges the tags of type <typeparamref name="T"/> of a document's taggers: those stored in the document's
	/// properties and the one its language provides as a service.
	/// </summary>
	public class TagAggregator<T> : ITagAggregator<T>, IDisposable {

		private readonly ICodeDocument document;
		private readonly List<ITagger<T>> taggers = new List<ITagger<T>>();

		/// <summary>Occurs when tags within a range have changed in any tagger.</summary>
		public event EventHandler<TagsChangedEventArgs> TagsChanged;

		/// <summary>Initializes a new instance of the <c>TagAggregator</c> class for a document that <see cref="Document"/> supplies.</summary>
		protected TagAggregator() {}

		/// <summary>Initializes a new instance of the <c>TagAggregator</c> class.</summary>
		public TagAggregator(ICodeDocument document) {
			if (document == null)
				throw new ArgumentNullException("document");
			this.document = document;
		}

		/// <summary>Stops listening to the taggers.</summary>
		public void Dispose() {
			foreach (ITagger<T> tagger in taggers)
				tagger.TagsChanged -= this.OnTaggerTagsChanged;
			taggers.Clear();
		}

		/// <summary>Gets the document whose taggers are merged, or <c>null</c>.</summary>
		protected virtual ICodeDocument Document {
			get { return document; }
		}

		/// <summary>Returns the tags of all taggers that overlap the ranges, ordered by start offset.</summary>
		public IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter) {
			List<TagSnapshotRange<T>> result = new List<TagSnapshotRange<T>>();
			foreach (ITagger<T> tagger in this.UpdateTaggers()) {
				IEnumerable<TagSnapshotRange<T>> tags = tagger.GetTags(snapshotRanges, parameter);
				if (tags != null)
					result.AddRange(tags);
			}

			// OrderBy is a stable sort: tags that start at one offset keep their taggers' order
			return result.OrderBy(tag => tag.SnapshotRange.TextRange.FirstOffset).ToList();
		}

		private void OnTaggerTagsChanged(object sender, TagsChangedEventArgs e) {
			EventHandler<TagsChangedEventArgs> handler = this.TagsChanged;
			if (handler != null)
				handler(this, e);
		}

		private List<ITagger<T>> UpdateTaggers() {
			List<ITagger<T>> current = new List<ITagger<T>>();
			ICodeDocument codeDocument = this.Document;
			if (codeDocument != null) {
				if (codeDocument.Language != null) {
					ITagger<T> languageTagger = codeDocument.Language.GetService<ITagger<T>>();
					if (languageTagger != null)
						current.Add(languageTagger);
				}
				foreach (object value in codeDocument.Properties.Values) {
					ITagger<T> tagger = value as ITagger<T>;
					if ((tagger != null) && (!current.Contains(tagger)))
						current.Add(tagger);
				}
			}

			foreach (ITagger<T> tagger in taggers) {
				if (!current.Contains(tagger))
					tagger.TagsChanged -= this.OnTaggerTagsChanged;
			}
			foreach (ITagger<T> tagger in current) {
				if (!taggers.Contains(tagger))
					tagger.TagsChanged += this.OnTaggerTagsChanged;
			}
			taggers.Clear();
			taggers.AddRange(current);
			return current;
		}

	}

}
