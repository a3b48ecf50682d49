using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// The equipment library: part templates from the config (part, teqp), their base types and
/// buffs, the rarity colours and icon backgrounds, the exp a part needs per level; and the
/// conversion of the server's part tables into EquipInstance objects and back to id lists.
/// </summary>
[System.Serializable]
public class RandomEquipManager : MonoBehaviour
{
	[System.NonSerialized]
	public static RandomEquipManager singleTon;
	
	public Hashtable equipLibrary = new Hashtable();		//part id -> template table
	public Dictionary<string, AdvanceEquipData> advanceDatasDic = new Dictionary<string, AdvanceEquipData>();
	public Dictionary<string, BaseEquipData> baseDataDic = new Dictionary<string, BaseEquipData>();
	public Dictionary<string, EvolutionBuff> buffDataDic = new Dictionary<string, EvolutionBuff>();
	public Hashtable setDatas;
	public List<int> levelNeedExp = new List<int>();
	
	// Indexed by rarity 0 to 6: white, white, green, blue, purple, gold, red.
	public Color[] rarityColor = new Color[]{Color.white, Color.white, Color.green, new Color(0.2f, 0.6f, 1f), new Color(0.75f, 0.25f, 1f), new Color(1f, 0.8f, 0f), Color.red};
	public Texture[] rarityIconBg = new Texture[7];
	public Material[] rarityIconBgMat = new Material[7];
	public Material[] rarityIconBgMatForClip = new Material[7];
	public Texture[] rarityIconShardBg = new Texture[7];
	public Material[] rarityIconShardBgMat = new Material[7];
	public Material[] rarityIconShardBgMatForClip = new Material[7];
	
	public virtual void Awake (){
		if(!singleTon){
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}else if(singleTon != this){
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// pskill: buff key -> {"val": amount}. Read before the part templates, which name buffs.
	/// </summary>
	public virtual void IntiBuffData (Hashtable hash){
		buffDataDic.Clear();
		if(hash == null) return;
		foreach(DictionaryEntry de in hash){
			EvolutionBuff buff = new EvolutionBuff();
			buff.key = de.Key as string;
			float.TryParse((de.Value as Hashtable)["val"] as string, out buff.amount);
			buffDataDic[buff.key] = buff;
		}
	}
	
	/// <summary>
	/// part and teqp: part id -> template. A base type not met before gets one with no
	/// shown properties.
	/// </summary>
	public virtual void ImportNewAdvancedData (Hashtable partHash, Hashtable teqpHash){
		equipLibrary.Clear();
		advanceDatasDic.Clear();
		Hashtable[] tables = new Hashtable[]{partHash, teqpHash};
		for(int t = 0; t < tables.Length; t++){
			if(tables[t] == null) continue;
			foreach(DictionaryEntry de in tables[t]){
				Hashtable hash = de.Value as Hashtable;
				// EquipInstance finds its template by the "id" field of the table it starts from.
				if(!hash.ContainsKey("id")) hash["id"] = de.Key;
				AdvanceEquipData data = new AdvanceEquipData();
				data.IntiFromWeb(de.Key as string, hash);
				advanceDatasDic[data.key] = data;
				equipLibrary[data.key] = hash;
				if(!string.IsNullOrEmpty(data.myBaseEquipType) && !baseDataDic.ContainsKey(data.myBaseEquipType)){
					BaseEquipData baseData = new BaseEquipData();
					baseData.key = data.myBaseEquipType;
					baseDataDic[baseData.key] = baseData;
				}
			}
		}
	}
	
	/// <summary>
	/// level: level number -> {"part_exp": exp a part needs at that level}.
	/// </summary>
	public virtual void ImportLevelExp (Hashtable hash){
		levelNeedExp.Clear();
		if(hash == null) return;
		foreach(DictionaryEntry de in hash){
			int level = int.Parse(de.Key as string);
			while(levelNeedExp.Count <= level) levelNeedExp.Add(0);
			int exp;
			int.TryParse((de.Value as Hashtable)["part_exp"] as string, out exp);
			levelNeedExp[level] = exp;
		}
	}
	
	public virtual void IntiSetData (Hashtable hash){
		setDatas = hash;
	}
	
	/// <summary>
	/// A server part table, web id -> part; parts whose template is unknown are left out.
	/// </summary>
	public static List<EquipInstance> ImportEquips (Hashtable hash){
		List<EquipInstance> equips = new List<EquipInstance>();
		if(hash == null) return equips;
		foreach(DictionaryEntry de in hash){
			EquipInstance equip = (EquipInstance)ScriptableObject.CreateInstance(typeof(EquipInstance));
			equip.IntiDataFromWeb(de.Key as string, de.Value as Hashtable);
			if(equip.isValid) equips.Add(equip);
		}
		return equips;
	}
	
	/// <summary>
	/// The local form: one part string per part, split by "{n}".
	/// </summary>
	public static List<EquipInstance> ImportEquips (string str){
		List<EquipInstance> equips = new List<EquipInstance>();
		if(string.IsNullOrEmpty(str)) return equips;
		string[] strs = Regex.Split(str, "{n}", RegexOptions.IgnoreCase);
		for(int i = 0; i < strs.Length; i++){
			EquipInstance equip = (EquipInstance)ScriptableObject.CreateInstance(typeof(EquipInstance));
			equip.IntiDataFromString(strs[i]);
			if(equip.isValid) equips.Add(equip);
		}
		return equips;
	}
	
	/// <summary>
	/// The web ids of the parts, split by ",", as the server's id list fields take them.
	/// </summary>
	public static string ExportEquipsToIndexString (List<EquipInstance> equips){
		string str = string.Empty;
		for(int i = 0; i < equips.Count; i++){
			if(i > 0) str = str + ",";
			str = str + equips[i].webId;
		}
		return str;
	}
}
