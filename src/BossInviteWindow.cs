using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class BossInviteWindow : MonoBehaviour
{
	public BossInviter[] myInviterDisplayer;

	public GameObject myRoot;

	public UILabel countLabel;

	/// <summary>
	/// Fills one displayer per entry, in enumeration order, until the displayers run out; later
	/// entries are only counted. Each key is the inviter's uid; each value goes to ImportFriendNameAndAvatar as a UnityScript Array.
	/// </summary>
	public virtual void Inti(Hashtable data)
	{
		myRoot.SetActive(true);
		int inviterCount = 0;
		IEnumerator entries = UnityRuntimeServices.GetEnumerator(data);
		while (entries.MoveNext())
		{
			DictionaryEntry entry = (DictionaryEntry)entries.Current;
			if (inviterCount < myInviterDisplayer.Length)
			{
				FriendData friendData = new FriendData();
				friendData.userID = entry.Key as string;
				friendData.ImportFriendNameAndAvatar(entry.Value as UnityScript.Lang.Array);
				UnityRuntimeServices.Update(entries, entry);
				myInviterDisplayer[inviterCount].Inti(friendData);
				inviterCount++;
				continue;
			}
			inviterCount++;
		}
		// {num} receives the count beyond the displayers, and {0} receives the count filled.
		if (inviterCount > myInviterDisplayer.Length)
		{
			countLabel.text = LocLang.GetLocString("Boss_AboveDisplayer").Replace("{num}", RuntimeServices.op_Addition(string.Empty, inviterCount - myInviterDisplayer.Length));
		}
		else
		{
			countLabel.text = LocLang.GetLocString("Boss_totalCount").Replace("{0}", RuntimeServices.op_Addition(string.Empty, inviterCount));
		}
	}

	public virtual void Close()
	{
		myRoot.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
