using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Printing {

	/// <summary>
	/// Splits a snapshot into printed pages, each a <see cref="PrinterView"/> that starts after the lines of the page before.
	/// </summary>
	internal class EditorDocumentPaginator : DocumentPaginator {
		private SyntaxEditor syntaxEditor;
		private ITextSnapshot snapshot;
		private Size pageSize;
		/// <summary>
		/// Null until first computed; setting PageSize clears it so the pages are found again.
		/// </summary>
		private List<TextPosition> pageStarts;

		public EditorDocumentPaginator(SyntaxEditor syntaxEditor, ITextSnapshot snapshot, Size pageSize) {
			this.syntaxEditor = syntaxEditor;
			this.snapshot = snapshot;
			this.pageSize = pageSize;
		}

		public override bool IsPageCountValid {
			// False until PageCount or GetPage has computed the page starts.
			get { return this.pageStarts != null; }
		}

		public override int PageCount {
			get {
				this.ComputePageStarts();
				return this.pageStarts.Count;
			}
		}

		public override Size PageSize {
			get { return this.pageSize; }
			set {
				this.pageSize = value;
				this.pageStarts = null;
			}
		}

		public override IDocumentPaginatorSource Source {
			get { return null; }
		}

		public override DocumentPage GetPage(int pageNumber) {
			this.ComputePageStarts();
			// Out-of-range page numbers return DocumentPage.Missing.
			if ((pageNumber < 0) || (pageNumber >= this.pageStarts.Count))
				return DocumentPage.Missing;
			PrinterView view = this.CreatePage(pageNumber, this.pageStarts[pageNumber]);
			view.PageCount = this.pageStarts.Count;
			Rect bounds = new Rect(this.pageSize);
			return new DocumentPage(view, this.pageSize, bounds, bounds);
		}

		/// <summary>
		/// Lays out a page view that starts at a position.
		/// </summary>
		private PrinterView CreatePage(int pageNumber, TextPosition start) {
			PrinterView view = new PrinterView(this.syntaxEditor, this.snapshot, pageNumber);
			view.Width = this.pageSize.Width;
			view.Height = this.pageSize.Height;
			// Laid out once before the start position is set and once after, so the page shows the
			// lines from that start.
			this.Arrange(view);
			view.FirstVisiblePosition = start;
			this.Arrange(view);
			return view;
		}

		private void Arrange(PrinterView view) {
			view.Measure(this.pageSize);
			view.Arrange(new Rect(this.pageSize));
			view.UpdateLayout();
		}

		/// <summary>
		/// Finds where each page starts by laying out the pages one after the other.
		/// </summary>
		private void ComputePageStarts() {
			if (this.pageStarts != null)
				return;
			// The first page starts at the document start, so there is always at least one page,
			// even for an empty snapshot.
			this.pageStarts = new List<TextPosition>() { new TextPosition(0, 0) };
			while (true) {
				PrinterView view = this.CreatePage(this.pageStarts.Count - 1, this.pageStarts[this.pageStarts.Count - 1]);
				IPrinterViewLineCollection lines = view.VisibleViewLines;
				// A page with no visible lines ends pagination.
				if (lines.Count == 0)
					break;
				IPrinterViewLine lastLine = lines[lines.Count - 1];
				view.Close();
				if (lastLine.IsLastLine)
					break;
				// A hard line break is skipped; e.g. a last line ending at offset 120 with a hard
				// break starts the next page at 121.
				int nextOffset = (lastLine.HasHardLineBreak ? lastLine.EndOffset + 1 : lastLine.EndOffset);
				// Capped at the snapshot length so the offset stays convertible.
				TextPosition next = this.snapshot.OffsetToPosition(Math.Min(this.snapshot.Length, nextOffset));
				// Stops when a page would not advance, which would otherwise loop forever.
				if (next <= this.pageStarts[this.pageStarts.Count - 1])
					break;
				this.pageStarts.Add(next);
			}
		}
	}
}
