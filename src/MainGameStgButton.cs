/*
 * Lets the player choose the battle strategy from a popup and shows the current one. The static st
 * keeps the last choice, and Start applies it to MainGameManager again. A click locks NGUI input,
 * registers SetPlayerStrategy as the popup callback, and opens a popup listing seven localized
 * strategy names. SetPlayerStrategy maps the returned text back to a StrategyType, saves the
 * result in st, and unlocks input half a second later. Update relabels the button every frame from
 * the current strategy.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class MainGameStgButton : MonoBehaviour
{
	[NonSerialized]
	public static StrategyType st;

	public UILabel myLabel;

	public virtual void Start()
	{
		MainGameManager.singleTon.SetStrategy(true, st);
	}

	public virtual void Update()
	{
		// A strategy type outside these seven cases leaves the label as it was.
		if (MainGameManager.singleTon.playerBehavior.strategyType == StrategyType.CenterAdvance)
		{
			myLabel.text = LocLang.GetLocString("MainGame_Promotingpositive");
		}
		else if (MainGameManager.singleTon.playerBehavior.strategyType == StrategyType.LeftAdvance)
		{
			myLabel.text = LocLang.GetLocString("MainGame_Leftistadvance");
		}
		else if (MainGameManager.singleTon.playerBehavior.strategyType == StrategyType.RightAdvance)
		{
			myLabel.text = LocLang.GetLocString("MainGame_Rightwingadvance");
		}
		else if (MainGameManager.singleTon.playerBehavior.strategyType == StrategyType.WingsAdvance)
		{
			myLabel.text = LocLang.GetLocString("MainGame_Promotingwings");
		}
		else if (MainGameManager.singleTon.playerBehavior.strategyType == StrategyType.LeftAssault)
		{
			myLabel.text = LocLang.GetLocString("MainGame_LeftWingAssault");
		}
		else if (MainGameManager.singleTon.playerBehavior.strategyType == StrategyType.RightAssault)
		{
			myLabel.text = LocLang.GetLocString("MainGame_RightWingAssault");
		}
		else if (MainGameManager.singleTon.playerBehavior.strategyType == StrategyType.WingsAssault)
		{
			myLabel.text = LocLang.GetLocString("MainGame_Assaultwings");
		}
	}

	public virtual IEnumerator SetPlayerStrategy(string stg)
	{
		// The argument is compared with the same localized names used to build the popup. Text
		// that matches none of them leaves the strategy unchanged, and st still takes the current
		// value.
		if (stg == LocLang.GetLocString("MainGame_Promotingpositive"))
		{
			MainGameManager.singleTon.SetStrategy(true, StrategyType.CenterAdvance);
		}
		else if (stg == LocLang.GetLocString("MainGame_Leftistadvance"))
		{
			MainGameManager.singleTon.SetStrategy(true, StrategyType.LeftAdvance);
		}
		else if (stg == LocLang.GetLocString("MainGame_Rightwingadvance"))
		{
			MainGameManager.singleTon.SetStrategy(true, StrategyType.RightAdvance);
		}
		else if (stg == LocLang.GetLocString("MainGame_Promotingwings"))
		{
			MainGameManager.singleTon.SetStrategy(true, StrategyType.WingsAdvance);
		}
		else if (stg == LocLang.GetLocString("MainGame_LeftWingAssault"))
		{
			MainGameManager.singleTon.SetStrategy(true, StrategyType.LeftAssault);
		}
		else if (stg == LocLang.GetLocString("MainGame_RightWingAssault"))
		{
			MainGameManager.singleTon.SetStrategy(true, StrategyType.RightAssault);
		}
		else if (stg == LocLang.GetLocString("MainGame_Assaultwings"))
		{
			MainGameManager.singleTon.SetStrategy(true, StrategyType.WingsAssault);
		}
		st = MainGameManager.singleTon.playerBehavior.strategyType;
		// The delay runs on scaled game time before input is unlocked.
		yield return new WaitForSeconds(0.5f);
		NGUIFixer.singleTon.ForceLock(false);
	}

	public virtual void OnClick()
	{
		NGUIFixer.singleTon.ForceLock(true);
		PopupManager.SetCallBack(gameObject, "SetPlayerStrategy");
		// The seven localized names are joined with "<meow>" between them, in the same order as
		// the checks in SetPlayerStrategy, and "NoButton" is passed as the last argument.
		PopupManager.CallPopupMultiButtons(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("MainGame_Promotingpositive"), "<meow>"), LocLang.GetLocString("MainGame_Leftistadvance")), "<meow>"), LocLang.GetLocString("MainGame_Rightwingadvance")), "<meow>"), LocLang.GetLocString("MainGame_Promotingwings")), "<meow>"), LocLang.GetLocString("MainGame_LeftWingAssault")), "<meow>"), LocLang.GetLocString("MainGame_RightWingAssault")), "<meow>"), LocLang.GetLocString("MainGame_Assaultwings")), "NoButton");
	}

	public virtual void Main()
	{
	}
}
