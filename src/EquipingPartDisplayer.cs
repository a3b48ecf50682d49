/*
 * Shows the part equipped in slot myIndex: its name, its level or stat lines, its icon, and a lock
 * sprite below UnlockLevel. Inti fills the labels, and Update re-runs Inti whenever the equip
 * flags a new value. A click asks the assembly manager to swap the part.
 */
using UnityEngine;

[System.Serializable()]
public class EquipingPartDisplayer : MonoBehaviour
{

	public int myIndex;
	public EquipInstance myEquip;
	public int UnlockLevel=18;

	public GameObject lockSprite;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel[] infoLabels;
	public AutoSinkFixer namelabelFixer;

	public GameObject unEquipButton;

	public GenricIcon myIcon;
	public GameObject myNullIcon;

	// Update is called once per frame
	void Update ()
	{
		// Polls the isNewValue flag, which Inti clears, so each flagged change refreshes the
		// display once and then resets the manager's data.
		if ((myEquip != null) && (myEquip.isValid))
		{
			if (myEquip.isNewValue)
			{
				Inti(myEquip);
				UnityAssemblyManager.singleTon.ResetData();
			}
		}
	}

	public void  Inti(EquipInstance equip)
	{
		if (PlayerData.singleTon.playerLevel<UnlockLevel)
			lockSprite.SetActive(true);
		else
			lockSprite.SetActive(false);
		
		myEquip = equip;
		if (myEquip != null)
			myEquip.isNewValue = false;

		// Blank every label first, so no stats from the previous part stay visible when the new
		// one fills fewer lines or none.
		levelLabel.text = string.Empty;
		for (int i=0; i<infoLabels.Length; ++i)
			infoLabels[i].text = string.Empty;


		// An empty or invalid slot shows the placeholder icon and the unequipped text and hides
		// the unequip button.
		if ((equip == null) || (!equip.isValid))
		{
			 
			myIcon.gameObject.SetActive(false);
			myNullIcon.SetActive(true);
			unEquipButton.SetActive(false);
			nameLabel.text = LocLang.GetLocString("UnitAssembly_Unequipped");
			return;
		}

		System.Collections.Generic.List<string> porps = equip.GetPorpStrListForPopupDisplay();

		if (equip.myBaseType.key=="Driver")
		{
			levelLabel.text = LocLang.GetLocString("_Level")+ "  [00ff00]" + equip.myLevel;
			
			for (int i=0; i<Mathf.Min(porps.Count, infoLabels.Length); ++i)
			{
				infoLabels[i].text = porps[i];
			}
			
		}
		else if ("1Shell2Engine3Armor4Radio".Contains(equip.myBaseType.key))
		{
			// Reached for keys that occur as a substring of the joined string; these four fixed
			// stats fill the level label and the first three info labels, stripped of green
			// markup.
			levelLabel.text = equip.GetAPorpStrForPopupDisplay("damage1_mul").Replace("[00ff00]", string.Empty);
			infoLabels[0].text = equip.GetAPorpStrForPopupDisplay("HP_mul").Replace("[00ff00]", string.Empty);
			infoLabels[1].text = equip.GetAPorpStrForPopupDisplay("Armor_add").Replace("[00ff00]", string.Empty);
			infoLabels[2].text = equip.GetAPorpStrForPopupDisplay("prc1_add").Replace("[00ff00]", string.Empty);
		}
		
		myIcon.gameObject.SetActive(true); 
		myNullIcon.SetActive(false);
		myIcon.Inti(equip, false);
			

		unEquipButton.SetActive(true);
		nameLabel.text = equip.RefleshNguiColorName(false);
		namelabelFixer.ReSize();
	}



	void OnClick()
	{
		// Clicks do nothing until the player reaches UnlockLevel.
		if (!PlayerData.singleTon.CheckLevelUnlock(UnlockLevel))
			return;
			
		
		// The current part's BuildCost is passed along, and an empty slot passes 0.
		if ((myEquip!=null) && (myEquip.isValid))
			StartCoroutine(UnityAssemblyManager.singleTon.PlayerWantToChangPart(myIndex, (int)myEquip.GetProp("BuildCost")));
		else
			
			StartCoroutine(UnityAssemblyManager.singleTon.PlayerWantToChangPart(myIndex, 0));
	}
	
	public void  LookDetail () 
	{
		if (myEquip != null)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}	
	}
}
