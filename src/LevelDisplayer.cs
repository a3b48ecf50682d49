/*
 * Fills one level entry's name, sort key, cost and reward labels, progress markers and drop icons
 * from a LevelData, then forwards clicks and tween ends to the level manager of the loaded scene.
 * When isNull is set, only the name and sort key are filled and the handlers do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelDisplayer : MonoBehaviour
{
	public Transform myTF;
	public LevelData myLevel;
	
	public UILabel nameLabel;
	public UILabel attackCostLabel;
	public UILabel incomeLabel;
	public UILabel myProgressLabel;
	public UILabel myStoryLabel;
	
	public Transform[] eIcons;
	public bool iconIntied;
	
	public TurtPosReporter myReporter;
	public Transform[] startBg;
	public GameObject[] stars;
	public UIFilledSprite halfStar;
	public Transform buttonBg;
	public Transform battleButton;
	public GameObject progressGroup;
	
	public bool isNull;
	[NonSerialized]
	public static int i;
	[NonSerialized]
	public static float foo;
	
	public virtual void Inti ( LevelData level  )
	{
		myLevel = level;
		
		if(level.isEliteLevel)
			nameLabel.text = LocLang.GetLocString(level.GetLevelName());
		else
			nameLabel.text = level.levelIndex.Replace("_"," - ")+"  "+LocLang.GetLocString(level.GetLevelName());
		
		// Descending sort key: theLevelIndex 5 gives "9994" and 12 gives "9987", so later levels
		// sort first.
		myTF.name = (9999 - level.theLevelIndex).ToString("0000");
		
		
		if(isNull)
			return;
		
		
		attackCostLabel.text = LocLang.GetLocString("oil").Replace("{0}",level.levelEnergyCost.ToString());
		incomeLabel.text = LocLang.GetLocString("LevelDisplayer_reward").Replace("{0}",level.beatMoney.ToString()).Replace("{1}",level.beatXp.ToString());
		
		
		// Progress 3 forces the ratio to 1; foo is static and shared by every displayer.
		if(myLevel.thisLevelProgress == 3)
			foo = 1;
		else
			foo = myLevel.thisLevelCurPhase/myLevel.thisLevelTotalPhase;
		// A ratio of exactly 0 or 1 hides the progress label and half star.
		if(foo == 0 || foo == 1)
		{
			myProgressLabel.gameObject.SetActive(false);
			halfStar.gameObject.SetActive(false);
		}
		
		
		if(myLevel.levelDrop!=null){
			// Drops beyond the number of icon slots are not shown.
			for(i=0;i<Mathf.Min(myLevel.levelDrop.Count, eIcons.Length);i++){
				GenricIcon _eqIcon = GenricIcon.IntiAnIcon(eIcons[i]);
				_eqIcon.IntiFromWebFormat((String)myLevel.levelDrop[i], true);
			}
		}
	}
	
	public virtual void OnClick (){
		
	}
	
	public virtual void OnClickToBattle (){
		if(isNull)
			return;
		
		
		// Any other scene ignores the click.
		if(Application.loadedLevelName == "LevelSelect")
			LevelSelectManager.singleTon.SelectLevel(myLevel);
		else if(Application.loadedLevelName == "Elite")
			EliteLevelManager.singleTon.SelectLevel(myLevel);
	}
	
	public virtual void TweenOver () {
		if(isNull)
			return;
		
		if(Application.loadedLevelName == "LevelSelect")
			LevelSelectManager.singleTon.SwitchLevelPanelActive(false);
		else if(Application.loadedLevelName == "Elite")
			EliteLevelManager.singleTon.SwitchLevelPanelActive(false);
	}
	
	public virtual void Main (){}
}
