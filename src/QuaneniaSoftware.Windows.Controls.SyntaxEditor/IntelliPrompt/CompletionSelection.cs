using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt
{
    /// <summary>
    /// Represents an <see cref="ICompletionItem"/> and its <see cref="CompletionSelectionState"/>.
    /// </summary>
    public class CompletionSelection
    {
        private ICompletionItem item;
        private CompletionSelectionState state;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CompletionSelection"/> class.
        /// </summary>
        /// <param name="item">The <see cref="ICompletionItem"/> that is being made current or selected.</param>
        /// <param name="state">The <see cref="CompletionSelectionState"/> that indicates whether the selection state.</param>
        public CompletionSelection(ICompletionItem item, CompletionSelectionState state)
        {
            if (item == null) throw new ArgumentNullException("item");
            
            this.Item = item;
            this.State = state;
        }
        
        /// <summary>
        /// Gets or sets the <see cref="ICompletionItem"/> that is being made current or selected.
        /// </summary>
        /// <value>The <see cref="ICompletionItem"/> that is being made current or selected.</value>
        public ICompletionItem Item {
            get { return item; }
            private set {
                item = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the <see cref="CompletionSelectionState"/> that indicates whether the selection state.
        /// </summary>
        /// <value>The <see cref="CompletionSelectionState"/> that indicates whether the selection state.</value>
        public CompletionSelectionState State {
            get { return state; }
            private set {
                state = value;
            }
        }
    }
}
