using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Text.Tagging.Implementation;
using Xunit;

namespace QuaneniaSoftware.Text.Tagging.Tests {

	public class TaggingTests {

		// A tagger that classifies every occurrence of a word
		private class WordTagger : ITagger<IClassificationTag> {
			private readonly string word;
			private readonly IClassificationType type;
			public WordTagger(string word, IClassificationType type) { this.word = word; this.type = type; }
			public event EventHandler<TagsChangedEventArgs> TagsChanged;
			public void Raise(TextSnapshotRange range) { if (TagsChanged != null) TagsChanged(this, new TagsChangedEventArgs(range)); }
			/// <summary>
			/// Scans the whole snapshot text for each range and yields only the occurrences that
			/// overlap it. Restarting at index + 1 also finds overlapping occurrences.
			/// </summary>
			public IEnumerable<TagSnapshotRange<IClassificationTag>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter) {
				foreach (TextSnapshotRange range in snapshotRanges) {
					string text = range.Snapshot.Text;
					for (int index = text.IndexOf(word, StringComparison.Ordinal); index >= 0; index = text.IndexOf(word, index + 1, StringComparison.Ordinal)) {
						// Half-open overlap: a word that ends exactly at the range start, or
						// starts at its end, is left out.
						if ((index < range.TextRange.LastOffset) && (index + word.Length > range.TextRange.FirstOffset))
							yield return new TagSnapshotRange<IClassificationTag>(new TextSnapshotRange(range.Snapshot, index, index + word.Length), new ClassificationTag(type));
					}
				}
			}
		}

		private class Language : ISyntaxLanguage {
			public object Service;
			public string Key { get { return "Test"; } }
			/// <summary>
			/// Answers only a service type that Service implements; any other type gets null.
			/// </summary>
			public T GetService<T>() where T : class { return Service as T; }
		}

		[Fact]
		public void AggregatorMergesDocumentAndLanguageTaggersInOffsetOrder() {
			CodeDocument document = new CodeDocument("int a; string b; int c;");
			IClassificationType keyword = new ClassificationType("Keyword");
			WordTagger intTagger = new WordTagger("int", keyword);
			// One tagger comes from the document properties, keyed by the tagger interface type.
			// The other comes from the language service.
			document.Properties[typeof(ITagger<IClassificationTag>)] = intTagger;
			document.Language = new Language() { Service = new WordTagger("string", keyword) };

			TagAggregator<IClassificationTag> aggregator = new TagAggregator<IClassificationTag>(document);
			ITextSnapshot snapshot = document.CurrentSnapshot;
			// "int" is at 0, "string" at 7 and the second "int" at 17, so the range 0 to 16 yields
			// two tags.
			List<TagSnapshotRange<IClassificationTag>> tags = aggregator.GetTags(new NormalizedTextSnapshotRangeCollection(new[] { new TextSnapshotRange(snapshot, 0, 16) }), null).ToList();

			Assert.Equal(new[] { "int", "string" }, tags.Select(t => snapshot.GetSubstring(t.SnapshotRange.TextRange)).ToArray());
			Assert.Same(keyword, tags[0].Tag.ClassificationType);

			// A tagger's change reaches the aggregator's listeners until it is disposed
			int changes = 0;
			aggregator.TagsChanged += (sender, e) => changes++;
			intTagger.Raise(snapshot.SnapshotRange);
			aggregator.Dispose();
			intTagger.Raise(snapshot.SnapshotRange);
			// Only the raise before Dispose is counted.
			Assert.Equal(1, changes);
		}

	}

}
