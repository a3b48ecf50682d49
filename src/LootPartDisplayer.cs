/*
 * Fills one loot slot from an EquipInstance. Inti gives both icon widgets new unlit materials. For
 * a missing or invalid equip it shows placeholder textures and blank labels; otherwise it shows
 * the icon, the name wrapped in an NGUI colour tag, and two info lines chosen by the equip's type.
 * A click opens the equip detail popup with an OK button when an equip is set.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class LootPartDisplayer : MonoBehaviour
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
		// New materials are created on every call, so changing this slot's textures does not touch
		// any other widget's material.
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
			// The name begins with the hex colour code taken from the equip's colour, and the
			// "[-]" after the name ends that colour.
			nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
			nameLabel.text = RuntimeServices.op_Addition(nameLabel.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(equip.RefleshName(), "[-]"), "\n"));
			// Shards show the last change to the held shard count and the number of shards needed
			// for an exchange, both read from PlayerData by webId.
			if (equip.isShard)
			{
				infoLabel1.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("DuoBao_shuLiang"), "\n"), PlayerData.singleTon.partShardsDic[equip.webId].myShardLastChange);
				infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("PartPorp_ShardNeed"), "\n"), PlayerData.singleTon.partShardsDic[equip.webId].myShadeExchangeCount);
			}
			else
			{
				infoLabel1.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_level"), "\n"), equip.myLevel);
				// Other equips show their level and a stat chosen by base type: HP and sell price
				// with no decimals, and Dps with one, so 12.345 shows as "12.3". Any other type
				// shows "--".
				if (equip.myBaseType.key == "Chassic")
				{
					infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("PartPorp_HP"), "\n"), equip.GetProp("HP").ToString("f0"));
				}
				else if (equip.myBaseType.key == "Turret")
				{
					infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("PartPorp_Dps"), "\n"), equip.GetProp("Dps").ToString("f1"));
				}
				else if (equip.myBaseType.key == "SellPart")
				{
					infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("PartManagement_price"), "\n"), equip.GetProp("SellPrice").ToString("f0"));
				}
				else
				{
					infoLabel2.text = "--";
				}
			}
		}
		// The object is renamed to the rarity string, even when the equip is invalid.
		if (myEquip)
		{
			name = myEquip.GetRarityString(true);
		}
	}

	public virtual void LookDetail()
	{
		if (myEquip)
		{
			// Clears any earlier popup callback before opening the detail view.
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}

	public virtual void OnClick()
	{
		LookDetail();
	}

	public virtual void Main()
	{
	}
}
