namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Represents an IntelliPrompt session (a completion list, quick info, parameter info).
	/// </summary>
	public interface IIntelliPromptSession {

		/// <summary>Closes the session.</summary>
		/// <param name="sendNotification">Whether to raise the session's closed notification.</param>
		void Close(bool sendNotification);

		/// <summary>Gets whether the session is open.</summary>
		bool IsOpen { get; }

		/// <summary>Moves the session's popup to follow the view.</summary>
		void Reposition();

		/// <summary>Gets the type of the session.</summary>
		IIntelliPromptSessionType SessionType { get; }

	}

	/// <summary>
	/// Identifies a type of IntelliPrompt session.
	/// </summary>
	public interface IIntelliPromptSessionType {

		/// <summary>Gets whether several sessions of this type may be open at once.</summary>
		bool AreMultipleSessionsAllowed { get; }

		/// <summary>Gets the key of the type.</summary>
		string Key { get; }

	}

}
