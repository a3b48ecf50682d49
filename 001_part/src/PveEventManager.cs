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
	
	public virtual void CloseBossBonusWindow (){
		allieSelectRoot.SetActive(false);
		eventSelectRoot.SetActive(true);
	}
}
