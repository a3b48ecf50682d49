using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The shard snatch screen: the list of the player's shards of one kind (in_ToDuoBaoPath, the
/// base type the player came from) and the snatch panel for the chosen shard (chipID).
/// </summary>
[System.Serializable]
public class DuoBaoManager : MonoBehaviour
{
	[System.NonSerialized]
	public static DuoBaoManager singleTon;
	[System.NonSerialized]
	public static string chipID;
	[System.NonSerialized]
	public static bool attackScreenReturn;
	[System.NonSerialized]
	public static string in_ToDuoBaoPath;
	
	public GameObject shardShowRoot;
	public Transform shardDisplayRoot;
	public UITable shardDisplayRootTable;
	public DuoBaoShardDisplayer shardDisplayPrefab;
	public GameObject qiangDuoRoot;
	
	public virtual void Awake (){
		singleTon = this;
	}
	
	public virtual void Start (){
		// Back from a snatch battle the snatch panel of the same shard opens again.
		if(attackScreenReturn) qiangDuoListMess2(chipID);
		else GotoShardShow2();
	}
	
	/// <summary>
	/// Lists the shards of the chosen kind: chassis shards when the player came from chassis,
	/// the other parts' shards otherwise.
	/// </summary>
	public virtual void GotoShardShow2 (){
		qiangDuoRoot.SetActive(false);
		shardShowRoot.SetActive(true);
		foreach(Transform child in shardDisplayRoot) Destroy(child.gameObject);
		for(int i = 0; i < PlayerData.singleTon.partShards.Count; i++){
			ShardSlot shard = PlayerData.singleTon.partShards[i];
			if((shard.myShardType.myBaseEquipType == "Chassic") != (in_ToDuoBaoPath == "Chassic")) continue;
			DuoBaoShardDisplayer newDisplayer = Instantiate(shardDisplayPrefab) as DuoBaoShardDisplayer;
			newDisplayer.myTF.parent = shardDisplayRoot;
			newDisplayer.Inti(shard);
			newDisplayer.gameObject.SetActive(true);
		}
		shardDisplayRootTable.Reposition();
	}
	
	public virtual void qiangDuoListMess2 (string id){
		chipID = id;
		attackScreenReturn = false;
		shardShowRoot.SetActive(false);
		qiangDuoRoot.SetActive(true);
	}
}
