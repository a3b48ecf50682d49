/*
 * Shows a campaign's three progress chests, opens a window for one chest, and claims that chest's
 * reward from the server. Inti fills the bars and picks each chest sprite. CheckAward stores the
 * chosen chest in checkIndex and lists its items. Claim sends checkIndex and, on success, marks
 * the chest taken and runs Inti again to redraw, so CheckAward has to run before Claim.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CampAwardDisplayer : MonoBehaviour{
	public CampainData	myData;
	public UISprite[]	awardIcons;
	public UISprite[]	awardProgressBar;

	public float		campTotalProgress;
	public float		campCurProgress;
	public int[]		campPregressNeed;
	public float[]		campPregressRate;

	public UILabel		statLabel;
	public UILabel[]	statRequirLabel;

	public int						checkIndex;
	public GameObject				awardWindowGroup;
	public Collider					awardWindowConfirmCollider;
	public UILabel					awardWindowStatLabel;
	public UILabel					awardWindowConfirmLabel;
	public Transform[]				awardAnchors;
	public GenricIcon[]				awardItemIcons			=  new GenricIcon[3];

	/// <summary>
	/// Loop counter shared as a field by Inti and CheckAward.
	/// </summary>
	private int i;

	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	public virtual void  Inti ( CampainData data  ){
		myData = data;
		
		campTotalProgress = data.thisCampTotalProgress;
		campCurProgress = data.thisCampCurProgress;
		statLabel.text = campCurProgress + "/" + campTotalProgress;
		
		// Multiplying by 3 spreads progress over the three bars: 5 of 10 gives 1.5, so the rates
		// are 1, 0.5 and 0.
		float statRate = campCurProgress / campTotalProgress * 3;
		campPregressRate = new float[]{Mathf.Clamp01(statRate),Mathf.Clamp01(statRate - 1),Mathf.Clamp01(statRate - 2)};
		// Thresholds round the exact thirds up, so for a total of 10 they are 4, 7 and 10, and the
		// last equals the total.
		campPregressNeed = new int[]{Mathf.CeilToInt(campTotalProgress / 3),Mathf.CeilToInt(campTotalProgress * 2 / 3),Mathf.CeilToInt(campTotalProgress)};
		for (i=0; i<3; i++){
			awardProgressBar[i].fillAmount = campPregressRate[i];
			// Suffix "0" is used while a bar is short of full, "2" for a full bar whose chest flag
			// is false, and "1" once the flag is true; only that last case clears the requirement
			// label.
			if(campPregressRate[i] >= 1){
				if(data.myLevelChestGetStat[i]){
					awardIcons[i].spriteName = "box"+i+"1";
					statRequirLabel[i].text = string.Empty;
				}
				else{
					awardIcons[i].spriteName = "box"+i+"2";
					statRequirLabel[i].text = string.Empty + campPregressNeed[i];
				}
			}
			else{
				awardIcons[i].spriteName = "box"+i+"0";
				statRequirLabel[i].text = string.Empty + campPregressNeed[i];
			}
		}
	}
	
	
	public virtual void  CheckAward ( int index  ){
		checkIndex = index;
		awardWindowGroup.SetActive(true);
		
		awardWindowStatLabel.text = campCurProgress + "/" + campPregressNeed[index];
		// The confirm collider is enabled only when progress meets the rounded threshold and the
		// chest is unclaimed; otherwise the window still opens, with red stats and a gray confirm
		// label.
		if(campCurProgress >= campPregressNeed[index] && !myData.myLevelChestGetStat[index]){
			awardWindowStatLabel.color = Color.white;
			awardWindowConfirmCollider.enabled = true;
			awardWindowConfirmLabel.color	   = Color.white;
		}
		else{
			awardWindowStatLabel.color = Color.red;
			awardWindowConfirmCollider.enabled = false;
			awardWindowConfirmLabel.color	   = Color.gray;
		}
		
		for ( i= 0; i< awardItemIcons.Length; i++){
			// Icons left by an earlier CheckAward are destroyed before each slot is refilled, so
			// reopening the window does not stack them.
			if(awardItemIcons[i])
				Destroy(awardItemIcons[i].gameObject);
			
			List<string> dt1 = null;
			List<string> dt2 = null;
			if(index == 0){
				dt1 = myData.myLevelChestType1;
				dt2 = myData.myLevelChestData1;
			}
			else if(index == 1){
				dt1 = myData.myLevelChestType2;
				dt2 = myData.myLevelChestData2;
			}
			else if(index == 2){
				dt1 = myData.myLevelChestType3;
				dt2 = myData.myLevelChestData3;
			}
			
			// A slot gets an icon only when both lists have an entry at that position; a chest
			// with fewer than three items leaves the later anchors empty.
			if(dt1.Count > i && dt2.Count > i){
			
				awardItemIcons[i] = GenricIcon.IntiAnIcon(awardAnchors[i]);
				awardItemIcons[i].IntiFromWebFormat(dt1[i],dt2[i],false);
				awardItemIcons[i].transform.localScale = awardItemIcons[i].transform.localScale * 0.8f;
			}
		}
	
	}
	
	
	public virtual IEnumerator  Claim (){
		WWWForm	newform = new WWWForm ();
		NetDataHash resultHash = new NetDataHash();
		newform.AddField("stage",myData.myKey);
		// award_no is one-based, so checkIndex 0 is sent as 1.
		newform.AddField("award_no",checkIndex + 1);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/award_recv/" ,newform,resultHash,true));
		
		// When the result is invalid nothing changes locally, and the chest stays claimable.
		if(resultHash.isValid){
			myData.myLevelChestGetStat[checkIndex] = true;
			Inti(myData);
		}
	}
	public virtual void Main(){}
}
