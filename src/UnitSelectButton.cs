/*
 * Button for one unit slot: Inti shows the add icon for an empty slot, or stars and a rarity
 * background taken from the unit's first part, and locks the slot below its unlock level. A click
 * tells the unit-select manager which slot was picked.
 */
using UnityEngine;

[System.Serializable()]
public class UnitSelectButton : MonoBehaviour
{

	public int myIndex;
	public Transform myPos;
	public UILabel myNameLabel;
	public GameObject myCloseButton;

	public float totalDrag = 0;
	
	public UITexture backBg;
	public UILabel unlockLabel;
	public Texture lockTexture;
	public GameObject addIcon;
	public Transform starAnchor;
	public UnitStarIcon starIcon;
	public Transform meshBGAnchor;
	private UnitMeshBG meshBG;

	public void Inti(UnitData unit)
	{
		int rarity;
		// A null unit counts as rarity 0, which shows the add icon and hides the star and
		// background anchors.
		if (unit == null)
			rarity = 0;
		else
			rarity = unit.GetRarity();
		
		
		if (rarity == 0)
		{
			addIcon.SetActive(true);
			starAnchor.gameObject.SetActive(false);
			meshBGAnchor.gameObject.SetActive(false);
		}
		else
		{
			addIcon.SetActive(false);
			starAnchor.gameObject.SetActive(true);
			meshBGAnchor.gameObject.SetActive(true);
			
			// The star icon and the mesh background are created once and reused on later calls.
			if (starIcon==null)
			{
				starIcon = UnitStarIcon.CreatStarIcon(starAnchor);
				starIcon.ChangeDir();
				starIcon.ChangeOffset(0.8f);
			}
			
			starIcon.SetStars(unit.myParts[0].starLevel);
			
			if (meshBG == null)
				meshBG = UnitMeshBG.CreateMeshBg(meshBGAnchor);
			
			meshBG.SetBarsMeshBG(unit.myParts[0].myRarity);
		}
		
		// Slots beyond the unlock table never lock; a locked slot turns off its collider, so it
		// gets no clicks.
		if (UnitSelectManager.posUnlockLevel.Length > myIndex)
		if (PlayerData.singleTon.playerLevel < UnitSelectManager.posUnlockLevel[myIndex])
		{
			collider.enabled = false;
			backBg.material.mainTexture = lockTexture;
			addIcon.SetActive(false);
			unlockLabel.text = string.Empty + UnitSelectManager.posUnlockLevel[myIndex] + LocLang.GetLocString("UnitAssembly_Unlock");
		}
		
		
		// Marks the widget as changed so NGUI redraws it after its material texture was swapped.
		backBg.MarkAsChanged();
	}

	void OnClick()
	{
		UnitSelectManager.singleTon.PlayerSelectUnit(myIndex);
	}
}
