/*
 * Shows one campaign's name, occupation progress and incomes, and forwards a click to
 * LevelSelectManager.SelectCamp. When isNull is set, only the name label and the object name are
 * filled, and clicks are ignored.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CampDisplayer : MonoBehaviour{
	public Transform	myTF;
	public CampainData	myCamp;
	public UILabel		nameLabel;
	public UILabel		occupyLabel;
	public UILabel		attackCostLabel;
	public UILabel		incomeLabel;

	public TurtPosReporter	myReporter;

	public bool			isNull;
	
	public virtual void  Inti ( CampainData camp  ){
		myCamp = camp;
		nameLabel.text = LocLang.GetLocString(camp.GetCampName());
		// The object name is 999 minus thisCampIndex in three digits, so index 3 becomes "996" and
		// later campaigns get lower names.
		myTF.name = (999 - camp.thisCampIndex).ToString("000");
		
		if(isNull)
			return;
		
		occupyLabel.text = camp.thisCampCurProgress + "/"+ camp.thisCampTotalProgress;
		attackCostLabel.text = LocLang.GetLocString("CampDisplayer_Tax") + camp.thisCampCurMoneyIncome;
		incomeLabel.text = LocLang.GetLocString("CampDisplayer_oil") + camp.thisCampCurFuelIncome;
		
		// Only the campaign at index 0 enables its reporter, with two progress keys.
		if(camp.thisCampIndex == 0){
			myReporter.enabled = true;
			myReporter.myMulitIndex = new string[]{"First_Battle1","Four_Battle1"};
		}
		
	}
	
	public virtual void  OnClick (){
		if(isNull)
			return;
		
		LevelSelectManager.singleTon.SelectCamp(myCamp);
	}
	public virtual void Main(){}
}
