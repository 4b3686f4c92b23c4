/*
 * Tracks open IntelliPrompt sessions and keeps per-type limits. Adding a session whose type
 * disallows multiple sessions first closes the other sessions of that type. Bulk operations copy
 * the list to an array first, so the loops do not run over the live collection while sessions
 * close or reposition.
 */
using System;
using System.Collections.Generic;
using QuaneniaSoftware.Text.Utility;
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
internal class IntelliPromptSessionCollection : SimpleObservableCollection<IIntelliPromptSession>, IIntelliPromptSessionCollection
{
	public bool Contains(IIntelliPromptSessionType sessionType)
	{
		return IndexOf(sessionType) != -1;
	}

	/// <summary>
	/// Linear scan comparing session types by reference; it returns the first index found, or -1
	/// when none matches.
	/// </summary>
	public int IndexOf(IIntelliPromptSessionType sessionType)
	{
		for (int i = 0; i < base.Count; i++)
		{
			if (base[i].SessionType == sessionType)
			{
				return i;
			}
		}
		return -1;
	}

	internal void CloseAll()
	{
		IIntelliPromptSession[] sessions = new IIntelliPromptSession[base.Count];
		CopyTo(sessions, 0);
		// Closing runs from the last index to the first.
		Array.Reverse(sessions);
		foreach (IIntelliPromptSession intelliPromptSession in sessions)
		{
			intelliPromptSession.Close(sendNotification: true);
		}
	}

	internal void CloseSession(IIntelliPromptSessionType sessionType, IIntelliPromptSession notifyingSession)
	{
		IIntelliPromptSession[] sessions = new IIntelliPromptSession[base.Count];
		CopyTo(sessions, 0);
		Array.Reverse(sessions);
		foreach (IIntelliPromptSession intelliPromptSession in sessions)
		{
			// Skips the session that triggered the close, so a newly added session is not closed
			// by its own addition.
			if (intelliPromptSession == notifyingSession || intelliPromptSession.SessionType != sessionType)
			{
				continue;
			}
			intelliPromptSession.Close(sendNotification: true);
		}
	}

	/// <summary>
	/// Other sessions of the same single-instance type are closed before the add notification is
	/// raised.
	/// </summary>
	protected override void OnItemAdded(int index, IIntelliPromptSession value)
	{
		if (value != null && value.SessionType != null && !value.SessionType.AreMultipleSessionsAllowed)
		{
			CloseSession(value.SessionType, value);
		}
		base.OnItemAdded(index, value);
	}

	internal void Reposition()
	{
		IIntelliPromptSession[] sessions = new IIntelliPromptSession[base.Count];
		CopyTo(sessions, 0);
		foreach (IIntelliPromptSession intelliPromptSession in sessions)
		{
			intelliPromptSession.Reposition();
		}
	}

	/// <summary>
	/// Returns null rather than throwing when no session of that type is open.
	/// </summary>
	public IIntelliPromptSession this[IIntelliPromptSessionType sessionType]
	{
		get
		{
			int index = IndexOf(sessionType);
			if (index != -1)
			{
				return base[index];
			}
			return null;
		}
	}

	bool ICollection<IIntelliPromptSession>.IsReadOnly => IsReadOnly;
}
