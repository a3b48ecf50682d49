/*
 * Fills one friend row from a FriendData: avatar, name, level, power, status and the fuel cost
 * shared by every row.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class friendListDisplayer : MonoBehaviour
{
	public FriendData myFd;
	
	public UISprite avatarSprite;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	public UILabel costLabel;
	public UILabel attackLabel;
	/// <summary>
	/// Static, so one value serves all rows; a change shows only in rows set up afterwards.
	/// </summary>
	public static int staticFuelCost = 1;

	
	public void Inti (FriendData fd)
	{
		// The avatar index is zero-based; avatar 4 gives sprite "05".
		avatarSprite.spriteName = "0" + (fd.avatar + 1);
		nameLabel.text = fd.nickName;
		infoLabel1.text = LocLang.GetLocString("yao_level") + "\n" + fd.level;
		infoLabel2.text = LocLang.GetLocString("yao_zdl") + "\n" + fd.bp;
		infoLabel3.text = LocLang.GetLocString("GrabSlave_status") + "\n"  + "[00ff00]"+ (fd.role == 0 ? LocLang.GetLocString("GrabSlave_free") : LocLang.GetLocString("GrabSlave_Captured")+"[-]");



		
		costLabel.text = LocLang.GetLocString("ItemBox_Consume") + " " + staticFuelCost;
		attackLabel.text = LocLang.GetLocString("GrabSlave_attack");
		
		// The rank is padded to eight digits, for example 42 becomes "00000042", so sorting the
		// names as text follows numeric rank.
		gameObject.name = fd.rank.ToString("00000000");
		
	}
}
