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
		IIntelliPromptSession[] array = new IIntelliPromptSession[base.Count];
		CopyTo(array, 0);
		Array.Reverse(array);
		IIntelliPromptSession[] array2 = array;
		foreach (IIntelliPromptSession intelliPromptSession in array2)
		{
			intelliPromptSession.Close(sendNotification: true);
		}
	}

	internal void CloseSession(IIntelliPromptSessionType sessionType, IIntelliPromptSession notifyingSession)
	{
		IIntelliPromptSession[] array = new IIntelliPromptSession[base.Count];
		CopyTo(array, 0);
		Array.Reverse(array);
		IIntelliPromptSession[] array2 = array;
		foreach (IIntelliPromptSession intelliPromptSession in array2)
		{
			if (intelliPromptSession == notifyingSession || intelliPromptSession.SessionType != sessionType)
			{
				continue;
			}
			intelliPromptSession.Close(sendNotification: true);
		}
	}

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
		IIntelliPromptSession[] array = new IIntelliPromptSession[base.Count];
		CopyTo(array, 0);
		IIntelliPromptSession[] array2 = array;
		foreach (IIntelliPromptSession intelliPromptSession in array2)
		{
			intelliPromptSession.Reposition();
		}
	}

	public IIntelliPromptSession this[IIntelliPromptSessionType sessionType]
	{
		get
		{
			int num = IndexOf(sessionType);
			if (num != -1)
			{
				return base[num];
			}
			return null;
		}
	}

	bool ICollection<IIntelliPromptSession>.IsReadOnly => IsReadOnly;
}
