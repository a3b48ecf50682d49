/*
 * Fills a sprite to show the player's progress from the current VIP level's experience threshold
 * to the next one.
 */
using UnityEngine;

public class VipLevelBar : MonoBehaviour {
	
	public UISprite mySprite;
	private float foo1;
	private float foo2;
	
	void Update () {
		// At the last level there is no next threshold, so the bar is shown full.
		if(PlayerData.singleTon.playerVipLevel < PlayerData.singleTon.playerVipExpArray.Length -1){
			foo1 = PlayerData.singleTon.playerVipExp;
			foo2 = PlayerData.singleTon.playerVipExpArray[PlayerData.singleTon.playerVipLevel+1];
			foo1 -= PlayerData.singleTon.playerVipExpArray[PlayerData.singleTon.playerVipLevel];
			foo2 -= PlayerData.singleTon.playerVipExpArray[PlayerData.singleTon.playerVipLevel];
			// With thresholds {0, 100, 300}, level 1 and 200 experience, the fill is (200 − 100) /
			// (300 − 100) = 0.5.
			mySprite.fillAmount = (foo1/foo2);
		}else{
			mySprite.fillAmount = 1;
		}
	}
}
