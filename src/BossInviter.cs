/*
 * Shows one inviting friend: Inti activates the row, stores the FriendData and fills in the name
 * label and avatar sprite, and LookDetail hands the stored friend to FriendUnitsDisplayer.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class BossInviter : MonoBehaviour
{
	public FriendData myFriend;

	public UISprite avatarSprite;

	public UILabel rankLabel;

	public UILabel nameMesh;

	public UILabel scoreLabel;

	public virtual void Inti(FriendData rd)
	{
		gameObject.SetActive(true);
		myFriend = rd;
		nameMesh.text = myFriend.nickName;
		// The sprite name is the faction followed by the avatar index plus one, so faction 2 with
		// avatar 0 gives "21".
		avatarSprite.spriteName = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, myFriend.faction), myFriend.avatar + 1);
	}

	public virtual void LookDetail()
	{
		StartCoroutine(FriendUnitsDisplayer.singleTon.SetDisplay(true, myFriend));
	}

	public virtual void Main()
	{
	}
}
