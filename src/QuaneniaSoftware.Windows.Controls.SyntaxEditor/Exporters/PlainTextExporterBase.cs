using System;
using System.Collections.Generic;
using System.Text;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Exporters;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Exporters {

	/// <summary>
	/// The base of exporters that write the text of the ranges one after another, each piece of classified text
	/// with its highlighting style where <see cref="UseHighlightingStyles"/> is set.
	/// </summary>
	public abstract class PlainTextExporterBase : TextExporterBase {

		/// <summary>Gets whether highlighting styles are used in constructing the text to export.</summary>
		protected abstract bool UseHighlightingStyles { get; }

		/// <summary>Gets whether line terminators are written as <see cref="TextExporterBase.LineTerminator"/> (else as a newline).</summary>
		protected abstract bool UseLineTerminatorStructure { get; }

		/// <summary>Appends a piece of text with its style (<c>null</c> for unclassified text); writes the text unchanged.</summary>
		protected virtual void AppendText(StringBuilder builder, string text, IHighlightingStyle style) {
			builder.Append(text);
		}

		/// <summary>Exports the specified ranges of the snapshot, separated by line terminators.</summary>
		public override string Export(ITextSnapshot snapshot, ICollection<TextRange> textRanges) {
			if (snapshot == null)
				throw new ArgumentNullException("snapshot");
			if (textRanges == null)
				throw new ArgumentNullException("textRanges");
			if (textRanges.Count == 0)
				return null;

			LineTerminator lineTerminator = (this.UseLineTerminatorStructure ? this.LineTerminator : LineTerminator.Newline);
			ITagger<IClassificationTag> classificationTagger = null;
			ICodeDocument codeDocument = snapshot.Document as ICodeDocument;
			if ((this.UseHighlightingStyles) && (codeDocument != null)) {
				ITagger<ITokenTag> tokenTagger;
				if (codeDocument.Properties.TryGetValue<ITagger<ITokenTag>>(typeof(ITagger<ITokenTag>), out tokenTagger))
					classificationTagger = tokenTagger as ITagger<IClassificationTag>;
			}
			IHighlightingStyleRegistry registry = (classificationTagger != null ? this.GetHighlightingStyleRegistry() ?? AmbientHighlightingStyleRegistry.Instance : null);

			StringBuilder builder = new StringBuilder();
			bool isFirst = true;
			foreach (TextRange range in textRanges) {
				TextRange normalizedRange = range.NormalizedTextRange;
				if (!isFirst)
					this.AppendText(builder, GetLineTerminatorText(lineTerminator), null);
				isFirst = false;

				IEnumerable<TagSnapshotRange<IClassificationTag>> tags = null;
				if (classificationTagger != null)
					tags = classificationTagger.GetTags(new NormalizedTextSnapshotRangeCollection(new TextSnapshotRange[] { new TextSnapshotRange(snapshot, normalizedRange) }), null);

				int currentOffset = normalizedRange.StartOffset;
				if (tags != null) {
					foreach (TagSnapshotRange<IClassificationTag> tag in tags) {
						int start = Math.Max(tag.SnapshotRange.StartOffset, currentOffset);
						int end = Math.Min(tag.SnapshotRange.EndOffset, normalizedRange.EndOffset);
						if (end <= start)
							continue;
						if (start > currentOffset)
							this.AppendText(builder, snapshot.GetSubstring(new TextRange(currentOffset, start), lineTerminator), null);
						IClassificationType classificationType = (tag.Tag != null ? tag.Tag.ClassificationType : null);
						this.AppendText(builder, snapshot.GetSubstring(new TextRange(start, end), lineTerminator), TextUtility.GetHighlightingStyle(registry, tag.Tag, classificationType));
						currentOffset = end;
					}
				}
				if (currentOffset < normalizedRange.EndOffset)
					this.AppendText(builder, snapshot.GetSubstring(new TextRange(currentOffset, normalizedRange.EndOffset), lineTerminator), null);
			}
			return builder.ToString();
		}

		private static string GetLineTerminatorText(LineTerminator lineTerminator) {
			switch (lineTerminator) {
				case LineTerminator.CarriageReturn:
					return "\r";
				case LineTerminator.Newline:
					return "\n";
				case LineTerminator.None:
					return string.Empty;
				default:
					return "\r\n";
			}
		}

	}

}
