/*
 * Keeps a cursor into a tree of outlining nodes and moves it through that tree to find, add, open,
 * close and remove nodes, and to shift them after text edits. Each node's start and end are stored
 * relative to its parent's absolute start, so the cursor carries the summed start of every
 * ancestor on its path and must rebase offsets whenever a node changes parent. A node with no end
 * of its own takes its end from the nearest closed ancestor, or from the text length if there is
 * none. Most public methods begin with MoveTo, which rebuilds the path from the root. Each change
 * to the tree is reported to the manager through NotifyRangeChanged.
 */
using System;
using System.Collections.Generic;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining;

#pragma warning disable 1591

namespace QuaneniaSoftware.SyntaxEditor
{
	internal class OutliningStack
	{
		/// <summary>
		/// One level of the path: an ancestor node, and the index of its child that the cursor went
		/// into.
		/// </summary>
		private struct StackNode
		{
			public int Index;
			public OutliningNode Node;
			public StackNode(OutliningNode node, int index)
			{
				this.Node = node;
				this.Index = index;
			}
		}

		// Fields
		private int mOffset;
		/// <summary>
		/// mNode is the node under the cursor, and mOffset is the absolute start of its parent, so
		/// mOffset + mNode.StartOffset is mNode's absolute start and its children's offsets are
		/// relative to that start.
		/// </summary>
		private OutliningNode mNode;
		private OutliningManager mManager;
		/// <summary>
		/// Index among mNode's children: either the child to enter next, or the insertion point
		/// when it equals Nodes.Count.
		/// </summary>
		private int mCurrentIndex;
		/// <summary>
		/// Entries are inserted at index 0, so entry 0 is the immediate parent and the last entry
		/// is the root; the list stays null until the first Push.
		/// </summary>
		private List<StackNode> mStack;

		// Methods
		public OutliningStack(OutliningManager manager, OutliningNode rootNode)
		{
			this.mManager = manager;
			this.mNode = rootNode;
		}

		/// <summary>
		/// Copies the path list, so pushing or popping on the copy leaves this stack's path
		/// unchanged.
		/// </summary>
		private OutliningStack(OutliningStack sourceStack)
		{
			this.mOffset = sourceStack.mOffset;
			this.mNode = sourceStack.mNode;
			this.mManager = sourceStack.mManager;
			if (sourceStack.mStack != null && sourceStack.mStack.Count > 0)
				this.mStack = new List<StackNode>(sourceStack.mStack);
			this.mCurrentIndex = sourceStack.mCurrentIndex;
		}

		/// <summary>
		/// Uses a half-open range: true when the absolute offset is at or after the child's start
		/// and before its end, and false for an index out of range.
		/// </summary>
		private bool IsOffsetInChild(int index, int offset)
		{
			if (index < 0)
				return false;
			if (index >= this.mNode.Nodes.Count)
				return false;
			int localOffset = offset - this.mOffset - this.mNode.StartOffset;
			if (this.mNode.Nodes[index].StartOffset > localOffset)
				return false;
			return this.GetChildEndOffset(index) > localOffset;
		}

		/// <summary>
		/// Moves every child that starts after offset (given in the same base as mNode.StartOffset)
		/// into targetNode at targetIndex, adding delta to turn its offsets into target-relative
		/// ones. Children that straddle offset are entered recursively so that their own later
		/// children move as well.
		/// </summary>
		private void MoveNodesFrom(OutliningNode targetNode, int targetIndex, int delta, int offset)
		{
			while (this.mCurrentIndex < this.mNode.Nodes.Count)
			{
				int childStart = this.mNode.Nodes[this.mCurrentIndex].StartOffset;
				if (childStart + this.mNode.StartOffset >= offset)
					break;
				// A child starting on the last character before offset is removed, and its
				// children are spliced in at the same index, so the loop then checks those
				// children.
				if (childStart + this.mNode.StartOffset == offset - 1)
				{
					this.SelectNode(this.mCurrentIndex);
					this.RemoveNode(true);
				}
				else if (this.GetChildEndOffset(this.mCurrentIndex) + this.mNode.StartOffset < offset)
				{
					this.mCurrentIndex++;
				}
				else
				{
					int nodeStart = this.mNode.StartOffset;
					this.SelectNode(this.mCurrentIndex);
					// Inside the child, offsets are one level deeper: delta grows by the child's
					// start and offset shrinks by this node's start.
					this.MoveNodesFrom(targetNode, targetIndex, delta + this.mNode.StartOffset, offset - nodeStart);
					this.Pop();
					// After Pop, the index points at the straddling child again; its end is set to
					// -1 and the index moves past it.
					if (this.mCurrentIndex < this.mNode.Nodes.Count)
						this.mNode.Nodes[this.mCurrentIndex++].EndOffset = -1;
				}
			}
			// Whatever remains from the current index onward starts at or after offset and is
			// moved over whole, with open nodes keeping their inherited end.
			while (this.mCurrentIndex < this.mNode.Nodes.Count)
			{
				OutliningNode node = this.mNode.Nodes[this.mCurrentIndex];
				node.StartOffset += delta;
				if (!node.IsOpen)
					node.EndOffset += delta;
				targetNode.Nodes.Insert(targetIndex++, node);
				this.mNode.Nodes.RemoveAt(this.mCurrentIndex);
			}
		}

		/// <summary>
		/// The root contains every offset; any other node is checked against its half-open absolute
		/// range.
		/// </summary>
		private bool ContainsOffset(int offset)
		{
			if (this.mNode.IsRoot)
				return true;
			int localOffset = offset - this.mOffset;
			if (this.mNode.StartOffset > localOffset)
				return false;
			return this.GetNodeEndOffset() > localOffset;
		}

		/// <summary>
		/// Result is relative to mNode's start; an open child ends where mNode ends.
		/// </summary>
		private int GetChildEndOffset(int index)
		{
			if (!this.mNode.Nodes[index].IsOpen)
				return this.mNode.Nodes[index].EndOffset;
			return this.GetNodeEndOffset() - this.mNode.StartOffset;
		}

		/// <summary>
		/// Result is in the same base as mNode.StartOffset. For an open node, each ancestor's start
		/// is subtracted until a closed ancestor is found. Example: open parent at absolute 10
		/// under the root, text length 100: delta becomes -10, giving 90, and EndOffset gives 10 +
		/// 90 = 100.
		/// </summary>
		private int GetNodeEndOffset()
		{
			if (!this.mNode.IsOpen)
				return this.mNode.EndOffset;
			int delta = 0;
			if (this.mStack != null)
			{
				foreach (StackNode entry in this.mStack)
				{
					delta -= entry.Node.StartOffset;
					if (!entry.Node.IsOpen)
						return entry.Node.EndOffset + delta;
				}
			}
			return this.mManager.TextLength + delta;
		}

		/// <summary>
		/// Saves the current node and index, then makes the child current with its own children
		/// starting at index 0.
		/// </summary>
		private void Push(OutliningNode node)
		{
			if (this.mStack == null)
				this.mStack = new List<StackNode>(2);
			this.mStack.Insert(0, new StackNode(this.mNode, this.mCurrentIndex));
			this.mOffset += this.mNode.StartOffset;
			this.mNode = node;
			this.mCurrentIndex = 0;
		}

		private void Pop()
		{
			if (this.mStack == null || this.mStack.Count == 0)
				return;
			StackNode entry = this.mStack[0];
			this.mStack.RemoveAt(0);
			this.mOffset -= entry.Node.StartOffset;
			this.mNode = entry.Node;
			this.mCurrentIndex = entry.Index;
		}

		/// <summary>
		/// First removes nodes that overlap the new range only partly, keeping their children: at
		/// the start, nodes that start with it, end just after its start, or end inside it; at the
		/// end, nodes that start inside it. What remains around the cursor contains the whole
		/// range. The new node is inserted there and takes over the following siblings that start
		/// before its end. Always returns true.
		/// </summary>
		public bool AddNode(IOutliningNodeDefinition definition, TextRange range)
		{
			this.MoveTo(range.StartOffset);
			// RemoveNode leaves the cursor on the parent, so each pass tests the next ancestor
			// out.
			while (!this.mNode.IsRoot && (this.StartOffset == range.StartOffset || this.EndOffset - 1 == range.StartOffset || this.EndOffset <= range.EndOffset))
				this.RemoveNode(true);

			this.MoveTo(range.EndOffset - 1);
			while (!this.mNode.IsRoot && (this.StartOffset == range.EndOffset || this.EndOffset - 1 == range.EndOffset || this.StartOffset >= range.StartOffset))
				this.RemoveNode(true);

			this.MoveTo(range.StartOffset);
			OutliningNode newNode = new OutliningNode(definition);
			newNode.StartOffset = range.StartOffset - this.mOffset - this.mNode.StartOffset;
			newNode.EndOffset = range.EndOffset - this.mOffset - this.mNode.StartOffset;
			this.mNode.Nodes.Insert(this.mCurrentIndex++, newNode);

			// Adopted siblings are rebased to the new node's start, for example a sibling at 12
			// under a new node at 10 becomes 2.
			while (this.mCurrentIndex < this.mNode.Nodes.Count)
			{
				OutliningNode node = this.mNode.Nodes[this.mCurrentIndex];
				if (node.StartOffset >= newNode.EndOffset)
					break;
				this.mNode.Nodes.RemoveAt(this.mCurrentIndex);
				node.StartOffset -= newNode.StartOffset;
				if (!node.IsOpen)
					node.EndOffset -= newNode.StartOffset;
				newNode.Nodes.Add(node);
			}

			this.MoveTo(range.StartOffset);
			this.mManager.NotifyRangeChanged(new TextSnapshotRange(this.mManager.Document.CurrentSnapshot, range));
			return true;
		}

		/// <summary>
		/// Inserts an empty node at the current index, then selects it and opens it, so later
		/// siblings may move into it.
		/// </summary>
		public void AddOpenNode(IOutliningNodeDefinition definition, int offset)
		{
			OutliningNode node = new OutliningNode(definition);
			node.StartOffset = offset - this.mOffset - this.mNode.StartOffset;
			node.EndOffset = node.StartOffset;
			this.mNode.Nodes.Insert(this.mCurrentIndex, node);
			this.mManager.NotifyRangeChanged(new TextSnapshotRange(this.mManager.Document.CurrentSnapshot, offset, offset));
			this.SelectNode(this.mCurrentIndex);
			this.OpenCurrentNode();
		}

		/// <summary>
		/// Moves the cursor forward so that it covers offset, entering the current child or popping
		/// up until a node contains it. Returns the absolute start of the next child, or the last
		/// offset of the current node when no child is left.
		/// </summary>
		public int FindNextStopOffset(int offset)
		{
			if (offset < this.mManager.TextLength)
			{
				if (this.mCurrentIndex < this.mNode.Nodes.Count)
				{
					if (this.IsOffsetInChild(this.mCurrentIndex, offset))
						this.Push(this.mNode.Nodes[this.mCurrentIndex]);
				}
				else if (!this.ContainsOffset(offset))
				{
					while (!this.mNode.IsRoot)
					{
						this.Pop();
						this.mCurrentIndex++;
						if (this.ContainsOffset(offset))
							break;
					}
					if (this.mCurrentIndex < this.mNode.Nodes.Count && this.IsOffsetInChild(this.mCurrentIndex, offset))
						this.Push(this.mNode.Nodes[this.mCurrentIndex]);
				}
			}
			if (this.mCurrentIndex >= this.mNode.Nodes.Count)
				return this.mOffset + this.GetNodeEndOffset() - 1;
			return this.mOffset + this.mNode.StartOffset + this.mNode.Nodes[this.mCurrentIndex].StartOffset;
		}

		/// <summary>
		/// Depth-first step: enters the next child unless skipCollapsed is set and the current node
		/// is collapsed. Otherwise it climbs to the parent's next child, and returns false once the
		/// root has no children left.
		/// </summary>
		public bool MoveToNextNode(bool skipCollapsed)
		{
			if ((!skipCollapsed || !this.mNode.IsCollapsed) && this.mCurrentIndex < this.mNode.Nodes.Count)
			{
				this.SelectNode(this.mCurrentIndex);
				return true;
			}
			if (this.mNode.IsRoot)
				return false;
			this.Pop();
			this.mCurrentIndex++;
			return this.MoveToNextNode(skipCollapsed);
		}

		/// <summary>
		/// Returns a copy positioned on the child at index, or null when index is out of range.
		/// </summary>
		public OutliningStack GetChildStack(int index)
		{
			if (index < 0 || index >= this.mNode.Nodes.Count)
				return null;
			OutliningStack stack = new OutliningStack(this);
			stack.mCurrentIndex = index;
			stack.Push(this.mNode.Nodes[index]);
			return stack;
		}

		public OutliningStack Clone()
		{
			return new OutliningStack(this);
		}

		public OutliningStack GetParentStack()
		{
			if (this.mNode.IsRoot)
				return null;
			OutliningStack stack = new OutliningStack(this);
			stack.Pop();
			return stack;
		}

		/// <summary>
		/// Gives the current open node an end at offset, moves any children lying past that end to
		/// the parent after this node, and leaves the cursor on the parent's next child. Throws
		/// unless offset is after the node's start.
		/// </summary>
		public void CloseNode(int offset)
		{
			if (this.mNode.IsRoot)
				return;
			int localOffset = offset - this.mOffset;
			if (this.mNode.StartOffset >= localOffset)
				throw new ArgumentOutOfRangeException("offset");

			// Checks whether the last child, rebased into the parent's base, reaches the new end.
			bool hasOverflow = this.mCurrentIndex < this.mNode.Nodes.Count
				&& this.mNode.Nodes[this.mNode.Nodes.Count - 1].EndOffset + this.mNode.StartOffset >= localOffset;
			this.mNode.EndOffset = localOffset;
			if (hasOverflow)
			{
				OutliningStack stack = this.Clone();
				stack.MoveNodesFrom(this.mStack[0].Node, this.mStack[0].Index + 1, this.mNode.StartOffset, localOffset);
			}
			this.mManager.NotifyRangeChanged(new TextSnapshotRange(this.mManager.Document.CurrentSnapshot, offset, offset));
			this.Pop();
			this.mCurrentIndex++;
		}

		/// <summary>
		/// Binary search by start offset. It returns the index of the child containing offset,
		/// otherwise the complement of the insertion index. Example: children [5,8) and [20,30)
		/// with local offset 10 end with high 0, so the result is ~1, that is -2.
		/// </summary>
		public int FindChildIndex(int offset)
		{
			int localOffset = offset - this.mOffset - this.mNode.StartOffset;
			int low = 0;
			int high = this.mNode.Nodes.Count - 1;
			while (low <= high)
			{
				int middle = (low + high) / 2;
				if (localOffset >= this.mNode.Nodes[middle].StartOffset && localOffset < this.GetChildEndOffset(middle))
					return middle;
				if (localOffset >= this.mNode.Nodes[middle].StartOffset)
					low = middle + 1;
				else
					high = middle - 1;
			}
			// -1 equals ~0: insert before the first child.
			if (high < 0)
				return -1;
			if (localOffset >= this.mNode.Nodes[high].StartOffset)
				return ~(high + 1);
			return ~high;
		}

		/// <summary>
		/// Starts again from the root and goes down through every child that contains offset,
		/// leaving mCurrentIndex at the insertion point in the deepest node.
		/// </summary>
		public void MoveTo(int offset)
		{
			this.Reset();
			// No half-open range contains the text length, so the cursor instead goes down through
			// trailing open children, whose end is the text length.
			if (offset == this.mManager.TextLength)
			{
				while (this.mNode.Nodes.Count > 0 && this.mNode.Nodes[this.mNode.Nodes.Count - 1].IsOpen)
					this.SelectNode(this.mNode.Nodes.Count - 1);
				this.mCurrentIndex = this.mNode.Nodes.Count;
				return;
			}
			while (true)
			{
				int index = this.FindChildIndex(offset);
				if (index < 0)
				{
					this.mCurrentIndex = ~index;
					return;
				}
				this.mCurrentIndex = index;
				this.Push(this.mNode.Nodes[this.mCurrentIndex]);
			}
		}

		public void SelectNode(int index)
		{
			if (index < 0 || index >= this.mNode.Nodes.Count)
				return;
			this.mCurrentIndex = index;
			this.Push(this.mNode.Nodes[index]);
		}

		public void MoveToParent()
		{
			if (!this.mNode.IsRoot)
				this.Pop();
		}

		/// <summary>
		/// Sets the node's end to -1 and moves every sibling after it in the parent into its
		/// deepest trailing open descendant, rebasing each by delta. It then reports the range from
		/// the old end to the new inherited end.
		/// </summary>
		public void OpenCurrentNode()
		{
			if (this.mNode.IsRoot || this.mNode.IsOpen)
				return;

			int oldEndOffset = this.EndOffset;
			this.mNode.EndOffset = -1;
			OutliningNode parentNode = this.mStack[0].Node;
			int index = this.mStack[0].Index + 1;
			if (index < parentNode.Nodes.Count)
			{
				OutliningNode targetNode = this.mNode;
				int delta = -targetNode.StartOffset;
				// Each level down subtracts that node's start, so delta turns parent-relative
				// offsets into offsets relative to the target.
				while (targetNode.Nodes.Count > 0 && targetNode.Nodes[targetNode.Nodes.Count - 1].IsOpen)
				{
					targetNode = targetNode.Nodes[targetNode.Nodes.Count - 1];
					delta -= targetNode.StartOffset;
				}
				while (index < parentNode.Nodes.Count)
				{
					OutliningNode node = parentNode.Nodes[index];
					parentNode.Nodes.RemoveAt(index);
					node.StartOffset += delta;
					if (node.StartOffset > 0)
					{
						if (!node.IsOpen)
							node.EndOffset += delta;
						targetNode.Nodes.Add(node);
					}
				}
			}
			this.mManager.NotifyRangeChanged(new TextSnapshotRange(this.mManager.Document.CurrentSnapshot, oldEndOffset, this.EndOffset));
		}

		/// <summary>
		/// Reports the node's range, moves to the parent and deletes the node from it. With
		/// keepChildren, its children are inserted where it was, rebased by its start.
		/// </summary>
		public void RemoveNode(bool keepChildren)
		{
			if (this.mNode.IsRoot)
				return;

			OutliningNode removedNode = this.mNode;
			this.mManager.NotifyRangeChanged(this.Range);
			this.Pop();
			if (this.mCurrentIndex >= this.mNode.Nodes.Count)
				return;

			int index = this.mCurrentIndex;
			this.mNode.Nodes.RemoveAt(index);
			if (!keepChildren)
				return;

			foreach (OutliningNode child in removedNode.Nodes)
			{
				child.StartOffset += removedNode.StartOffset;
				if (!child.IsOpen)
					child.EndOffset += removedNode.StartOffset;
				this.mNode.Nodes.Insert(index++, child);
			}
		}

		/// <summary>
		/// Returns to the root, taken from the last path entry, and keeps the path list for reuse.
		/// </summary>
		public void Reset()
		{
			this.mOffset = 0;
			this.mCurrentIndex = 0;
			if (this.mStack != null && this.mStack.Count > 0)
			{
				this.mNode = this.mStack[this.mStack.Count - 1].Node;
				this.mStack.Clear();
			}
		}

		/// <summary>
		/// Updates nodes for deleted text in [offset, offset + length). A node starting exactly at
		/// offset is removed first. Then each node visited is checked against the deletion: a node
		/// lying wholly after it shifts left, and a node starting inside it loses its own range but
		/// keeps its children when it ends after the deletion. A node the deletion starts inside is
		/// opened in Automatic mode and removed otherwise when the deletion reaches its end, and
		/// only shrinks its end when it does not.
		/// </summary>
		public void OnTextDeleted(int offset, int length)
		{
			this.MoveTo(offset);
			if (!this.mNode.IsRoot && this.mNode.IsCollapsed)
				this.mManager.SetCollapsed(this, false);
			if (!this.mNode.IsRoot && offset == this.StartOffset)
				this.RemoveNode(true);
			if (this.mCurrentIndex < this.mNode.Nodes.Count)
				this.SelectNode(this.mCurrentIndex);

			int endOffset = offset + length;
			while (!this.mNode.IsRoot)
			{
				bool descend = false;
				bool removed = false;
				if (offset > this.StartOffset)
				{
					if (endOffset >= this.EndOffset)
					{
						if (this.mManager.ActiveMode == OutliningMode.Automatic)
						{
							this.OpenCurrentNode();
							descend = true;
						}
						else
						{
							this.RemoveNode(true);
							removed = true;
						}
					}
					else
					{
						if (!this.mNode.IsOpen)
							this.mNode.EndOffset -= length;
						descend = true;
					}
				}
				else if (endOffset <= this.StartOffset)
				{
					// Deletion lies wholly before the node, so only its start and its own end
					// shift.
					this.mNode.StartOffset -= length;
					if (!this.mNode.IsOpen)
						this.mNode.EndOffset -= length;
				}
				else if (endOffset >= this.EndOffset)
				{
					this.RemoveNode(false);
					removed = true;
				}
				else
				{
					this.RemoveNode(true);
					removed = true;
					descend = true;
				}

				if (descend && this.mCurrentIndex < this.mNode.Nodes.Count)
				{
					this.SelectNode(this.mCurrentIndex);
					continue;
				}

				// RemoveNode has already moved to the parent
				if (!removed)
				{
					this.Pop();
					this.mCurrentIndex++;
				}
				if (this.mCurrentIndex < this.mNode.Nodes.Count)
					this.SelectNode(this.mCurrentIndex);
			}
		}

		/// <summary>
		/// Shifts nodes for inserted text. A node the insertion lands strictly inside grows its
		/// end, while a node starting at or after the offset moves by length. After each node the
		/// cursor goes on to the parent's next child.
		/// </summary>
		public void OnTextInserted(int offset, int length)
		{
			this.MoveTo(offset);
			if (!this.mNode.IsRoot && this.mNode.IsCollapsed && offset > this.StartOffset)
				this.mManager.SetCollapsed(this, false);
			// The child at the insertion index starts at or after offset, so it is entered to be
			// shifted.
			if ((offset > this.StartOffset || this.mNode.IsRoot) && this.mCurrentIndex < this.mNode.Nodes.Count)
				this.SelectNode(this.mCurrentIndex);

			while (!this.mNode.IsRoot)
			{
				if (offset > this.StartOffset)
				{
					if (!this.mNode.IsOpen)
						this.mNode.EndOffset += length;
				}
				else
				{
					this.mNode.StartOffset += length;
					if (!this.mNode.IsOpen)
						this.mNode.EndOffset += length;
				}
				this.Pop();
				this.mCurrentIndex++;
				if (this.mCurrentIndex < this.mNode.Nodes.Count)
					this.SelectNode(this.mCurrentIndex);
			}
		}

		/// <summary>
		/// Absolute end of the current node, inherited from ancestors or the text length when it is
		/// open.
		/// </summary>
		public int EndOffset
		{
			get
			{
				return this.mOffset + this.GetNodeEndOffset();
			}
		}

		public TextSnapshotRange Range
		{
			get
			{
				return new TextSnapshotRange(this.mManager.Document.CurrentSnapshot, this.StartOffset, this.EndOffset);
			}
		}

		public int StartOffset
		{
			get
			{
				return this.mOffset + this.mNode.StartOffset;
			}
		}

		public OutliningNode Node
		{
			get
			{
				return this.mNode;
			}
		}

		public OutliningManager Manager
		{
			get
			{
				return this.mManager;
			}
		}

		/// <summary>
		/// Number of ancestors on the path; 0 at the root.
		/// </summary>
		public int Depth
		{
			get
			{
				if (this.mStack == null)
					return 0;
				return this.mStack.Count;
			}
		}
	}
}

#pragma warning restore 1591
