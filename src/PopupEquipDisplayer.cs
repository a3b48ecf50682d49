/*
 * Shows a single-button detail popup for one equipment instance: its name, stats, icon, level and
 * experience bar, evolution stars and build cost line. RefleshEquip must set myEquip before
 * Reflesh reads it. Reflesh then fills the labels and resizes the window to fit the height of the
 * stats text. Taps go to the PopupManager once, guarded by messageSent. ToUpgrade loads the
 * PartManagement scene with this equipment preselected, then reports an empty tap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PopupEquipDisplayer : MonoBehaviour
{

	public PopupManager manager;
	public bool messageSent;
	public EquipInstance myEquip;

	public UILabel but1Label;
	public UILabel titleTextMesh;
	public UILabel infoTextMesh;
	public UILabel levelTextMesh;

	public GameObject barsObj;
	public UILabel levelRateLabel;
	public UIFilledSprite levelBar;

	public GameObject[] eloStarts;
	public GameObject[] eloBlankStars;

	public UILabel upgradeButtonLabel;

	public Transform myBut;
	public Transform myWindow;
	
	public UITexture iconBG;
	public UITexture icon;

	[NonSerialized]
	public static int i;


	public virtual    void ButtonTap(string text)
	{
		// Only the first tap is forwarded while messageSent stays true.
		if (messageSent) {
			return;
		}
		messageSent = true;
		manager.ButtonTap(text);
	}

	public virtual    IEnumerator ToUpgrade()
	{
		// These statics are set before the scene load begins, so they already hold this equipment
		// when PartManagement loads.
		PartManagementManager.spOrder=2;
		PartManagementManager.spEquip=myEquip;

		gameObject.transform.position = gameObject.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,9999999);	// IMPORTANT
		PartManagementManager.stroageType=0;
		
		yield return StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
		
		messageSent = true;
		manager.ButtonTap(string.Empty);
	}

	public virtual    void Reflesh(string text)
	{

		// Empty text and "OK" both show the localized confirm caption; any other text is used as
		// the caption as is.
		if (text == string.Empty || text == "OK")
		{
			but1Label.text = LocLang.GetLocString("_Confirm");
		}
		else
		{
			but1Label.text = text;
		}
		
		barsObj.SetActive(true);
		// The trailing "[-]" closes the NGUI color tag opened by the hex prefix.
		titleTextMesh.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor)+ myEquip.RefleshName()+"[-]";
		infoTextMesh.text = myEquip.CountProp(myEquip.myLevel);
		
		iconBG.material.mainTexture= myEquip.GetIconBg();
		icon.material.mainTexture= myEquip.GetIcon();				

		levelTextMesh.text = string.Empty + LocLang.GetLocString("yao_dengJi") + " ";
		levelTextMesh.text += string.Empty + myEquip.myLevel+"/"+myEquip.myMaxLevel+"\n";
		levelTextMesh.text += LocLang.GetLocString("_Exp") + " " + "\n";
		
		levelTextMesh.text += LocLang.GetLocString("PopupEquip_Elo") + " " + "\n";
		
		float exp=0;
		float expLimit=0;
		// Example: myExp 30 and myNextExp 120 give fillAmount 0.25 and the label "25%"; at max
		// level the bar is full and shows "--%".
		if (myEquip.myLevel<myEquip.myMaxLevel)
		{
			exp=myEquip.myExp;
			expLimit=myEquip.myNextExp;
			levelBar.fillAmount= exp/expLimit;			
			levelRateLabel.text=string.Empty+Mathf.Floor(exp/expLimit*100)+"%";
		}
		else
		{
			levelBar.fillAmount= 1;	
			levelRateLabel.text="--%";
		}


		levelTextMesh.text += LocLang.GetLocString("SelectablePartDisplay_Commandeds") + " " + myEquip.GetProp("BuildCost")+"\n";	

		// With evolutionLevel 2 and evolutionLevelMax 5, stars 0 and 1 are lit and blank stars 2
		// to 4 are shown; slots are only activated here, never deactivated.
		for (i=0;i<myEquip.evolutionLevel;++i)
		{
			eloStarts[i].SetActive(true);
		}
		for (i=myEquip.evolutionLevel;i<myEquip.evolutionLevelMax;++i)
		{
			eloBlankStars[i].SetActive(true);
		}
		
		
		// Greys the upgrade label and disables its parent's collider at max level, for equipment
		// the player doesn't own, or inside the "MainGame" scene.
		if (myEquip.myLevel>=myEquip.myMaxLevel || !PlayerData.singleTon.CheckPartbelong(myEquip) || Application.loadedLevelName=="MainGame")
		{
			upgradeButtonLabel.color=Color.grey;
			upgradeButtonLabel.transform.parent.collider.enabled=false;
		}
		
		
		// labelY is 234 minus the stats label's height; e.g. localScale.y 20 times relativeSize.y
		// 5 gives 100, so labelY is 134. The button then moves up 134, the window scale shrinks
		// 134, the window moves up 67 and this popup moves down 67. Every step adds to the current
		// transform, so a second Reflesh shifts everything again.
		var labelY=234-infoTextMesh.transform.localScale.y*infoTextMesh.relativeSize.y;
		//adjust Button
		var butY=myBut.localPosition.y+labelY;
		myBut.localPosition=new Vector3(myBut.localPosition.x,butY,myBut.localPosition.z);
		//adjust window height
		var winScaleY=myWindow.localScale.y-(labelY);
		myWindow.localScale=new Vector3(myWindow.localScale.x,winScaleY,myWindow.localScale.z);

		var winPosY=myWindow.localPosition.y+(labelY/2);
		myWindow.localPosition=new Vector3(myWindow.localPosition.x,winPosY,myWindow.localPosition.z);			
		
		var thisPosY=gameObject.transform.localPosition.y-(labelY/2);
		gameObject.transform.localPosition=new Vector3(gameObject.transform.localPosition.x,thisPosY,gameObject.transform.localPosition.z);	
		
	}

	public virtual    void RefleshEquip(EquipInstance equip)
	{
		myEquip = equip;
	}

	public virtual    void ChangeTitle(string text)
	{
	}

	public virtual    void ChangeInfo(string text)
	{

	}

	public virtual    void Main()
	{
	}
}
