/*
 * Sets the sprite to "vip_" plus the VIP level, and assigns it only when the name changes.
 */
using UnityEngine;

public class VipLevelTag : MonoBehaviour {
	
	public UISprite mySprite;
	
	void Update () {
		if(mySprite.spriteName != "vip_" + PlayerData.singleTon.playerVipLevel ){
			mySprite.spriteName = "vip_" + PlayerData.singleTon.playerVipLevel;
		}
	}
}
