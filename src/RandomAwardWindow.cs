/*
 * Runs a window where the player opens award boxes one at a time or all at once for gems. IntiCost
 * loads the shared prices into static fields. Inti places the award icons on shuffled anchors, and
 * GotoSelect plays the box animation and then switches from the preview view to the selection
 * view. Each GetRandomAward call asks the server before it reveals the next award on the chosen
 * box. Update keeps the price label in step with getCount, the number of opens so far.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RandomAwardWindow : MonoBehaviour
{
	[NonSerialized]
    public static int getAllCost;
	[NonSerialized]
    public static int[] oneTimeCost;
	[NonSerialized]
    public static int totalFreeTime;
	
	public GameObject previewGroup;
	public GameObject selectGroup;
	public GameObject animGroup;
	public GameObject previewButtonsGroup;
	public GameObject selectButtonsGroup;
	public Transform[] awardIconAnchors;
	public GenricIcon[] awardIcons;
	public Transform stupidBoxIcon;
	public Transform[] boxIcons;
	public Animator anim;
	public UILabel allCostLabel;
	public UILabel onceCostLabel;
	public int getCount = 0;
	
	public virtual  void  Awake (){
		allCostLabel.text = LocLang.GetLocString("RandomAward_AllCost").Replace("{amount}",""+getAllCost);
	}

	public virtual  void  Update (){
		// While free opens remain, the label shows how many are left and the select buttons are
		// hidden. After that it shows the price at getCount, or an empty label once the price list
		// is used up.
		if(getCount < totalFreeTime){
			onceCostLabel.text = LocLang.GetLocString("RandomAward_FreeTimes").Replace("{amount}",""+(totalFreeTime-getCount));
			selectButtonsGroup.SetActive(false);
		}
		else if(oneTimeCost.Length > getCount){
			onceCostLabel.text = LocLang.GetLocString("RandomAward_OnceCost").Replace("{amount}",""+oneTimeCost[getCount]);
			selectButtonsGroup.SetActive(true);
		}
		else{
			onceCostLabel.text = "";
			selectButtonsGroup.SetActive(true);
		}
	}
	
	/// <summary>
	/// Both prices arrive as strings, and each zero price counts as a free open: for once =
	/// ["0","0","10"], totalFreeTime is 2 and the third open costs 10.
	/// </summary>
	public static  void  IntiCost ( Hashtable hash  ){
		getAllCost = int.Parse(hash["all"] as string);
		UnityScript.Lang.Array tempArray = hash["once"] as UnityScript.Lang.Array;
		oneTimeCost = new int[tempArray.length];
		totalFreeTime = 0;
		for(int i=0;i<oneTimeCost.Length;i++){
			oneTimeCost[i] = int.Parse(tempArray[i] as string);
			if(oneTimeCost[i] == 0)
				totalFreeTime++;
		}
	}

	public virtual  IEnumerator  GetRandomAward ( int boxIndex  ){
		// The gems are checked before the server call, which spends them. With a free open the
		// cost is zero, so it is passed as zero.
		int index = getCount;
		if(  PlayerData.singleTon.AddOrConsumeGem(-oneTimeCost[index])  ){
			getCount++;
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			form.AddField("recv_type",  "once");
			yield return  StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/recv_award/",form,resultHash,true) );
			// A refused open is taken back, so the box stays closed and the cost index stays put.
			if(!resultHash.isValid){
				getCount--;
				yield break;
			}
			// The next award icon is moved onto the chosen box. The count goes up before the
			// server call, so the anchor index and the cost index stay in step for each open.
			awardIconAnchors[index].parent = boxIcons[boxIndex].parent;
			awardIconAnchors[index].localPosition = boxIcons[boxIndex].localPosition;
			StartCoroutine(PopupItem(boxIcons[boxIndex].GetComponent(typeof(UITexture)) as UITexture,awardIconAnchors[index]));
		}
 	}
	/// <summary>
	/// Progress gains twice the unscaled frame time, so this takes about half a second. Over that
	/// time the box fades in, and the icon grows back to its first scale while turning 720 degrees;
	/// then the box is hidden.
	/// </summary>
	public virtual  IEnumerator  PopupItem (   UITexture  box  ,   Transform  icon  ){
		var  prog = 0f;
		var iconSize = icon.localScale;
		while(prog < 1){
			prog = Mathf.Min(prog+Time.unscaledDeltaTime*2,1);
			box.color = new Color(box.color.r,box.color.g,box.color.b,prog);
			icon.localScale = iconSize * prog;
			icon.localEulerAngles = new Vector3(0,0,720*prog);
			yield return new WaitForEndOfFrame();
		}
		box.gameObject.SetActive(false);
 	}
 	
	public virtual  IEnumerator  GetAllRandomAward (){
		if(  PlayerData.singleTon.AddOrConsumeGem(-getAllCost)  ){
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			form.AddField("recv_type",  "all");
			yield return  StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/recv_award/",form,resultHash,true) );
			if(resultHash.isValid)
				AwardDisplayer.singleTon.CloseRandomAwardWindow();
		}
	}
	
	/// <summary>
	/// Award i, read under the key "0", "1" and so on, goes to a random anchor not yet taken, so
	/// each anchor gets exactly one icon. With three anchors, the first award picks from three, the
	/// next from the two left, and the last takes the remaining one.
	/// </summary>
	public virtual  void  Inti ( Hashtable  randomAwardHash  ){
		List<Transform> myList = new List<Transform>(awardIconAnchors);
		awardIcons = new GenricIcon[awardIconAnchors.Length];
		for(int i=0;i<awardIconAnchors.Length;i++){
			int randomIndex = UnityEngine.Random.Range(0,myList.Count);
			Hashtable awardHash = randomAwardHash[""+i] as Hashtable;
			GenricIcon newIcon = GenricIcon.IntiAnIcon(myList[randomIndex]);
			myList.RemoveAt(randomIndex);
			newIcon.IntiFromWebFormat((awardHash["type"] as string),(awardHash["awd"] as string),false);
			awardIcons[i] = newIcon;
		}
	}
	
	/// <summary>
	/// After half a second the box icon moves up one parent level and the rotation trigger fires.
	/// After 1.5 more seconds the animation, box and preview are hidden and the select view is
	/// shown.
	/// </summary>
	public virtual  IEnumerator  GotoSelect (){
		previewButtonsGroup.SetActive(false);
		animGroup.SetActive(true);
		yield return  StartCoroutine( Timer.singleTon.WaitForRealSeconds(0.5f) );
		stupidBoxIcon.parent = stupidBoxIcon.parent.parent;
		anim.SetTrigger("StartRotate");
		yield return  StartCoroutine( Timer.singleTon.WaitForRealSeconds(1.5f) );
		animGroup.SetActive(false);
		stupidBoxIcon.gameObject.SetActive(false);
		previewGroup.SetActive(false);
		selectGroup.SetActive(true);

	}

	public virtual  void  Main (){}
}
