/*
 * Runs the raid screen as three panels shown one at a time: camps, then one camp's levels, then
 * allies. Start sets raid mode and builds one displayer per camp in LevelManager's list behind the
 * loading animation. SelectCamp fills the level panel. SelectLevel checks battles left and energy,
 * stores the level in GlobalOption and opens ally selection through LevelSelectManager. An ally
 * choice, or a confirmed choice of none, leads to ToBattle.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The raid screen: the raid camps, the levels of an open camp, an ally, then the battle.
/// </summary>
[System.Serializable]
public class RaidManager : MonoBehaviour
{
	[System.NonSerialized]
	public static RaidManager singleTon;
	
	public GameObject campSelectRoot;
	public Transform campDisplayRoot;
	public UITable campDisplayRootTable;
	public RaidCampDisplayer campDisplayPrefab;
	
	public GameObject levelSelectRoot;
	public Transform levelDisplayRoot;
	public UITable levelDisplayRootTable;
	public RaidLevelDisplayer levelDisplayPrefab;
	
	public GameObject allieSelectRoot;
	public Transform allieDisplayRoot;
	public UITable allieDisplayRootTable;
	public BattleAllieDisplayer allieDisplayPrefab;
	
	public virtual void Awake (){
		// Each new instance takes over singleTon; nothing checks for an existing one.
		singleTon = this;
	}
	
	public virtual IEnumerator Start (){
		// Clears any friend chosen on another screen; mode 2 is the same number ToBattle passes to
		// StartBattle.
		GlobalOption.selectedFriend = null;
		GlobalOption.gameMode = 2;
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		campSelectRoot.SetActive(true);
		levelSelectRoot.SetActive(false);
		allieSelectRoot.SetActive(false);
		// Clears displayers from an earlier build of this list.
		foreach(Transform child in campDisplayRoot) Destroy(child.gameObject);
		for(int i = 0; i < LevelManager.singleTon.myRaidCampains.Count; i++){
			RaidCampDisplayer newCamp = Instantiate(campDisplayPrefab) as RaidCampDisplayer;
			newCamp.myTF.parent = campDisplayRoot;
			newCamp.Inti(LevelManager.singleTon.myRaidCampains[i]);
			newCamp.gameObject.SetActive(true);
		}
		campDisplayRootTable.Reposition();
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	public virtual void SelectCamp (RaidCampainData camp){
		campSelectRoot.SetActive(false);
		levelSelectRoot.SetActive(true);
		foreach(Transform child in levelDisplayRoot) Destroy(child.gameObject);
		for(int i = 0; i < camp.myLevels.Count; i++){
			RaidLevelDisplayer newLevel = Instantiate(levelDisplayPrefab) as RaidLevelDisplayer;
			newLevel.myTF.parent = levelDisplayRoot;
			newLevel.Inti(camp.myLevels[i]);
			newLevel.gameObject.SetActive(true);
		}
		levelDisplayRootTable.Reposition();
	}
	
	public virtual void SelectLevel (RaidLevelData level){
		// Only exactly 0 blocks the level; RaidLevelData sets -1 for unlimited, which passes this
		// check.
		if(level.theLevelBattleCountsRemain == 0){
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("SearchManager_NoTimeLeft"), "OK");
			return;
		}
		if(PlayerData.singleTon.playerEnergy < level.levelEnergyCost){
			PlayerData.singleTon.PopLowEnergy();
			return;
		}
		GlobalOption.selectedLevel = level;
		// myDiff counts from 1 and the stored difficulty from 0, so diff 1 becomes 0.
		GlobalOption.selectedLevelDiffcult = level.myDiff - 1;
		StartCoroutine(StartAllieSelect());
	}
	
	public virtual IEnumerator StartAllieSelect (){
		levelSelectRoot.SetActive(false);
		allieSelectRoot.SetActive(true);
		yield return StartCoroutine(LevelSelectManager.ListAllies(this, allieDisplayRoot, allieDisplayRootTable, allieDisplayPrefab, false));
	}
	
	public virtual void NoAllieConfirm (string str){
		// Only an answer equal to the localized "_Yes" text starts a battle without an ally; any
		// other answer does nothing.
		if(str == LocLang.GetLocString("_Yes")) StartCoroutine(ToBattle(null));
	}
	
	public virtual void SelectAllie (FriendData allie){
		StartCoroutine(ToBattle(allie));
	}
	
	public virtual IEnumerator ToBattle (FriendData allie){
		WWWForm form = new WWWForm();
		// The form goes out empty, with mode 2 for raids.
		yield return StartCoroutine(LevelSelectManager.StartBattle(this, allie, form, 2));
	}
}
