/*
 * Shows one equipment entry in a scrolling list, building its icon and labels only once the entry
 * first comes into view. Update watches the row's height and calls CheckDisplay when it moves;
 * CheckDisplay shows or hides the widgets and calls TrueInti the first time the row is visible.
 * Inti binds an equipment, marks it as equipped or not and clears the intied flag, so the next
 * visible check rebuilds the contents. ToUpgrade and ToEvolution pick the upgrade or evolution
 * path by the item's base type key.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UpgradeTargetDisplayer : MonoBehaviour
{
    public Transform myTF;
    public EquipInstance myEquip;
    /// <summary>
    /// Height seen at the last check, so CheckDisplay runs only when the row has moved.
    /// </summary>
    public float lastY;
    public UIWidget[] myHideWidgets;
    public bool displaying;
    /// <summary>
    /// False until TrueInti has filled the row for the current equipment; Inti sets it back to
    /// false.
    /// </summary>
    public bool intied;
    public bool isBorder;
    public Transform myIconAnchor;
    public GenricIcon myIcon;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel[] infoLabel;
    public GameObject upgradeButton;
    public GameObject evolutionButton;
    public UITexture equipingCheck;
    public TurtPosReporter myUpgradeButton;
    public TurtPosReporter myEvoButton;
    /// <summary>
    /// Static, so every instance shares this loop counter.
    /// </summary>
    [System.NonSerialized]
    public static int i;
    [System.NonSerialized]
    public static bool tempBol;
    public void Update()
    {
        if (myTF.position.y != lastY)
        {
            CheckDisplay();
            lastY = myTF.position.y;
        }
        // The else belongs to the inner test. A changed "Chassic" item sets a flag in
        // PartManagementManager and clears its own mark; any other changed item is bound again
        // through Inti.
        if (myEquip && myEquip.isValid && myEquip.isNewValue) if (myEquip.myBaseType.key == "Chassic")
        {
            myEquip.isNewValue = false;
            PartManagementManager.needRefleshTargetList = 1; 
        }
        else StartCoroutine(Inti(myEquip)); 
    }
    public void SetBorder(bool bol)
    {
        isBorder = bol;
    }
    public void CheckDisplay()
    {
        // A border row is always shown, whatever its height.
        if (isBorder) tempBol = true;
        else
        {
            // Shown only strictly between the two borders: with borders 1 and -1, a height of 0.5
            // is shown and a height of 1 is hidden.
            if (myTF.position.y >= StaticUIManager.widgetUpBorder || myTF.position.y <= StaticUIManager.widgetDownBorder) tempBol = false;
            else tempBol = true;
        }

        // Content is built lazily on first visibility, so rows that are never scrolled into view
        // never make an icon.
        if (tempBol && !intied)
        {
            TrueInti();
        }

        // Widgets are toggled only when visibility changes, not on every check.
        if (tempBol != displaying)
        {
            displaying = tempBol;
            for (i = 0; i < myHideWidgets.Length; i++) myHideWidgets[i].enabled = displaying;
        }

    }
    public System.Collections.IEnumerator Inti(EquipInstance equip)
    {
        // Clearing this makes the next visible CheckDisplay call TrueInti again for the new
        // equipment.
        intied = false;

        // Clears the mark on the equipment bound before, so Update does not start Inti again for
        // it.
        if (myEquip) myEquip.isNewValue = false;
        myEquip = equip;

        if (myEquip.isEquiping)
        {
            equipingCheck.gameObject.SetActive(true);
            if (myEquip.myBaseType.key != "Chassic" && myEquip.myBaseType.key != "Driver") equipingCheck.mainTexture = LocLang.GetLocPic("Misc/PartManagement/yizhuangpei");
            else equipingCheck.mainTexture = LocLang.GetLocPic("Misc/PartManagement/yichuzhan");
            // The GameObject name begins with "0" when equipped and "1" otherwise, so an ordinal
            // sort by name puts equipped entries first, then sorts them by rarity string.
            name = "0" + myEquip.GetRarityString(true);
        }
        else name = "1" + myEquip.GetRarityString(true);

        // Both reporters are given indices only for an equipped "TK-M3LT" item.
        if (myUpgradeButton && myEquip.myAdvanceType.key == "TK-M3LT" && myEquip.isEquiping)
        {
            myUpgradeButton.myIndex = "TankInfo1";
            myUpgradeButton.enabled = true;
        }
        if (myEvoButton && myEquip.myAdvanceType.key == "TK-M3LT" && myEquip.isEquiping)
        {
            myEvoButton.myIndex = "TankInfo10";
            myEvoButton.enabled = true;
        }

        // Waits one frame before checking visibility.
        yield return null;
        CheckDisplay();
    }
    public void TrueInti()
    {
        // Set first, so a later CheckDisplay does not rebuild the row while it stays bound.
        intied = true;

        EquipInstance _equip = myEquip;

        // Any old icon is destroyed first so that a rebuild leaves only one icon under the anchor.
        if (myIcon) Destroy(myIcon.gameObject);
        myIcon = GenricIcon.IntiAnIcon(myIconAnchor);
        myIcon.Inti(_equip, true);
        nameLabel.text = _equip.RefleshNguiColorName(false);

        // A "Chassic" item shows level, vehicle type, HP and Dps, with both buttons.
        if (_equip.myBaseType.key == "Chassic")
        {
            levelLabel.text = LocLang.GetLocString("_Level") + "\n" + _equip.myLevel;
            infoLabel[0].text = LocLang.GetLocString("yao_leiXing") + "\n" + LocLang.GetLocString("VehicleType_" + _equip.GetPropStr("VehicleType"));
            // Each popup string has the [00ff00] colour tag taken out and its double spaces turned
            // into line breaks to fit the label.
            infoLabel[1].text = _equip.GetAPorpStrForPopupDisplay("HP").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            infoLabel[2].text = _equip.GetAPorpStrForPopupDisplay("Dps").Replace("[00ff00]", string.Empty).Replace("  ", "\n"); 
            upgradeButton.SetActive(true);
            evolutionButton.SetActive(true);
        }
        else if ("1Shell2Engine3Armor4Radio".Contains(_equip.myBaseType.key))
        {
            // This branch is a substring test on the combined string: a key such as "Armor"
            // matches. These items show four fixed stats.
            levelLabel.text = _equip.GetAPorpStrForPopupDisplay("damage1_mul").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            infoLabel[0].text = _equip.GetAPorpStrForPopupDisplay("HP_mul").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            infoLabel[1].text = _equip.GetAPorpStrForPopupDisplay("Armor_add").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            infoLabel[2].text = _equip.GetAPorpStrForPopupDisplay("prc1_add").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
        }
        else
        {
            System.Collections.Generic.List<string> propStrList = _equip.GetPorpStrListForPopupDisplay();
            // Fills only as many labels as there are both labels and strings, so neither a short
            // list nor a long one goes out of range.
            for (int i = 0; i < Mathf.Min(infoLabel.Length, propStrList.Count); i++) infoLabel[i].text = propStrList[i].Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            // Upgrade takes the evolution button's place and evolution is hidden.
            upgradeButton.transform.position = evolutionButton.transform.position;
            upgradeButton.SetActive(true);
            evolutionButton.SetActive(false);
        }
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

    }
    public void ToEvolution()
    {
        // At the evolution cap a popup is shown; below it, only "Chassic" items are sent on to
        // evolve, and other types do nothing.
        if (myEquip.evolutionLevel >= myEquip.evolutionLevelMax)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Add_Dou_NoAdvanced"), "OK");
        }
        else
        {
            if (myEquip.myBaseType.key == "Chassic") StrengthenManager.singleTon.EvolveTank(myEquip);
        }
    }
    public void ToUpgrade()
    {
        // Non-"Chassic" items cannot pass the player's level, and "Chassic" items skip this check.
        // The rest go to the tank, driver or general equipment upgrade by base type key.
        if (myEquip.myBaseType.key != "Chassic" && myEquip.myLevel >= PlayerData.singleTon.playerLevel)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Add_Dou_Noupgrade"), "OK");
        }
        else
        {
            if (myEquip.myBaseType.key == "Chassic") StrengthenManager.singleTon.UpgradeTank(myEquip);
            else if (myEquip.myBaseType.key == "Driver") StrengthenManager.singleTon.UpgradeDriver(myEquip);
            else StrengthenManager.singleTon.UpgradeEquip(myEquip);
        }
    }
    public void Main()
    {

    }
}
