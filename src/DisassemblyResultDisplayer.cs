/*
 * Displays one equipment item as a row in a scrolling disassembly-result list. Inti, run as a
 * coroutine, stores the equip and renames the row, then does a first visibility check one frame
 * later. After that, Update rechecks visibility whenever the row moves vertically. CheckDisplay
 * turns the row's widgets on or off against the band stored in StaticUIManager, and calls TrueInti
 * on first visibility to fill in icons and labels. Tapping the row starts the manager's
 * disassembly coroutine, and LookDetail opens the equip popup.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class DisassemblyResultDisplayer : MonoBehaviour
{
	
	public DisassemblyResultDisplayer()
	{
	}

	public virtual void Update()
	{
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
		if (isBorder)
		{
			tempBol = true;
		}
		else
		{
			// Both bounds are exclusive: with borders 1 and -1, a row at y 0.5 shows, while one at
			// exactly 1 or -1 hides.
			if (myTF.position.y >= StaticUIManager.widgetUpBorder || myTF.position.y <= StaticUIManager.widgetDownBorder)
			{
				tempBol = false;
			}
			else
			{
				tempBol = true;
			}
		}
		// Materials and labels are built on first visibility only; intied stops this from
		// repeating.
		if (tempBol && !intied)
		{
			TrueInti();
		}
		// Widgets are touched only when visibility changes, not on every position change.
		if (tempBol != displaying)
		{
			displaying = tempBol;
			// i and tempBol are static and shared across all rows, which works only because this
			// loop never yields.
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
		// One frame is skipped so layout settles before the first visibility check reads the
		// position.
		yield return null;
		CheckDisplay();
	}

	public virtual void TrueInti()
	{
		intied = true;
		EquipInstance equip = myEquip;
		// New SoftClip materials are made first so the empty-slot textures go onto unshared
		// materials; a valid equip then replaces both with its own clip materials.
		iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
        // A null or invalid equip gets placeholder textures and blank labels.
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
			// The name is wrapped in an NGUI colour tag, and the appended "[-]" closes it.
			this.nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
            this.nameLabel.text = RuntimeServices.op_Addition(this.nameLabel.text, RuntimeServices.op_Addition(equip.RefleshName(), "[-]"));
            this.infoLabel1.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_dengJi"), "\n"), equip.myLevel);
            this.infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("_Exp"), "\n"), equip.GetExpProvide());
            this.infoLabel3.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("Add_Dou_spend"), "\n"), equip.myDisPrice);
		}
	}

	public virtual void LookDetail()
	{
		if (myEquip!=null)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}

	public virtual void OnClick()
	{
		// Any tap on a result row starts the disassembly coroutine on the manager; the row's own
		// equip is not passed.
		StartCoroutine_Auto(PartManagementManager.singleTon.StartUpgradDisassemble());
	}

	public virtual void Main()
	{
	}

	
	public  Transform myTF;

	public  EquipInstance myEquip;

	public  float lastY;

	public  UIWidget[] myHideWidgets;

	public  bool displaying;

	/// <summary>
	/// Only TrueInti sets this, and nothing here clears it, so visuals are built at most once per
	/// row.
	/// </summary>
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

	public  UISprite evolutionIcon;

	[NonSerialized]
	public static  int i;
	[NonSerialized]
	public static  bool tempBol;
}
