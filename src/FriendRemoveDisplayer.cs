using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class FriendRemoveDisplayer : MonoBehaviour
{
	public FriendData myFd;

	public UISprite avatarSprite;

	public UILabel nameLabel;

	public UILabel infoLabel1;

	public UILabel infoLabel2;

	public UILabel infoLabel3;

	public UILabel lastLogicLabel;

	public virtual void Start()
	{
	}

	/// <summary>
	/// Fills the labels and sprite from fd and keeps fd in myFd, so it must run before either click
	/// handler, which forward myFd to FriendUIManager.singleTon.
	/// </summary>
	public virtual void Inti(FriendData fd)
	{
		myFd = fd;
		nameLabel.text = fd.nickName;
		// Each info label gets a localized caption, a newline, then the value, so the value shows
		// on the second line.
		infoLabel1.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_level"), "\n"), fd.level);
		infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("FriendsManager_Rank"), "\n"), fd.pvpLevel);
		infoLabel3.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("FriendsManager_Supportforce"), "\n"), fd.supportBp);
		lastLogicLabel.text = fd.GetLastLoginTime();
		// The sprite name is "0" followed by avatar plus one, so avatar 4 gives "05".
		avatarSprite.spriteName = RuntimeServices.op_Addition("0", fd.avatar + 1);
	}

	public virtual void OnClickBut1()
	{
		FriendUIManager.singleTon.InstaSpyFriend(myFd);
	}

	public virtual void OnClickBut2()
	{
		FriendUIManager.singleTon.InstaremoveFriend(myFd);
	}

	public virtual void Main()
	{
	}
}
