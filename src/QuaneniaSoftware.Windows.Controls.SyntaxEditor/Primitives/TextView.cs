using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// The base of the editor and printer views: a snapshot shown through a line layout manager.
	/// </summary>
	public abstract class TextView : ContentControl {

		/// <summary>
		/// A panel that docks margins at one side of a view.
		/// </summary>
		public class MarginPanel : StackPanel {
		}

		private ITextSnapshot currentSnapshot;
		private SyntaxEditor syntaxEditor;
		private TextViewLineLayoutManager viewLineLayoutManager;

		internal TextView(SyntaxEditor syntaxEditor, ITextSnapshot snapshot) {
			if (syntaxEditor == null)
				throw new ArgumentNullException("syntaxEditor");
			this.syntaxEditor = syntaxEditor;
			this.currentSnapshot = snapshot;
			this.viewLineLayoutManager = new TextViewLineLayoutManager(snapshot);
		}

		/// <summary>
		/// Occurs after the text area is laid out.
		/// </summary>
		public event EventHandler<TextViewTextAreaLayoutEventArgs> TextAreaLayout;

		/// <summary>
		/// Occurs when the margins are destroyed.
		/// </summary>
		public event EventHandler MarginsDestroyed;

		public SyntaxEditor SyntaxEditor {
			get { return this.syntaxEditor; }
		}

		public ITextSnapshot CurrentSnapshot {
			get { return this.currentSnapshot; }
		}

		public FrameworkElement VisualElement {
			get { return this; }
		}

		internal TextViewLineLayoutManager ViewLineLayoutManager {
			get { return this.viewLineLayoutManager; }
		}

		/// <summary>
		/// Creates a tag aggregator over the document of the view's snapshot.
		/// </summary>
		public virtual ITagAggregator<T> CreateTagAggregator<T>() {
			return new TagAggregator<T>(this as ITextView);
		}

		public TextPosition OffsetToPosition(int offset) {
			ITextSnapshot snapshot = this.currentSnapshot;
			return snapshot.OffsetToPosition(Math.Max(0, Math.Min(snapshot.Length, offset)));
		}

		public int PositionToOffset(TextPosition position) {
			return this.currentSnapshot.PositionToOffset(position);
		}

		/// <summary>
		/// Moves the view to a new snapshot of its document.
		/// </summary>
		internal virtual void INTERNAL_InvalidateTextSnapshot(ITextSnapshot snapshot, ITextChange change) {
			this.currentSnapshot = snapshot;
			this.viewLineLayoutManager.SetSnapshot(snapshot, change);
			this.viewLineLayoutManager.MoveToPendingSnapshot();
			this.InvalidateArrange();
		}

		/// <summary>
		/// Invalidates the layout of the lines in the range.
		/// </summary>
		internal virtual void INTERNAL_InvalidateTextSnapshot(TextSnapshotRange range) {
			if (range.IsDeleted)
				this.viewLineLayoutManager.InvalidateAll();
			else
				this.viewLineLayoutManager.RaisePendingRangeInvalidated(range);
			this.InvalidateArrange();
		}

		/// <summary>
		/// Takes a new document's snapshot, dropping all cached layouts.
		/// </summary>
		internal void ResetSnapshot(ITextSnapshot snapshot) {
			this.currentSnapshot = snapshot;
			this.viewLineLayoutManager.SetSnapshot(snapshot, null);
			this.viewLineLayoutManager.MoveToPendingSnapshot();
		}

		internal void RaiseTextAreaLayoutEvent(TextViewTextAreaLayoutEventArgs e) {
			EventHandler<TextViewTextAreaLayoutEventArgs> handler = this.TextAreaLayout;
			if (handler != null)
				handler(this, e);
		}

		internal void RaiseMarginsDestroyed() {
			EventHandler handler = this.MarginsDestroyed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		internal void InvalidateWordWrap() {
			this.viewLineLayoutManager.InvalidateAll();
			this.InvalidateArrange();
		}

		internal void ReleaseResources() {
			this.viewLineLayoutManager.InvalidateAll();
		}

		internal void ResetMargins() {
			this.RaiseMarginsDestroyed();
		}

		/// <summary>
		/// Returns the line for a layout, reusing the previous line of that layout if there is one.
		/// </summary>
		internal static T InitializePrinterViewLine<T>(List<T> previousViewLines, List<double> previousViewLinesTops, TextViewLineLayout layout, CreateViewLine<T> createViewLine) where T : TextViewLine {
			for (int index = 0; index < previousViewLines.Count; index++) {
				T previous = previousViewLines[index];
				if (previous.Layout == layout) {
					previousViewLines.RemoveAt(index);
					double previousTop = previousViewLinesTops[index];
					previousViewLinesTops.RemoveAt(index);
					previous.Change = (previousTop == previous.Bounds.Top ? TextViewLineChange.None : TextViewLineChange.Translated);
					return previous;
				}
			}
			T line = createViewLine(layout);
			line.Change = TextViewLineChange.NewOrReformatted;
			return line;
		}
	}
}
