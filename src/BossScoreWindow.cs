/*
 * Shows the boss-fight score result. Inti opens the window, works out the pre-bonus score from the
 * final one and starts PlayAnim, which reveals each earned bonus in turn. Meanwhile Update counts
 * the final score label up from zero. Close stops that animation, notifies PveEventManager and
 * hides the root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossScoreWindow : MonoBehaviour 
{
	public GameObject myRoot;
	public int standardScore = 0;
	public int finalScore = 0;
	public float displayFinalScore = 0;
	public bool isFinder = false;
	public bool isMvp = false;
	public bool isKiller = false;
	public UILabel standardScoreLabel;
	public UILabel finalScoreLabel;
	public UILabel[] bonusTitleLabel;
	public UILabel[] bonusRateLabel;
	public float displayYieldTime = 0.25f;
	
	void Start () 
	{
		
	}

	void Update () 
	{
		if(displayFinalScore < finalScore)
		{
			// Lerp followed by Ceil moves the label at least one point per frame and never past
			// finalScore. From 0 toward 1000 at a deltaTime of 0.02, it reads 20, then 40 (39.6
			// rounded up).
			displayFinalScore = Mathf.Lerp (displayFinalScore, finalScore,Time.deltaTime);
			displayFinalScore = Mathf.Ceil (displayFinalScore);
			finalScoreLabel.text = "" + displayFinalScore;
		}
	}

	public virtual void Inti(float _finalScore,bool _isFinder,bool _isMvp,bool _isKiller)
	{
		myRoot.SetActive (true);
		finalScore = (int)_finalScore;
		isFinder = _isFinder;
		isMvp = _isMvp;
		isKiller = _isKiller;
		float rate = 1f;
		if(isFinder)
			rate += PveEventManager.eventFinderBonus;
		if(isMvp)
			rate += PveEventManager.eventMvpBonus;
		if(isKiller)
			rate += PveEventManager.eventKillerBonus;
		// The final score arrives with bonuses already applied, so dividing by the summed rate
		// undoes them, rounding up. With bonuses of 0.2 and 0.3 the rate is 1.5, so 300 gives 200.
		standardScore = (int)Mathf.Ceil (_finalScore / rate);
		standardScoreLabel.text = "" + standardScore;
		displayFinalScore = 0;
		finalScoreLabel.text = "0";
		StartCoroutine ("PlayAnim");
	}

	public void Close()
	{
		// Stopping by name works because Inti also started PlayAnim by name.
		StopCoroutine ("PlayAnim");
		PveEventManager.singleTon.CloseBossBonusWindow ();
		myRoot.SetActive (false);
	}

	public virtual IEnumerator PlayAnim()
	{
		bonusTitleLabel[0].text = string.Empty;
		bonusTitleLabel[1].text = string.Empty;
		bonusTitleLabel[2].text = string.Empty;
		bonusRateLabel[0].text = string.Empty;
		bonusRateLabel[1].text = string.Empty;
		bonusRateLabel[2].text = string.Empty;

		// Earned bonuses fill the three label slots in order with no gaps, each after a
		// displayYieldTime wait, so both label arrays need at least three entries.
		int curDisplayerId = 0;
		if(isFinder)
		{
			yield return new WaitForSeconds(displayYieldTime);
			bonusTitleLabel[curDisplayerId].text = LocLang.GetLocString ("Boss_Finder");
			bonusRateLabel[curDisplayerId].text = "+" + (PveEventManager.eventFinderBonus*100) + "%";
			curDisplayerId+=1;
		}
		if(isMvp)
		{
			yield return new WaitForSeconds(displayYieldTime);
			bonusTitleLabel[curDisplayerId].text = LocLang.GetLocString ("Boss_MVP");
			bonusRateLabel[curDisplayerId].text = "+" + (PveEventManager.eventMvpBonus*100) + "%";
			curDisplayerId+=1;
		}
		if(isKiller)
		{
			yield return new WaitForSeconds(displayYieldTime);
			bonusTitleLabel[curDisplayerId].text = LocLang.GetLocString ("Boss_TheFinalBlow");
			bonusRateLabel[curDisplayerId].text = "+" + (PveEventManager.eventKillerBonus*100) + "%";
			curDisplayerId+=1;
		}
		if(curDisplayerId == 0)
		{
			bonusTitleLabel[0].text = LocLang.GetLocString ("Boss_NoReward");
		}
	}
}
