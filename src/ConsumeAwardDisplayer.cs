/*
 * Fills one reward row and claims it. Init sets the label, button and item icons from a
 * ConsumeAward and from the manager's spend and claim lists. ReceiveConsumeAward posts the claim
 * and greys the button on success. Button state is set in order: first by whether spend reaches
 * the tier, then overridden to claimed if the tier is in the server's recv list or the session
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class ConsumeAwardDisplayer : MonoBehaviour {
	
	public Transform[] iconShowTF;
	public UILabel buttonLabel;
	public UISprite buttonBG;
	public UILabel label;
	string ReceiveAwardStr;
	
	public void Init (ConsumeAward consumeAward){
		ReceiveAwardStr = consumeAward.ConsumeNum.ToString();
		// Gives the object a fixed-width name, e.g. 500 becomes "000000500", so names compare in
		// numeric order.
		name = consumeAward.ConsumeNum.ToString("000000000");
		 label.text = LocLang.GetLocString("ConsumeAward_xiaoFei").Replace("{1}",consumeAward.ConsumeNum.ToString());
		 // Reaching the tier exactly counts: spend 500 against ConsumeNum 500 enables the button
		 // collider.
		 if(ConsumeActivityManager.singleTon.spend>=consumeAward.ConsumeNum){
				label.text += "([00ff00]"+ConsumeActivityManager.singleTon.spend+"/"+consumeAward.ConsumeNum+"[-])";
				buttonBG.spriteName = "smallbutton_red";
			buttonBG.gameObject.collider.enabled = true;
			buttonLabel.text = LocLang.GetLocString("yao_7DayLingQu");
			buttonLabel.color = Color.white;
		 }else{
				label.text += "([ff0000]"+ConsumeActivityManager.singleTon.spend+"/"+consumeAward.ConsumeNum+"[-])";
				buttonBG.spriteName = "smallbutton_blue";
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.text = LocLang.GetLocString("yao_7DayWeiDaDao");
			buttonLabel.color = Color.gray;
		 }
		Array tempArray = consumeAward.IconArray;
		// Icon i goes into iconShowTF[i], so there must be at least as many slots as icons.
		for(int i=0;i<tempArray.length;i++){
			Array tempIconArray = tempArray[i] as Array;
			GenricIcon info = null;
			// Entries that are not two-item arrays are skipped, and their slot stays empty.
			if(tempIconArray.length==2){
				info = GenricIcon.IntiAnIcon(iconShowTF[i]);
				info.IntiFromWebFormat(tempIconArray[0].ToString(),tempIconArray[1].ToString(),true);
				info.info.gameObject.transform.localScale = new Vector3(18,18,1);
			}
		}
		if(ConsumeActivityManager.singleTon.recv.length!=0){
				Array tempConsumeArray = ConsumeActivityManager.singleTon.recv;
				for(int i=0;i<tempConsumeArray.length;i++){
					// Matched as strings, so recv entries must equal ConsumeNum's plain ToString
					// form.
					if(consumeAward.ConsumeNum.ToString()==tempConsumeArray[i] as string){
						buttonBG.spriteName = "smallbutton_blue";
						buttonBG.gameObject.collider.enabled = false;
						buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
						buttonLabel.color = Color.gray;
					}
				}
		}
		// Tiers claimed through ReceiveConsumeAward are recorded here rather than in recv, so this
		// check greys them too.
		if(ConsumeActivityManager.myTempAlreadyReceiveAward.Count!=0){
			List<string> tempReceivedList = ConsumeActivityManager.myTempAlreadyReceiveAward;
			for(int i=0;i<tempReceivedList.Count;i++){
				if(consumeAward.ConsumeNum.ToString()==tempReceivedList[i]){
					buttonBG.spriteName = "smallbutton_blue";
					buttonBG.gameObject.collider.enabled = false;
					buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
					buttonLabel.color = Color.gray;
				}
			}
		}
	}
	public IEnumerator ReceiveConsumeAward(){
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("spend",ReceiveAwardStr);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/consume/award/",form,resultHash,true));
		// A response whose rc contains ActvExpired or CannotReceived shows a popup and leaves the
		// button unchanged; any other valid response counts as claimed, and an invalid one changes
		// nothing.
		if(resultHash.isValid){
			if(resultHash.hash.ContainsKey("rc")){
				if((resultHash.hash["rc"] as string).Contains("ActvExpired")){
					PopupManager.SetCallBack(null,"");
					PopupManager.CallPopupOneButton("",LocLang.GetLocString("ConsumeAward_ActvExpired"),"OK");
					yield break;
				}else if((resultHash.hash["rc"] as string).Contains("CannotReceived")){
					PopupManager.SetCallBack(null,"");
					PopupManager.CallPopupOneButton("",LocLang.GetLocString("ConsumeAward_CannotReceived"),"OK");
					yield break;
				}
			}
			buttonBG.spriteName = "smallbutton_blue";
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
			buttonLabel.color = Color.gray;
			ConsumeActivityManager.myTempAlreadyReceiveAward.Add(ReceiveAwardStr);
		}
	}
}
