/*
 * One equipment row in the strengthen list. It builds its icon and labels lazily, only once its y
 * position lies between StaticUIManager's borders or it is marked as a border row. It then enables
 * or disables myHideWidgets to match. Inti stores the equipment and names the object, using a 0
 * prefix when sameKey is true and 1 otherwise. Clicking the row switches between the two btnBg
 * states and adds or removes the equipment through StrengthenManager.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StrengthenPartDisplayer : MonoBehaviour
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

	public GameObject[] btnBg;

	public UISprite evolutionIcon;

	public TurtPosReporter myTurtReporter;

	[NonSerialized]
	public static int i;

	[NonSerialized]
	public static bool tempBol;

	public void Update()
	{
		// Rechecks only when the row has moved vertically, so rows that stay still cost just one
		// float comparison per frame.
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
		if (isBorder)
		{
			tempBol = true;
		}
		else
		{
			// The bounds are strict, so a row lying exactly on a border counts as hidden.
			if ((myTF.position.y < StaticUIManager.widgetUpBorder && myTF.position.y > StaticUIManager.widgetDownBorder))
			{
				tempBol = true;
			}
			else
			{
				tempBol = false;
			}
		}
		// TrueInti sets intied, so the icon and labels are built on the first visible check only.
		if (tempBol && !intied)
		{
			TrueInti();
		}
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
		// Holds the first visibility check back by one frame.
		yield return null;
		CheckDisplay();
	}

	public void TrueInti()
	{
		intied = true;
		EquipInstance equip = myEquip;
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
		if (btnBg[0].activeSelf)
		{
			// The row changes to its checked state only when DisPart returns true, while
			// unchecking always calls UnDisPart.
			if (StrengthenManager.singleTon.DisPart(myEquip))
			{
				btnBg[0].SetActive(false);
				btnBg[1].SetActive(true);
			}
		}
		else
		{
			btnBg[0].SetActive(true);
			btnBg[1].SetActive(false);
			StrengthenManager.singleTon.UnDisPart(myEquip);
		}
	}

	public void DisplayCheck()
	{
		btnBg[0].SetActive(false);
		btnBg[1].SetActive(true);
	}

	public void ForceCheck(int rarityLevel, bool isCheck)
	{
		// rarityLevel is one lower than myRarity, so rarityLevel 2 matches myRarity 3. An active
		// btnBg[0] means the row is unchecked, so OnClick runs only when the row's state differs
		// from isCheck.
		if (myEquip.myRarity == rarityLevel + 1 && isCheck == btnBg[0].activeSelf)
		{
			OnClick();
		}
	}

	public void SetIndex(int index)
	{
		// The turret reporter is enabled only for index 0 or 1 with advance key TK-M3LT. It uses
		// TankInfo3 or TankInfo4 along with StrengthenManager's camera.
		if (index == 0)
		{
			if (myEquip.myAdvanceType.key == "TK-M3LT")
			{
				myTurtReporter.myIndex = "TankInfo3";
				myTurtReporter.haveAnotherCam = StrengthenManager.singleTon._camera;
				myTurtReporter.enabled = true;
			}
		}
		else
		{
			if (index == 1 && myEquip.myAdvanceType.key == "TK-M3LT")
			{
				myTurtReporter.myIndex = "TankInfo4";
				myTurtReporter.haveAnotherCam = StrengthenManager.singleTon._camera;
				myTurtReporter.enabled = true;
			}
		}
	}

	public virtual void Main()
	{
	}
}
