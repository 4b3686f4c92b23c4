/*
 * Starts a backward incremental search by fetching the view's searcher and running it with true.
 */
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class ReverseIncrementalSearchAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view == null) throw new System.ArgumentNullException("view");
			IncrementalSearcher.Get(view).Run(true);
		}
	}
}
