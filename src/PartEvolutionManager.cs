using UnityEngine;
using System;

/// <summary>
/// The part evolution panel: the part to evolve, the part used up for it, and the item chosen to
/// help (tapping the chosen item again puts it back).
/// </summary>
[System.Serializable]
public class PartEvolutionManager : MonoBehaviour
{
	[System.NonSerialized]
	public static PartEvolutionManager singleTon;
	
	public EquipInstance evolutionTarget;
	public EquipInstance evolutionMat;
	public string curItem;
	
	public virtual void Awake (){
		singleTon = this;
	}
	
	public virtual void SelectItem (string key){
		if(curItem == key) curItem = null;
		else curItem = key;
	}
}
