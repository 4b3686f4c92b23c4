using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining;
using Xunit;

namespace QuaneniaSoftware.Text.Tagging.Tests {

	public class OutliningTests {

		private static readonly IOutliningNodeDefinition Block = new OutliningNodeDefinition("Block") { IsImplementation = true };

		// An outliner that makes a node of each {...} pair
		private class BraceOutliner : IOutliner {
			public IEnumerable<TagSnapshotRange<IOutliningNodeDefinition>> GetNodes(ITextSnapshot snapshot) {
				Stack<int> open = new Stack<int>();
				List<TagSnapshotRange<IOutliningNodeDefinition>> nodes = new List<TagSnapshotRange<IOutliningNodeDefinition>>();
				for (int index = 0; index < snapshot.Length; index++) {
					if (snapshot[index] == '{')
						open.Push(index);
					else if ((snapshot[index] == '}') && (open.Count > 0))
						nodes.Add(new TagSnapshotRange<IOutliningNodeDefinition>(new TextSnapshotRange(snapshot, open.Pop(), index + 1), Block));
				}
				return nodes.OrderBy(n => n.SnapshotRange.StartOffset).ToList();
			}
		}

		private class Language : ISyntaxLanguage {
			public string Key { get { return "Braces"; } }
			public T GetService<T>() where T : class { return new BraceOutliner() as T; }
		}

		private static string NodeText(ICodeDocument document, OutliningManager manager, int offset) {
			IOutliningNode node = manager.RootNode.FindNodeRecursive(offset);
			return (node == null ? null : document.CurrentSnapshot.GetSubstring(node.SnapshotRange.TextRange));
		}

		[Fact]
		public void ManualNodesNestAndShiftWithEdits() {
			CodeDocument document = new CodeDocument("aa bb cc dd ee");
			OutliningManager manager = new OutliningManager(document) { ActiveMode = OutliningMode.Manual };
			manager.AddManualNode(new TextSnapshotRange(document.CurrentSnapshot, 3, 11), null);
			manager.AddManualNode(new TextSnapshotRange(document.CurrentSnapshot, 6, 8), null);
			Assert.Equal("bb cc dd", NodeText(document, manager, 3));
			Assert.Equal("cc", NodeText(document, manager, 6));
			Assert.True(manager.RootNode.FindNodeRecursive(6).IsCollapsed);

			// Text inserted before the nodes moves both; text deleted inside the outer node shrinks it and moves the inner one
			document.InsertText(TextChangeTypes.Typing, 0, "XX");
			Assert.Equal("bb cc dd", NodeText(document, manager, 5));
			Assert.Equal("cc", NodeText(document, manager, 8));
			document.DeleteText(TextChangeTypes.Delete, 6, 1);
			Assert.Equal("b cc dd", NodeText(document, manager, 5));
			Assert.Equal("cc", NodeText(document, manager, 7));

			// The edit inside the collapsed outer node expanded it, so only the inner node is a collapsed region tag
			Assert.False(manager.RootNode.FindNodeRecursive(5).IsCollapsed);
			IEnumerable<TagSnapshotRange<ICollapsedRegionTag>> tags = manager.GetTags(new NormalizedTextSnapshotRangeCollection(new[] { document.CurrentSnapshot.SnapshotRange }), null);
			Assert.Equal(new[] { "cc" }, tags.Select(t => document.CurrentSnapshot.GetSubstring(t.SnapshotRange.TextRange)).ToArray());

			// Removing the inner manual node leaves the outer one
			manager.RemoveManualNode(new TextSnapshotOffset(document.CurrentSnapshot, 7));
			Assert.Equal("b cc dd", NodeText(document, manager, 7));

			// Deleting all the text removes the node
			document.DeleteText(TextChangeTypes.Delete, 0, document.CurrentSnapshot.Length);
			Assert.Null(manager.RootNode.FindNodeRecursive(0));

			// A deletion that covers a child node removes it, moves the next child and shrinks the parent once
			document.InsertText(TextChangeTypes.Typing, 0, "aa bb cc dd ee ff gg");
			manager.AddManualNode(new TextSnapshotRange(document.CurrentSnapshot, 3, 17), null);
			manager.AddManualNode(new TextSnapshotRange(document.CurrentSnapshot, 6, 8), null);
			manager.AddManualNode(new TextSnapshotRange(document.CurrentSnapshot, 12, 14), null);
			document.DeleteText(TextChangeTypes.Delete, 5, 4);
			Assert.Equal("bbdd ee ff", NodeText(document, manager, 3));
			Assert.Equal("ee", NodeText(document, manager, 8));
		}

		[Fact]
		public void AutomaticModeReadsTheOutlinerAndTogglesNodes() {
			CodeDocument document = new CodeDocument("a{b{c}d}e");
			document.Language = new Language();
			OutliningManager manager = new OutliningManager(document) { ActiveMode = OutliningMode.Automatic };
			Assert.Equal("{b{c}d}", NodeText(document, manager, 2));
			Assert.Equal("{c}", NodeText(document, manager, 4));

			manager.ToggleOutliningExpansion(new TextSnapshotOffset(document.CurrentSnapshot, 4));
			Assert.True(manager.RootNode.FindNodeRecursive(4).IsCollapsed);
			manager.ToggleAllOutliningExpansion();
			Assert.False(manager.RootNode.FindNodeRecursive(4).IsCollapsed);
			manager.ToggleAllOutliningExpansion();
			Assert.True(manager.RootNode.FindNodeRecursive(2).IsCollapsed);

			// Edits keep the collapsed state of the nodes they move, also a change of several operations
			document.InsertText(TextChangeTypes.Typing, 0, "zz");
			Assert.Equal("{c}", NodeText(document, manager, 6));
			Assert.True(manager.RootNode.FindNodeRecursive(6).IsCollapsed);
			ITextChange change = document.CreateTextChange(TextChangeTypes.Typing, null);
			change.DeleteText(0, 2);
			change.InsertText(9, "!!");
			change.Apply();
			Assert.Equal("a{b{c}d}e!!", document.CurrentSnapshot.Text);
			Assert.Equal("{c}", NodeText(document, manager, 4));
			Assert.True(manager.RootNode.FindNodeRecursive(4).IsCollapsed);
		}

	}

}
