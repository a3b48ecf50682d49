/*
 * Shows one raid campaign as a clickable list entry. Inti stores the campaign, fills the name and
 * info labels, and renames the game object from the campaign's open state and key. Update
 * recomputes the status and time labels every frame from openTime and closeTime and sets canPlay.
 * OnClick reads canPlay to either show a not-opened popup or hand the campaign to RaidManager.
 */
using UnityEngine;
using System;

[Serializable]
public class RaidCampDisplayer : MonoBehaviour
{
	public Transform myTF;
	public RaidCampainData myCamp;
	
	public UILabel nameLabel;
	public UILabel timeLabel;
	public UILabel statLabel;
	public UILabel infoLabel;
	public UISprite bg;
	
	public bool canPlay;

	public TurtPosReporter myReporter;

	public virtual void  Inti ( RaidCampainData camp  )
	{
		myCamp = camp;
		this.nameLabel.text = LocLang.GetLocString(myCamp.GetCampName());
		// Literal backslash-n sequences in the info text become real line breaks.
		this.infoLabel.text = LocLang.GetLocString(camp.GetInfo().Replace("\\n", "\n"));
		// This is the same open test Update uses: a negative openTime with a positive closeTime
		// counts as open.
		if(myCamp.alwaysCanPlay || ((myCamp.openTime < 0) && (myCamp.closeTime > 0)))
		{
			gameObject.name = "0";
		}
		else
		{
			gameObject.name = "1";
		}
		// For example, an open campaign with key 5 ends up named "05".
		gameObject.name += myCamp.myKey;
	}
	public virtual void  Update ()
	{
		if(myCamp.alwaysCanPlay)
		{
			this.statLabel.text = LocLang.GetLocString("RaidCampDisplayer_Opening");
			this.timeLabel.text = LocLang.GetLocString("RaidCampDisplayer_After")+" "+LocLang.GetLocString("RaidCampDisplayer_unlimited");
			canPlay = true;
		}
		else
		{
			// Both times positive: not open yet, so the label counts down to openTime.
			if((myCamp.openTime > 0) && (myCamp.closeTime > 0))
			{
				this.statLabel.text = LocLang.GetLocString("RaidCampDisplayer_Locked");
				this.timeLabel.text = LocLang.GetLocString("RaidCampDisplayer_OnTime")+" "+GlobalFormulaForEquipSystem.floatToTime((float)myCamp.openTime);
				canPlay = false;
			}
			else
			{
				// Reached when openTime is zero, or closeTime is zero or negative; the campaign
				// shows as locked with a zero time.
				if((myCamp.openTime >= 0) || (myCamp.closeTime <= 0))
				{
					this.statLabel.text = LocLang.GetLocString("RaidCampDisplayer_Locked");
					this.timeLabel.text = LocLang.GetLocString("RaidCampDisplayer_After")+" "+GlobalFormulaForEquipSystem.floatToTime(0);
					canPlay = false;
				}
				else
				{
					// Only openTime below zero with closeTime above zero gets here; for example,
					// -1 and 3600 shows as open with time left until close.
					this.statLabel.text = LocLang.GetLocString("RaidCampDisplayer_Opening");
					this.timeLabel.text = LocLang.GetLocString("RaidCampDisplayer_After")+" "+GlobalFormulaForEquipSystem.floatToTime((float)myCamp.closeTime);
					canPlay = true;
				}

			}
		}
	}
	public virtual void  OnClick ()
	{
		if(!canPlay)
		{
			PopupManager.SetCallBack(null , string.Empty);
			PopupManager.CallPopupOneButton(string.Empty , LocLang.GetLocString("RaidLevelDisplayer_Unopened") , "OK");
		}
		else
		{
			RaidManager.singleTon.SelectCamp(myCamp);
		}
	}
	public virtual void  Main (){}
}
