using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The boss event screen: fight a found boss with an ally; the score bonuses for finding the boss,
/// dealing the most damage and killing it come from the config.
/// </summary>
[System.Serializable]
public class PveEventManager : MonoBehaviour
{
	[System.NonSerialized]
	public static PveEventManager singleTon;
	[System.NonSerialized]
	public static bool haveNewBoss;
	[System.NonSerialized]
	public static float eventFinderBonus;
	[System.NonSerialized]
	public static float eventMvpBonus;
	[System.NonSerialized]
	public static float eventKillerBonus;
	
	public GameObject eventSelectRoot;
	public GameObject allieSelectRoot;
	public Transform allieDisplayRoot;
	public UITable allieDisplayRootTable;
	public BattleAllieDisplayer allieDisplayPrefab;
	
	public virtual void Awake (){
		singleTon = this;
		haveNewBoss = false;
	}
	
	/// <summary>
	/// A defeated boss has nothing left to fight; otherwise, with the energy, the ally list opens.
	/// </summary>
	public virtual IEnumerator SelectLevel (CurPveEvent pveEvent){
		if(pveEvent.canGetReward || pveEvent.leftTime <= 0){
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, pveEvent.ReturnTime(), "OK");
			yield break;
		}
		if(PlayerData.singleTon.playerEnergy < pveEvent.myLevelData.levelEnergyCost){
			PlayerData.singleTon.PopLowEnergy();
			yield break;
		}
		GlobalOption.selectEvent = pveEvent;
		GlobalOption.selectedLevel = pveEvent.myLevelData;
		GlobalOption.selectedLevelDiffcult = 0;
		// The event entry that started this sits in the event list, which is hidden now: the ally
		// list runs on the manager.
		StartCoroutine(StartAllieSelect());
	}
	
	public virtual IEnumerator StartAllieSelect (){
		eventSelectRoot.SetActive(false);
		allieSelectRoot.SetActive(true);
		yield return StartCoroutine(FriendManager.singleTon.GetHelpersNew());
		foreach(Transform child in allieDisplayRoot) Destroy(child.gameObject);
		yield return null;
		if(FriendManager.singleTon.newResultFriendList.Count > 0){
			for(int i = 0; i < FriendManager.singleTon.newResultFriendList.Count; i++){
				BattleAllieDisplayer newAllie = Instantiate(allieDisplayPrefab) as BattleAllieDisplayer;
				newAllie.myTF.parent = allieDisplayRoot;
				newAllie.Inti(FriendManager.singleTon.newResultFriendList[i]);
				newAllie.gameObject.SetActive(true);
			}
			allieDisplayRootTable.Reposition();
		}else{
			PopupManager.SetCallBack(gameObject, "NoAllieConfirm");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("Pve_Nosupport"), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
		}
	}
	
	public virtual void NoAllieConfirm (string str){
		if(str == LocLang.GetLocString("_Yes")) StartCoroutine(ToBattle(null));
	}
	
	public virtual void SelectAllie (FriendData allie){
		StartCoroutine(ToBattle(allie));
	}
	
	public virtual IEnumerator ToBattle (FriendData allie){
		if(!PlayerData.singleTon.AddOrConsumeEnergy(-GlobalOption.selectedLevel.levelEnergyCost)) yield break;
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		if(allie != null){
			form.AddField("fid", allie.userID);
			FriendManager.singleTon.RemoveFriendFromCache(allie);
		}
		form.AddField("tollgate_id", GlobalOption.selectedLevel.levelIndex);
		form.AddField("boss_id", GlobalOption.selectEvent.mykey);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("instance/preprocess/", form, resultHash, true));
		if(!resultHash.isValid) yield break;
		if(allie != null && resultHash.hash["helper"] is Hashtable){
			allie.SetSupportData((resultHash.hash["helper"] as Hashtable)["tank"] as Hashtable, resultHash.hash["helper"] as Hashtable);
			allie.isAllie = !((resultHash.hash["helper"] as Hashtable)["is_friend"] as string).Contains("false");
		}
		GlobalOption.selectedFriend = allie;
		GlobalOption.gameMode = 3;
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
	}
	
	public virtual void CloseBossBonusWindow (){
		allieSelectRoot.SetActive(false);
		eventSelectRoot.SetActive(true);
	}
}
