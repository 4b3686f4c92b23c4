using System;
using System.Collections.Generic;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Text.Undo;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining {

	/// <summary>
	/// Manages the outline of a document: the node tree (shifted through an <see cref="OutliningStack"/> as the text changes),
	/// the manual and automatic nodes, and the collapsed nodes, which it provides to views as <see cref="ICollapsedRegionTag"/>s.
	/// </summary>
	public class OutliningManager : IOutliningManager, ITagger<ICollapsedRegionTag> {

		/// <summary>
		/// This definition is used when AddManualNode gets a null definition. It is shared by all
		/// managers and is collapsed by default.
		/// </summary>
		private static readonly IOutliningNodeDefinition manualDefinition = new OutliningNodeDefinition("Manual") { IsDefaultCollapsed = true };

		private readonly ICodeDocument codeDocument;
		private readonly SnapshotDocument snapshotDocument;
		private readonly OutliningNode root;
		/// <summary>
		/// Only nodes in this set can be removed by RemoveManualNode. The set is emptied whenever
		/// all nodes are cleared or the automatic nodes are rebuilt.
		/// </summary>
		private readonly HashSet<OutliningNode> manualNodes = new HashSet<OutliningNode>();
		private OutliningMode activeMode;
		/// <summary>
		/// This is the length the node offsets refer to. While a text change is shifted, it tracks
		/// the operations applied so far; otherwise it equals the current snapshot length.
		/// </summary>
		private int textLength;
		/// <summary>
		/// While isUpdating is set, TagsChanged is withheld and hasPendingNotification is set
		/// instead. Once the shift ends, a single notification covers the whole new snapshot.
		/// </summary>
		private bool isUpdating;
		private bool hasPendingNotification;

		/// <summary>Occurs when the collapsed regions within a range have changed.</summary>
		public event EventHandler<TagsChangedEventArgs> TagsChanged;

		/// <summary>Initializes a new instance of the <see cref="OutliningManager"/> class.</summary>
		/// <param name="document">The document to outline.</param>
		public OutliningManager(ICodeDocument document) {
			if (document == null)
				throw new ArgumentNullException("document");
			this.codeDocument = document;
			this.snapshotDocument = new SnapshotDocument(document);
			this.root = new OutliningNode(this);
			this.textLength = document.CurrentSnapshot.Length;
			document.TextChanged += this.OnDocumentTextChanged;
			document.LanguageChanged += this.OnDocumentLanguageChanged;
			// Stores this manager in the document properties under the collapsed-region tagger
			// type. A later manager for the same document replaces the entry.
			document.Properties[typeof(ITagger<ICollapsedRegionTag>)] = this;
		}

		/// <summary>Gets or sets the active mode; a change removes all nodes, and automatic mode reads them from the language's outliner.</summary>
		public OutliningMode ActiveMode {
			get { return activeMode; }
			set {
				if (activeMode == value)
					return;
				activeMode = value;
				// Any mode change drops every node, including manual ones, and raises a
				// full-document notification.
				this.Clear();
				if (value == OutliningMode.Automatic)
					this.UpdateAutomaticNodes();
			}
		}

		/// <summary>Gets the document, as seen at the snapshot the node offsets refer to.</summary>
		public ITextDocument Document {
			get { return snapshotDocument; }
		}

		/// <summary>Gets the root node.</summary>
		public IOutliningNode RootNode {
			get { return root; }
		}

		/// <summary>Gets the text length the node offsets refer to.</summary>
		public int TextLength {
			get { return textLength; }
		}

		/// <summary>Adds a manual node over the range and collapses it.</summary>
		public void AddManualNode(TextSnapshotRange snapshotRange, IOutliningNodeDefinition definition) {
			if (snapshotRange.IsDeleted)
				return;
			TextRange range = snapshotRange.TranslateTo(codeDocument.CurrentSnapshot, TextRangeTrackingModes.Default).TextRange;
			// A range that is lost or has zero length adds nothing. Rebuilding it from
			// First/LastOffset makes it forward: a range of (20,10) becomes (10,20).
			if (range.IsDeleted || (range.AbsoluteLength == 0))
				return;
			range = new TextRange(range.FirstOffset, range.LastOffset);
			if (definition == null)
				definition = manualDefinition;

			OutliningStack stack = new OutliningStack(this, root);
			stack.AddNode(definition, range);
			// The node is tracked as manual, and collapsed, only when the stack ends on a node
			// with this definition that starts at the range start.
			if ((stack.Node.Definition == definition) && (stack.StartOffset == range.StartOffset)) {
				manualNodes.Add(stack.Node);
				if (definition.IsCollapsible)
					this.SetCollapsed(stack, true);
			}
		}

		private void Clear() {
			root.Nodes.Clear();
			manualNodes.Clear();
			this.NotifyRangeChanged(codeDocument.CurrentSnapshot.SnapshotRange);
		}

		/// <summary>Collapses the implementation nodes and expands the others.</summary>
		public void CollapseToDefinitions() {
			// All nodes are updated without individual notifications, followed by one notification
			// for the whole document.
			foreach (KeyValuePair<OutliningNode, TextRange> entry in this.GetNodeRanges())
				entry.Key.SetCollapsedWithoutNotification((entry.Key.Definition != null) && entry.Key.Definition.IsCollapsible && entry.Key.Definition.IsImplementation);
			this.NotifyRangeChanged(codeDocument.CurrentSnapshot.SnapshotRange);
		}

		/// <summary>
		/// Returns the innermost node under the parent that contains the offset, or null. A
		/// non-root parent needs a full tree walk to find its absolute range.
		/// </summary>
		internal OutliningNode FindNode(OutliningNode parent, int offset) {
			if (parent == root)
				return FindInner(root, 0, textLength, offset);
			foreach (KeyValuePair<OutliningNode, TextRange> entry in this.GetNodeRanges()) {
				if (entry.Key == parent)
					return FindInner(parent, entry.Value.StartOffset, entry.Value.EndOffset, offset);
			}
			return null;
		}

		private static OutliningNode FindInner(OutliningNode parent, int parentStart, int parentEnd, int offset) {
			foreach (OutliningNode child in parent.Nodes) {
				// Child offsets are relative to the parent start, and an open child runs to the
				// parent end. A parent at 100 with a child of 5..20 gives 105..120, with the end
				// excluded.
				int start = parentStart + child.StartOffset;
				int end = (child.IsOpen ? parentEnd : parentStart + child.EndOffset);
				if ((offset >= start) && (offset < end))
					return FindInner(child, start, end, offset) ?? child;
			}
			return null;
		}

		/// <summary>
		/// Lists the nodes in pre-order with absolute ranges. Every call walks the entire tree.
		/// </summary>
		private List<KeyValuePair<OutliningNode, TextRange>> GetNodeRanges() {
			List<KeyValuePair<OutliningNode, TextRange>> list = new List<KeyValuePair<OutliningNode, TextRange>>();
			AddNodeRanges(root, 0, textLength, list);
			return list;
		}

		private static void AddNodeRanges(OutliningNode parent, int parentStart, int parentEnd, List<KeyValuePair<OutliningNode, TextRange>> list) {
			foreach (OutliningNode child in parent.Nodes) {
				int start = parentStart + child.StartOffset;
				int end = (child.IsOpen ? parentEnd : parentStart + child.EndOffset);
				list.Add(new KeyValuePair<OutliningNode, TextRange>(child, new TextRange(start, end)));
				AddNodeRanges(child, start, end, list);
			}
		}

		internal TextSnapshotRange GetSnapshotRange(OutliningNode node) {
			ITextSnapshot snapshot = snapshotDocument.CurrentSnapshot;
			if (node == root)
				return snapshot.SnapshotRange;
			foreach (KeyValuePair<OutliningNode, TextRange> entry in this.GetNodeRanges()) {
				if (entry.Key == node)
					return new TextSnapshotRange(snapshot, entry.Value);
			}
			// A node that is no longer in the tree yields a deleted range.
			return TextSnapshotRange.Deleted;
		}

		/// <summary>Returns a stack moved to the offset (translated to the current snapshot), or <c>null</c> when the offset is lost.</summary>
		private OutliningStack GetStackAt(TextSnapshotOffset snapshotOffset) {
			if (snapshotOffset.Snapshot == null)
				return null;
			TextSnapshotRange range = new TextSnapshotRange(snapshotOffset.Snapshot, new TextRange(snapshotOffset.Offset)).TranslateTo(codeDocument.CurrentSnapshot, TextRangeTrackingModes.Default);
			if (range.IsDeleted)
				return null;
			OutliningStack stack = new OutliningStack(this, root);
			stack.MoveTo(range.StartOffset);
			return stack;
		}

		/// <summary>Returns the collapsed nodes that overlap the ranges.</summary>
		public IEnumerable<TagSnapshotRange<ICollapsedRegionTag>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter) {
			List<TagSnapshotRange<ICollapsedRegionTag>> tags = new List<TagSnapshotRange<ICollapsedRegionTag>>();
			if (snapshotRanges == null)
				return tags;
			ITextSnapshot current = snapshotDocument.CurrentSnapshot;
			foreach (KeyValuePair<OutliningNode, TextRange> entry in this.GetNodeRanges()) {
				if (!entry.Key.IsCollapsed)
					continue;
				entry.Key.manager = this;
				TextSnapshotRange nodeRange = new TextSnapshotRange(current, entry.Value);
				foreach (TextSnapshotRange snapshotRange in snapshotRanges) {
					TextSnapshotRange translated = nodeRange.TranslateTo(snapshotRange.Snapshot, TextRangeTrackingModes.Default);
					// The strict comparisons mean a node that only touches a requested range at an
					// edge is skipped. The break limits each node to at most one tag.
					if ((!translated.IsDeleted) && (translated.StartOffset < snapshotRange.TextRange.LastOffset) && (translated.EndOffset > snapshotRange.TextRange.FirstOffset)) {
						tags.Add(new TagSnapshotRange<ICollapsedRegionTag>(translated, entry.Key));
						break;
					}
				}
			}
			return tags;
		}

		internal void NotifyNodeChanged(OutliningNode node) {
			TextSnapshotRange range = this.GetSnapshotRange(node);
			if (!range.IsDeleted)
				this.NotifyRangeChanged(range);
		}

		/// <summary>Raises <see cref="TagsChanged"/> for the range.</summary>
		public void NotifyRangeChanged(TextSnapshotRange snapshotRange) {
			if (isUpdating) {
				hasPendingNotification = true;
				return;
			}
			EventHandler<TagsChangedEventArgs> handler = this.TagsChanged;
			if (handler != null)
				handler(this, new TagsChangedEventArgs(snapshotRange));
		}

		private void OnDocumentLanguageChanged(object sender, SyntaxLanguageChangedEventArgs e) {
			if (activeMode == OutliningMode.Automatic) {
				this.Clear();
				this.UpdateAutomaticNodes();
			}
		}

		private void OnDocumentTextChanged(object sender, TextSnapshotChangedEventArgs e) {
			if (e.TextChange == null)
				return;

			// While the stack shifts the nodes, the document it sees shows the old snapshot (for one operation), or a blank
			// snapshot long enough for the offsets between operations; no notification is raised until the nodes are shifted
			IList<ITextChangeOperation> operations = e.TextChange.Operations;
			ITextSnapshot snapshot = e.OldSnapshot;
			if (operations.Count > 1) {
				// The blank snapshot must hold every intermediate offset, so each operation's
				// inserted length (never negative) is added. For example, old length 50, inserting
				// 10 and replacing 3 characters with 1 gives 50+10+1 = 61.
				int maximumLength = e.OldSnapshot.Length;
				foreach (ITextChangeOperation operation in operations) {
					ITextChangeRangedOperation rangedOperation = operation as ITextChangeRangedOperation;
					if (rangedOperation != null)
						maximumLength += Math.Max(0, rangedOperation.DeletionEndOffset - rangedOperation.StartOffset + rangedOperation.LengthDelta);
				}
				snapshot = new TextDocument(new string(' ', maximumLength)).CurrentSnapshot;
			}

			snapshotDocument.Snapshot = snapshot;
			// Starts from the old length and is adjusted after each operation, so later operations
			// see their own offsets.
			textLength = e.OldSnapshot.Length;
			isUpdating = true;
			try {
				OutliningStack stack = new OutliningStack(this, root);
				foreach (ITextChangeOperation operation in operations) {
					ITextChangeRangedOperation rangedOperation = operation as ITextChangeRangedOperation;
					if (rangedOperation == null)
						continue;
					int deletedLength = rangedOperation.DeletionEndOffset - rangedOperation.StartOffset;
					int insertedLength = deletedLength + rangedOperation.LengthDelta;
					// Deletion runs before insertion, so a replacement first removes its old span
					// and then inserts at the same offset.
					if (deletedLength > 0) {
						stack.OnTextDeleted(rangedOperation.StartOffset, deletedLength);
						textLength -= deletedLength;
					}
					if (insertedLength > 0) {
						stack.OnTextInserted(rangedOperation.StartOffset, insertedLength);
						textLength += insertedLength;
					}
				}
			}
			finally {
				// The finally block runs even if a shift throws, so the snapshot override and the
				// notification suppression are always lifted.
				snapshotDocument.Snapshot = null;
				textLength = e.NewSnapshot.Length;
				isUpdating = false;
			}

			// Rebuilding runs after suppression ends, so its own notification is raised directly.
			if (activeMode == OutliningMode.Automatic)
				this.UpdateAutomaticNodes();
			if (hasPendingNotification) {
				hasPendingNotification = false;
				this.NotifyRangeChanged(e.NewSnapshot.SnapshotRange);
			}
		}

		/// <summary>Removes the innermost manual node that contains the offset.</summary>
		public void RemoveManualNode(TextSnapshotOffset snapshotOffset) {
			OutliningStack stack = this.GetStackAt(snapshotOffset);
			if (stack == null)
				return;
			// The walk goes from the innermost node outwards, and only the first manual node found
			// is removed.
			while (!stack.Node.IsRoot) {
				if (manualNodes.Remove(stack.Node)) {
					stack.RemoveNode(true);
					return;
				}
				stack.MoveToParent();
			}
		}

		/// <summary>Sets the collapsed state of the stack's current node.</summary>
		internal void SetCollapsed(OutliningStack stack, bool collapsed) {
			// Nothing happens for a null stack, the root, or an unchanged state, so no redundant
			// notification is raised.
			if ((stack == null) || stack.Node.IsRoot || (stack.Node.IsCollapsed == collapsed))
				return;
			stack.Node.SetCollapsedWithoutNotification(collapsed);
			this.NotifyRangeChanged(stack.Range);
		}

		/// <summary>Collapses all collapsible nodes if none is collapsed, else expands all.</summary>
		public void ToggleAllOutliningExpansion() {
			List<KeyValuePair<OutliningNode, TextRange>> nodes = this.GetNodeRanges();
			bool anyCollapsed = false;
			// The decision is made over the whole tree before any node changes. If any node is
			// collapsed, everything expands.
			foreach (KeyValuePair<OutliningNode, TextRange> entry in nodes)
				anyCollapsed |= entry.Key.IsCollapsed;
			foreach (KeyValuePair<OutliningNode, TextRange> entry in nodes)
				entry.Key.SetCollapsedWithoutNotification((!anyCollapsed) && (entry.Key.Definition != null) && entry.Key.Definition.IsCollapsible);
			this.NotifyRangeChanged(codeDocument.CurrentSnapshot.SnapshotRange);
		}

		/// <summary>Expands the outermost collapsed node that contains the offset, else collapses the innermost collapsible one.</summary>
		public void ToggleOutliningExpansion(TextSnapshotOffset snapshotOffset) {
			OutliningStack stack = this.GetStackAt(snapshotOffset);
			if (stack == null)
				return;
			OutliningStack collapsible = null;
			OutliningStack collapsed = null;
			while (!stack.Node.IsRoot) {
				// collapsed is overwritten at every level, so it ends as the outermost collapsed
				// node. collapsible keeps the first, innermost one.
				if (stack.Node.IsCollapsed)
					collapsed = stack.Clone();
				else if ((collapsible == null) && (stack.Node.Definition != null) && stack.Node.Definition.IsCollapsible)
					collapsible = stack.Clone();
				stack.MoveToParent();
			}
			if (collapsed != null)
				this.SetCollapsed(collapsed, false);
			else if (collapsible != null)
				this.SetCollapsed(collapsible, true);
		}

		private void UpdateAutomaticNodes() {
			IOutliner outliner = (codeDocument.Language != null ? codeDocument.Language.GetService<IOutliner>() : null);
			if (outliner == null)
				return;

			// Remember the collapsed state by start offset and definition
			Dictionary<int, IOutliningNodeDefinition> collapsed = new Dictionary<int, IOutliningNodeDefinition>();
			Dictionary<int, IOutliningNodeDefinition> existing = new Dictionary<int, IOutliningNodeDefinition>();
			foreach (KeyValuePair<OutliningNode, TextRange> entry in this.GetNodeRanges()) {
				existing[entry.Value.StartOffset] = entry.Key.Definition;
				if (entry.Key.IsCollapsed)
					collapsed[entry.Value.StartOffset] = entry.Key.Definition;
			}

			root.Nodes.Clear();
			// Manual nodes do not survive an automatic rebuild.
			manualNodes.Clear();
			ITextSnapshot snapshot = codeDocument.CurrentSnapshot;
			OutliningStack stack = new OutliningStack(this, root);
			foreach (TagSnapshotRange<IOutliningNodeDefinition> node in outliner.GetNodes(snapshot)) {
				TextSnapshotRange range = node.SnapshotRange.TranslateTo(snapshot, TextRangeTrackingModes.Default);
				// Tags that are null, deleted or of zero length are skipped, so every node built
				// here has a definition.
				if ((!range.IsDeleted) && (range.TextRange.AbsoluteLength > 0) && (node.Tag != null))
					stack.AddNode(node.Tag, new TextRange(range.TextRange.FirstOffset, range.TextRange.LastOffset));
			}

			foreach (KeyValuePair<OutliningNode, TextRange> entry in this.GetNodeRanges()) {
				IOutliningNodeDefinition definition;
				bool isCollapsed = (collapsed.TryGetValue(entry.Value.StartOffset, out definition) && (definition == entry.Key.Definition));
				if ((!isCollapsed) && (!existing.ContainsKey(entry.Value.StartOffset)))
					isCollapsed = entry.Key.Definition.IsDefaultCollapsed;
				entry.Key.SetCollapsedWithoutNotification(isCollapsed && entry.Key.Definition.IsCollapsible);
			}
			this.NotifyRangeChanged(snapshot.SnapshotRange);
		}

		/// <summary>
		/// Shows the document at the snapshot the node offsets refer to while a text change is being applied to the nodes.
		/// </summary>
		private class SnapshotDocument : ITextDocument {

			private readonly ITextDocument document;

			internal SnapshotDocument(ITextDocument document) {
				this.document = document;
			}

			internal ITextSnapshot Snapshot { get; set; }

			public ITextSnapshot CurrentSnapshot {
				// With no override set, the live document snapshot is shown.
				get { return this.Snapshot ?? document.CurrentSnapshot; }
			}

			public bool IsReadOnly {
				get { return document.IsReadOnly; }
				set { document.IsReadOnly = value; }
			}

			public int TabSize {
				get { return document.TabSize; }
				set { document.TabSize = value; }
			}

			public IUndoHistory UndoHistory {
				get { return document.UndoHistory; }
			}

			public event EventHandler<TextSnapshotChangedEventArgs> TextChanged {
				add { document.TextChanged += value; }
				remove { document.TextChanged -= value; }
			}

			public ITextChange CreateTextChange(ITextChangeType type, ITextChangeOptions options) {
				return document.CreateTextChange(type, options);
			}

			public bool DeleteText(ITextChangeType type, int offset, int length, ITextChangeOptions options = null) {
				return document.DeleteText(type, offset, length, options);
			}

			public bool DeleteText(ITextChangeType type, TextRange textRange, ITextChangeOptions options = null) {
				return document.DeleteText(type, textRange, options);
			}

			public bool InsertText(ITextChangeType type, int offset, string text, ITextChangeOptions options = null) {
				return document.InsertText(type, offset, text, options);
			}

			public bool ReplaceText(ITextChangeType type, int offset, int length, string text, ITextChangeOptions options = null) {
				return document.ReplaceText(type, offset, length, text, options);
			}

			public bool ReplaceText(ITextChangeType type, TextRange textRange, string text, ITextChangeOptions options = null) {
				return document.ReplaceText(type, textRange, text, options);
			}

			public void SetText(string text) {
				document.SetText(text);
			}

		}

	}

}
