/*
 * Each frame, writes "VIP" followed by the level plus one and a localized suffix; level 0 shows as
 * VIP1.
 */
using UnityEngine;

public class VipLevelTitle : MonoBehaviour {
	
	public UILabel myLabel;
	
	void Update () {
		myLabel.text = "VIP"+(PlayerData.singleTon.playerVipLevel+1)+LocLang.GetLocString("EquipMarket_Package");
	}
}
