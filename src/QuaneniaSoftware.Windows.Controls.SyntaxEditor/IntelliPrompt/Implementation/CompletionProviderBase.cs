/*
 * Abstract base for completion providers that fixes an identifying key and optional orderings at
 * construction and leaves RequestSession to subclasses.
 */
using System;
using System.Collections.Generic;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
	public abstract class CompletionProviderBase : ICompletionProvider
	{
		#region Constructors and Finalizer

		/// <summary>
		/// Without a key, a new GUID string is used, so each such instance gets a distinct key, and
		/// Orderings stays null.
		/// </summary>
		protected CompletionProviderBase() : this(Guid.NewGuid().ToString(), null)
		{
		}

		protected CompletionProviderBase(string key) : this(key, null)
		{
		}

		protected CompletionProviderBase(string key, params Text.Utility.Ordering[] orderings)
		{
			// An empty key is rejected along with null, both as ArgumentNullException.
			if (string.IsNullOrEmpty(key)) throw new ArgumentNullException("key");

			Key = key;
			Orderings = orderings;
		}

		#endregion
		#region Methods

		public abstract bool RequestSession(IEditorView view, bool canCommitWithoutPopup);

		#endregion
		#region Properties

		public string Key { get; private set; }

		public IEnumerable<Text.Utility.Ordering> Orderings { get; private set; }

		#endregion
	}
}
