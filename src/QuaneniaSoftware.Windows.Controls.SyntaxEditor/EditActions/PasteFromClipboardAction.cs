using System;
using System.Windows;
using System.Xml;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Utility;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Pastes the contents of the clipboard at the current location in the view.
	/// </summary>
	public class PasteFromClipboardAction : EditActionBase {

		private IDataStore clipboardData;

		/// <summary>
		/// Initializes a new instance of the <see cref="PasteFromClipboardAction"/> class.
		/// </summary>
		public PasteFromClipboardAction() : base() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PasteFromClipboardAction"/> class.
		/// </summary>
		/// <param name="clipboardData">The clipboard data to paste.</param>
		public PasteFromClipboardAction(IDataStore clipboardData) : this() {
			this.clipboardData = clipboardData;
		}
	
		/// <summary>
		/// Determines whether the edit action can execute.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> that will be used as context when checking whether the edit action can execute.</param>
		/// <returns><c>true</c> if the edit action can execute; otherwise, <c>false</c>.</returns>
		/// <exception cref="System.ArgumentNullException">
		///		<i>view</i> is <see langword="null"/>.
		///	</exception>
		public override bool CanExecute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			return (!view.SyntaxEditor.Document.IsReadOnly);
		}
	
		/// <summary>
		/// Executes the edit action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to use as context when executing the edit action.</param>
		/// <exception cref="System.ArgumentNullException">
		///		<i>view</i> is <see langword="null"/>.
		///	</exception>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");

			// Get the clipboard data
			IDataStore dataObject = this.clipboardData ?? ClipboardAccessor.GetDataStore();
			if (dataObject == null) return;
			string dataObjectText = null;
			if (dataObject.GetDataPresent(DataFormats.UnicodeText))
				dataObjectText = dataObject.GetData(DataFormats.UnicodeText) as string;
			else if (dataObject.GetDataPresent(DataFormats.Text))
				dataObjectText = dataObject.GetData(DataFormats.Text) as string;
			if (dataObjectText == null) return;

			// Raise event
			PasteDragDropEventArgs e = new PasteDragDropEventArgs(PasteDragDropAction.Paste, dataObject, dataObjectText);
			e.RoutedEvent = SyntaxEditor.PasteDragDropEvent;
			e.Source = view.SyntaxEditor;
			view.SyntaxEditor.RaiseEvent(e);
			if (e.Text == null) return;

			// Trim trailing whitespace
			if ((view.SyntaxEditor.Document != null) && ((view.SyntaxEditor.Document.WhitespaceTrimModes & WhitespaceTrimModes.TrailingOnPaste) == WhitespaceTrimModes.TrailingOnPaste)) {
				string s = e.Text;
				if (StringHelper.TrimTrailingWhitespace(ref s)) e.Text = s;
			}

			// Get how the text was selected when it was copied
			ClipboardSelectionInfo selectionInfo = (dataObject.GetDataPresent(typeof(CutZeroLengthLineInfo).FullName) ? dataObject.GetData(typeof(CutZeroLengthLineInfo).FullName) as ClipboardSelectionInfo : null);

			if ((selectionInfo != null) && (selectionInfo.IsFullLine())) {
				// Insert the text as whole lines before the current line
				if (!view.Selection.IsReadOnly) {
					view.SyntaxEditor.SuspendUpdates();
					try {
						ITextChange change = view.SyntaxEditor.Document.CreateTextChange(TextChangeTypes.Paste, new EditorViewTextChangeOptions(view) {
							CheckReadOnly = true,
							OffsetDelta = TextChangeOffsetDelta.SequentialOnly,
						});
						TextPosition firstPosition = view.Selection.FirstPosition;
						change.InsertText(view.PositionToOffset(new TextPosition(firstPosition.Line, 0)), e.Text);
						TextRange selectionRange = view.Selection.TextRange.NormalizedTextRange;
						if (selectionRange.IsZeroLength)
							change.InsertText(selectionRange.StartOffset, String.Empty);
						else
							change.DeleteText(selectionRange);
						change.Apply();
					}
					finally {
						view.SyntaxEditor.ResumeUpdates();
					}
				}
			} else if ((selectionInfo != null) && (selectionInfo.IsBlock())) {
				// Paste text without any formatting
				view.ReplaceSelectedText(TextChangeTypes.Paste, e.Text, new EditorViewTextChangeOptions(view) {
					CheckReadOnly = true,
					IsBlock = true,
				});
			} else {
				// Paste text without any formatting
				view.ReplaceSelectedText(TextChangeTypes.Paste, e.Text, new EditorViewTextChangeOptions(view) {
					CheckReadOnly = true,
				});
			}

			// Raise event
			e = new PasteDragDropEventArgs(PasteDragDropAction.PasteComplete, dataObject, e.Text);
			e.RoutedEvent = SyntaxEditor.PasteDragDropEvent;
			e.Source = view.SyntaxEditor;
			view.SyntaxEditor.RaiseEvent(e);
		}

		/// <summary>
		/// Reads data into this instance from the specified XML reader.
		/// </summary>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> object to read from.</param>
		public override void ReadFromXml(XmlReader reader) {
			if (reader == null) throw new ArgumentNullException("reader");

			string dataText = reader.GetAttribute("data");
			if (dataText == null) return;

			SimpleDataStore dataStore = new SimpleDataStore();
			dataStore.SetData(DataFormats.Text, dataText, true);
			this.clipboardData = dataStore;
		}

		/// <summary>
		/// Writes this instance to the specified XML writer.
		/// </summary>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> object to write to.</param>
		public override void WriteToXml(XmlWriter writer) {
			if (writer == null) throw new ArgumentNullException("writer");
			if (this.clipboardData == null) return;

			string dataText = (this.clipboardData.GetDataPresent(DataFormats.Text) ? this.clipboardData.GetData(DataFormats.Text) as string : null);
			if (dataText == null) return;
			writer.WriteAttributeString("data", dataText);
		}
	}
}
