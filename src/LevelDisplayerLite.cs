/*
 * Sets up a compact level button as a coroutine: stars from progress, a numbered icon texture with
 * a matching scale, an idle animation for unplayed levels, and one frame later tutorial reporter
 * ids for the first four levels.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class LevelDisplayerLite : MonoBehaviour
{
	public Transform myTF;
	public LevelData myLevel;
	
	public UILabel nameLabel;
	
	public TurtPosReporter myReporter;
	public Transform[] startBg;
	public GameObject[] stars;
	public GameObject animGroup;
	public UITexture buttonBg;
	
	[NonSerialized]
	public static int i;
	[NonSerialized]
	public static float foo;
	
	public virtual IEnumerator Inti ( LevelData level  )
	{
		myLevel = level;
		
		if(level.theLevelPlayable){
			// Progress 1 to 3 turns on that many stars; unplayable levels leave them as they are.
			if(level.thisLevelProgress == 0){}
			else if(level.thisLevelProgress == 1){
				stars[0].SetActive(true);
			}
			else if(level.thisLevelProgress == 2){
				stars[0].SetActive(true);stars[1].SetActive(true);
			}
			else if(level.thisLevelProgress == 3){
				stars[0].SetActive(true);stars[1].SetActive(true);stars[2].SetActive(true);
			}
		}
		
		buttonBg.material.mainTexture = Resources.Load("BattleIcon/icon"+level.icon) as Texture;
		// Icons 1, 2 and 3 scale the entry by 0.6, 0.7 and 0.85; other numbers keep it, and a
		// non-integer icon makes int.Parse throw.
		if(int.Parse(level.icon) == 1)
			myTF.localScale = myTF.localScale*0.6f;
		else if(int.Parse(level.icon) == 2)
			myTF.localScale = myTF.localScale*0.7f;
		else if(int.Parse(level.icon) == 3)
			myTF.localScale = myTF.localScale*0.85f;
		
		if(level.thisLevelProgress == 0)
			animGroup.SetActive(true);
		
		yield return null;
		
		// Only levels "1_1" to "1_4" get a reporter id and enable it.
		if (myLevel.levelIndex == "1_1") {
			myReporter.myIndex = "First_Battle2";
			myReporter.enabled = true;
		} else if (myLevel.levelIndex == "1_2") {
			myReporter.myIndex = "Second_Battle1";
			myReporter.enabled = true;
		} else if (myLevel.levelIndex == "1_3") {
			myReporter.myIndex = "Third_Battle";
			myReporter.enabled = true;
		} else if (myLevel.levelIndex == "1_4") {
			myReporter.myIndex = "Four_Battle2";
			myReporter.enabled = true;
		}
	}
	
	public virtual void OnClick (){
		// Selects through LevelSelectManager whatever scene is loaded.
		LevelSelectManager.singleTon.SelectLevel(myLevel);
	}
	
	public virtual void Main (){}
}
