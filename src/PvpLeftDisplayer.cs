/*
 * Counts down the PvP cooldown as mm:ss, and destroys the mask root once the cooldown is no longer
 * positive.
 */
using UnityEngine;

[System.Serializable]
public class PvpLeftDisplayer : MonoBehaviour {
	public UILabel myTextLabel;
	public GameObject myMaskRoot;
	
	// Update is called once per frame
	public virtual void  Update (){
		if (Timer.singleTon.pvpCd > 0)
		{
			// For example, a cooldown of 125 shows 02:05.
			myTextLabel.text = LocLang.GetLocString("Pvp_CountDown")
			+ Mathf.Floor(Timer.singleTon.pvpCd / 60).ToString("00") 
			+ ":"
			+ Mathf.Floor(Timer.singleTon.pvpCd % 60).ToString("00");
		}
		else
			Destroy(myMaskRoot);
	}
	
	public virtual void  Main (){
	}
	
	
}
