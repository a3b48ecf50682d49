/*
 * Each frame, shows how much experience is needed to reach the next VIP level, or a localized
 * maximum-level message at the top level.
 */
using UnityEngine;

public class VipLevelCountDown : MonoBehaviour {
	
	public UILabel myLabel;
	
	public int i;
	public int j;
	
	void Update () {
		if(PlayerData.singleTon.playerVipLevel < PlayerData.singleTon.playerVipExpArray.Length -1){
			// With the next threshold at 300 and 200 experience, i is 100. j is the next level
			// number.
			i = PlayerData.singleTon.playerVipExpArray[PlayerData.singleTon.playerVipLevel+1] - PlayerData.singleTon.playerVipExp;
			j = PlayerData.singleTon.playerVipLevel + 1;
			myLabel.text = LocLang.GetLocString("Iap_NextVipLevel").Replace("{num}",string.Empty + i).Replace("{level}",string.Empty + j);
		}else{
			myLabel.text = LocLang.GetLocString("Iap_VipMax");
		}
	}
}
