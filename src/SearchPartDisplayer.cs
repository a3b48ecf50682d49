/*
 * Fills one part slot from an EquipInstance. Inti sets the icon textures and labels, using
 * placeholder textures and blank labels for a missing or invalid part, and clicking the slot opens
 * the part's detail popup.
 */
using System;
using UnityEngine;

[Serializable]
public class SearchPartDisplayer : MonoBehaviour
{
    public Transform myTF;
    public EquipInstance myEquip;
    public UITexture iconBG;
    public UITexture icon;
    public Texture iconBGNull;
    public Texture iconNull;
    public UILabel nameLabel;
    public UILabel infoLabel1;
    public UILabel infoLabel2;
    public GameObject sellingCheck;
    public virtual void Inti(EquipInstance equip)
    {
        myEquip = equip;
        // New materials are created on every Inti call, so each slot's textures are set on its own
        // materials rather than on shared ones.
        iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        icon.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        if (!equip || !equip.isValid)
        {
            iconBG.material.mainTexture = iconBGNull;
            icon.material.mainTexture = iconNull;
            nameLabel.text = string.Empty;
            infoLabel1.text = string.Empty;
            infoLabel2.text = string.Empty;
        }
        else
        {
            iconBG.material.mainTexture = equip.GetIconBg();
            icon.material.mainTexture = equip.GetIcon();
            nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
            nameLabel.text = nameLabel.text + equip.RefleshName() + "[-]" + "\n";
            if (equip.isShard)
            {
                // Shard counts come from PlayerData's partShardsDic keyed by webId, so an entry
                // for this part is expected to exist.
                infoLabel1.text = LocLang.GetLocString("DuoBao_shuLiang") + "\n" + PlayerData.singleTon.partShardsDic[equip.webId].myShardLastChange;
                infoLabel2.text = LocLang.GetLocString("PartPorp_ShardNeed") + "\n" + PlayerData.singleTon.partShardsDic[equip.webId].myShadeExchangeCount;
            }
            else
            {
                infoLabel1.text = LocLang.GetLocString("yao_level") + "\n" + equip.myLevel;
                // Only "Chassic" (HP, no decimals) and "Turret" (Dps, one decimal) set infoLabel2;
                // other part types keep whatever text it showed before.
                if (equip.myBaseType.key == "Chassic")
                    infoLabel2.text = LocLang.GetLocString("PartPorp_HP") + "\n" + equip.GetProp("HP").ToString("f0");
                else
                    if (equip.myBaseType.key == "Turret")
                    infoLabel2.text = LocLang.GetLocString("PartPorp_Dps") + "\n" + equip.GetProp("Dps").ToString("f1");
            }
        }
        // The game object is renamed to the rarity string, but only when a part is present.
        if (myEquip)
            name = myEquip.GetRarityString(true);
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
        LookDetail();
    }
}
