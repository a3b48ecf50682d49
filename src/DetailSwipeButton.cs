/*
 * Each frame, shows or hides a raid button for the level currently in the detail view, and on
 * click starts LevelSelectManager.SwipeLevel with myDiff.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DetailSwipeButton : MonoBehaviour{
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
		// The button is hidden when no level is loaded, no battles remain, the swipe cooldown is
		// running, or thisLevelProgress is not above myDiff.
		if(!LevelDetailManager.singleTon || LevelDetailManager.singleTon.myLevel == null || LevelDetailManager.singleTon.myLevel.theLevelBattleCountsRemain <= 0 || LevelManager.swipeTimeLeft > 0 || LevelDetailManager.singleTon.myLevel.thisLevelProgress <= myDiff)
			needDisplay = false;
		else
			needDisplay = true;
		
		if(myContainer.activeSelf != needDisplay)
			myContainer.SetActive(needDisplay);
		GetComponent<Collider>().enabled = needDisplay;
		
		if(LevelDetailManager.singleTon && LevelDetailManager.singleTon.myLevel != null)
			myLabel.text = LocLang.GetLocString("LevelSelect_Raids").Replace("{0}",Mathf.Min(LevelSelectManager.maxSwipeTime,LevelDetailManager.singleTon.myLevel.theLevelBattleCountsRemain).ToString());
		
	}
	
	
	public virtual void  OnClick (){
		// The coroutine runs on this component, so Unity stops it if this object is disabled or
		// destroyed.
		StartCoroutine(LevelSelectManager.singleTon.SwipeLevel(myDiff));
	}
	public virtual void Main(){}
}
