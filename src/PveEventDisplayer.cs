/*
 * Fills one boss-event list entry from a CurPveEvent. Inti writes the name, finder, damage and
 * battle button; Update refreshes the escape countdown every frame; and the button starts
 * PveEventManager's SelectLevel for that event.
 */
using UnityEngine;
using System;

public class PveEventDisplayer : MonoBehaviour
{
	public Transform myTF;
	private CurPveEvent myevent;
	public LevelData myLevel;
	public UILabel nameLabel;
	public UILabel finderLabel;
	public UILabel damageLabel;
	public UILabel leftLabel;
	public UILabel costLabel;
	public UISprite battleButtonSprite;
	public UILabel battleTypeLabel;
	public UILabel addScoreLabel;
	public UILabel myProgressLabel;
	public TurtPosReporter myReporter;
	public Transform[] startBg;
	public GameObject[] stars;
	public UIFilledSprite halfStar;
	
	public static float foo = 0f;
	/// <summary>
	/// Reads myevent every frame, so Inti must run before the first Update.
	/// </summary>
	public void Update()
	{
		if(myevent.canGetReward)
		{
			leftLabel.text = LocLang.GetLocString ("Boss_EscapeIn") + "\n" + LocLang.GetLocString ("Boss_Defeated");
		}
		else
		{
			leftLabel.text = LocLang.GetLocString ("Boss_EscapeIn") + "\n" + myevent.ReturnTime ();
		}
	}

	public virtual void  Inti(CurPveEvent level)
	{
		myevent = level;
		myLevel = level.myLevelData;
		nameLabel.text = myLevel.GetLevelName () + " " + LocLang.GetLocString("Boss_Level") + myevent.myLevel;
		finderLabel.text = LocLang.GetLocString("Boss_Finder") + "\n" + myevent.finderName;
		damageLabel.text = LocLang.GetLocString("Boss_Damage") + "\n" + myevent.lossRate;
		// A defeated boss shows a green button with a score prompt and no cost. Otherwise the
		// button is yellow to fight again if this player already did damage, or red with a fight
		// or join caption depending on whether this player found the boss.
		if(myevent.canGetReward)
		{
			costLabel.text = string.Empty;
			battleTypeLabel.text = string.Empty;
			addScoreLabel.text = LocLang.GetLocString("Boss_CountScore");
			battleButtonSprite.spriteName = "bossfight_buttongreen";
		}
		else
		{
			addScoreLabel.text = string.Empty;
			costLabel.text = LocLang.GetLocString("Boss_Cost").Replace ("{num}","" + myLevel.levelEnergyCost);
			if(myevent.isFighted)
			{
				battleTypeLabel.text = LocLang.GetLocString("Boss_FightAgain");
				battleButtonSprite.spriteName = "bossfight_buttonyellow";
			}
			else
			{
				if (myevent.isFinder) 
					battleTypeLabel.text = LocLang.GetLocString("Boss_Fight");
				else 
					battleTypeLabel.text = LocLang.GetLocString("Boss_FightJoin");
				battleButtonSprite.spriteName = "bossfight_buttonred";
			}
		}
		// Higher levels give smaller names; level 5 becomes "994".
		gameObject.name = (999-myevent.myLevel).ToString ("000");
	}

	public virtual void  OnClick()
	{
	}

	public virtual void  OnClickBut1()
	{
		// The coroutine runs on this displayer, so it stops if this object is destroyed or
		// deactivated.
		StartCoroutine(PveEventManager.singleTon.SelectLevel(myevent));
	}

}
