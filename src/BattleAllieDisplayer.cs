/*
 * Shows one friend's card (name, level, rank, support value and avatar) for choosing an ally, and
 * passes a click to the manager of whichever scene is loaded. Inti must run first, because
 * OnClickBut1 and SetFirst both read the FriendData it stores. Inti turns on the TurtPosReporter
 * when TurtManager's progress is "FirstBattle_4", and SetFirst does so when the progress contains
 * "SelectFriend".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BattleAllieDisplayer : MonoBehaviour{
	public Transform		myTF;
	public FriendData		myFd;
	public UISprite			avatarSprite;
	public UILabel			nameLabel;
	public UILabel			infoLabel1;
	public UILabel			infoLabel2;
	public UILabel			infoLabel3;

	public TurtPosReporter	myReporter;
	
	public void Start () {
	}
	
	
	public virtual void  Inti ( FriendData fd  ){
		myFd = fd;
		nameLabel.text = fd.nickName;
		infoLabel1.text = LocLang.GetLocString("yao_level")+"\n"+fd.level;
		infoLabel2.text = LocLang.GetLocString("FriendsManager_Rank")+"\n"+fd.pvpLevel;
		infoLabel3.text = LocLang.GetLocString("FriendsManager_Supportforce")+"\n"+fd.supportBp;
		// The object name is 9999999 minus supportBp, padded to seven digits, so a larger
		// supportBp gives a lower name; supportBp 1200 gives "9998799".
		myTF.name = (9999999 - fd.supportBp).ToString("0000000");
		// Sprite names are avatar plus one after a leading zero: avatar 2 gives "03" and avatar 9
		// gives "010".
		avatarSprite.spriteName = "0"+(fd.avatar + 1);
		
		if(fd.isTurtFriend && TurtManager.singleTon.GetCurProgress() == "FirstBattle_4"){
			myReporter.enabled = true;
			myReporter.myIndex = "FirstBattle_4";
			if(LevelSelectManager.singleTon)
				myReporter.haveAnotherCam = LevelSelectManager.singleTon.maskCamera;
		}
	}
	
	/// <summary>
	/// Only these four scene names dispatch the click; in any other scene it does nothing.
	/// </summary>
	public virtual void  OnClickBut1 (){
		if(Application.loadedLevelName == "LevelSelect")
			LevelSelectManager.singleTon.SelectAllie(myFd);
		else if(Application.loadedLevelName == "Event")
			RaidManager.singleTon.SelectAllie(myFd);
		else if(Application.loadedLevelName == "PveEventLevelSelect")
			PveEventManager.singleTon.SelectAllie(myFd);
		else if(Application.loadedLevelName == "Elite")
			EliteLevelManager.singleTon.SelectAllie(myFd);
	}

	public virtual IEnumerator SetFirst(){
		// Only friends not flagged isTurtFriend take this path, so it never overlaps with the
		// reporter setup in Inti.
		if(!myFd.isTurtFriend){
			string turtProg = TurtManager.singleTon.GetCurProgress();
			
			if(turtProg.Contains("SelectFriend")){
				myReporter.myIndex = turtProg;
				if(LevelSelectManager.singleTon)
					myReporter.haveAnotherCam = LevelSelectManager.singleTon.maskCamera;
				// The reporter is enabled one frame after its index and camera have been set.
				yield return null;
				myReporter.enabled = true;
			}
		}
	}
	public virtual void Main(){}
}
