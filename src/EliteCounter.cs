/*
 * Each frame, shows how many elite battles remain, or an "over" message plus a purchase button
 * once none are left; Purchase hands off to EliteLevelManager.PurchaseEliteCount.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EliteCounter : MonoBehaviour{
	public UILabel		counterLabel;
	public GameObject	purchaseButton;

	
	
	// Use this for initialization
	public void Awake () {
	
	}
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
		// The button and the two label texts switch at the same zero boundary, so exactly one of
		// the two states shows.
		purchaseButton.SetActive(LevelManager.singleTon.eliteLevelBattleRemains <= 0);
		if(LevelManager.singleTon.eliteLevelBattleRemains > 0)
			counterLabel.text = LocLang.GetLocString("Level_EliteBattleCounter").Replace("{amount}",string.Empty + LevelManager.singleTon.eliteLevelBattleRemains);
		else
			counterLabel.text = LocLang.GetLocString("Level_EliteBattleOver");
	}
	
	
	public virtual void  Purchase (){
		EliteLevelManager.singleTon.PurchaseEliteCount();
	}
	public virtual void Main(){}
}
