/*
 * Shows a two-button detail popup for one equipment instance, with a separate shard layout that
 * hides the level bars. RefleshEquip sets myEquip, then Reflesh splits its text into the two
 * button captions and fills the panels; unlike the single-button popup, it does not resize the
 * window. Taps reach the PopupManager once through messageSent. ToUpgrade loads the PartManagement
 * scene with this equipment preselected before reporting an empty tap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PopupEquipDisplayerTwoButtons : MonoBehaviour
{

	public PopupManager manager;
	public bool messageSent;
	public EquipInstance myEquip;
	
	public UILabel but1Label;
	public UILabel but2Label;
	public UILabel titleTextMesh;
	public UILabel infoTextMesh;
	public UILabel levelTextMesh;

	public GameObject barsObj;
	public UILabel levelRateLabel;
	public UILabel eloRateLabel;
	public UIFilledSprite levelBar;
	public UIFilledSprite eloBar;
	
	public UILabel upgradeButtonLabel;
	
	public UITexture iconBG;
	public UITexture icon;

	public virtual    void ButtonTap(string text)
	{
		if (messageSent) {
			return;
		}
		messageSent = true;
		manager.ButtonTap(text);
	}
	
	public virtual    IEnumerator ToUpgrade()
	{
		// Set before the load starts, so these statics already hold this equipment when
		// PartManagement loads.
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
		// Captions are separated by "<meow>" in any letter case, e.g. "Equip<meow>Sell" gives
		// "Equip" and "Sell". "OK" alone leaves the second button blank, and any parts past the
		// second are ignored.
		string[] splitedTexts = System.Text.RegularExpressions.Regex.Split(text,"<meow>",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		if (splitedTexts.Length>0)
		{
			but1Label.text=splitedTexts[0];
		}
		else
		{
			but1Label.text = string.Empty;	
		}
		
		if (splitedTexts.Length>1)
		{
			but2Label.text=splitedTexts[1];
		}
		else
		{
			but2Label.text = string.Empty;	
		}	
		
		// Shards show only the title, the icon and fixed shard texts; level, experience and build
		// cost are filled only for non-shards.
		if (myEquip.isShard)
		{
			barsObj.SetActive(false);
			titleTextMesh.text =GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor)+ myEquip.RefleshName()+"[-]";
			infoTextMesh.text = LocLang.GetLocString("PopupEquip_ShardInfo");
			levelTextMesh.text =LocLang.GetLocString("PopupEquip_TypeShard");	
			
			iconBG.material.mainTexture= myEquip.GetIconBg();
			icon.material.mainTexture= myEquip.GetIcon();				
		}
		else
		{
			barsObj.SetActive(true);
			titleTextMesh.text =GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor)+  myEquip.RefleshName()+"[-]";
			infoTextMesh.text = myEquip.CountProp(myEquip.myLevel);
			
			iconBG.material.mainTexture= myEquip.GetIconBg();
			icon.material.mainTexture= myEquip.GetIcon();				

	
			
			levelTextMesh.text = string.Empty + LocLang.GetLocString("yao_dengJi") + " ";
			levelTextMesh.text += string.Empty + myEquip.myLevel+"/"+myEquip.myMaxLevel+"\n";
			levelTextMesh.text += LocLang.GetLocString("_Exp") + " " + "\n";
			
			levelTextMesh.text += LocLang.GetLocString("PopupEquip_Elo") + " " + "\n";
			
			float exp=0;
			float expLimit=0;
			// At max level the bar is forced full with "--%" instead of dividing the experience
			// values.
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
		}
		
		// This check also runs for shards, greying the upgrade label and disabling its parent's
		// collider at max level, when the player doesn't own the equipment, or in "MainGame".
		if (myEquip.myLevel>=myEquip.myMaxLevel || !PlayerData.singleTon.CheckPartbelong(myEquip) || Application.loadedLevelName=="MainGame")
		{
			upgradeButtonLabel.color=Color.grey;
			upgradeButtonLabel.transform.parent.collider.enabled=false;
		}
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
