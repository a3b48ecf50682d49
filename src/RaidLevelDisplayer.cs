/*
 * Shows one raid level as a list entry. Inti fills the name, energy cost, remaining battle count
 * and difficulty labels, and names the object from the difficulty. Clicking passes the stored
 * level to RaidManager.
 */
using UnityEngine;
using System;

[Serializable]
public class RaidLevelDisplayer : MonoBehaviour
{
	public Transform myTF;
	
	private RaidLevelData myLevel;
	
	public UILabel nameLabel;
	public UILabel leftLabel;
	public UILabel costLabel;
	public UILabel diffLabel;
	
	[NonSerialized]
	public static float foo = default(System.Single);
	
	public virtual void  Inti ( RaidLevelData level  )
	{
		myLevel = level;
		this.nameLabel.text = LocLang.GetLocString(level.GetLevelName());
		this.costLabel.text = LocLang.GetLocString("RaidLevelDisplayer_oil")+"\n"+level.levelEnergyCost;
		this.leftLabel.text = LocLang.GetLocString("DartDelivery_SurplusNum")+"\n";
		// A count of -1 means no limit, so the label shows the unlimited text instead of a number.
		if(level.theLevelBattleCountsRemain != (-1))
		{
			this.leftLabel.text += string.Empty+level.theLevelBattleCountsRemain;
		}
		else
		{
			this.leftLabel.text += LocLang.GetLocString("RaidLevelDisplayer_unlimited");
		}
		// Difficulties 1 to 3 map to text; any other value leaves diffLabel unchanged.
		if(level.myDiff == 1)
		{
			this.diffLabel.text = LocLang.GetLocString("RaidLevelDisplayer_primary");
		}
		else
		{
			if(level.myDiff == 2)
			{
				this.diffLabel.text = LocLang.GetLocString("RaidLevelDisplayer_intermediate");
			}
			else
			{
				if(level.myDiff == 3)
				{
					this.diffLabel.text = LocLang.GetLocString("RaidLevelDisplayer_advanced");
				}
			}
		}
		// Two-digit name from 99 minus the difficulty: difficulty 1 gives "98" and difficulty 3
		// gives "96".
		gameObject.name = (99-level.myDiff).ToString("00");
	}
	
	public virtual void  OnClick ()
	{
		RaidManager.singleTon.SelectLevel(myLevel);
	}
	public virtual void  Main (){}
}
