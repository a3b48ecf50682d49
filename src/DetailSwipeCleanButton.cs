/*
 * Counterpart to DetailSwipeButton, refreshed every frame. It is visible only while
 * LevelManager.swipeTimeLeft is above zero, under the same level, battle and myDiff conditions,
 * shows the remaining cooldown, and calls CleanSwipeCd on click.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DetailSwipeCleanButton : MonoBehaviour{
	public GameObject	myContainer;
	public bool			needDisplay;
	public UILabel		myLabel;
	public int			myDiff;
	
	public void Start () {
		DealDispaly();
	}
	
	
	public void Update () {
		DealDispaly();
	}
	
	
	public virtual void  DealDispaly (){
		if(!LevelDetailManager.singleTon || LevelDetailManager.singleTon.myLevel == null || LevelDetailManager.singleTon.myLevel.theLevelBattleCountsRemain <= 0 || LevelManager.swipeTimeLeft <= 0 || LevelDetailManager.singleTon.myLevel.thisLevelProgress <= myDiff)
			needDisplay = false;
		else
			needDisplay = true;
		
		if(myContainer.activeSelf != needDisplay)
			myContainer.SetActive(needDisplay);
		GetComponent<Collider>().enabled = needDisplay;

		// Unlike the visibility check, this label is written every frame, even while the container
		// is hidden.
		myLabel.text = LocLang.GetLocString("LevelSelect_cooling") + GlobalFormulaForEquipSystem.floatToTime2((float)LevelManager.swipeTimeLeft);
		
	}
	
	
	public virtual void  OnClick (){
		LevelSelectManager.singleTon.CleanSwipeCd();
	}
	public virtual void Main(){}
}
