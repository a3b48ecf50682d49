/*
 * Button for one limited-time shop item: Inti shows its picture and cost, and a click asks
 * BlackMarketManager to build it.
 */
using UnityEngine;
[System.Serializable]
public class  LimitTimeBuildEquipButton: MonoBehaviour {
    public  PlayerShopItem myItem ;
     public  UILabel  myLabel ;
    public  UITexture  iconBG ;
    
	
	 public  void  Inti ( PlayerShopItem item )
     {
        myItem = item;
        iconBG.material = new Material (Shader.Find("Unlit/Transparent Colored (SoftClip)"));
        iconBG.material.mainTexture = myItem.myPic;
        // Money cost wins when above zero; otherwise the gem cost is shown, even if zero.
        if (myItem.myItem.moneyCost > 0) myLabel.text = string.Empty + myItem.myItem.moneyCost;
        else myLabel.text = string.Empty + myItem.myItem.gemCost;
        gameObject.name = gameObject.name + myItem.id;
	}
	
	 public  void  OnClick () {
        BlackMarketManager.singleTon.BuildALimitTimeEquip(myItem.myItem);
	}
};
