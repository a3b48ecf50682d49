/*
 * Shows one equipment part as a row in a sell list, and fills in the row's icon and labels only
 * once the row has scrolled into the visible band. Update watches the transform's vertical
 * position and calls CheckDisplay whenever it changes. CheckDisplay decides visibility, runs
 * TrueInti the first time the row becomes visible, and toggles the hide widgets. Inti assigns an
 * equipment and clears intied, so the next visible check rebuilds the labels. OnClick flips the
 * row between unselected and selected sprite states and reports the choice to the part management
 * manager, and ForceCheck drives OnClick for bulk selection by rarity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class SellPartDisplayer : MonoBehaviour
{
    public Transform myTF;

    public EquipInstance myEquip;
    /// <summary>
    /// Last world-space y seen by Update; comparing against it means CheckDisplay only runs on
    /// frames where the row has moved.
    /// </summary>
    public Single lastY;
    public UIWidget[] myHideWidgets;

    public Boolean displaying;
    /// <summary>
    /// True once TrueInti has filled the icon and labels for the current myEquip; Inti resets it.
    /// </summary>
    public Boolean intied;
    /// <summary>
    /// When set, CheckDisplay treats the row as visible whatever its position.
    /// </summary>
    public Boolean isBorder;

    public Transform myIconAnchor;
    public GenricIcon myIcon;

    public UILabel nameLabel;
    public UILabel priceLabel;
    public UILabel levelLabel;
    public UILabel[] infoLabel;

    public UISprite bg;
    public GameObject[] btnBg;

    /// <summary>
    /// Scratch values shared by every instance; CheckDisplay overwrites them on each call, so they
    /// carry nothing between calls.
    /// </summary>
    [NonSerialized]
    public static Int32 i;
    [NonSerialized]
    public static Boolean tempBol;

    
    // Update is called once per frame
    public virtual void Update()
    {
        if (myTF.position.y != lastY)
        {
            CheckDisplay();
            lastY = myTF.position.y;
        }
        // When the current equipment reports a new value, Inti re-runs with the same equipment.
        // That clears isNewValue and rebuilds the row one frame later.
        if (myEquip && myEquip.isValid && myEquip.isNewValue) StartCoroutine_Auto(Inti(myEquip)); 
    }

    public virtual void SetBorder(Boolean bol)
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
            // A row at or above the upper border, or at or below the lower border, is hidden. Only
            // positions strictly between the two borders count as visible.
            if (myTF.position.y >= StaticUIManager.widgetUpBorder || myTF.position.y <= StaticUIManager.widgetDownBorder)
            {
                tempBol = false;

            }
            else
            {
                tempBol = true;

            }
        }

        if (tempBol&&!intied)
        {
            TrueInti();
        }

        // Widgets are toggled only when visibility actually changes, not on every call.
        if (tempBol != displaying)
        {
            displaying = tempBol;
            for (i = 0; i < myHideWidgets.Length; i ++)
            {
                myHideWidgets[i].enabled = displaying;
            }
        }
    }

    public virtual IEnumerator Inti(EquipInstance equip)
    {
        intied = false;

        // Clears the flag on the previous equipment; when Update re-inits the same equipment, this
        // stops the re-init from triggering again every frame.
        if (myEquip) myEquip.isNewValue = false;

        myEquip = equip;
        name = myEquip.GetRarityString(false);
        // CheckDisplay runs one frame after the assignment, not immediately.
        yield return null;
        CheckDisplay();

    }

    public virtual void TrueInti()
    {
        intied = true;
        EquipInstance equip = myEquip;

        // Destroys any existing icon before creating a new one under the anchor, so a rebuilt row
        // holds a single icon.
        if (myIcon) Object.Destroy(myIcon.gameObject);
        myIcon = GenricIcon.IntiAnIcon(myIconAnchor);
        myIcon.Inti(equip, true);

        // The name is wrapped in an NGUI colour tag built from the equipment colour and closed
        // with "[-]".
        nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
        nameLabel.text += equip.RefleshName() + "[-]";
        priceLabel.text = LocLang.GetLocString("PartManagement_price") + "\n" + equip.GetMoneyForSell();
        // There are three layouts. The Chassic type shows level plus HP and Dps, and clears the
        // third info label. Keys found inside the combined Shell/Engine/Armor/Radio string show
        // four fixed stats. Any other type fills the info labels in order from the popup property
        // list.
        if (equip.myBaseType.key == "Chassic")
        {
            levelLabel.text = LocLang.GetLocString("_Level") + "\n" + equip.myLevel;
            // Each stat string has its green colour tag removed, and double spaces become line
            // breaks.
            infoLabel[0].text = equip.GetAPorpStrForPopupDisplay("HP").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            infoLabel[1].text = equip.GetAPorpStrForPopupDisplay("Dps").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            infoLabel[2].text = string.Empty;

        } 
        else if ("1Shell2Engine3Armor4Radio".Contains(equip.myBaseType.key))
        {
            levelLabel.text = equip.GetAPorpStrForPopupDisplay("damage1_mul").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            infoLabel[0].text = equip.GetAPorpStrForPopupDisplay("HP_mul").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            infoLabel[1].text = equip.GetAPorpStrForPopupDisplay("Armor_add").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            infoLabel[2].text = equip.GetAPorpStrForPopupDisplay("prc1_add").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
        } else
        {
            List<string> displayInfo = equip.GetPorpStrListForPopupDisplay();
            // Only as many labels as both the label array and the list allow are filled; any extra
            // labels keep their previous text.
            for (Int32 index = 0; index < Mathf.Min(infoLabel.Length, displayInfo.Count); index++)
            {
                infoLabel[index].text = displayInfo[index].Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            }
            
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
        // The background sprite name holds the selection state. The plain sprite means unselected,
        // so a click selects the row and marks the part for sale; otherwise the click deselects
        // the row and unmarks the part.
        if (bg.spriteName == "newButton_part")
        {
            bg.spriteName = "newButton_part_selected";
            btnBg[0].SetActive(false);
            btnBg[1].SetActive(true);
            PartManagementManager.singleTon.SellPart(myEquip);
        }
        else
        {
            bg.spriteName = "newButton_part";
            btnBg[0].SetActive(true);
            btnBg[1].SetActive(false);
            PartManagementManager.singleTon.UnSellPart(myEquip);

        }
    }

    /// <summary>
    /// rarityLevel 0 covers rarities below 2, 1 covers rarity 2, and 2 covers rarity 3; other
    /// values do nothing. OnClick fires only when the sprite state differs from isCheck. For
    /// example, isCheck true on an unselected row selects it, while an already selected row is left
    /// as it is.
    /// </summary>
    public virtual void ForceCheck(Int32 rarityLevel, Boolean isCheck)
    {
        if (rarityLevel == 0)
        {
            if (myEquip.myRarity < 2)
            {
                if (isCheck && bg.spriteName == "newButton_part" || !isCheck && bg.spriteName != "newButton_part") OnClick();
            }
        } 
        else if (rarityLevel == 1)
        {
            if (myEquip.myRarity == 2)
            {
                if (isCheck && bg.spriteName == "newButton_part" || !isCheck && bg.spriteName != "newButton_part") OnClick();
            }
        }
        else if (rarityLevel == 2)
        {
            {
                if (myEquip.myRarity == 3)
                {
                    if (isCheck && bg.spriteName == "newButton_part" || !isCheck && bg.spriteName != "newButton_part") OnClick();

                }
            }
        }
    } 
}
