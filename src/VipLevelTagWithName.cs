using UnityEngine;

/// <summary>
/// Picks the sprite name for the player's VIP level from mySpriteNames, which is indexed directly
/// by level.
/// </summary>
public class VipLevelTagWithName : MonoBehaviour {

	public UISprite mySprite;
	
	public string[] mySpriteNames;

	void Update () {
		if (mySprite.spriteName != mySpriteNames[PlayerData.singleTon.playerVipLevel])
		{
			mySprite.spriteName = mySpriteNames[PlayerData.singleTon.playerVipLevel];
		}
	}
}
