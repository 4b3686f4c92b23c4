using System;
using System.Diagnostics.CodeAnalysis;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Replaces runs of spaces in the document selection with tabs based on the
	/// document's tab settings.
	/// </summary>
	public class ConvertSpacesToTabsAction : EditActionBase {

		/// <summary>
		/// Executed when the action occurs.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			
			if (view.Selection.Length <= 0) {
				// Get the current line
				int lineIndex = view.CurrentSnapshot.Lines.IndexOf(view.Selection.EndOffset);
				ITextSnapshotLine line = view.CurrentSnapshot.Lines[lineIndex];
				if (line.Length <= 0) return;

				// Convert the spaces in the current line
				ConvertSpacesToTabsAction.DoConvertSpacesToTabs(view.CurrentSnapshot, new TextRange[] { line.TextRange },
					new EditorViewTextChangeOptions(view) { CheckReadOnly = true, RetainSelection = true }, view.SyntaxEditor.Document.TabSize, false);
				
				return;
			}


			// Surround the code in a bulk document change to optimize performance
			try {
				view.SyntaxEditor.BeginUpdate();
				IEditorViewSelectionState state = view.Selection.CaptureState();
				
				// Convert the spaces in the current selection
				if (ConvertSpacesToTabsAction.DoConvertSpacesToTabs(view.CurrentSnapshot, view.Selection.GetTextRanges(),
					new EditorViewTextChangeOptions(view) { CheckReadOnly = true }, view.SyntaxEditor.Document.TabSize, false)) {

					// Restore the selection
					state.Restore();
				}
			}
			finally {
				view.SyntaxEditor.EndUpdate();
			}
		}
		
		/// <summary>
		/// Replaces runs of spaces with tabs in a single text range.
		/// </summary>
		/// <param name="reader">The reader over the snapshot's text.</param>
		/// <param name="textRange">The <see cref="TextRange"/> in which to replace spaces.</param>
		/// <param name="textChange">The <see cref="ITextChange"/> that collects the operations.</param>
		/// <param name="spacesInTab">The number of spaces in a tab character.</param>
		/// <param name="leadingSpacesOnly">
		/// A value indicating whether only spaces before the first non-white-space character of a line are converted.
		/// </param>
		private static void ConvertSpacesToTabs(ITextBufferReader reader, TextRange textRange, ITextChange textChange, int spacesInTab, bool leadingSpacesOnly) {
			textRange.Normalize();
			reader.Offset = textRange.StartOffset;

			bool newlineFound = false;
			int length = 0;
			int lineLength = 0;
			while (reader.Offset < textRange.EndOffset) {
				// Get the next character
				char c = reader.Read();

				// If the character is a new line, reset the counters
				if (c == '\n') {
					newlineFound = false;
					length = 0;
					lineLength = 0;
					continue;
				}

				// Check for a space
				if ((c == ' ') && ((!newlineFound) || (!leadingSpacesOnly))) {
					// Keep track of the length of the run of spaces
					++length;
				}
				else {
					if (length > 0) {
						// A tab absorbs the spaces before it
						if (c == '\t')
							textChange.DeleteText(reader.Offset - length - 1, length);
						length = 0;
					}

					// A tab moves to the next tab stop; anything else is a non-white-space character
					if (c == '\t')
						lineLength = spacesInTab - 1;
					else
						newlineFound = true;
				}

				// Check for a tab stop
				if (++lineLength == spacesInTab) {
					// Replace a run of spaces that fills the whole tab
					if ((length > 0) && (length == lineLength))
						textChange.ReplaceText(reader.Offset - length, length, "\t");
					length = 0;
					lineLength = 0;
				}
			}
		}

		/// <summary>
		/// Replaces runs of spaces with tabs in the given text ranges.
		/// </summary>
		/// <param name="snapshot">The <see cref="ITextSnapshot"/> in which to execute.</param>
		/// <param name="textRanges">The <see cref="TextRange"/> objects in which to replace spaces.</param>
		/// <param name="options">
		/// The <see cref="ITextChangeOptions"/> used to customize the change.
		/// </param>
		/// <param name="spacesInTab">The number of spaces in a tab character.</param>
		/// <param name="leadingSpacesOnly">
		/// A value indicating whether only spaces before the first non-white-space character of a line are converted.
		/// </param>
		/// <returns>
		/// <b>true</b> if the change was successful; otherwise, <b>false</b>.
		/// </returns>
		/// <remarks>This method produces an undo unit in the document's undo manager.</remarks>
		internal static bool DoConvertSpacesToTabs(ITextSnapshot snapshot, TextRange[] textRanges, ITextChangeOptions options, int spacesInTab, bool leadingSpacesOnly) {
			// Create the change
			options.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
			ITextChange textChange = snapshot.CreateTextChange(TextChangeTypes.ConvertSpacesToTabs, options);

			// Loop through each text range
			ITextBufferReader reader = snapshot.GetReader(0).BufferReader;
			foreach (TextRange textRange in textRanges) {
				ConvertSpacesToTabsAction.ConvertSpacesToTabs(reader, textRange, textChange, spacesInTab, leadingSpacesOnly);
			}

			// Finish the change
			return textChange.Apply();
		}

	}

}
