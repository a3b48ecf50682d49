/*
 * Shows one shard stack and lets the player combine it into equipment or go and collect more. Inti
 * builds a display equipment, a fresh icon, the name label and the object name, and for the
 * "Chassic" base type swaps the collect button for a buy-chip group. Update recomputes totalCount
 * each frame, adding "SUPERCHIP" items for that type, and enables the combine button only when the
 * requirement is met. OnClickBut1 exchanges directly when the shards alone suffice; otherwise it
 * asks through a two-button popup whose answer comes back to AskChange, which calls ConfirmChange.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class ExchangeShardDisplayer : MonoBehaviour
{

	public ExchangeShardDisplayer()
	{
	}

    public virtual void Inti(ShardSlot shard)
	{
		myShard = shard;
		myEquip = shard.CreatAnEquipForDisplay();
		// The previous icon is destroyed before a new one is made, so repeated Inti calls leave a
		// single icon under the anchor.
		if (myIcon!=null)
		{
            UnityEngine.Object.Destroy(myIcon.gameObject);
		}
		this.myIcon = GenricIcon.IntiAnIcon(myIconAnchor);
		this.myIcon.Inti(shard, true);
		this.myIcon.info.enabled = false;
		this.netCount = shard.myShardCount;
		this.needCount = shard.myShadeExchangeCount;
		this.nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor);
		this.nameLabel.text = RuntimeServices.op_Addition(this.nameLabel.text, RuntimeServices.op_Addition(myEquip.RefleshName(), "[-]"));
		// The object name gets a "0" or "1" prefix ahead of the rarity string, separating entries
		// whose count meets the requirement from those that do not.
		if (totalCount >= needCount)
		{
			base.name = RuntimeServices.op_Addition("0", shard.myShardType.GetRarityString(true));
		}
		else
		{
			base.name = RuntimeServices.op_Addition("1", shard.myShardType.GetRarityString(true));
		}
		if (shard.myShardType.myBaseEquipType == "Chassic")
		{
			buyChipGroup.SetActive(true);
			robButton.SetActive(false);
		}
	}

	public virtual void Inti_tmp(Texture iconBGTex, Texture iconTex)
	{
	}

	public virtual void Update()
	{
		// While the temporary display is active, counts, labels and the button stay as they are.
		if (PartManagementManager.temporarydisplay)
		{
			return;
		}
		if (myShard.myShardType.myBaseEquipType == "Chassic")
		{
			// For the "Chassic" type the universal chips cover any shortfall: with 3 shards, 5
			// chips and 8 needed, totalCount is 8 and the combine button turns on.
			totalCount = myShard.myShardCount + ItemManager.singleTon.myItemDic["SUPERCHIP"].count;
            buyChipLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("PartManagement_UniversalDebris"), "\n"), ItemManager.singleTon.myItemDic["SUPERCHIP"].count);
		}
		else
		{
			totalCount = myShard.myShardCount;
		}
		this.infoLabel1.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("DuoBao_shuLiang"), "\n"), myShard.myShardCount);
		if (totalCount >= needCount)
		{
			this.infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("DuoBao_xuQiu"), "\n"), needCount);
			// The button's collider sits on the label's parent, so disabling it blocks clicks
			// while the grey colour shows the state.
			combineButtonLabel.transform.parent.collider.enabled = true;
			combineButtonLabel.color = Color.white;
		}
		else
		{
			this.infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ff0000]", LocLang.GetLocString("DuoBao_xuQiu")), "\n"), needCount), "[-]");
			combineButtonLabel.transform.parent.collider.enabled = false;
			combineButtonLabel.color = Color.grey;
		}
	}

	public virtual void LookDetail()
	{
		if (myEquip!=null)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}

	public virtual void OnClickBut2()
	{
		// Level 12 must be unlocked; the static fields carry the shard index and base type into
		// the "DuoBao" scene.
		if (!PlayerData.singleTon.CheckLevelUnlock(12))
		{
			return;
		}
		DuoBaoManager.chipID = myShard.myShardIndex;
		DuoBaoManager.attackScreenReturn = false;
		DuoBaoManager.in_ToDuoBaoPath = myShard.myShardType.myBaseEquipType;
		StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("DuoBao"));
	}

	public virtual void OnClickBut1()
	{
		if (PartManagementManager.temporarydisplay)
		{
			StartCoroutine_Auto(PartManagementManager.singleTon.JumpTempInterface(true));
			return;
		}
		// netCount is the shard count taken at Inti. The popup path runs only when shards alone
		// fall short but totalCount covers the need; {num} gets the shortfall, e.g. 8 needed minus
		// 5 held gives 3.
		if (netCount >= needCount)
		{
			ConfirmChange();
		}
		else if (totalCount >= needCount)
		{
			PopupManager.SetCallBack(gameObject, "AskChange");
            PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("ChangeShard_Ask").Replace("{num}", RuntimeServices.op_Addition(string.Empty, needCount - netCount)), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
		}
	}

	public virtual void OnClickBuyChip()
	{
        ItemManager.singleTon.PlayerWantToBuyItem("SUPERCHIP", false);
	}

	public virtual void AskChange(string str)
	{
		// The answer is compared with the localized yes text, so any other reply cancels.
		if (str == LocLang.GetLocString("_Yes"))
		{
			ConfirmChange();
		}
	}

	public virtual void ConfirmChange()
	{
		StartCoroutine_Auto(PartManagementManager.singleTon.ShardExchange(myShard));
	}

	public virtual void Main()
	{
	}

	
	public  Transform myTF;

	public  ShardSlot myShard;

	public  EquipInstance myEquip;

	public  Transform myIconAnchor;

	public  GenricIcon myIcon;

	public  int netCount;

	public  int totalCount;

	public  int needCount;

	public  UILabel nameLabel;

	public  UILabel infoLabel1;

	public  UILabel infoLabel2;

	public  UILabel combineButtonLabel;

	public  GameObject buyChipGroup;

	public  UILabel buyChipLabel;

	public  UISprite bg;

	public  GameObject robButton;

	public  UILabel btnLabel;
}
