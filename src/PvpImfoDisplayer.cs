/*
 * Shows the player's badge count once at start. It rebuilds the ladder ranking text every frame,
 * and uses a no-ranking string when the ladder value is -1.
 */
using UnityEngine;

[System.Serializable]
public class PvpImfoDisplayer : MonoBehaviour {
	public UILabel myLabel;
	public UILabel myLabel2;
	
	// Use this for initialization
	public virtual void  Start (){
		PlayerData.singleTon.CountBattleRank();
		myLabel2.text = " 勛 " + PlayerData.singleTon.playerBadge;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if (PlayerData.singleTon.playerPvpLader == -1)
			myLabel.text = LocLang.GetLocString("Pvp_LadderRanking").Replace("{1}", LocLang.GetLocString("Pvp_NoRanking"));
		else
			myLabel.text = LocLang.GetLocString("Pvp_LadderRanking").Replace("{1}", PlayerData.singleTon.playerPvpLader.ToString());
	}
	
	public virtual void  Main (){
	}
	
	
}
