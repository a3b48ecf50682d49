/*
 * Each frame writes price slot myIndex to myLabel, cut by equipFirstDrawCut while a first-draw
 * bonus remains or the linked free-gacha timer has run out, and shows the time left until the next
 * free draw.
 */
using UnityEngine;
[System.Serializable]
public class  EqupipPriceDisplayer: MonoBehaviour {
    public  int myIndex ;
	
	 public  UILabel  myLabel ;
	
	public int  myFreeGachaIndex = -1;
	 public  UILabel  myFreeGachaLabel ;
	 
	 public  GameObject cuterTag ;
	
	 public  void  Update () {
	   
	    // Indices past the price table show 0.
	    if (myIndex < BlackMarketManager.equipPrice.Length) {
	        
	     if ( BlackMarketManager.equipHaveFirstDraw[myIndex] > 0 || (myFreeGachaIndex >= 0 && !(Timer.singleTon.freegacha[myFreeGachaIndex] > 0) ) ) 
         {
            // Shows price times the cut factor and turns on the discount tag.
            myLabel.text  = string.Empty + (BlackMarketManager.equipPrice[myIndex] * BlackMarketManager.equipFirstDrawCut[myIndex]) ; 
            if (cuterTag) cuterTag.SetActive(true);
         }
	     else 
         {
            myLabel.text  = string.Empty + BlackMarketManager.equipPrice[myIndex] ; 
            if (cuterTag) cuterTag.SetActive(false);
         }
	     
	    } else myLabel.text = "0";
	    
	    if (myFreeGachaLabel) {
	        // A timer above zero means the free draw is still pending; index -1 means no timer, so
	        // the label stays blank.
	        if (myFreeGachaIndex!=-1 && !(Timer.singleTon.freegacha[myFreeGachaIndex] <= 0)) myFreeGachaLabel.text = LocLang.GetLocString("EqupipPriceDisplayer_nextFree") + GlobalFormulaForEquipSystem.floatToTime( Timer.singleTon.freegacha[myFreeGachaIndex] ) ;
	        else myFreeGachaLabel.text = string.Empty;
	    }
	}
};
