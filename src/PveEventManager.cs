using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The boss event screen: the bosses the server lists for the player (his own and those shared with
/// him) and the invites of their finders; fight a boss with an ally, and once it is dead take the
/// score, whose bonuses for finding the boss, dealing the most damage and killing it come from the config.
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
	public Transform eventDisplayRoot;
	public UITable eventDisplayRootTable;
	public PveEventDisplayer eventDisplayPrefab;
	public BossInviteWindow inviteWindow;
	public BossScoreWindow scoreWindow;
	public List<CurPveEvent> myEvents = new List<CurPveEvent>();
	public GameObject allieSelectRoot;
	public Transform allieDisplayRoot;
	public UITable allieDisplayRootTable;
	public BattleAllieDisplayer allieDisplayPrefab;
	
	public virtual void Awake (){
		singleTon = this;
		haveNewBoss = false;
	}
	
	public virtual IEnumerator Start (){
		yield return StartCoroutine(ListEvents());
	}
	
	public virtual void Update (){
		for(int i = 0; i < myEvents.Count; i++) myEvents[i].TicTac();
	}
	
	/// <summary>
	/// Asks the server for the boss events, one row each; the finders who invite the player to
	/// their bosses show in the invite window.
	/// </summary>
	public virtual IEnumerator ListEvents (){
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("boss/list/", new WWWForm(), resultHash, true));
		if(!resultHash.isValid) yield break;
		foreach(Transform child in eventDisplayRoot) Destroy(child.gameObject);
		myEvents.Clear();
		foreach(DictionaryEntry de in resultHash.hash["events"] as Hashtable){
			CurPveEvent pveEvent = new CurPveEvent();
			pveEvent.Inti(de.Key as string, de.Value as Hashtable);
			myEvents.Add(pveEvent);
			PveEventDisplayer newEvent = Instantiate(eventDisplayPrefab) as PveEventDisplayer;
			newEvent.myTF.parent = eventDisplayRoot;
			newEvent.Inti(pveEvent);
			newEvent.gameObject.SetActive(true);
		}
		eventDisplayRootTable.Reposition();
		Hashtable invites = resultHash.hash["invites"] as Hashtable;
		if(invites.Count > 0) inviteWindow.Inti(invites);
	}
	
	/// <summary>
	/// A defeated boss gives its score; an escaped one has nothing left to fight; otherwise, with
	/// the energy, the ally list opens.
	/// </summary>
	public virtual IEnumerator SelectLevel (CurPveEvent pveEvent){
		if(pveEvent.canGetReward){
			yield return StartCoroutine(GetScore(pveEvent));
			yield break;
		}
		if(pveEvent.leftTime <= 0){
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
		yield return StartCoroutine(LevelSelectManager.ListAllies(this, allieDisplayRoot, allieDisplayRootTable, allieDisplayPrefab, false));
	}
	
	public virtual void NoAllieConfirm (string str){
		if(str == LocLang.GetLocString("_Yes")) StartCoroutine(ToBattle(null));
	}
	
	public virtual void SelectAllie (FriendData allie){
		StartCoroutine(ToBattle(allie));
	}
	
	public virtual IEnumerator ToBattle (FriendData allie){
		WWWForm form = new WWWForm();
		form.AddField("boss_id", GlobalOption.selectEvent.mykey);
		yield return StartCoroutine(LevelSelectManager.StartBattle(this, allie, form, 3));
	}
	
	/// <summary>
	/// The score of a defeated boss, over the hidden list: the damage dealt, with the bonuses the
	/// server found earned.
	/// </summary>
	public virtual IEnumerator GetScore (CurPveEvent pveEvent){
		WWWForm form = new WWWForm();
		form.AddField("boss_id", pveEvent.mykey);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("boss/award/", form, resultHash, true));
		if(!resultHash.isValid) yield break;
		Hashtable hash = resultHash.hash;
		eventSelectRoot.SetActive(false);
		scoreWindow.Inti(float.Parse(hash["score"] as string), (hash["finder"] as string) == "true", (hash["mvp"] as string) == "true", (hash["killer"] as string) == "true");
	}
	
	/// <summary>
	/// Back to the boss list, without the boss whose score was taken.
	/// </summary>
	public virtual void CloseBossBonusWindow (){
		allieSelectRoot.SetActive(false);
		eventSelectRoot.SetActive(true);
		StartCoroutine(ListEvents());
	}
}
