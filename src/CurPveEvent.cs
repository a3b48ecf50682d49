/*
 * Holds one boss event's state parsed from a server Hashtable. Inti reads identity, escape time
 * and damage; TicTac counts the escape time down to zero. CountLose turns the damage string into a
 * rate and a reward flag, and ApplyNewDamage swaps in a new damage string and reports how much the
 * rate changed.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class CurPveEvent
{
	public string mykey;
	public int myLevel;
	public float leftTime;
	public LevelData myLevelData;
	public string loss;
	public string lossRate;
	public bool isFinder;
	public bool isFighted;
	public bool canShare;
	public bool canGetReward;
	public string finderName;
	public virtual void  Inti(string key,Hashtable data)
	{
		mykey = key;
		if(mykey.Contains(PlayerData.singleTon.playerId))
			isFinder = true;
		else
			isFinder = false;
		myLevelData =  LevelManager.singleTon.myEventLevelDic[data["id"] as string];
		myLevel = myLevelData.bossLevelLv;
		leftTime = float.Parse (data["escape"] as string);
		loss = data["unit"] as string;
		finderName = (data["finder"] as UnityScript.Lang.Array)[1] as string;
		var hurtHash = data["hurt"] as Hashtable;
		if(hurtHash.ContainsKey (PlayerData.singleTon.playerId))
		{
			isFighted = true;
		}
		else
		{
			isFighted = false;
		}
		
		// canShare is assigned only when a share value is present; otherwise it keeps whatever
		// value it already had.
		if (!string.IsNullOrEmpty(data["share"] as string))
		{
			if (((data["share"] as string).Contains("false") && isFinder))
				canShare = true;
			else
				canShare = false;
		}
		CountLose(loss);
	}

	public virtual void  TicTac()
	{
		leftTime -= Timer.deltaRealTime;
		if(leftTime < 0)
			leftTime = 0;
	}
	
	public virtual String  ReturnTime()
	{
		return leftTime <= 0 ? LocLang.GetLocString("DartDelivery_hasFlee") : GlobalFormulaForEquipSystem.floatToTime(leftTime );
	}

	public virtual float CountLose(string str)
	{
		if(str == "dead")
		{
			lossRate = "100%";
			canGetReward = true;
			return 1;
		}
		else
		{
			canGetReward = false;
			string[] tempSplitArray = null;
			string[] tempSplitArray2 = null;
			// Damage text such as "{n}30/100{n}0/50" splits into "", "30/100" and "0/50". Pieces
			// without a slash, like the leading empty one, are skipped, giving current 30, max 150
			// and a rate of 120/150 = 0.8.
			tempSplitArray = System.Text.RegularExpressions.Regex.Split (str, "{n}",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			if(tempSplitArray.Length <= 1)
			{
				lossRate = "0%";
				return 0;
			}
			else
			{
				int i = 0;
				float current = 0;
				float max = 0;
				for(;i < tempSplitArray.Length;i++)
				{
					tempSplitArray2 = System.Text.RegularExpressions.Regex.Split (tempSplitArray[i], "/",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if(tempSplitArray2.Length > 1)
					{
						current += int.Parse(tempSplitArray2[0]);
						max += int.Parse(tempSplitArray2[1]);
					}
				}
				lossRate = GlobalFormulaForEquipSystem.TwoFloatToRate (max-current,max);
				return (max-current)/max;		
			}
		}
	}

	public virtual Vector2 ApplyNewDamage(string str)
	{
		// Both calls rewrite lossRate and canGetReward, so those fields end up reflecting the new
		// string. Going from 0.8 to "dead" returns (0.2, 1).
		float before = CountLose(loss); 
		loss = str;
		float after = CountLose(loss);
		return new Vector2(Mathf.Clamp01(after-before),Mathf.Clamp01(after));
	}
}
