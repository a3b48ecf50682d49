/*
 * Walks the player from the camp list to a camp's levels, then to the ally list, and on into the
 * battle scene; it also handles repeat sweeps of a level and paying gems to end the sweep
 * cooldown. Three root objects are switched on and off to show one screen at a time, and each
 * switch waits for the loading animation to start first. The chosen camp is held in a static
 * field, and the chosen level, difficulty, ally and mode are held in GlobalOption; StartBattle
 * writes the ally and mode only after the server accepts the request. Popups call back by method
 * name, such as NoAllieConfirm and CleanSwipeCdCallBack, with the label of the button that was
 * tapped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The campaign map: camps, then the levels of the chosen camp, then an ally, then the battle;
/// also the sweep of a level won before and the clearing of the sweep cooldown.
/// </summary>
[System.Serializable]
public class LevelSelectManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened instance.
	/// </summary>
	[System.NonSerialized]
	public static LevelSelectManager singleTon;
	/// <summary>
	/// Static, so it keeps its value across scene loads; if it is non-null when Start runs, the
	/// camp list is skipped and the level list opens directly.
	/// </summary>
	[System.NonSerialized]
	public static CampainData selectCamp;
	/// <summary>
	/// Caps one sweep; for example, with 8 battles left a sweep runs 5, and with 3 left it runs 3.
	/// </summary>
	[System.NonSerialized]
	public static int maxSwipeTime = 5;
	
	public Camera maskCamera;
	
	public GameObject campSelectRoot;
	public Transform campDisplayRoot;
	public UITable campDisplayRootTable;
	public CampDisplayer campDisplayPrefab;
	public CampAwardDisplayer campAwardDisplayer;
	
	public GameObject levelSelectRoot;
	public Transform levelDisplayRoot;
	public UITable levelDisplayRootTable;
	public UIDraggablePanel levelDisplayDragPanel;
	public LevelDisplayer levelDisplayPrefab;
	
	public GameObject allieSelectRoot;
	public Transform allieDisplayRoot;
	public UITable allieDisplayRootTable;
	public BattleAllieDisplayer allieDisplayPrefab;
	
	public virtual void Awake (){
		singleTon = this;
	}
	
	public virtual IEnumerator Start (){
		// Clears the ally, mode and elite flag left from an earlier battle before any list is
		// built.
		GlobalOption.selectedFriend = null;
		GlobalOption.gameMode = 0;
		GlobalOption.selectedLevelElite = false;
		// A mission or a drop link opens its camp directly.
		if(selectCamp != null) yield return StartCoroutine(StartLevelSelect());
		else yield return StartCoroutine(StartCampSelect());
		// Runs once the list is built, so a mission jump points the detail panel at its level; the
		// flag is then cleared, so this happens only on the entry the mission opened.
		if(GlobalOption.levelSelectByMission && GlobalOption.selectedLevel != null && LevelDetailManager.singleTon)
			LevelDetailManager.singleTon.myLevel = GlobalOption.selectedLevel;
		GlobalOption.levelSelectByMission = false;
	}
	
	public virtual IEnumerator StartCampSelect (){
		// The loading animation is awaited before the roots change; the finish call at the end is
		// started without waiting.
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		campSelectRoot.SetActive(true);
		levelSelectRoot.SetActive(false);
		allieSelectRoot.SetActive(false);
		// Clears the displayers of an earlier visit so that reopening the list does not add
		// duplicates.
		foreach(Transform child in campDisplayRoot) Destroy(child.gameObject);
		for(int i = 0; i < LevelManager.singleTon.myCampains.Count; i++){
			CampainData camp = LevelManager.singleTon.myCampains[i];
			if(!camp.thisCampCanPlay) continue;
			CampDisplayer newCamp = Instantiate(campDisplayPrefab) as CampDisplayer;
			newCamp.myTF.parent = campDisplayRoot;
			newCamp.Inti(camp);
			newCamp.gameObject.SetActive(true);
		}
		campDisplayRootTable.Reposition();
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	public virtual void SelectCamp (CampainData camp){
		selectCamp = camp;
		StartCoroutine(StartLevelSelect());
	}
	
	public virtual IEnumerator StartLevelSelect (){
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		campSelectRoot.SetActive(false);
		levelSelectRoot.SetActive(true);
		allieSelectRoot.SetActive(false);
		foreach(Transform child in levelDisplayRoot) Destroy(child.gameObject);
		for(int i = 0; i < selectCamp.myLevels.Count; i++){
			LevelData level = selectCamp.myLevels[i];
			// Elite levels and levels that cannot be played get no entry in this list.
			if(level.isEliteLevel || !level.theLevelPlayable) continue;
			LevelDisplayer newLevel = Instantiate(levelDisplayPrefab) as LevelDisplayer;
			newLevel.myTF.parent = levelDisplayRoot;
			newLevel.Inti(level);
			newLevel.gameObject.SetActive(true);
		}
		if(campAwardDisplayer) campAwardDisplayer.Inti(selectCamp);
		levelDisplayRootTable.Reposition();
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	/// <summary>
	/// Opens a playable level on the difficulty reached (at most 2) when the storage has room, a
	/// battle is left today and the energy is enough; then the ally list.
	/// </summary>
	public virtual void SelectLevel (LevelData level){
		if(!level.theLevelPlayable){
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("MissionManager_Unlockedthislevel"), "OK");
			return;
		}
		// Checks storage kinds 0 to 2; when one is over its limit, the method returns with no
		// popup of its own here.
		for(int i = 0; i < 3; i++)
			if(!PlayerData.singleTon.ChekPartCountAvailible(i)) return;
		// A dailyBattleCounts of 0 means no daily limit; a limited level with 0 battles remaining
		// gets the "no time left" popup.
		if(level.dailyBattleCounts > 0 && level.theLevelBattleCountsRemain <= 0){
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("SearchManager_NoTimeLeft"), "OK");
			return;
		}
		// Energy is only compared here; StartBattle is what actually takes it.
		if(PlayerData.singleTon.playerEnergy < level.levelEnergyCost){
			PlayerData.singleTon.PopLowEnergy();
			return;
		}
		GlobalOption.selectedLevel = level;
		// Clamps progress to difficulty 2; for example, progress 1 gives 1 and progress 4 gives 2.
		GlobalOption.selectedLevelDiffcult = Mathf.Min(level.thisLevelProgress, 2);
		if(LevelDetailManager.singleTon) LevelDetailManager.singleTon.myLevel = level;
		StartCoroutine(StartAllieSelect());
	}
	
	public virtual IEnumerator StartAllieSelect (){
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		levelSelectRoot.SetActive(false);
		allieSelectRoot.SetActive(true);
		// The loading animation finishes before the helpers arrive, so the ally list fills in
		// while it is already on screen.
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		yield return StartCoroutine(LevelSelectManager.ListAllies(this, allieDisplayRoot, allieDisplayRootTable, allieDisplayPrefab, true));
	}
	
	public virtual void NoAllieConfirm (string str){
		// The popup passes back the tapped label; comparing it with the localized "Yes" works in
		// either language, and any other answer does nothing.
		if(str == LocLang.GetLocString("_Yes")) StartCoroutine(ToBattle(null));
	}
	
	public virtual void SelectAllie (FriendData allie){
		StartCoroutine(ToBattle(allie));
	}
	
	/// <summary>
	/// Asks the server to open the battle (with the ally when one is chosen), then loads it.
	/// </summary>
	public virtual IEnumerator ToBattle (FriendData allie){
		WWWForm form = new WWWForm();
		// StartBattle adds the ally and level fields to this form; mode 0 is the campaign battle.
		form.AddField("diff", GlobalOption.selectedLevelDiffcult);
		yield return StartCoroutine(LevelSelectManager.StartBattle(this, allie, form, 0));
	}
	
	/// <summary>
	/// Lists the helpers the server offers under root; with none, asks the owner (NoAllieConfirm)
	/// whether to fight alone. The raid and boss screens list their allies the same way.
	/// </summary>
	public static IEnumerator ListAllies (MonoBehaviour owner, Transform root, UITable table, BattleAllieDisplayer prefab, bool setFirst){
		// The helper list is fetched before the old entries are cleared; the null yield then lets
		// those deferred destroys finish before the new entries are added and Reposition runs.
		yield return owner.StartCoroutine(FriendManager.singleTon.GetHelpersNew());
		foreach(Transform child in root) Destroy(child.gameObject);
		yield return null;
		List<FriendData> helpers = FriendManager.singleTon.newResultFriendList;
		if(helpers.Count > 0){
			for(int i = 0; i < helpers.Count; i++){
				BattleAllieDisplayer newAllie = Instantiate(prefab) as BattleAllieDisplayer;
				newAllie.myTF.parent = root;
				newAllie.Inti(helpers[i]);
				newAllie.gameObject.SetActive(true);
				if(setFirst) owner.StartCoroutine(newAllie.SetFirst());
			}
			table.Reposition();
		}else{
			// The owner's object must have a NoAllieConfirm method to receive the answer.
			PopupManager.SetCallBack(owner.gameObject, "NoAllieConfirm");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("Pve_Nosupport"), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
		}
	}
	
	/// <summary>
	/// Asks the server to open the selected level's battle with the form's fields (and the ally
	/// when one is chosen), then loads it in gameMode.
	/// </summary>
	public static IEnumerator StartBattle (MonoBehaviour owner, FriendData allie, WWWForm form, int gameMode){
		// Energy is taken before the request and given back if the reply is invalid; for example,
		// with a cost of 6 and 10 energy the player drops to 4 and returns to 10.
		if(!PlayerData.singleTon.AddOrConsumeEnergy(-GlobalOption.selectedLevel.levelEnergyCost)) yield break;
		NetDataHash resultHash = new NetDataHash();
		if(allie != null){
			form.AddField("fid", allie.userID);
			// The chosen helper is removed from the friend cache once it is picked.
			FriendManager.singleTon.RemoveFriendFromCache(allie);
		}
		form.AddField("tollgate_id", GlobalOption.selectedLevel.levelIndex);
		yield return owner.StartCoroutine(NetDatatransformer.singleTon.SendData("instance/preprocess/", form, resultHash, true));
		if(!resultHash.isValid){
			PlayerData.singleTon.AddOrConsumeEnergy(GlobalOption.selectedLevel.levelEnergyCost);
			yield break;
		}
		// The helper's tank and data are applied only when the reply has a helper table; an
		// is_friend value containing "false" marks the helper as not an ally.
		if(allie != null && resultHash.hash["helper"] is Hashtable){
			allie.SetSupportData((resultHash.hash["helper"] as Hashtable)["tank"] as Hashtable, resultHash.hash["helper"] as Hashtable);
			allie.isAllie = !((resultHash.hash["helper"] as Hashtable)["is_friend"] as string).Contains("false");
		}
		// These are set only after a valid reply, so a failed request leaves the battle choices
		// unset.
		GlobalOption.selectedFriend = allie;
		GlobalOption.gameMode = gameMode;
		owner.StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
	}
	
	/// <summary>
	/// Sweeps the detail level up to maxSwipeTime times on a difficulty won before; the sweep then
	/// cools down for tg_mopup_cd seconds.
	/// </summary>
	public virtual IEnumerator SwipeLevel (int diff){
		LevelData level = LevelDetailManager.singleTon.myLevel;
		// The count is the smaller of the cap and the battles remaining; for example, 2 remaining
		// gives 2, and 0 stops the sweep at the next line.
		int times = Mathf.Min(maxSwipeTime, level.theLevelBattleCountsRemain);
		// A sweep is refused while the cooldown is still running.
		if(times <= 0 || LevelManager.swipeTimeLeft > 0) yield break;
		// The energy for every run is taken up front; for example, a cost of 6 times 5 runs is 30.
		if(!PlayerData.singleTon.AddOrConsumeEnergy(-level.levelEnergyCost * times)) yield break;
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("tollgate_id", level.levelIndex);
		form.AddField("diff", diff);
		form.AddField("times", times);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/mopup/", form, resultHash, true));
		if(resultHash.isValid){
			// Only an accepted reply uses up the battles and restarts the cooldown from
			// tg_mopup_cd.
			level.theLevelBattleCountsRemain -= times;
			LevelManager.swipeTimeLeft = LevelManager.tg_mopup_cd;
			AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString("Award_Search"));
		}
	}
	
	public virtual void CleanSwipeCd (){
		PopupManager.SetCallBack(gameObject, "CleanSwipeCdCallBack");
		// The popup text ends with the gem price of clearing the cooldown.
		PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("LevelSelect_cooling") + " " + LevelManager.tg_pve_gem, LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
	}
	
	public virtual IEnumerator CleanSwipeCdCallBack (string str){
		// Nothing is sent unless the player answered "Yes" and the gems were taken.
		if(str != LocLang.GetLocString("_Yes") || !PlayerData.singleTon.AddOrConsumeGem(-LevelManager.tg_pve_gem)) yield break;
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/mopup/clear_cd/", form, resultHash, true));
		// The cooldown is reset only when the server accepts the request.
		if(resultHash.isValid) LevelManager.swipeTimeLeft = 0;
	}
	
	public virtual void SwitchLevelPanelActive (bool enable){
		levelDisplayDragPanel.forceStop = enable;
	}
}
