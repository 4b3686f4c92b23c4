/*
 * Keyed observable collection of completion filters, exposed through ICompletionFilterCollection.
 */
using QuaneniaSoftware.Text.Utility;
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
internal class CompletionFilterCollection : KeyedObservableCollection<ICompletionFilter>, ICompletionFilterCollection
{
}
