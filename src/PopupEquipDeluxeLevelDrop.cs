/*
 * Fills a popup row naming where an item can be obtained, either a level or one of three keyed
 * shop screens, and sends the player there when its button is pressed. One of the two Inti
 * overloads is called first: the LevelData one stores myLevel and the string one stores myKey.
 * ClickButton later branches on whichever was set, checking myLevel first. Both overloads blank
 * the status label and hide the button when the current scene is "MainGame".
 */
using System;
using UnityEngine;

[Serializable]
public class PopupEquipDeluxeLevelDrop : MonoBehaviour
{
	private LevelData myLevel;

	public string myKey;
	public GameObject myWindow;
	public UILabel myDropLevelLabel;
	public UILabel myDropLevelLeftLabel;

	public GameObject nyGoToButton;


	public virtual    void Inti(LevelData level)
	{
		
		myLevel=level;
		
		myDropLevelLabel.text=LocLang.GetLocString(myLevel.GetLevelName());
		
		// Elite levels get the localized elite tag in parentheses in front of the level name.
		if (myLevel.isEliteLevel)
		myDropLevelLabel.text="("+LocLang.GetLocString("LevelSelect_Elite")+")"+myDropLevelLabel.text;
		if (myLevel.theLevelPlayable==true)
		{
			// && binds tighter than ||, so this reads: not elite, or elite and playable with
			// player level 10 or above; e.g. a playable elite level at player level 9 falls to the
			// locked branch.
			if (myLevel.isEliteLevel==false || myLevel.theEliteLevelPlayable==true && PlayerData.singleTon.playerLevel>=10 )
			{
				myDropLevelLeftLabel.text=string.Empty;
			}
			else
			{
				myDropLevelLeftLabel.text=LocLang.GetLocString("UnitAssembly_Unlocked");
				nyGoToButton.gameObject.SetActive(false);
			}
		}
		else
		{
			myDropLevelLeftLabel.text=LocLang.GetLocString("UnitAssembly_Unlocked");
			nyGoToButton.gameObject.SetActive(false);
		}
		
		// Runs last, so it overrides the locked text set above.
		if (Application.loadedLevelName=="MainGame")
		{
			myDropLevelLeftLabel.text=string.Empty;					
			nyGoToButton.gameObject.SetActive(false);
		}
	}


	public virtual    void Inti(string str)
	{
		
		myKey=str;
		
		// Keys other than these three leave both labels as they were.
		if (str=="lucky")
		{
			myDropLevelLabel.text=LocLang.GetLocString("UnitAssembly_Extraction");
			myDropLevelLeftLabel.text=string.Empty;
		}
		else if (str=="muni")
		{
			myDropLevelLabel.text=LocLang.GetLocString("UnitAssembly_Exchange");
			myDropLevelLeftLabel.text=string.Empty;
			
			if (PlayerData.singleTon.playerLevel<14)
			{
				myDropLevelLeftLabel.text=LocLang.GetLocString("UnitAssembly_Unlocked");
				nyGoToButton.gameObject.SetActive(false);
			}			
		}
		else if (str=="mshop")
		{
			myDropLevelLabel.text=LocLang.GetLocString("UnitAssembly_sell");
			myDropLevelLeftLabel.text=string.Empty;
			
			if (PlayerData.singleTon.playerLevel<12)
			{
				myDropLevelLeftLabel.text=LocLang.GetLocString("UnitAssembly_Unlocked");
				nyGoToButton.gameObject.SetActive(false);
			}			
		}	

		if (Application.loadedLevelName=="MainGame")
		{
			myDropLevelLeftLabel.text=string.Empty;					
			nyGoToButton.gameObject.SetActive(false);
		}	
	}


	public virtual    void ClickButton()
	{
		
		myWindow.SendMessage("Close",null,SendMessageOptions.DontRequireReceiver);
		AwardDisplayer.singleTon.CloseWindow();
		
		// A set myLevel wins over myKey; elite levels load the "Elite" scene without touching the
		// selection statics below.
		if (myLevel!=null)
		{
			if (myLevel.isEliteLevel)
			{
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Elite"));
				return;
			}
			// These statics are set before the load coroutine starts, so they already hold this
			// level and its camp when LevelSelect loads.
			GlobalOption.selectedLevel=myLevel;
			GlobalOption.levelSelectByMission=true;
			LevelSelectManager.selectCamp=LevelManager.singleTon.myCampDic[myLevel.myCampkey];
			GlobalOption.gameMode=0;
			
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("LevelSelect"));
			return;
		}
		else if (myKey=="lucky")
		{
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("EquipMarket"));
			return;
		}
		else if (myKey=="muni")
		{
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("AmmShop"));
			return;
		}	
		else if (myKey=="mshop")
		{
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MysShop"));
			return;
		}
		
	}

	public virtual    void Main()
	{
	}
}
