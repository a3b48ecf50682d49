using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The arena: the ranking the server sends, one row per opponent and the player's own row;
/// challenging a ranked player costs battle energy (pvpFuelCost) and waits out the PvP cooldown,
/// which gems (clearCdCost) can clear.
/// </summary>
[System.Serializable]
public class PvpManager : MonoBehaviour
{
	[System.NonSerialized]
	public static PvpManager singleTon;
	[System.NonSerialized]
	public static int clearCdCost;
	[System.NonSerialized]
	public static int pvpFuelCost;
	
	public Transform pvpDisplayRoot;
	public UITable pvpDisplayRootTable;
	public PvpDisplayer pvpDisplayPrefab;
	public PvpDisplayer selfDisplayPrefab;
	
	private FriendData cdTarget;
	
	public virtual void Awake (){
		singleTon = this;
	}
	
	/// <summary>
	/// The ranking: "list" holds the opponents with their rank, "reward" the daily award by rank
	/// range, read as the slave list is.
	/// </summary>
	public virtual IEnumerator Start (){
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/list/", form, resultHash, true));
		if(!resultHash.isValid) yield break;
		List<FriendData> opponents = FriendManager.singleTon.HashToFriendsNew(resultHash.hash);
		foreach(Transform child in pvpDisplayRoot) Destroy(child.gameObject);
		foreach(FriendData fd in opponents) AddRow(pvpDisplayPrefab).Inti(fd);
		AddRow(selfDisplayPrefab).IntiSelf();
		pvpDisplayRootTable.Reposition();
	}
	
	private PvpDisplayer AddRow (PvpDisplayer prefab){
		PvpDisplayer row = Instantiate(prefab) as PvpDisplayer;
		row.transform.parent = pvpDisplayRoot;
		row.gameObject.SetActive(true);
		return row;
	}
	
	public virtual IEnumerator TapPvpApply (FriendData fd){
		if(Timer.singleTon.pvpCd > 0){
			cdTarget = fd;
			PopupManager.SetCallBack(gameObject, "ClearCdCallBack");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("Pvp_Cooling") + " " + clearCdCost, LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
			yield break;
		}
		if(!PlayerData.singleTon.AddOrConsumeBattleEnergy(-pvpFuelCost)) yield break;
		yield return StartCoroutine(PvpManager.StartBattle(this, fd, 1));
	}
	
	/// <summary>
	/// Fetches the opponent's army, then loads the battle against it in gameMode. The arena and
	/// the PvP event have no level of their own: the battle is fought on the plain field.
	/// </summary>
	public static IEnumerator StartBattle (MonoBehaviour owner, FriendData fd, int gameMode){
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("fid", fd.userID);
		yield return owner.StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/", form, resultHash, true));
		if(!resultHash.isValid) yield break;
		fd.SetBattleData(resultHash.hash["tanks"] as Hashtable, resultHash.hash["formation"] as string, resultHash.hash);
		GlobalOption.selectedFriend = fd;
		GlobalOption.selectedLevel = new LevelData();
		GlobalOption.gameMode = gameMode;
		owner.StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
	}
	
	public virtual IEnumerator ClearCdCallBack (string str){
		if(str != LocLang.GetLocString("_Yes") || !PlayerData.singleTon.AddOrConsumeGem(-clearCdCost)) yield break;
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/clear_cd/", form, resultHash, true));
		if(resultHash.isValid){
			Timer.singleTon.pvpCd = 0;
			yield return StartCoroutine(TapPvpApply(cdTarget));
		}
	}
}
