using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Exporters;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;

using DataFormatString = System.String;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Exporters
{

	#region RtfTextExporter

	/// <summary>
	/// Provides a text exporter that exports to the RTF format.
	/// </summary>
	internal class RtfTextExporter : TextExporterBase, IRtfTextExporter
	{

		#region RTF Helper Methods

		/// <summary>
		/// Processes the incoming text to be more RTF friendly.
		/// </summary>
		/// <param name="sb">The <see cref="StringBuilder"/> to append the RTF to.</param>
		/// <param name="text">The source text.</param>
		private static void AppendRtfText(StringBuilder sb, string text)
		{
			foreach (char c in text)
			{
				if ((c == '\\') || (c == '{') || (c == '}'))
					sb.Append('\\');         // escape the character with a backslash
				else if (c == '\n')
				{
					// the \line command is perfectly reliable, contrary to "\n"
					sb.Append(@"\line ");
					continue;
				}
				else if (c == '\r')
				{
					// RTF files don't need "\r" as "\n" produces a paragraph
					continue;
				}
				else if (c > 255)
				{
					// RTF files need a special "\u", plus encoding, to represent Unicode characters
					sb.Append(@"\u");
					sb.Append(((int)c).ToString(CultureInfo.InvariantCulture));
					sb.Append(@"?");         // the question mark is a replacement for unknown/incompatible characters
					continue;
				}

				sb.Append(c);
			}                               // end of foreach loop
		}           

		/// <summary>
		/// Appends the style information to the specified <see cref="StringBuilder"/>.
		/// </summary>
		/// <param name="sb">The <see cref="StringBuilder"/> to append the style information to.</param>
		/// <param name="registry">The registry to use to resolve the new style.</param>
		/// <param name="styleCurrent">The current style.</param>
		/// <param name="tag">The <see cref="IClassificationTag"/> to use to resolve the new style.</param>
		/// <param name="colorTable">The color table.</param>
		/// <returns>The new current style.</returns>
		private static IHighlightingStyle WriteStyleInformation(StringBuilder sb, IHighlightingStyleRegistry registry, IHighlightingStyle styleCurrent, IClassificationTag tag, List<Color> colorTable)
		{

			IClassificationType classificationType = (tag != null ? tag.ClassificationType : null);

			// Resolve the new style
			IHighlightingStyle styleNew = (classificationType != null ? TextUtility.GetHighlightingStyle(registry, tag, classificationType) : null);

			// Exit if the style is unchanged
			if (styleCurrent == styleNew)
				return styleNew;

			// Turn off the formatting of the current style
			if ((styleCurrent != null) && (!styleCurrent.HasDefaultFormatting))
			{
				if (styleCurrent.Bold == true)
					sb.Append(@"\b0");
				if (styleCurrent.Italic == true)
					sb.Append(@"\i0");
				if ((styleCurrent.UnderlineStyle != HighlightingStyleLineStyle.Default) && (styleCurrent.UnderlineStyle != HighlightingStyleLineStyle.None))
					sb.Append(@"\ulnone");
				sb.Append(@"\cf0");
				sb.Append(" ");
			}

			// Exit if the new style has no formatting
			if ((styleNew == null) || (styleNew.HasDefaultFormatting))
				return styleNew;

			// Append the color switch
			Color newColor = Colors.Black;
			SolidColorBrush foregroundBrush = styleNew.Foreground as SolidColorBrush;
			if ((foregroundBrush != null) && (foregroundBrush.Color.A > 0))
				newColor = foregroundBrush.Color;

			// Lookup one-based index of color
			int newColorIndex = colorTable.IndexOf(newColor) + 1;

			// If there's no registration, add one for this color
			if (newColorIndex == 0)
			{
				colorTable.Add(newColor);
				newColorIndex = colorTable.Count;
			}
			sb.Append(@"\cf" + newColorIndex);

			// Append the bold switch
			if (styleNew.Bold == true)
				sb.Append(@"\b");

			// Append the italic switch
			if (styleNew.Italic == true)
				sb.Append(@"\i");

			// Append the underline switch
			if ((styleNew.UnderlineStyle != HighlightingStyleLineStyle.Default) && (styleNew.UnderlineStyle != HighlightingStyleLineStyle.None))
				sb.Append(@"\ul");

			sb.Append(" ");

			return styleNew;
		}

		#endregion

		private string fontFamily;
		private double fontSizeInPoints;

		/// <summary>
		/// Gets the data format used for setting and reading data to and from a <see cref="DataObject"/> object.
		/// </summary>
		/// <value>The data format that is supported by the exporter.</value>
		/// <remarks>This property should not be used for formats other than copy and paste operations.</remarks>
		public override DataFormatString DataFormat
		{
			get { return DataFormats.Rtf; }
		}

		/// <summary>
		/// Gets or sets the font family used for the RTF export.
		/// </summary>
		/// <value>The font family that is used for the RTF export.</value>
		public string FontFamily
		{
			get { return fontFamily; }
			set { fontFamily = value; }
		}

		/// <summary>
		/// Gets or sets the font size (in typographical points) used for the RTF export.
		/// </summary>
		/// <value>The font size (in typographical points) that is used for the RTF export.</value>
		public double FontSizeInPoints
		{
			get { return fontSizeInPoints; }
			set { fontSizeInPoints = value; }
		}

		/// <summary>
		/// Performs the exporting of the specified ranges within the snapshot.
		/// </summary>
		/// <param name="snapshot">The <see cref="ITextSnapshot"/> to take the text from.</param>
		/// <param name="textRanges">A collection of <see cref="TextRange"/> instances that identify the segments that should be exported.</param>
		/// <returns>A string representing the text as RTF.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public override string Export(ITextSnapshot snapshot, ICollection<TextRange> textRanges)
		{
			// Validate
			if (snapshot == null)
				throw new ArgumentNullException("snapshot");
			if (textRanges == null)
				throw new ArgumentNullException("textRanges");

			// Exit early if there's nothing to do
			if (textRanges.Count == 0)
				return null;

			// Resolve the highlighting style registry
			IHighlightingStyleRegistry registry = GetHighlightingStyleRegistry();
			if (registry == null)
				registry = AmbientHighlightingStyleRegistry.Instance;

			StringBuilder sbText = new StringBuilder();
			List<Color> colorTable = new List<Color>();
			colorTable.Add(Colors.Black);

			// Attempt to get ahold of the document for tagging
			ICodeDocument codeDocument = snapshot.Document as ICodeDocument;

			// Attempt to get a token tagger
			ITagger<ITokenTag> tokenTagger = null;
			if (codeDocument != null)
				codeDocument.Properties.TryGetValue<ITagger<ITokenTag>>(typeof(ITagger<ITokenTag>), out tokenTagger);

			// Attempt to get the requested classification tagger
			ITagger<IClassificationTag> classificationTagger = null;
			{
				classificationTagger = tokenTagger as ITagger<IClassificationTag>;
			}

			// Process each segement in the collection
			foreach (TextRange range in textRanges)
			{

				// Normalize the range
				TextRange normalizedRange = range.NormalizedTextRange;

				if (sbText.Length > 0)
					AppendRtfText(sbText, "\r\n");

				// Get the classification tags
				IEnumerable<TagSnapshotRange<IClassificationTag>> tags = null;
				if (classificationTagger != null)
					tags = classificationTagger.GetTags(new NormalizedTextSnapshotRangeCollection(new TextSnapshotRange[] { new TextSnapshotRange(snapshot, normalizedRange) }), null);

				// If no tags, just append the text
				if (tags == null)
					AppendRtfText(sbText, snapshot.GetSubstring(normalizedRange, LineTerminator.CarriageReturnNewline));

				// Otherwise format appropriately
				else
				{
					int currentIndex = normalizedRange.StartOffset;

					IHighlightingStyle currentStyle = null;

					// Process each classified region in the collection
					foreach (TagSnapshotRange<IClassificationTag> taggedRange in tags)
					{
						// Ensure the classified region is not entirely before the segment (shouldn't happen, but might)
						if (taggedRange.SnapshotRange.EndOffset <= normalizedRange.StartOffset)
							continue;

						// Ensure the classified region is not entirely after the segment (shouldn't happen, but might)
						if (taggedRange.SnapshotRange.StartOffset >= normalizedRange.EndOffset)
							continue;
						// Accommodate unclassified regions (may physically overlap a bit with the last segment of text)
						if (taggedRange.SnapshotRange.StartOffset > currentIndex)
						{
							currentStyle = WriteStyleInformation(sbText, registry, currentStyle, null, colorTable);
							AppendRtfText(sbText, snapshot.GetSubstring(new TextRange(currentIndex, taggedRange.SnapshotRange.StartOffset), LineTerminator.CarriageReturnNewline));
							currentIndex = taggedRange.SnapshotRange.StartOffset;
						}

						currentStyle = WriteStyleInformation(sbText, registry, currentStyle, taggedRange.Tag, colorTable);
						AppendRtfText(sbText, snapshot.GetSubstring(new TextRange(currentIndex, Math.Min(taggedRange.SnapshotRange.EndOffset, normalizedRange.EndOffset)), LineTerminator.CarriageReturnNewline));
						currentIndex = taggedRange.SnapshotRange.EndOffset;
					}          // foreach segment

					currentStyle = WriteStyleInformation(sbText, registry, currentStyle, null, colorTable);
					if (currentIndex < normalizedRange.LastOffset)
						AppendRtfText(sbText, snapshot.GetSubstring(new TextRange(currentIndex, normalizedRange.LastOffset), LineTerminator.CarriageReturnNewline));

				}            // else (tags found)
			}              // for each range

			StringBuilder colorTableStringBuilder = new StringBuilder();
			colorTableStringBuilder.Append(@"{\colortbl;"); // note: \colortbl;
			foreach (Color color in colorTable)
			{
				colorTableStringBuilder.AppendFormat(CultureInfo.InvariantCulture, @"\red{0}\green{1}\blue{2};", color.R, color.G, color.B);
			}
			colorTableStringBuilder.Append('}');

			// DO NOT TRANSLATE
			string rtf = string.Format(CultureInfo.InvariantCulture, @"{{\rtf1\ansi\ansicpg1252\deff0\deflang1033{0}{1}}}}}{2}{3}{4}{5}{6}}}",
				@"{\fonttbl{\f0\fmodern",
				(FontFamily != null) ? @"\fcharset0 " + FontFamily + @";" : string.Empty,
				colorTableStringBuilder,
				(FontFamily != null) ? @"\viewkind4\uc1\pard\f0\fs20 " : string.Empty,
				FontSizeInPoints > 0.1 ? @"\highlight0\loch\f0\hich\af0\dbch\af13\insrsid1642662\charrsid5382116\fs" + (Math.Round(FontSizeInPoints) * 2).ToString(CultureInfo.InvariantCulture) + " " : string.Empty,
				sbText,
				"\r\n"
			);

			// Determine the equivalent RTF line terminator
			LineTerminator lineTerminator = LineTerminator;

			switch (lineTerminator)
			{
				case LineTerminator.CarriageReturn:
					return rtf.Replace("\r", @"\line");
				case LineTerminator.Newline:
					return rtf;
				default:
					return rtf.Replace("\r\n", @"\par");
			}
		}

	}

	#endregion

}
