/*
 * Fills a preview card for an equipment part on the upgrade screen: icon, coloured name, and an
 * info text that compares the current level and experience with another result. One Inti overload
 * projects the result of gaining a given amount of experience. The other compares the part with a
 * second equipment. Both overloads switch between the part and no-part groups and create new
 * Unlit/Transparent materials for the two textures. Both end with PanelReflesh.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class UpgradeEmulator : MonoBehaviour
{
    public Transform myTF;

    public EquipInstance myEquip;
    public UITexture iconBG;
    public UITexture icon;
    public Texture iconBGNull;
    public Texture iconNull;
    public UILabel nameLabel;
    public UILabel infoLabel;

    public GameObject sellingCheck;

    public TextMesh noPartLabel;
    public Boolean intied;

    public GameObject part_yes_group;
    public GameObject part_no_group;

    public GameObject myPanel;

    public virtual void Inti(EquipInstance equip, Int32 expGot)
    {
        myEquip = equip;
        // A null equipment shows only the no-part group and leaves the materials and labels
        // untouched.
        if (!equip)
        {
            HaveDisplayPart(false);
        }
        else
        {
            // x is the projected level and y the experience within that level; the text below uses
            // both.
            Vector2 expectLevel = myEquip.ExpectLevelWithExpGet(expGot);
            String expectProp = myEquip.CountPropWithExpectLevel((Int32)expectLevel.x);
            // Each call creates two new materials from the Unlit/Transparent shader.
            iconBG.material = new Material(Shader.Find("Unlit/Transparent"));
            icon.material = new Material(Shader.Find("Unlit/Transparent"));

            // Null equipment is already handled above, so this branch only runs for an invalid
            // equipment. It shows placeholder textures and empty info, and leaves group visibility
            // unchanged.
            if (!equip || !equip.isValid)
            {
                iconBG.material.mainTexture = iconBGNull;
                icon.material.mainTexture = iconNull;
                infoLabel.text = string.Empty;
            }
            else
            {
                HaveDisplayPart(true);
                iconBG.material.mainTexture = equip.GetIconBg();
                icon.material.mainTexture = equip.GetIcon();

                nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
                nameLabel.text += equip.RefleshName() + "[-]";

                infoLabel.text = LocLang.GetLocString("yao_level");

                // Equipment loaded from the web shows only current/max level. Otherwise a green
                // arrow shows the projected level, for example "3/10 → 5/10".
                if (myEquip.isIntiFromWeb) infoLabel.text += string.Empty + myEquip.myLevel + "/" + myEquip.myMaxLevel + "\n";
                else infoLabel.text += string.Empty + myEquip.myLevel + "/" + myEquip.myMaxLevel + " " + " [00ff00]→ " + expectLevel.x + "/" + myEquip.myMaxLevel + "\n";
                infoLabel.text += LocLang.GetLocString("_Exp");
                // Experience shows MAX when the current level is past the end of the levelNeedExp
                // table or at the maximum level. Otherwise it shows current experience over the
                // requirement for the current level, then the projected value.
                if (myEquip.isIntiFromWeb) infoLabel.text += string.Empty + myEquip.myExpRate + "\n";
                else if (myEquip.myLevel >= RandomEquipManager.singleTon.levelNeedExp.Count ||
                         myEquip.myLevel >= myEquip.myMaxLevel) infoLabel.text += "MAX" + "\n";
                else
                {
                    infoLabel.text += string.Empty + myEquip.myExp + "/" + RandomEquipManager.singleTon.levelNeedExp[myEquip.myLevel] +
                                      " " + " [00ff00]→ ";

                    // The same two limits apply to the projected level; x is cast to an index only
                    // after both checks pass.
                    if (expectLevel.x >= RandomEquipManager.singleTon.levelNeedExp.Count ||
                        expectLevel.x >= myEquip.myMaxLevel) infoLabel.text += "MAX" + "\n";
                    else
                        infoLabel.text += string.Empty + expectLevel.y + "/" +
                                          RandomEquipManager.singleTon.levelNeedExp[(Int32)expectLevel.x] + "\n";
                }

                // The property text for the projected level comes last.
                infoLabel.text += expectProp;
            }
            PanelReflesh();
        }
    }

    /// <summary>
    /// Shows level and experience rate as current → other in green, followed by the text from
    /// CompareWithAnother.
    /// </summary>
    public virtual void Inti(EquipInstance equip, EquipInstance anotherEquip)
    {
        myEquip = equip;
        if (!equip)
        {
            HaveDisplayPart(false);
        }
        else
        {
            
            String expectProp = myEquip.CompareWithAnother(anotherEquip);

            
            iconBG.material = new Material(Shader.Find("Unlit/Transparent"));
            icon.material = new Material(Shader.Find("Unlit/Transparent"));

            if (!equip||!equip.isValid)
            {
                iconBG.material.mainTexture = iconBGNull;
                icon.material.mainTexture = iconNull;
                infoLabel.text = string.Empty;
            }
            else
            {
                HaveDisplayPart(true);
                iconBG.material.mainTexture = equip.GetIconBg();
                icon.material.mainTexture = equip.GetIcon();

                nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
                nameLabel.text += equip.RefleshName() + "[-]";

                infoLabel.text = LocLang.GetLocString("yao_level");

                infoLabel.text += string.Empty + myEquip.myLevel + "/" + myEquip.myMaxLevel + " " + "[00ff00]" + "→ " + anotherEquip.myLevel + "/" + anotherEquip.myMaxLevel + "[-]" + "\n";
                infoLabel.text += LocLang.GetLocString("_Exp");
                infoLabel.text += string.Empty + myEquip.myExpRate + " " + "[00ff00]" + "→ " + anotherEquip.myExpRate + "[-]" + "\n";


                infoLabel.text += expectProp;
            }
            PanelReflesh();
        }
    }


    /// <summary>
    /// Deactivating and then reactivating the panel runs it through a disable/enable cycle after
    /// its content changes.
    /// </summary>
    public virtual void PanelReflesh()
    {
        myPanel.SetActive(false);
        myPanel.SetActive(true);
    }

    public virtual void LookDetail()
    {
        // A valid equipment opens the detail popup. Otherwise SendMessage calls OnClick with true
        // on this object's components.
        if (myEquip && myEquip.isValid)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallEquipDisplayer(myEquip, "OK");
        }
        else gameObject.SendMessage("OnClick", true);
    }

    public virtual void HaveDisplayPart(Boolean bol)
    {
        part_yes_group.SetActive(bol);
        part_no_group.SetActive(!bol);
    }
}
