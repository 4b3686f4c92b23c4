/*
 * Starts a forward incremental search by fetching the view's searcher and running it with false.
 */
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class IncrementalSearchAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view == null) throw new System.ArgumentNullException("view");
			IncrementalSearcher.Get(view).Run(false);
		}
	}
}
