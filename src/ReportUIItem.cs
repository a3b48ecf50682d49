/*
 * Fills one report row from a ReportItem. It localizes the title and button, then builds the body
 * by replacing numbered placeholders with values from the item's lists. It labels the report's age
 * in whole days and enlarges the background and collider, moving the button down, when the text
 * runs past two lines. GoGet hands the stored item to ReportUIManager to change scene.
 */
using System;
using UnityEngine;

[Serializable]
public class ReportUIItem : MonoBehaviour
{
	
	public ReportItem myItem;
	public UILabel timeLabel;
	public UILabel titleLabel;
	public UILabel contentLabel;
	public UILabel buttonLabel;
	public BoxCollider myCol;
	public Transform myBut;
	public Transform myBg;
	/// <summary>
	/// The loop counter and scratch string are static, so every instance shares them.
	/// </summary>
	[NonSerialized]
    public static int i;
	[NonSerialized]
    public static string tempStr;
	
	public virtual  void  Update (){
	}
	
	public virtual  void  Inti ( ReportItem  item  ){
		myItem = item;
		titleLabel.text = LocLang.GetLocString(item.titleKey);
		buttonLabel.text = LocLang.GetLocString(item.buttonKey);
		string contentStr = LocLang.GetLocString(item.contentKey);
		// Placeholders are numbered by list position: with playerNameList ["A","B"], "{player0}"
		// becomes A and "{player1}" becomes B. Numbers with no matching value stay in the text
		// unchanged.
		if(item.playerNameList != null){
			for(i=0;i<item.playerNameList.length;i++)
				contentStr = contentStr.Replace("{player"+i+"}",item.playerNameList[i] as string);
		}
		if(item.equipIdList != null){
			AdvanceEquipData tempData = null;
			for(i=0;i<item.equipIdList.length;i++){
				// Each id must be a key of advanceDatasDic, since the indexer throws on a missing
				// key. The name is wrapped in the item's color string and the NGUI closing tag
				// [-].
				tempData = RandomEquipManager.singleTon.advanceDatasDic[item.equipIdList[i] as string];
				tempStr = tempData.GetName();
				tempStr = tempData.GetColorStr() + tempStr + "[-]";
				contentStr = contentStr.Replace("{equip"+i+"}",tempStr);
			}
		}
		if(item.unionNameList != null){
			for(i=0;i<item.unionNameList.length;i++)
				contentStr = contentStr.Replace("{union"+i+"}",item.unionNameList[i] as string);
		}
		if(item.timeList != null){
			for(i=0;i<item.timeList.length;i++){
				tempStr = item.timeList[i] as string;
				// Each time is parsed in the yyyy-MM-dd-HH-mm-ss layout and written twice with
				// localized formats, short for {stime} and long for {ltime}.
				DateTime myDataTime = DateTime.ParseExact(tempStr,"yyyy-MM-dd-HH-mm-ss",null);
				tempStr = myDataTime.ToString(LocLang.GetLocString("Report_TimeFormatShort"));
				string tempStr2 = myDataTime.ToString(LocLang.GetLocString("Report_TimeFormatLong"));
				contentStr = contentStr.Replace("{stime"+i+"}",tempStr);
				contentStr = contentStr.Replace("{ltime"+i+"}",tempStr2);
			}
		}
		if(item.numberList != null){
			for(i=0;i<item.numberList.length;i++)
				contentStr = contentStr.Replace("{num"+i+"}",item.numberList[i] as string);
		}
		if(item.moneyList != null){
			for(i=0;i<item.moneyList.length;i++)
				contentStr = contentStr.Replace("{money"+i+"}",item.moneyList[i] as string);
		}
		if(item.gemList != null){
			for(i=0;i<item.gemList.length;i++)
				contentStr = contentStr.Replace("{gem"+i+"}",item.gemList[i] as string);
		}
		if(item.badgeList != null){
			for(i=0;i<item.badgeList.length;i++)
				contentStr = contentStr.Replace("{badge"+i+"}",item.badgeList[i] as string);
		}
		if(item.expList != null){
			for(i=0;i<item.expList.length;i++)
				contentStr = contentStr.Replace("{exp"+i+"}",item.expList[i] as string);
		}
		if(item.spList != null){
			// spList fills "{energy}" placeholders and bpList fills "{benergy}".
			for(i=0;i<item.spList.length;i++)
				contentStr = contentStr.Replace("{energy"+i+"}",item.spList[i] as string);
		}
		if(item.bpList != null){
			for(i=0;i<item.bpList.length;i++)
				contentStr = contentStr.Replace("{benergy"+i+"}",item.bpList[i] as string);
		}
		if(item.shardIdList != null){
			for(i=0;i<item.shardIdList.length;i++){
				AdvanceEquipData tempData = null;
				for(i=0;i<item.shardIdList.length;i++){
					tempData = RandomEquipManager.singleTon.advanceDatasDic[item.shardIdList[i] as string];
					tempStr = tempData.GetName();
					// A shard shows as the localized Report_ShardOf text with {meow} replaced by
					// the equipment name, in that equipment's color.
					tempStr = LocLang.GetLocString("Report_ShardOf").Replace("{meow}",tempStr);
					tempStr = tempData.GetColorStr() + tempStr + "[-]";
					contentStr = contentStr.Replace("{shard"+i+"}",tempStr);
				}
			}
		}
		if(item.itemIdList != null){
			ConsumeItem tempItem = null;
			for(i=0;i<item.itemIdList.length;i++){
				tempItem = ItemManager.singleTon.myItemDic[item.itemIdList[i] as string];
				tempStr = tempItem.GetName();
				contentStr = contentStr.Replace("{item"+i+"}",tempStr);
			}
		}
		contentLabel.text = contentStr;
		// Both the current time and the report date are cut to midnight by a round trip through
		// yyyy-MM-dd, so the difference is whole days. A difference of 0 or less reads today and 1
		// reads yesterday. A larger count goes into Report_TimeLongAgo, even if only a few hours
		// span the midnights.
		DateTime tempTime = DateTime.ParseExact(Timer.serverTimeToLocalTime.ToString("yyyy-MM-dd"),"yyyy-MM-dd",null);
		DateTime refTime = DateTime.ParseExact(item.date,"yyyy-MM-dd-HH-mm-ss",null);
		refTime = DateTime.ParseExact(refTime.ToString("yyyy-MM-dd"),"yyyy-MM-dd",null);
		double welapsed = (tempTime - refTime).TotalDays;
		if(welapsed <= 0)
			timeLabel.text = LocLang.GetLocString("Report_TimeToday");
		else if(welapsed <= 1)
			timeLabel.text = LocLang.GetLocString("Report_TimeYesterday");
		else
			timeLabel.text = LocLang.GetLocString("Report_TimeLongAgo").Replace("{num}",""+welapsed);
		gameObject.name = ""+item.index;
		
		// Each unit of height past two grows the background and collider by 18 and moves the
		// collider center and button down by 9, so the collider's top edge stays put. A height of
		// 3.5 adds 27 and shifts by 13.5.
		if(contentLabel.relativeSize.y > 2){
			float extraLines = contentLabel.relativeSize.y-2;
			myBg.transform.localScale = new Vector3(myBg.transform.localScale.x,myBg.transform.localScale.y + 18*extraLines,myBg.transform.localScale.z);
			myCol.size = new Vector3(myCol.size.x,myCol.size.y + 18*extraLines,myCol.size.z);
			myCol.center = new Vector3(myCol.center.x,myCol.center.y - 9*extraLines,myCol.center.z);
			myBut.localPosition = new Vector3(myBut.localPosition.x,myBut.localPosition.y - 9*extraLines,myBut.localPosition.z);
		}

	}
	
	public virtual  void  GoGet (){
		// The coroutine runs on this component, so Unity stops it if this object is destroyed or
		// deactivated.
		StartCoroutine( ReportUIManager.singleTon.GotoScene(myItem));
	}
 

	public virtual  void  Main (){}
}
