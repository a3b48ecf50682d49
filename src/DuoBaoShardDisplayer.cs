/*
 * Displays one shard slot and lets the player combine it or open its equipment detail. Inti must
 * run first: it stores the ShardSlot, builds a display equipment from it, sets the icon materials
 * and the name label, and fixes needCount. After that, Update re-reads the slot's count every
 * frame and refreshes the labels. It names the GameObject with a "0" prefix when the count reaches
 * needCount and "1" otherwise, followed by the rarity string, and enables the combine button only
 * in the first case. Both combine paths go through ConfirmChange.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class DuoBaoShardDisplayer : MonoBehaviour
{
	public void Start ()
	{
		qingDuoButtonLabel.text = LocLang.GetLocString("DuoBao_qiangDuo");
		heChengButtonLabel.text = LocLang.GetLocString("DuoBao_heCheng");
	}

	public Transform myTF;

	public ShardSlot myShard;

	public EquipInstance myEquip;

	public UITexture iconBG;

	public UITexture icon;

	public Texture iconBGNull;

	public Texture iconNull;

	public int netCount;

	public int totalCount;

	public int needCount;

	public UILabel nameLabel;

	public UILabel infoLabel1;

	public UILabel infoLabel2;

	public UILabel heChengButtonLabel;

	public UILabel qingDuoButtonLabel;

	public UISprite bg;

	public void Inti (ShardSlot shard)
	{
		myShard = shard;
		myEquip = shard.CreatAnEquipForDisplay();
		// These fresh soft-clip materials are kept only for a null shard type; the other branch
		// replaces them with the equipment's own clip materials.
		iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)")) as Material;
		icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)")) as Material;

		// With no shard type, netCount and needCount keep their current values (0 and 0 on a fresh
		// component), so 0 >= 0 selects the "0" prefix below.
		if (shard.myShardType == null)
		{
			iconBG.material.mainTexture = iconBGNull;
			icon.material.mainTexture = iconNull;
			nameLabel.text = string.Empty;
			infoLabel1.text = string.Empty;
			infoLabel2.text = string.Empty;
		}
		else
		{
			netCount = shard.myShardCount;
			needCount = shard.myShadeExchangeCount;
			iconBG.material = myEquip.GetIconBgMatClip();
			icon.material = myEquip.GetMatClip();
			nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor);
			nameLabel.text += myEquip.RefleshName() + "[-]";
		}

		// The same naming as in Update, so the name is right before the first frame.
		if(netCount>=needCount)
			name = "0" + (shard.myShardType == null ? string.Empty : shard.myShardType.GetRarityString(true));
		else
			name = "1" + (shard.myShardType == null ? string.Empty : shard.myShardType.GetRarityString(true));
	}

	public void Update ()
	{
		// The count is re-read each frame, so changes made to the slot elsewhere show without
		// calling Inti again; myShard must already be set.
		netCount = myShard.myShardCount;
		infoLabel1.text = LocLang.GetLocString("DuoBao_shuLiang") + "\n" + netCount;

		if (netCount >= needCount)
		{
			infoLabel2.text = LocLang.GetLocString("DuoBao_xuQiu") + "\n" + needCount;
			name = "0" + (myShard.myShardType == null ? string.Empty : myShard.myShardType.GetRarityString(true));
			// The collider sits on the button's parent; disabling it stops clicks, and the white
			// or grey label shows that state.
			heChengButtonLabel.transform.parent.collider.enabled = true;
			heChengButtonLabel.color = Color.white;
		}
		else
		{
			infoLabel2.text = "[ff0000]" + LocLang.GetLocString("DuoBao_xuQiu") + "\n" + needCount + "[-]";
			name = "1" + (myShard.myShardType == null ? string.Empty : myShard.myShardType.GetRarityString(true));
			heChengButtonLabel.transform.parent.collider.enabled = false;
			heChengButtonLabel.color = Color.grey;
		}
	}

	public void LookDetail()
	{
		if (myEquip)
		{
			PopupManager.SetCallBack (null, string.Empty);
			PopupManager.CallEquipDisplayer (myEquip, "OK");
		}
	}

	public void OnClickButQiangDuo ()
	{
		DuoBaoManager.singleTon.qiangDuoListMess2(myShard.myShardIndex);
	}

	public void OnClickButHeCheng ()
	{
		// This repeats the check because Update may not yet have disabled the button in the frame
		// the click arrives.
		if (netCount >= needCount)
			StartCoroutine(ConfirmChange());
	}
	/// <summary>
	/// Combining starts only when the string equals the localized "_Yes" text; any other answer
	/// does nothing.
	/// </summary>
	public void AskChange (string str)
	{
		if (str == LocLang.GetLocString("_Yes"))
			StartCoroutine(ConfirmChange());
	}

	/// <summary>
	/// Asks the server to combine this shard; on success shows the first resulting equipment (the
	/// reply's parts reach the player through NetDatatransformer), then returns to the shard list.
	/// </summary>
	public IEnumerator  ConfirmChange ()
	{
		WWWForm form = new WWWForm();
		form.AddField("tchip_id", myShard.myShardIndex);//タンホワID
		
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/synth_tchip/", form, resultHash, true));
		// On an invalid reply nothing changes here; the labels keep tracking myShard in Update.
		if (resultHash.isValid)
		{
			// If the reply's parts yield no equipment, no popup is shown, but GotoShardShow2 still
			// runs.
			List<EquipInstance> newEqArray = RandomEquipManager.ImportEquips ((resultHash.hash["parts"] as Hashtable));
			if (newEqArray.Count > 0)
			{
				PopupManager.SetCallBack (null, string.Empty);
				PopupManager.CallEquipDisplayer (newEqArray [0], "OK");
			}
			DuoBaoManager.singleTon.GotoShardShow2();

		}
	}
}
