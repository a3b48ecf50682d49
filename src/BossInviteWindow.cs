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
		int num = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(data);
		while (enumerator.MoveNext())
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
			if (num < myInviterDisplayer.Length)
			{
				FriendData friendData = new FriendData();
				friendData.userID = dictionaryEntry.Key as string;
				friendData.ImportFriendNameAndAvatar(dictionaryEntry.Value as UnityScript.Lang.Array);
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				myInviterDisplayer[num].Inti(friendData);
				num++;
				continue;
			}
			num++;
		}
		// {num} receives the count beyond the displayers, and {0} receives the count filled.
		if (num > myInviterDisplayer.Length)
		{
			countLabel.text = LocLang.GetLocString("Boss_AboveDisplayer").Replace("{num}", RuntimeServices.op_Addition(string.Empty, num - myInviterDisplayer.Length));
		}
		else
		{
			countLabel.text = LocLang.GetLocString("Boss_totalCount").Replace("{0}", RuntimeServices.op_Addition(string.Empty, num));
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
