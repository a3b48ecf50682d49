/*
 * Builds one row of the recharge award list from a RechargeAward: a spend-progress label, icons,
 * and a claim button. The button's state comes from the manager singleton's spend, its
 * server-received list and this session's claimed list. Init must run before ReceiveRechargeAward,
 * because Init stores the threshold string that the claim request sends. A valid claim greys the
 * button and adds the threshold to the shared static list, so rows rebuilt later stay marked as
 * received.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class RechargeAwardDisplayer : MonoBehaviour
{
	public Transform[] iconShowTF;
	public UILabel buttonLabel;
	public UISprite buttonBG;
	public UILabel label;
	string ReceiveAwardStr;
	public virtual  void  Init ( RechargeAward rechargeAward  ){
		ReceiveAwardStr = rechargeAward.rechargeNum.ToString();
		// Zero-padding to nine digits, e.g. 500 becomes 000000500, makes name order match numeric
		// order for thresholds up to nine digits.
		this.gameObject.name = rechargeAward.rechargeNum.ToString("000000000");
		
		label.text = LocLang.GetLocString("RechargeAward_xiaoFei").Replace("{1}", rechargeAward.rechargeNum.ToString());//Loc
		// Claimable once spend reaches the threshold. For example, spend 600 against 500 shows
		// green 600/500 with an active collider. Spend 400 shows red and disables the collider so
		// the button can't be clicked.
		if(RechargeAwardManager.singleTon.spend >= rechargeAward.rechargeNum)
		{
			label.text += "(" + "[00ff00]" + RechargeAwardManager.singleTon.spend + "/" + rechargeAward.rechargeNum + "[-])";
			buttonBG.spriteName = "smallbutton_red";
			buttonBG.gameObject.collider.enabled = true;
			buttonLabel.text = LocLang.GetLocString("yao_7DayLingQu");//Loc
			buttonLabel.color = Color.white;
		}
		else
		{
			label.text += "(" + "[ff0000]" + RechargeAwardManager.singleTon.spend + "/" + rechargeAward.rechargeNum + "[-])";
			buttonBG.spriteName = "smallbutton_blue";
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.text = LocLang.GetLocString("yao_7DayWeiDaDao");//Loc
			buttonLabel.color = Color.gray;
		}
		
		
		// Only two-value entries produce an icon; entries of any other length leave that slot
		// empty. iconShowTF needs at least as many slots as entries.
		for (int index = 0; index < rechargeAward.IconArray.length; index++) 
		{
			var eArr = rechargeAward.IconArray[index] as UnityScript.Lang.Array;
			
			GenricIcon curIcon = null;
			if(eArr.length==2){
				curIcon = GenricIcon.IntiAnIcon(iconShowTF[index]);
				curIcon.IntiFromWebFormat(eArr[0].ToString(), eArr[1].ToString(), true);
				curIcon.info.gameObject.transform.localScale = new Vector3(18.0f,18.0f,1.0f);
			}
		}

		// Claimed thresholds, from the server or from this session, override the claimable state
		// set above.
		if(RechargeAwardManager.singleTon.recv.length != 0)
		{
			foreach(var e in RechargeAwardManager.singleTon.recv)  
			{
				if(rechargeAward.rechargeNum.ToString().Equals(e))
				{
					buttonBG.spriteName = "smallbutton_blue";
					buttonBG.gameObject.collider.enabled = false;
					buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");//Loc
					buttonLabel.color = Color.gray;
				}
			}
		}
		
		if(RechargeAwardManager.myTempAlreadyReceiveAward.Count != 0)
		{
			foreach( var e in RechargeAwardManager.myTempAlreadyReceiveAward)
			{
				if(rechargeAward.rechargeNum.ToString() == e)
				{
					buttonBG.spriteName = "smallbutton_blue";
					buttonBG.gameObject.collider.enabled = false;
					buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");//Loc
					buttonLabel.color = Color.gray;
				}
			}
		}
		
		

	}

	public virtual  IEnumerator  ReceiveRechargeAward ( ){
		Debug.Log ("11111");
		var form = new WWWForm();
		var resultHash = new NetDataHash();
		form.AddField("recharge",ReceiveAwardStr);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/recharge/award/",form,resultHash,true));
		// On an invalid result the button stays as it was and nothing is recorded.
		if(resultHash.isValid){
			buttonBG.spriteName = "smallbutton_blue";
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");//Loc
			buttonLabel.color = Color.gray;
			RechargeAwardManager.myTempAlreadyReceiveAward.Add(ReceiveAwardStr);
		}
	}

	public virtual  void  Main ( ){
	}
}
