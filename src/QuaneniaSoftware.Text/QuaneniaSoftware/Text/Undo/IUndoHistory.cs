namespace QuaneniaSoftware.Text.Undo {

	/// <summary>The undo and redo history of a document.</summary>
	public interface IUndoHistory {

		/// <summary>Gets whether there is a change to undo.</summary>
		bool CanUndo { get; }

		/// <summary>Gets whether there is an undone change to redo.</summary>
		bool CanRedo { get; }

		/// <summary>Undoes the last change or undo group; returns whether the text changed.</summary>
		bool Undo();

		/// <summary>Redoes the last undone change or undo group; returns whether the text changed.</summary>
		bool Redo();

		/// <summary>Starts an undo group: the changes until the matching <see cref="EndGroup"/> undo as one (groups nest).</summary>
		void BeginGroup();

		/// <summary>Ends an undo group.</summary>
		void EndGroup();

		/// <summary>Removes every change from the history.</summary>
		void Clear();

		/// <summary>Marks the current text as saved.</summary>
		void SetSavePoint();

		/// <summary>Returns how the lines from <paramref name="startLineIndex"/> to <paramref name="endLineIndex"/> changed relative to the save point.</summary>
		SavePointChangeType GetChangeTypeForLineRange(int startLineIndex, int endLineIndex);
	}
}
