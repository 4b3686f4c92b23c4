using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Exporters;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {

	/// <summary>
	/// Copies the selected text to the Windows clipboard.
	/// </summary>
	public class CopyToClipboardAction : EditActionBase {

		/// <summary>
		/// Copies the specified text to the clipboard.
		/// </summary>
		/// <param name="view">An <see cref="IEditorView"/>.</param>
		/// <param name="append">Whether to append to the existing clipboard contents.</param>
		/// <param name="deleteSelection">Whether to delete the selection after the copy is complete.</param>
		/// <param name="allowEmptySelectionInsert">Whether to copy the entire line at the caret, even when there is a selection.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		internal static void CopyTextToClipboard(IEditorView view, bool append, bool deleteSelection, bool allowEmptySelectionInsert) {
			IDataStore dataStore = null;
			string prependText = null;

			// Get the existing clipboard text
			if (append) {
				dataStore = ClipboardAccessor.GetClipboardContents();
				if (dataStore != null) {
					if (dataStore.GetDataPresent(DataFormats.UnicodeText))
						prependText = dataStore.GetData(DataFormats.UnicodeText) as string;
					else if (dataStore.GetDataPresent(DataFormats.Text))
						prependText = dataStore.GetData(DataFormats.Text) as string;
				}
			}
			if (prependText == null)
				prependText = string.Empty;

			// Create the data store to fill
			dataStore = ClipboardAccessor.CreateDataStore();
			if (dataStore == null)
				return;

			// Get the exporters for the rich data formats
			TextExporterFactory factory = new TextExporterFactory(view.SyntaxEditor.HighlightingStyleRegistry);
			List<ITextExporter> textExporters = new List<ITextExporter>();

			if (view.SyntaxEditor.CanCutCopyDragWithHtml)
				textExporters.Add(factory.CreateHtmlClipboard());

			if (view.SyntaxEditor.CanCutCopyDragWithRtf)
				textExporters.Add(factory.CreateRtf());

			// Get snapshot
			ITextSnapshot snapshot = view.CurrentSnapshot;
			List<TextRange> textRanges = new List<TextRange>();
			IEditorViewLine viewLine = null;

			// Handle selection
			if ((allowEmptySelectionInsert) || (view.Selection.IsZeroLength)) {
				// Use the entire line that contains the caret
				TextPosition position = view.Selection.EndPosition;
				if (view.IsVirtualLine(position.Line))
					return;
				viewLine = view.GetViewLine(position);
				if (viewLine == null)
					return;

				string text = view.CurrentSnapshot.GetSubstring(viewLine.TextRange, LineTerminator.None);
				if ((!allowEmptySelectionInsert) && (!view.SyntaxEditor.CanCutCopyBlankLineWhenNoSelection) && (text.Trim().Length == 0)) {
					// Blank lines are not copied but are still removed on a cut
					if (deleteSelection) {
						view.SyntaxEditor.Document.DeleteText(
							TextChangeTypes.Cut,
							new TextRange(viewLine.StartOffset, viewLine.EndOffsetIncludingLineTerminator),
							new EditorViewTextChangeOptions(view) { CheckReadOnly = true }
						);
					}
					return;
				}

				dataStore.SetData(typeof(CutZeroLengthLineInfo).FullName, new CutZeroLengthLineInfo(true, false), false);
				dataStore.SetData(DataFormats.UnicodeText, prependText + text + Environment.NewLine, true);
				dataStore.SetData(DataFormats.Text, prependText + text + Environment.NewLine, true);
				textRanges.Add(new TextRange(viewLine.StartOffset, viewLine.EndOffsetIncludingLineTerminator));
			}
			else
			{
				if (view.Selection.TextRange.IsZeroLength)
					return;

				// Flag block selections
				if (view.Selection.Mode == SelectionModes.Block)
					dataStore.SetData(typeof(CutZeroLengthLineInfo).FullName, new CutZeroLengthLineInfo(false, true), false);

				// Add plain text on the clipboard
				textRanges.AddRange(view.Selection.GetTextRanges());
				string plainText = view.SelectedText;
				dataStore.SetData(DataFormats.UnicodeText, prependText + plainText, true);
				dataStore.SetData(DataFormats.Text, prependText + plainText, true);
			}

			// Export the text for the various exporters
			if ((textExporters.Count > 0) && (textRanges.Count > 0)) {
				foreach (ITextExporter textExporter in textExporters) {
					if (textExporter != null) {
						if (!String.IsNullOrEmpty(textExporter.DataFormat)) {
							object data = textExporter.Export(snapshot, textRanges);
							if (data != null)
								dataStore.SetData(textExporter.DataFormat, data, true);
						}
					}
				}
			}

			// Raise a cut/copy/drag event
			CutCopyDragEventArgs e = new CutCopyDragEventArgs((deleteSelection ? CutCopyDragAction.Cut : CutCopyDragAction.Copy), dataStore);
			e.RoutedEvent = SyntaxEditor.CutCopyDragEvent;
			e.Source = view.SyntaxEditor;
			view.SyntaxEditor.RaiseEvent(e);

			// Copy the data store to the clipboard
			ClipboardAccessor.SetClipboardContents(dataStore);

			// Collapse the selection if copying, otherwise delete the copied text
			if (!deleteSelection) {
				if ((view.SyntaxEditor.SelectionCollapsesOnCopy) && (!view.Selection.IsZeroLength)) {
					new CollapseSelectionAction().Execute(view);
				}	
				return;
			}

			if ((allowEmptySelectionInsert) || (view.Selection.IsZeroLength)) {
				// Delete the line
				if (viewLine.StartOffset < viewLine.EndOffsetIncludingLineTerminator) {
					view.SyntaxEditor.Document.DeleteText(
						TextChangeTypes.Cut,
						new TextRange(viewLine.StartOffset, viewLine.EndOffsetIncludingLineTerminator),
						new EditorViewTextChangeOptions(view) { CheckReadOnly = true }
					);
				}
				return;
			}

			view.DeleteSelectedText(
				TextChangeTypes.Cut,
				new EditorViewTextChangeOptions(view) { CheckReadOnly = true, VirtualCharacterFill = false }
			);
		}

		/// <summary>
		/// Returns whether to append to the existing clipboard contents.
		/// </summary>
		protected virtual bool Append { 
			get { return false; }
		}

		/// <summary>
		/// This method is called when the edit action is invoked.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> context.</param>
		public override void Execute(IEditorView view) {
			CopyTextToClipboard(view, this.Append,  false, false);
		}


	}
}
