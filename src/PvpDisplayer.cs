/*
 * Fills one PvP opponent row from a FriendData, or from the local player's data. A tap starts the
 * apply coroutine of the current scene's manager. Inti must run before OnClickBut1, which sends
 * the stored myFd. Each fill also renames the GameObject to a zero-padded number, so ordering rows
 * by name sorts them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PvpDisplayer : MonoBehaviour {
	//temporarily use, this bool decides the layout
	public bool typeB = false;
	
	public FriendData myFd;
	
	public UISprite avatarSprite;
	public UILabel nameLabel;
	
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	
	public UILabel costLabel;

	public UILabel rankLabel;
	/// <summary>
	/// Fuel cost shown outside the PvpEventLevelSelect scene.
	/// </summary>
	public static int  staticFuelCost = 10;
	
	public virtual void  Start (){
	}
	
	public virtual void  Inti ( FriendData fd  ){
		myFd = fd;
		
		nameLabel.text = fd.nickName;
		
		if (typeB == true)
		{
			infoLabel1.text = LocLang.GetLocString("Pvp_Score") + "\n" + fd.botScore;
			infoLabel2.text = LocLang.GetLocString("yao_zdl") + "\n" + fd.bp;
			
			costLabel.text = "弾 " + PvpEventManager.pvrobotFuelCost;
			
			//also set the self for sorting
			gameObject.name = (99999999 - fd.botScore).ToString("00000000");
		}
		else
		{
			infoLabel1.text = LocLang.GetLocString("yao_level") + "\n" + fd.level;
			infoLabel2.text = string.Empty;
			//get day award
			foreach(System.Collections.DictionaryEntry de in FriendManager.singleTon.newResultReward)
			{
				// Reward keys are ranges such as "1-10". The row uses the first range that holds
				// its rank, and the label shows element 1 of that value's first entry.
				int minRanking	= int.Parse(de.Key.ToString().Substring(0, de.Key.ToString().IndexOf("-")));
				int maxRanking	= int.Parse(de.Key.ToString().Substring(de.Key.ToString().IndexOf("-")+1));
				
				if(fd.rank >= minRanking && fd.rank <= maxRanking)
				{
					infoLabel2.text	= LocLang.GetLocString("Pvp_DailyRewards") + "勛 " + ((de.Value as UnityScript.Lang.Array)[0] as UnityScript.Lang.Array)[1];
					break;
				}
			}
			
			infoLabel3.text = LocLang.GetLocString("yao_zdl") + "\n" + fd.bp;
			
			rankLabel.text = LocLang.GetLocString("Pvp_Ranking") + "\n" + fd.rank;
			
			// In PvpEventLevelSelect the cost comes from the event manager's PvP fuel cost.
			if(Application.loadedLevelName == "PvpEventLevelSelect")
				costLabel.text = "弾 " + PvpEventManager.pvpFuelCost;
			else
				//temporarily compatiable for pvp
				//in pvpEvent scene, the PvpDisplayer should only be robot one
				costLabel.text = "弾 " + staticFuelCost;
				
			// Avatar index 0 maps to sprite "01", and index 4 maps to "05".
			avatarSprite.spriteName = "0" + (fd.avatar+1);
			
			//also set the self for sorting
			gameObject.name = fd.rank.ToString("00000000");
		}
	}
	
	public virtual void  IntiSelf (){
		//typeB only set on pvp live pvp it self
		
		nameLabel.text = PlayerData.singleTon.playerName;
		
		infoLabel1.text = LocLang.GetLocString("yao_level") + "\n" + PlayerData.singleTon.playerLevel;
		
		infoLabel2.text = string.Empty;
		//get day award
		foreach(System.Collections.DictionaryEntry de in FriendManager.singleTon.newResultReward)
		{

			int minRanking	= int.Parse(de.Key.ToString().Substring(0, de.Key.ToString().IndexOf("-")));
			int maxRanking	= int.Parse(de.Key.ToString().Substring(de.Key.ToString().IndexOf("-")+1));
			
			if(PlayerData.singleTon.playerPvpLader >= minRanking && PlayerData.singleTon.playerPvpLader <= maxRanking)
			{
				infoLabel2.text	= LocLang.GetLocString("Pvp_DailyRewards") + "勛 " + ((de.Value as UnityScript.Lang.Array)[0] as UnityScript.Lang.Array)[1];
				break;
			}
		}
		
		// A ladder value of -1 means unranked, so the rank label shows the no-ranking text instead
		// of a number.
		if(PlayerData.singleTon.playerPvpLader != -1)
			rankLabel.text = LocLang.GetLocString("Pvp_Ranking") + "\n" + PlayerData.singleTon.playerPvpLader;
		else
			rankLabel.text = LocLang.GetLocString("Pvp_Ranking") + "\n" + LocLang.GetLocString("Pvp_NoRanking");
		
		avatarSprite.spriteName = "0" + (PlayerData.singleTon.playerAvatar+1);
		
		//also set the self for sorting
		if (PlayerData.singleTon.playerPvpLader != -1)
			gameObject.name = PlayerData.singleTon.playerPvpLader.ToString("00000000");
		else
			gameObject.name = PlayerData.singleTon.playerPvpLader.ToString("99999999");
	}
	
	public virtual void  OnClickBut1 (){
		// Only the Pvp and PvpEventLevelSelect scenes act on a tap; in any other scene the tap is
		// ignored.
		if (Application.loadedLevelName == "Pvp")
			StartCoroutine(PvpManager.singleTon.TapPvpApply(myFd));
		else if (Application.loadedLevelName == "PvpEventLevelSelect")
			StartCoroutine(PvpEventManager.singleTon.TapPvpApply(myFd));
	}
	
	
	public virtual void  Main (){
	}
	
	
}
