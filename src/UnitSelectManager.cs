using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// The unit slots of the garage: shows the player's units, opens one for assembly, takes one apart;
/// posUnlockLevel is the player level each slot opens at (config unit_unlock, "1,1,5,10,...").
/// </summary>
[System.Serializable]
public class UnitSelectManager : MonoBehaviour
{
	[System.NonSerialized]
	public static UnitSelectManager singleTon;
	[System.NonSerialized]
	public static int[] posUnlockLevel = new int[0];
	
	public UnitSelectButton[] unitButtons;
	
	public static void IntiPosUnlockLevel (string str){
		string[] strs = Regex.Split(str, ",", RegexOptions.IgnoreCase);
		posUnlockLevel = new int[strs.Length];
		for(int i = 0; i < strs.Length; i++) int.TryParse(strs[i], out posUnlockLevel[i]);
	}
	
	public virtual void Awake (){
		singleTon = this;
	}
	
	public virtual void Start (){
		Inti();
	}
	
	public virtual void Inti (){
		for(int i = 0; i < unitButtons.Length; i++){
			if(i < PlayerData.singleTon.playerUnits.Count) unitButtons[i].Inti(PlayerData.singleTon.playerUnits[i]);
			else unitButtons[i].Inti(null);
		}
	}
	
	public virtual void PlayerSelectUnit (int index){
		while(PlayerData.singleTon.playerUnits.Count <= index) PlayerData.singleTon.playerUnits.Add(new UnitData());
		UnityAssemblyManager.singleTon.curUnitIndex = index;
		UnityAssemblyManager.singleTon.curUnitEditing = PlayerData.singleTon.playerUnits[index];
		StartCoroutine(UnityAssemblyManager.singleTon.ToUnitEdit());
	}
	
	/// <summary>
	/// Takes the unit apart: its parts go back to the player's storage and the server is told the
	/// slot holds no chassis.
	/// </summary>
	public virtual IEnumerator PlayerDisUnit (int index){
		if(index >= PlayerData.singleTon.playerUnits.Count || !PlayerData.singleTon.playerUnits[index].CheckValidForUse()) yield break;
		List<EquipInstance> parts = PlayerData.singleTon.playerUnits[index].ChangePart(0, null);
		parts.RemoveAll(p => !p);
		PlayerData.singleTon.AddEquipList(parts);
		Inti();
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("tank_id", index);
		form.AddField("pkg_id", string.Empty);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/assemble/", form, resultHash, true));
	}
}
