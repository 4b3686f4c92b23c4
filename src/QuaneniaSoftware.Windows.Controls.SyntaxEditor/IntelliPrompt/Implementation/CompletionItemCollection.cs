/*
 * Observable list of completion items whose ICollection IsReadOnly simply reports the inherited
 * IsReadOnly value.
 */
using System.Collections.Generic;
using QuaneniaSoftware.Text.Utility;
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
internal class CompletionItemCollection : SimpleObservableCollection<ICompletionItem>, ICompletionItemCollection
{
	bool ICollection<ICompletionItem>.IsReadOnly => IsReadOnly;
}
