/*
 * One entry in the list of parts that can be picked: Inti shows the part's icon, name, level, stat
 * lines and equipped badge, and stores its BuildCost. A click installs the part through the
 * assembly manager if enough IP is left, and otherwise shows a popup. Update re-runs Inti when the
 * equip flags a new value.
 */
using UnityEngine;
using System.Collections;

[System.Serializable()]
public class NewSelectablePartDisplayer : MonoBehaviour
{
	public Transform myTF;
	
	public EquipInstance myEquip;
	public int myIP;
	
	public Transform myIconAchor;
	public GenricIcon myIcon;
	
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel[] infoLabel;
	public UISprite partSetTag;

	public UITexture equipingCheck;

	public TurtPosReporter myTurtReporter;
	
	void Update()
	{
		if ((myEquip != null) && (myEquip.isValid))
		{
			if (myEquip.isNewValue)
				Inti(myEquip);	
		}
	}
	
	public void Inti (EquipInstance equip)
	{
		// Clears the flag on the equip already held, before the swap; a newly passed equip keeps
		// its own flag, so the next Update initializes it again.
		if (myEquip != null)
			myEquip.isNewValue = false;

		myEquip = equip;
		
		// The icon is created lazily under its anchor, once, and reused on later calls.
		if (myIcon==null)
			myIcon = GenricIcon.IntiAnIcon(myIconAchor);
		
		myIcon.Inti(myEquip, true);
			
		
		nameLabel.text = equip.RefleshNguiColorName(false);
		
		levelLabel.text=LocLang.GetLocString("_Level") + "\n" +equip.myLevel;
		
		
		myIP = (int)equip.GetProp("BuildCost");

		// Chassis entries show the vehicle type, HP and Dps. Other parts list their popup stats;
		// double spaces become line breaks.
		if (equip.myBaseType.key == "Chassic")
		{
			infoLabel[0].text = LocLang.GetLocString("yao_leiXing")  + "\n" + LocLang.GetLocString("VehicleType_" + equip.GetPropStr("VehicleType"));
			
			infoLabel[1].text = equip.GetAPorpStrForPopupDisplay("HP").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
			
			infoLabel[2].text = equip.GetAPorpStrForPopupDisplay("Dps").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
		}
		else
		{
			System.Collections.Generic.List<string> porps = equip.GetPorpStrListForPopupDisplay();
			
			// Stops at whichever is shorter, the labels or the stats, so extra stats are dropped
			// and extra labels keep their old text.
			for (int i=0; i<Mathf.Min(infoLabel.Length, porps.Count); ++i)
			{
				infoLabel[i].text = porps[i].Replace("[00ff00]", string.Empty).Replace("  ", "\n");
			}			
		}
		
		
		if (myEquip.isEquiping)
		{
			equipingCheck.gameObject.SetActive(true);
			if (myEquip.myBaseType.key != "Chassic" && myEquip.myBaseType.key != "Driver")
				equipingCheck.mainTexture = LocLang.GetLocPic("Misc/PartManagement/yizhuangpei");
			else
				equipingCheck.mainTexture = LocLang.GetLocPic("Misc/PartManagement/yichuzhan");
			
			// The object name is "0" or "1" followed by the rarity string, so sorted names put
			// equipped parts ahead of the rest.
			name  = "0" +myEquip.GetRarityString(true);
		}
		else
			name  = 1 +myEquip.GetRarityString(true);
		
		
		// Specific advance types point the tutorial reporter at fixed steps; if none match, the
		// reporter stays as it was.
		if ((myTurtReporter != null) && (myEquip.myAdvanceType.key=="AV-M3LT"))
		{
			myTurtReporter.myIndex = "BuildTank_4";
			myTurtReporter.enabled = true;
		}
		if ((myTurtReporter != null) && (myEquip.myAdvanceType.key=="JSt305-5"))
		{
			myTurtReporter.myIndex = "BuildTank_6";
			myTurtReporter.enabled = true;
		}
		if ((myTurtReporter != null) && (myEquip.myAdvanceType.key== "ZJ10mmq-3"))
		{
			myTurtReporter.myIndex = "BattleAgAg_Upgrade4";
			myTurtReporter.enabled = true;
		}
		

	}
	
	public void  LookDetail () 
	{
		if (myEquip != null)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
		else	
			OnClick();
	}
	
	public void  OnClick ()
	{
		
		
		// Installing needs ipLeft of at least this part's BuildCost; equal is enough.
		if (UnityAssemblyManager.singleTon.ipLeft >= myIP)
		{
			StartCoroutine(UnityAssemblyManager.singleTon.ChangePart(myEquip));
		}
		else
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("SelectablePartDisplay_Commandedinadequate"), "OK");
			
			
		}
	}
	


	/// <summary>
	/// For parts of rarity 3 or more, it sets the reporter index, waits one frame, then enables the
	/// reporter.
	/// </summary>
	public System.Collections.IEnumerator SetFirst ()
	{
		if ((myTurtReporter != null) && (myEquip.myRarity >= 3))
		
		{
			myTurtReporter.myIndex = "BlackMarket_OneUp2";
			yield return null;
			myTurtReporter.enabled = true;
		}
	}
}
