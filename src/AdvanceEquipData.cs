using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One part template from the config's part/teqp tables: its base type, rarity, evolution buffs,
/// shard need and the default values (myData) every part of this id starts from. Models and icons
/// are loaded from Resources by the part id.
/// </summary>
[System.Serializable]
public class AdvanceEquipData
{
	public string key;
	public string myBaseEquipType;
	public Hashtable myData;
	public int rarity = 1;
	public int evolutionLevel;
	public int evolutionLevelMax;
	public List<EvolutionBuff> eBuff = new List<EvolutionBuff>();
	public int shardNeed;
	public int teamSize = 1;
	public string dropType;
	
	private Texture icon;
	private Material iconMatClip;
	
	public virtual void IntiFromWeb (string id, Hashtable hash){
		key = id;
		myData = hash;
		myBaseEquipType = hash["base"] as string;
		if(hash.ContainsKey("rarity")) int.TryParse(hash["rarity"] as string, out rarity);
		int.TryParse(hash["elv"] as string, out evolutionLevel);
		int.TryParse(hash["elv_max"] as string, out evolutionLevelMax);
		int.TryParse(hash["chip"] as string, out shardNeed);
		if(hash.ContainsKey("team")) int.TryParse(hash["team"] as string, out teamSize);
		dropType = hash["drop"] as string;
		eBuff.Clear();
		foreach(string buffKey in LevelData.ReadList(hash["ebuff"])){
			if(!string.IsNullOrEmpty(buffKey) && RandomEquipManager.singleTon.buffDataDic.ContainsKey(buffKey))
				eBuff.Add(RandomEquipManager.singleTon.buffDataDic[buffKey]);
			else eBuff.Add(null);
		}
		// EquipInstance reads one buff per evolution level up to the highest.
		while(eBuff.Count <= evolutionLevelMax) eBuff.Add(null);
	}
	
	public virtual string GetName (){
		return LocLang.GetLocString("PartName_" + key);
	}
	
	public virtual string GetColorStr (){
		return GlobalFormulaForEquipSystem.ColorToHexForNgui(RandomEquipManager.singleTon.rarityColor[rarity]);
	}
	
	/// <summary>
	/// Base type, then rarity (inverted when bigup, so an ascending sort lists the rare first), then id.
	/// </summary>
	public virtual string GetRarityString (bool bigup){
		int sortRarity = bigup ? 99 - rarity : rarity;
		return myBaseEquipType + sortRarity.ToString("00") + key;
	}
	
	public virtual GameObject Get3dModel (){
		return Resources.Load("Equip/Model3d/" + key) as GameObject;
	}
	
	public virtual GameObject GetModel (int index){
		return Resources.Load("Equip/Model/" + key) as GameObject;
	}
	
	public virtual GameObject GetSubModel (int index){
		return Resources.Load("Equip/Model/" + key + "_" + index) as GameObject;
	}
	
	public virtual Texture GetIcon (){
		if(!icon) icon = Resources.Load("Equip/Icon/" + key) as Texture;
		return icon;
	}
	
	public virtual Texture GetBigIcon (){
		return Resources.Load("Equip/BigIcon/" + key) as Texture;
	}
	
	public virtual Material GetIconMatClip (){
		if(!iconMatClip){
			iconMatClip = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
			iconMatClip.mainTexture = GetIcon();
		}
		return iconMatClip;
	}
	
	/// <summary>
	/// The tag pictures named by the template's "tag" list; null when it has none.
	/// </summary>
	public virtual List<Texture2D> GetTagTextures (){
		List<string> tags = LevelData.ReadList(myData == null ? null : myData["tag"]);
		if(tags.Count == 0) return null;
		List<Texture2D> textures = new List<Texture2D>();
		for(int i = 0; i < tags.Count; i++) textures.Add(Resources.Load("Equip/Tag/" + tags[i]) as Texture2D);
		return textures;
	}
}
