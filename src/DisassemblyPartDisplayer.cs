/*
 * Shows one equipment entry in a scrolling disassembly list and toggles whether it is picked. Inti
 * stores the equipment, names the object after its rarity, waits a frame and runs CheckDisplay.
 * CheckDisplay enables or disables a set of widgets depending on whether the entry lies between
 * the shared UI borders, and fills icons and labels through TrueInti the first time the entry
 * counts as visible. Update reruns that check only when the vertical position changes. OnClick
 * flips the background sprite and reports the pick to the part manager, and ForceCheck drives
 * OnClick for bulk picking by rarity.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class DisassemblyPartDisplayer : MonoBehaviour
{
	
	public DisassemblyPartDisplayer()
	{
	}

	public virtual void Update()
	{
		// Comparing with the last checked height limits the visibility check to frames where the
		// entry has actually moved.
		if (myTF.position.y != lastY)
		{
			CheckDisplay();
			lastY = myTF.position.y;
		}
	}

	public virtual void SetBorder(bool bol)
	{
		isBorder = bol;
	}

	public virtual void CheckDisplay()
	{
		// A border entry always counts as visible, whatever its position.
		if (isBorder)
		{
			tempBol = true;
		}
		else
		{
			// Positions on or beyond either border count as hidden; with borders at 300 and -300,
			// y 300 hides the widgets while y 299 shows them.
			if (myTF.position.y >= StaticUIManager.widgetUpBorder || myTF.position.y <= StaticUIManager.widgetDownBorder)
			{
				tempBol = false;
			}
			else
			{
				tempBol = true;
			}
		}
		// Content is built once, on the first visible check, so entries that never come into view
		// skip material creation and label formatting.
		if (tempBol && !intied)
		{
			TrueInti();
		}
		// Widgets are switched only when visibility changes; i and tempBol are static and shared
		// by every instance, holding values only within a single call.
		if (tempBol != displaying)
		{
			displaying = tempBol;
			i = 0;
			while (i < myHideWidgets.Length)
			{
				myHideWidgets[i].enabled = displaying;
				i++;
			}
		}
	}

	public virtual IEnumerator Inti(EquipInstance equip)
	{
		myEquip = equip;
		base.name = myEquip.GetRarityString(false);
		if (myTurtReporter!=null && myEquip.myAdvanceType.key == "Turret_TS_MG_T1")
		{
			myTurtReporter.myIndex = "Upgrade_5";
			myTurtReporter.enabled = true;
		}
		// CheckDisplay runs on the next frame, after myEquip has been set for TrueInti to read.
		yield return null;
		CheckDisplay();
	}

	public virtual void TrueInti()
	{
		intied = true;
		EquipInstance equip = myEquip;
		// Soft-clip materials are created first so the placeholder textures use them; the valid
		// branch replaces both with the equipment's own materials.
		iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
        // An absent or invalid equipment gets placeholder textures and empty labels.
        if (equip == null || !equip.isValid)
		{
			iconBG.material.mainTexture = iconBGNull;
			icon.material.mainTexture = iconNull;
            nameLabel.text = string.Empty;
            infoLabel1.text = string.Empty;
            infoLabel2.text = string.Empty;
            infoLabel3.text = string.Empty;
		}
		else
		{
			iconBG.material = myEquip.GetIconBgMatClip();
			icon.material = myEquip.GetMatClip();
			// The name is wrapped in an NGUI colour tag built from the equipment colour and closed
			// by "[-]".
			this.nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
            this.nameLabel.text = RuntimeServices.op_Addition(this.nameLabel.text, RuntimeServices.op_Addition(equip.RefleshName(), "[-]"));
            this.infoLabel1.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_dengJi"), "\n"), equip.myLevel);
            this.infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("_Exp"), "\n"), equip.GetExpProvide());
            this.infoLabel3.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("Add_Dou_spend"), "\n"), equip.myDisPrice);
		}
	}

	public virtual void LookDetail()
	{
		if (myEquip)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}

	public virtual void OnClick()
	{
        // The sprite name is the pick state: the plain sprite means not picked, any other name
        // counts as picked.
        if (bg.spriteName == "newButton_part")
        {
            bg.spriteName = "newButton_part_selected";
            PartManagementManager.singleTon.DisPart(myEquip);
        }
        else
        {
            bg.spriteName = "newButton_part";
            PartManagementManager.singleTon.UnDisPart(myEquip);
        }
	}

	/// <summary>
	/// Marks the sprite as picked without notifying the part manager.
	/// </summary>
	public virtual void DisplayCheck()
	{
		bg.spriteName = "newButton_part_selected";
	}

	/// <summary>
	/// rarityLevel 0 targets rarity below 2, 1 targets rarity 2, 2 targets rarity 3, and other
	/// values do nothing. OnClick runs only when the current state differs from isCheck, so
	/// ForceCheck(1, true) on an already picked rarity-2 entry changes nothing and sends no second
	/// DisPart.
	/// </summary>
	public virtual void ForceCheck(int rarityLevel, bool isCheck)
	{
		if (rarityLevel == 0)
		{
			if (myEquip.myRarity < 2)
			{

                if ((isCheck && bg.spriteName == "newButton_part") || (!isCheck && bg.spriteName != "newButton_part"))
				{
					OnClick();
				}
			}
		}
		else if (rarityLevel == 1)
		{
			if (myEquip.myRarity == 2)
			{
                if ((isCheck && bg.spriteName == "newButton_part") || (!isCheck && bg.spriteName != "newButton_part"))
				{
					OnClick();
				}
			}
		}
		else if (rarityLevel == 2)
		{
			if (myEquip.myRarity == 3)
			{
                if ((isCheck && bg.spriteName == "newButton_part") || (!isCheck && bg.spriteName != "newButton_part"))
				{
					OnClick();
				}
			}
		}
	}

	public virtual void Main()
	{
	}

	
	public  Transform myTF;

	public  EquipInstance myEquip;

	public  float lastY;

	public  UIWidget[] myHideWidgets;

	public  bool displaying;

	public  bool intied;

	public  bool isBorder;

	public  UITexture iconBG;

	public  UITexture icon;

	public  Texture iconBGNull;

	public  Texture iconNull;

	public  UILabel nameLabel;

	public  UILabel infoLabel1;

	public  UILabel infoLabel2;

	public  UILabel infoLabel3;

	public  UISprite bg;

	public  UISprite evolutionIcon;

	public  TurtPosReporter myTurtReporter;

	[NonSerialized]
	public static  int i;
	[NonSerialized]
	public static  bool tempBol;
}
