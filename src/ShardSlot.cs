using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The player's shards of one part template: how many are held, how many the last update added,
/// and how many build one part.
/// </summary>
[System.Serializable]
public class ShardSlot
{
	public AdvanceEquipData myShardType;
	public string myShardIndex;			//the part id the shards build
	public int myShardCount;
	public int myShardLastChange;
	public int myShadeExchangeCount;
	
	public virtual void Inti (AdvanceEquipData data){
		myShardType = data;
		myShardIndex = data.key;
		myShadeExchangeCount = data.shardNeed;
		myShardCount = 0;
		myShardLastChange = 0;
	}
	
	public virtual void SetCount (int count){
		// The change is signed and relative to the previous count: going from 3 to 5 stores 2, and
		// from 5 to 0 stores -5.
		myShardLastChange = count - myShardCount;
		myShardCount = count;
	}
	
	public virtual EquipInstance CreatAnEquipForDisplay (){
		EquipInstance equip = (EquipInstance)ScriptableObject.CreateInstance(typeof(EquipInstance));
		equip.IntiAsShard(myShardType);
		equip.RefleshName();
		return equip;
	}
	
	public virtual int GetStarLevel (){
		if(myShardType == null || myShardType.myData == null) return 0;
		int star;
		// A missing or non-numeric "initstar" leaves star at 0, the same result as having no data.
		int.TryParse(myShardType.myData["initstar"] as string, out star);
		return star;
	}
	
	/// <summary>
	/// Inti must have run first, because myShardType is dereferenced here.
	/// </summary>
	public virtual Material GetIconBgMat (){
		return RandomEquipManager.singleTon.rarityIconShardBgMat[myShardType.rarity];
	}
	
	public virtual Material GetIconBgMatClip (){
		return RandomEquipManager.singleTon.rarityIconShardBgMatForClip[myShardType.rarity];
	}
}
