/*
 * Shows one equipment result as a row in a scrolling list. Inti stores the equipment, names the
 * object for sorting and checks visibility one frame later; after that, Update repeats the check
 * whenever the row's world Y changes. CheckDisplay compares Y with the StaticUIManager borders,
 * turns the hide widgets on or off, and calls TrueInti on the first visible check to build the
 * icon and labels.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StrengthenResultDisplayer : MonoBehaviour
{
	public Transform myTF;

	public EquipInstance myEquip;

	public float lastY;

	public UIWidget[] myHideWidgets;

	public bool displaying;

	public bool intied;

	public bool isBorder;

	public Transform myIconAnchor;

	public GenricIcon myIcon;

	public UILabel nameLabel;

	public UILabel infoLabel1;

	public UILabel infoLabel2;

	public UILabel infoLabel3;

	public UISprite evolutionIcon;

	/// <summary>
	/// i and tempBol are static, so every row shares them; they serve only as scratch values inside
	/// one CheckDisplay call.
	/// </summary>
	[NonSerialized]
	public static int i;

	[NonSerialized]
	public static bool tempBol;

	public void Update()
	{
		// Only a change in world Y repeats the check, so a row that stays still costs one compare
		// per frame.
		if (myTF.position.y != lastY)
		{
			CheckDisplay();
			lastY = myTF.position.y;
		}
	}

	public void SetBorder(bool bol)
	{
		isBorder = bol;
	}

	public void CheckDisplay()
	{
		// A border row counts as visible at any position.
		if (isBorder)
		{
			tempBol = true;
		}
		else
		{
			// Strict bounds: a row exactly on either border is hidden.
			if ((myTF.position.y < StaticUIManager.widgetUpBorder && myTF.position.y > StaticUIManager.widgetDownBorder))
			{
				tempBol = true;
			}
			else
			{
				tempBol = false;
			}
		}
		// Content is built once, on first visibility.
		if (tempBol && !intied)
		{
			TrueInti();
		}
		// Widgets are switched only when visibility flips.
		if (tempBol != displaying)
		{
			displaying = tempBol;
			{
				for (i = 0; i < myHideWidgets.Length; i++)
				{
					myHideWidgets[i].enabled = displaying;
				}
			}
		}
	}

	public IEnumerator Inti(EquipInstance equip, bool sameKey)
	{
		myEquip = equip;
		// The "0" or "1" prefix orders sameKey results first when sorted by name.
		name = myEquip.GetRarityString(false);
		if (sameKey)
		{
			name = "0" + name;
			evolutionIcon.enabled = true;
		}
		else
		{
			name = "1" + name;
		}
		// One frame delay lets the list place the row before its visibility is checked.
		yield return null;
		CheckDisplay();
	}

	public void TrueInti()
	{
		intied = true;
		EquipInstance equip = myEquip;
		// Any earlier icon is destroyed first, so the anchor never holds two icons.
		if (myIcon)
		{
			UnityEngine.Object.Destroy(myIcon.gameObject);
		}
		myIcon = GenricIcon.IntiAnIcon(myIconAnchor);
		myIcon.Inti(equip, true);
		nameLabel.text = equip.RefleshNguiColorName(false);
		infoLabel1.text = LocLang.GetLocString("yao_level") + "\n" + equip.myLevel;
		infoLabel2.text = LocLang.GetLocString("_Exp") + "\n" + equip.GetExpProvide();
		infoLabel3.text = LocLang.GetLocString("Add_Dou_spend") + "\n" + equip.myDisPrice;
	}

	public void LookDetail()
	{
		if (myEquip)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}

	public void OnClick()
	{
		// Every row starts the same manager process when clicked; the row's own equipment is not
		// passed.
		StrengthenManager.singleTon.StartUpgradDisassemble();
	}

	public virtual void Main()
	{
	}
}
