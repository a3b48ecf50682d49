/*
 * Shows a money popup in two phases: it steps the AddMoneyPopup animation by hand until it reaches
 * its length, then rises and fades the sprite and label, and destroys its own object once the
 * sprite is fully transparent.
 */
using System;
using UnityEngine;

[Serializable]
public class PopupMoneyText : MonoBehaviour
{
	
	public Transform myTF;
	public Animation myAnimation;
	public UITexture mySprite;
	public UILabel myLabel;
	public bool startFlying;
	
	public virtual  void  Start (){
		// Speed zero stops the animation from advancing on its own, so Update is the only thing
		// that moves its time forward.
		myAnimation["AddMoneyPopup"].speed = 0;
	}

	public virtual  void  Update (){
		if(startFlying){
			myTF.localPosition = new Vector3(myTF.localPosition.x,myTF.localPosition.y + 250*Timer.deltaRealTime,myTF.localPosition.z);
			mySprite.color = new Color(mySprite.color.r,mySprite.color.g,mySprite.color.b,mySprite.color.a - Timer.deltaRealTime);
			myLabel.color = new Color(myLabel.color.r,myLabel.color.g,myLabel.color.b,myLabel.color.a - Timer.deltaRealTime);
			if(mySprite.color.a <= 0)
				GameObject.Destroy(gameObject);
		}
		else{
			myAnimation["AddMoneyPopup"].time = myAnimation["AddMoneyPopup"].time + Timer.deltaRealTime;
			if(myAnimation["AddMoneyPopup"].time >= myAnimation["AddMoneyPopup"].length)
				startFlying = true;
		}
	}

	public virtual  void  Main (){}
}
