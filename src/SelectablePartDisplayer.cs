/*
 * List entry for a part that can be picked, drawn with clipped icon materials. Inti sets the icon,
 * name, level, IP cost and one stat, and marks the cost red when ipLeft is too small. A click, or
 * a matching popup result, installs the part if it is affordable, and otherwise shows a popup.
 */
using UnityEngine;

[System.Serializable()]
public class SelectablePartDisplayer : MonoBehaviour
{
	public Transform myTF;

	public EquipInstance myEquip;
	public int myIP;
	
	
	public UITexture iconBG;
	public UITexture icon;
	public Texture iconBGNull;
	public Texture iconNull;
	
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	public UISprite partSetTag;

	public TurtPosReporter myTurtReporter;
	
	public void Inti (EquipInstance equip)
	{
		myEquip = equip;
		
		// Fresh soft-clip materials are made on every call; a valid equip then replaces them with
		// its own clipped materials.
		iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		// The null or invalid branch sets only the placeholder textures and leaves the labels and
		// myIP as they were.
		if ((equip == null) || (!equip.isValid))
		{
			iconBG.material.mainTexture = iconBGNull;
			icon.material.mainTexture = iconNull;
		}
		else
		{
			iconBG.material = myEquip.GetIconBgMatClip();
			icon.material = myEquip.GetMatClip();
			// The hex color prefix and the closing "[-]" tag wrap the name in the equip's NGUI
			// color.
			nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
			nameLabel.text += equip.RefleshName()+ "[-]";
			
			infoLabel1.text=LocLang.GetLocString("yao_dengJi") + "\n" + equip.myLevel;
			
			
			myIP = (int)equip.GetProp("BuildCost");
			
			
			if (UnityAssemblyManager.singleTon.ipLeft >= myIP)
			{
				infoLabel2.text=LocLang.GetLocString("SelectablePartDisplay_Commandeds") + "\n" + myIP ;
				// A name starting with "0" marks an affordable part and "1" one that costs too
				// much, so sorted names list affordable parts first.
				name = "0" + myEquip.GetRarityString(true);
			}
			else
			{
				infoLabel2.text="[ff0000]" + LocLang.GetLocString("SelectablePartDisplay_Commandeds") + "\n" + myIP + "[-]" ;
				name = "1" + myEquip.GetRarityString(true);
			}
			
			// Only chassis and turrets get a third stat: HP with no decimals or Dps with one; for
			// other types the label keeps its old text.
			if (equip.myBaseType.key == "Chassic")
				infoLabel3.text=LocLang.GetLocString("PartPorp_HP") + "\n" + equip.GetProp("HP").ToString("f0");
			else if (equip.myBaseType.key == "Turret")
				infoLabel3.text=LocLang.GetLocString("PartPorp_Dps") +"\n" + equip.GetProp("Dps").ToString("f1");
		}
		
		// Two advance types point the tutorial reporter at fixed steps; the null check on myEquip
		// protects the key lookup for an empty slot.
		if ((myTurtReporter != null) && (myEquip != null) && (myEquip.myAdvanceType.key=="Chassic_T2"))
		{
			myTurtReporter.myIndex = "BuildTank_4";
			myTurtReporter.enabled = true;
		}
		else if ((myTurtReporter != null) && (myEquip != null) && (myEquip.myAdvanceType.key=="Turret_TB_Cannon_T1"))
		{
			myTurtReporter.myIndex = "BuildTank_6";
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
	
	public void OpResult (string str)
	{
		// Only a popup answer equal to the localized select text triggers the install.
		if (str == LocLang.GetLocString("SelectablePartDisplay_Selec"))
			OnClick();
	}
	
	public void  OnClick ()
	{
		
		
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
	
	
	
	
}
