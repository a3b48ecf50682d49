/*
 * Shows the detail sheet of one equipment instance, with a layout that depends on its base type
 * key: "Chassic" gets base stats, a star bar, a 3D preview and icons, "Driver" gets a level bar,
 * and other parts show modifier stats and a big icon. RefleshEquip must set myEquip before Reflesh
 * fills every section, stacks the variable-height ones, sizes the drag panel and greys out
 * disallowed actions. The action methods call StrengthenManager, then close through
 * manager.ButtonTap, with messageSent letting only the first tap through. OnDisable turns off the
 * glow Reflesh may enable.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PopupEquipDeluxe : MonoBehaviour {
	
	public PopupManager manager;
	
	public bool messageSent = false;
	public EquipInstance myEquip;
	
	public UILabel titleTextMesh;
	public UILabel[] infoTextMesh;

	public UILabel[] propTextMesh;

	public UILabel eBuffTextMesh;
	public UILabel tankSpTextMesh;

	public Transform eBuffWindow;
	public UILabel descTextMesh;
	public Transform descWindow;
	public Transform dropLevelWindow;
	public Transform tankSpWindow;

	public GameObject barsObj;
	
	public GameObject levelBarObj;
	public UILabel levelRateLabel;
	public UIFilledSprite levelBar;

	public GameObject starBarObj;
	public UILabel starRateLabel;
	public UIFilledSprite starBar;

	public UILabel upgradeButtonLabel;
	public UILabel evolutionButtonLabel;
	public UILabel starupButtonLabel;

	public GameObject gotoLevelGroup;
	public PopupEquipDeluxeLevelDrop gotoLevelPrefab;

	public Transform starAnchor;
	public UnitStarIcon starIcon;
	
	public Transform flagAnchor;
	private UnitFlagIcon flagIcon;

	public Transform meshBGAnchor;
	private UnitMeshBG meshBG;
	
	public UITexture icon;
	
	public UITexture tagPrefab;
	
	public UIDraggablePanel myDragPanel;

	public Transform unitPos;
	public Unit unitBasePrefab;

	/// <summary>
	/// Static loop counter shared by every instance; Reflesh reuses it for all its loops.
	/// </summary>
	[System.NonSerialized]
	public static int i;
	
	/// <summary>
	/// Undoes the glow that Reflesh turns on for chassis without a mask colour.
	/// </summary>
	public void OnDisable() {
		PopupManager.singleTon.SetGlowEffectEnable(false);
	}
	
	/// <summary>
	/// Forwards the given text as the popup's answer, once.
	/// </summary>
	public virtual void ButtonTap (string text) {
		if(messageSent) return;
		messageSent = true;
		manager.ButtonTap(text);
	}

	public virtual void Close () {
		if(messageSent) return;
		messageSent = true;
		manager.ButtonTap(string.Empty);
	}
	
	/// <summary>
	/// The upgrade call is picked by base key before the popup closes with an empty answer; a
	/// second tap returns at the guard.
	/// </summary>
	public virtual void ToUpgrade () {
		if(messageSent) return;
		if(myEquip.myBaseType.key == "Chassic") StrengthenManager.singleTon.UpgradeTank(myEquip);
		else if(myEquip.myBaseType.key == "Driver") StrengthenManager.singleTon.UpgradeDriver(myEquip);
		else StrengthenManager.singleTon.UpgradeEquip(myEquip);
		
		messageSent = true;

		manager.ButtonTap(string.Empty);
	}
	
	/// <summary>
	/// Only a chassis is evolved; for other keys the tap just closes the popup, and Reflesh hides
	/// this button for them.
	/// </summary>
	public virtual void ToEvolution () {
		if(messageSent) return;
		if(myEquip.myBaseType.key == "Chassic") StrengthenManager.singleTon.EvolveTank(myEquip);
		
		messageSent = true;

		manager.ButtonTap(string.Empty);
	}
	
	public virtual void ToStarUp () {
		if(messageSent) return;
		if(myEquip.myBaseType.key == "Chassic") StrengthenManager.singleTon.StarUpTank(myEquip);
		
		messageSent = true;

		manager.ButtonTap(string.Empty);
	}
	
	public virtual void Reflesh (string text) {
		// Levels that list this part as a drop, used later by the drop-source section.
		List<LevelData> canFound = LevelManager.singleTon.CheckDropContain(myEquip.myAdvanceType.key);
		
		float singleExp;
		float nextExp;

		string mm = null;

		#region Title
		titleTextMesh.text = myEquip.RefleshNguiColorName(false);
		
		// Each tag is a clone of the hidden tagPrefab with its own new material, stacked 45 units
		// down: the third tag sits 90 below the prefab.
		List<Texture2D> allTagTexture = myEquip.myAdvanceType.GetTagTextures();
		if(allTagTexture != null) {
			int tagCount = 0;
			foreach(Texture2D tt in allTagTexture) {
				UITexture tmp = (UITexture)Object.Instantiate(tagPrefab);
				tmp.transform.parent = tagPrefab.transform.parent;
				tmp.transform.localPosition = tagPrefab.transform.localPosition + new Vector3(0,-45f,0f) * tagCount;
				tmp.transform.localScale = tagPrefab.transform.localScale;
				tmp.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				tmp.mainTexture = tt;
				tmp.gameObject.SetActive(true);
				
				tagCount++;
			}
		}
		#endregion
		
		#region infoLabels
		infoTextMesh[1].text = LocLang.GetLocString("_Exp");
		infoTextMesh[0].text = LocLang.GetLocString("yao_level") + "    " + myEquip.myLevel;
		infoTextMesh[1].text = LocLang.GetLocString("_Exp") + "    ";
				  
		infoTextMesh[2].text = LocLang.GetLocString("UnitAssembly_upStar") + "    ";
		#endregion
		
		#region Levelbar
		if(myEquip.myBaseType.key == "Chassic" || myEquip.myBaseType.key == "Driver") {
			levelBarObj.SetActive(true);
			// Below the player's level the bar shows exp over next exp, e.g. 30 of 120 fills 0.25
			// and reads "25%"; at or above it the bar is full with "--%".
			if(myEquip.myLevel < PlayerData.singleTon.playerLevel) {
				singleExp = myEquip.myExp;
				nextExp = myEquip.myNextExp;
				levelBar.fillAmount = singleExp/nextExp;	
				levelRateLabel.text = string.Empty + Mathf.Floor(singleExp/nextExp * 100f) + "%";
			} else {
				levelBar.fillAmount = 1f;
				levelRateLabel.text = "--%";
			}
		}
		else levelBarObj.SetActive(false);
		#endregion
		
		#region Starbar
		if(myEquip.myBaseType.key == "Chassic") {
			starBarObj.SetActive(true);
			// A zero or negative requirement shows a full bar with "--%" instead of dividing by
			// it.
			if(myEquip.starExpToNext > 0) {
				singleExp = myEquip.starExp;
				nextExp = myEquip.starExpToNext;
				starBar.fillAmount = singleExp/nextExp;	
				starRateLabel.text = string.Empty + Mathf.Floor(singleExp/nextExp * 100f) + "%";
			} else {
				starBar.fillAmount = 1f;
				starRateLabel.text = "--%";
			}
			infoTextMesh[2].text = LocLang.GetLocString("UnitAssembly_upStar") + "    ";
			// The vehicle type selects both this localization key and the tank special text below.
			infoTextMesh[3].text = LocLang.GetLocString("VehicleType_" + myEquip.GetPropStr("VehicleType"));
			
			// A chassis shows its absolute stats; other parts show the matching _mul and _add
			// modifiers in the same slots.
			propTextMesh[0].text = myEquip.GetAPorpStrForPopupDisplay("damage1");
			propTextMesh[1].text = myEquip.GetAPorpStrForPopupDisplay("HP");
			propTextMesh[2].text = myEquip.GetAPorpStrForPopupDisplay("Armor");
			propTextMesh[3].text = myEquip.GetAPorpStrForPopupDisplay("prc1");
			propTextMesh[4].text = myEquip.GetAPorpStrForPopupDisplay("Speed");
			propTextMesh[5].text = myEquip.GetAPorpStrForPopupDisplay("firerate1");
			propTextMesh[6].text = myEquip.GetAPorpStrForPopupDisplay("range1");
			propTextMesh[7].text = myEquip.GetAPorpStrForPopupDisplay("Dps");
			
			icon.gameObject.SetActive(false);
			
			// A preview unit is built from a UnitData copied from the equip; only if assembly
			// succeeds is it parented under unitPos, scaled to 6% and moved to the Ignore Raycast
			// layer.
			Unit tmpUnit = (Unit)Object.Instantiate(unitBasePrefab);
			UnitData newData = new UnitData();
			newData.ImportUnitData(myEquip);
			if(tmpUnit.AssamblySelfForDisplay(newData,GlobalOption.playerFaction,true)) {
				tmpUnit.myTF.position = unitPos.position;
				tmpUnit.myTF.parent = unitPos;
				tmpUnit.myTF.localEulerAngles = Vector3.zero;
				tmpUnit.myTF.localScale = tmpUnit.myTF.localScale * 0.06f;
				int layer = LayerMask.NameToLayer("Ignore Raycast");
				MeowTool.SetLayer(tmpUnit.myTF,layer);
			}
			
			// Icons are created once and reused on later calls; Unity's bool check on Object also
			// treats a destroyed icon as missing.
			if(!starIcon) starIcon = UnitStarIcon.CreatStarIcon(starAnchor);
			starIcon.SetStars(myEquip.starLevel);
			
			if(!flagIcon) flagIcon = UnitFlagIcon.CreateFlagIcon(flagAnchor);
			flagIcon.SetFlag(myEquip.flag);
			
			if(!meshBG) meshBG = UnitMeshBG.CreateMeshBg(meshBGAnchor);
			meshBG.SetMeshBG(myEquip.myRarity);
			
			// Glow is enabled unless propDic holds "maskColorEnable" set to exactly "Y".
			if(!myEquip.propDic.ContainsKey("maskColorEnable") || myEquip.propDic["maskColorEnable"] != "Y")
				PopupManager.singleTon.SetGlowEffectEnable(true);
		} else {
			starBarObj.SetActive(false);
			
			infoTextMesh[2].text = string.Empty;
			infoTextMesh[3].text = string.Empty;
			
			propTextMesh[0].text = myEquip.GetAPorpStrForPopupDisplay("damage1_mul");
			propTextMesh[1].text = myEquip.GetAPorpStrForPopupDisplay("HP_mul");
			propTextMesh[2].text = myEquip.GetAPorpStrForPopupDisplay("Armor_add");
			propTextMesh[3].text = myEquip.GetAPorpStrForPopupDisplay("prc1_add");
			propTextMesh[4].text = myEquip.GetAPorpStrForPopupDisplay("Speed_add");
			propTextMesh[5].text = myEquip.GetAPorpStrForPopupDisplay("firerate1_mul");
			propTextMesh[6].text = myEquip.GetAPorpStrForPopupDisplay("range1_add");
			propTextMesh[7].text = myEquip.GetAPorpStrForPopupDisplay("Dps_add");
			
			icon.material.mainTexture = myEquip.GetBigIcon();
		}
		#endregion

		//tank special panel
		if(myEquip.myBaseType.key == "Chassic") {
			string tankSPdesc = string.Empty;
			tankSPdesc = LocLang.GetLocString("TankSp_" + myEquip.GetPropStr("VehicleType"));
			// "{aoe}" is replaced by the standard aoe1 value with two decimals, e.g. 1.5 becomes
			// "1.50".
			tankSPdesc = tankSPdesc.Replace("{aoe}",myEquip.GetPropStandard("aoe1").ToString("f2"));

			tankSpTextMesh.text = tankSPdesc;

			// Window height is 67 plus 24 per unit of the label's relativeSize.y; at 3 that is
			// 139.
			float wtmp = 67 + 24 * tankSpTextMesh.relativeSize.y;
			tankSpWindow.localScale = (tankSpWindow.localScale = new Vector3(tankSpWindow.localScale.x,wtmp,tankSpWindow.localScale.z));

			// Each later section drops by the window height plus 10 (77 + 24 x size, 149 at 3);
			// shifts from every section above add up on the description and drop groups.
			wtmp = eBuffTextMesh.transform.parent.localPosition.y - (77 + 24 * tankSpTextMesh.relativeSize.y);
			eBuffTextMesh.transform.parent.localPosition = (eBuffTextMesh.transform.parent.localPosition = new Vector3(eBuffTextMesh.transform.parent.localPosition.x,wtmp,eBuffTextMesh.transform.parent.localPosition.z));
			
			wtmp = descTextMesh.transform.parent.localPosition.y - (77 + 24 * tankSpTextMesh.relativeSize.y);
			descTextMesh.transform.parent.localPosition = (descTextMesh.transform.parent.localPosition = new Vector3(descTextMesh.transform.parent.localPosition.x,wtmp,descTextMesh.transform.parent.localPosition.z));
			
			wtmp = gotoLevelGroup.transform.localPosition.y - (77 + 24 * tankSpTextMesh.relativeSize.y);
			gotoLevelGroup.transform.localPosition = (gotoLevelGroup.transform.localPosition = new Vector3(gotoLevelGroup.transform.localPosition.x,wtmp,gotoLevelGroup.transform.localPosition.z));
		}
		else tankSpTextMesh.transform.parent.gameObject.SetActive(false);

		#region eBuff
		// Joins the descriptions with newlines, e.g. "a", "b" gives "a\nb"; no separator is added
		// while the text is still empty.
		mm = string.Empty;
		List<string> descList = myEquip.GetEBuffDisc(true);
		if(descList.Count > 0) {
			for(i = 0;i < descList.Count;i++) {
				if(!string.IsNullOrEmpty(mm)) mm += "\n";
				mm = mm + descList[i];
			}
		}
		// Without any buff text the section is hidden and the sections below are not moved for it.
		if(!string.IsNullOrEmpty(mm)) {
			eBuffTextMesh.text = mm;
			float wtmp = 67 + 24 * eBuffTextMesh.relativeSize.y;
			eBuffWindow.localScale = (eBuffWindow.localScale = new Vector3(eBuffWindow.localScale.x,wtmp,eBuffWindow.localScale.z));
			
			wtmp = descTextMesh.transform.parent.localPosition.y - (77 + 24 * eBuffTextMesh.relativeSize.y);
			descTextMesh.transform.parent.localPosition = (descTextMesh.transform.parent.localPosition = new Vector3(descTextMesh.transform.parent.localPosition.x,wtmp,descTextMesh.transform.parent.localPosition.z));
			
			wtmp = gotoLevelGroup.transform.localPosition.y - (77 + 24 * eBuffTextMesh.relativeSize.y);
			gotoLevelGroup.transform.localPosition = (gotoLevelGroup.transform.localPosition = new Vector3(gotoLevelGroup.transform.localPosition.x,wtmp,gotoLevelGroup.transform.localPosition.z));
		}
		else eBuffTextMesh.transform.parent.gameObject.SetActive(false);
		#endregion

		#region gotoLevel
		if(canFound.Count > 0 || !string.IsNullOrEmpty(myEquip.myAdvanceType.dropType)) {
			PopupEquipDeluxeLevelDrop tmpDL = null;
			int supportLevelCount = 0;
			
			// Non-elite levels are listed first, then elite ones; the nth row sits 60 x (n - 1)
			// below the prefab.
			for(i = 0;i < canFound.Count;i++) {
				if(!canFound[i].isEliteLevel) {
					supportLevelCount++;
					tmpDL = (PopupEquipDeluxeLevelDrop)Object.Instantiate(gotoLevelPrefab);
					tmpDL.transform.parent = gotoLevelPrefab.transform.parent;
					tmpDL.transform.localScale = gotoLevelPrefab.transform.localScale;
					tmpDL.transform.localPosition = gotoLevelPrefab.transform.localPosition - new Vector3(0,60f,0f) * (supportLevelCount - 1);
					tmpDL.Inti(canFound[i]);
					tmpDL.gameObject.SetActive(true);
				}
			}
			for(i = 0;i < canFound.Count;i++) {
				if(canFound[i].isEliteLevel) {
					supportLevelCount++;
					tmpDL = (PopupEquipDeluxeLevelDrop)Object.Instantiate(gotoLevelPrefab);
					tmpDL.transform.parent = gotoLevelPrefab.transform.parent;
					tmpDL.transform.localScale = gotoLevelPrefab.transform.localScale;
					tmpDL.transform.localPosition = gotoLevelPrefab.transform.localPosition - new Vector3(0,60f,0f) * (supportLevelCount - 1);
					tmpDL.Inti(canFound[i]);
					tmpDL.gameObject.SetActive(true);
				}
				
			}
			// dropType is matched by substring, adding rows for "muni", "mshop" and "lucky" in
			// that order after the levels.
			if(!string.IsNullOrEmpty(myEquip.myAdvanceType.dropType)) {
				if(myEquip.myAdvanceType.dropType.Contains("muni")) {
					supportLevelCount++;
					tmpDL = (PopupEquipDeluxeLevelDrop)Object.Instantiate(gotoLevelPrefab);
					tmpDL.transform.parent = gotoLevelPrefab.transform.parent;
					tmpDL.transform.localScale = gotoLevelPrefab.transform.localScale;
					tmpDL.transform.localPosition = gotoLevelPrefab.transform.localPosition - new Vector3(0,60f,0f) * (supportLevelCount - 1);
					tmpDL.Inti("muni");
					tmpDL.gameObject.SetActive(true);
				}
				if(myEquip.myAdvanceType.dropType.Contains("mshop")) {
					supportLevelCount++;
					tmpDL = (PopupEquipDeluxeLevelDrop)Object.Instantiate(gotoLevelPrefab);
					tmpDL.transform.parent = gotoLevelPrefab.transform.parent;
					tmpDL.transform.localScale = gotoLevelPrefab.transform.localScale;
					tmpDL.transform.localPosition = gotoLevelPrefab.transform.localPosition - new Vector3(0,60f,0f) * (supportLevelCount - 1);
					tmpDL.Inti("mshop");
					tmpDL.gameObject.SetActive(true);
				}
				if(myEquip.myAdvanceType.dropType.Contains("lucky")) {
					supportLevelCount++;
					tmpDL = (PopupEquipDeluxeLevelDrop)Object.Instantiate(gotoLevelPrefab);
					tmpDL.transform.parent = gotoLevelPrefab.transform.parent;
					tmpDL.transform.localScale = gotoLevelPrefab.transform.localScale;
					tmpDL.transform.localPosition = gotoLevelPrefab.transform.localPosition - new Vector3(0,60f,0f) * (supportLevelCount - 1);
					tmpDL.Inti("lucky");
					tmpDL.gameObject.SetActive(true);
				}
			}
			
			// One extra 60-unit slot is added to the row count: two levels plus "muni" give 4, a
			// 240-high window, and the description moves down 250.
			supportLevelCount++;
			float wtmp22 = 60 * supportLevelCount;
			dropLevelWindow.localScale = (dropLevelWindow.localScale = new Vector3(dropLevelWindow.localScale.x,wtmp22,dropLevelWindow.localScale.z));
			
			wtmp22 = descTextMesh.transform.parent.localPosition.y - (60 * supportLevelCount + 10);
			descTextMesh.transform.parent.localPosition = (descTextMesh.transform.parent.localPosition = new Vector3(descTextMesh.transform.parent.localPosition.x,wtmp22,descTextMesh.transform.parent.localPosition.z));
		}
		else gotoLevelGroup.SetActive(false);
		#endregion
		
		#region desc
		// An empty description hides its section; otherwise it is sized like the other windows.
		mm = myEquip.GetEquipInfoText();
		if(!string.IsNullOrEmpty(mm)) {
			descTextMesh.text = mm;
			float wtmp = 67 + 24 * descTextMesh.relativeSize.y;
			descWindow.localScale = (descWindow.localScale = new Vector3(descWindow.localScale.x,wtmp,descWindow.localScale.z));
		}
		else descTextMesh.transform.parent.gameObject.SetActive(false);
		#endregion

		// Bounds are recomputed only after every section is placed and sized; dragging stays on
		// only when the content is taller than 500.
		myDragPanel.ReCalculateTheFuckingBounds();
		myDragPanel.enabled = myDragPanel.bounds.size.y > 500;

		// Non-chassis parts lose the evolve and star-up buttons, and the upgrade button moves to x
		// 0.
		if(myEquip.myBaseType.key != "Chassic") {
			evolutionButtonLabel.transform.parent.gameObject.SetActive(false);
			starupButtonLabel.transform.parent.gameObject.SetActive(false);

			int btnX = 0;
			upgradeButtonLabel.transform.parent.localPosition = (upgradeButtonLabel.transform.parent.localPosition = new Vector3(btnX,upgradeButtonLabel.transform.parent.localPosition.y,upgradeButtonLabel.transform.parent.localPosition.z));
		}

		// Contains matches any substring of this string, so "Shell", "Engine", "Armor" and "Radio"
		// all relabel the upgrade button.
		if("1Shell2Engine3Armor4Radio".Contains(myEquip.myBaseType.key)) upgradeButtonLabel.text = LocLang.GetLocString("Add_Dou_xiliang");

		// Upgrade is greyed out and its collider turned off when a driver is at or above the
		// player's level, the part is not the player's, the loaded scene name is not a substring
		// of "PartManagementUnitAssembly", or the friend units sub camera is showing.
		if((myEquip.myBaseType.key == "Driver" && myEquip.myLevel >= PlayerData.singleTon.playerLevel)
		   || !PlayerData.singleTon.CheckPartbelong(myEquip) || !"PartManagementUnitAssembly".Contains(Application.loadedLevelName) || FriendUnitsDisplayer.singleTon.subCamera.activeSelf) {
			upgradeButtonLabel.color = Color.grey;
			upgradeButtonLabel.transform.parent.collider.enabled = false;
		}

		// Evolution uses the same ownership, scene and camera tests, plus reaching
		// evolutionLevelMax.
		if(myEquip.evolutionLevel >= myEquip.evolutionLevelMax || !PlayerData.singleTon.CheckPartbelong(myEquip) || !"PartManagementUnitAssembly".Contains(Application.loadedLevelName) || FriendUnitsDisplayer.singleTon.subCamera.activeSelf) {
			evolutionButtonLabel.color = Color.grey;
			evolutionButtonLabel.transform.parent.collider.enabled = false;
		}

		// Star-up depends only on CouldStarUp.
		if(!myEquip.CouldStarUp()) {
			starupButtonLabel.color = Color.grey;
			starupButtonLabel.transform.parent.collider.enabled = false;
		}

	}

	/// <summary>
	/// Must run before Reflesh, which reads myEquip throughout.
	/// </summary>
	public virtual void RefleshEquip (EquipInstance equip) {
		myEquip = equip;
	}

	public virtual void ChangeTitle (string text) {
	}

	public virtual void ChangeInfo (string text) {
	}

	public virtual void Main() {
	}
}
