/*
 * Builds and animates one reward result panel. Inti, started as a coroutine, fills the title, text
 * lines, experience bar and icon grid. It stacks these sections by shifting root transforms and
 * summing their heights, then holds playingAni for aniLength seconds. Update reads that flag:
 * during the intro the bar is pinned at the old level, and afterwards it climbs toward the new
 * level and re-enables the confirm button on arrival. Inti consumes the text reward entries from
 * the dictionary it is given, leaving the rest for the icon grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pop up dramatically, this is because of the UIDraggablePanel, without the effect, it's the *same job*
/// </summary>
public class AwardWindow : MonoBehaviour {
	
	public bool playingAni;
	public float aniLength = 0.5f;
	
	public Transform root0;
	public Transform root1;
	public Transform root2;
	public Transform root3;
	public Transform root4;
	
	public Transform bgTexture;
	
	public UILabel titleLabel;
	public UILabel[] textLabel;
	
	public List<string> strList = new List<string>();
	
	public GameObject expBarGroup;
	public UISlider expBar;
	
	public UILabel expBarText;
	
	public float oldBar;
	public float newBar;
	
	public float lastBar;
	public float curBar;
	
	public GameObject itemsGroup;
	public Transform itemsBg;
	
	public UIPanel itemsPanel;
	public Transform itemsAnchor;
	
	public UIDraggablePanel itemDragPanel;
	
	public UILabel gameTip;
	
	public GameObject confirmButtonGroup;
	
	public Collider confirmButtonCollider;
	public UILabel confirmButtonText;

	public GameObject victoryButton;
	public GameObject loseButton;

	public UITexture titleTexture;
	public Texture loseTitlePic;
	public Texture defaultTitlePic;
	
	// Update is called once per frame
	public void Update() {
	
		// While the intro runs, the bar shows the old value: LV plus its floor, with the fraction
		// as slider fill.
		if (playingAni){
			if (expBarGroup.activeSelf){
				lastBar = oldBar;
				curBar = oldBar;
				expBarText.text = "LV"+Mathf.Floor(curBar);
				expBar.sliderValue = curBar%1;
			}
		}
		else {
			if (expBarGroup.activeSelf){
				if (curBar < newBar){
					// curBar is measured in levels, so it rises by Timer.deltaRealTime each frame.
					// Going from 3.5 to 4.2 therefore takes a total of 0.7 of that time.
					curBar+=Timer.deltaRealTime;
					
					if (curBar >= newBar){
						curBar = newBar;
						confirmButtonCollider.enabled = true;//can click
						confirmButtonText.color = Color.white;
					}
				
					expBarText.text = "LV"+Mathf.Floor(curBar);
					expBar.sliderValue = curBar%1;
					// The level-up window opens only when the bar crosses into the final level's
					// integer, e.g. passing 4 on the way to 4.2. Earlier crossings, when several
					// levels are gained, do not open it.
					if (Mathf.Floor(lastBar) != Mathf.Floor(curBar)){
						if (Mathf.Floor(curBar) == Mathf.Floor(newBar)){
							//play level up animation
							AwardDisplayer.singleTon.PopLevelUpWindow();
						}						
					}
					lastBar = curBar;
				
				}
				else {
					// Reached when no gain is left, which also unlocks the button.
					curBar = newBar;
					
					confirmButtonCollider.enabled = true;//can click
					confirmButtonText.color = Color.white;
				}
			}		
		}
	}
	
	public IEnumerator Inti(string title, Dictionary<string, object> items, 
	                        float oldLevel, float newLevel, string bullShit){
		
		oldBar = oldLevel;
		newBar = newLevel;
		
		// curHeight sums the height of each shown section. Each section shifts the roots above it
		// up by half its height, and root0 moves down by half the total at the end so the panel
		// stays centred.
		float curHeight = 0;
		
		if (!string.IsNullOrEmpty(title)){
			titleLabel.text = title;
			titleLabel.gameObject.SetActive(true);
			
			curHeight += 30;
			
			root4.localPosition = root4.localPosition + new Vector3(0, 30, 0);
			
			// The title picture is chosen by comparing the title against the localized win and
			// loss strings.
			if (title == LocLang.GetLocString("Award_BattleSuc")){
				titleTexture.mainTexture = LocLang.GetLocPic("BattleResult/head_win");
			}
			else if (title == LocLang.GetLocString("Award_BattleLos")){
				titleTexture.mainTexture = LocLang.GetLocPic("BattleResult/head_lose");
			}
			else {
				titleTexture.mainTexture = LocLang.GetLocPic("BattleResult/head_default");
			}

 		}
		
		strList.Clear();
		
		// Each text reward is removed from items after being read, so it is not drawn again as an
		// icon. 01_Gem is not handled here and stays for the grid.
		if (items.ContainsKey("00_Money")){
			if (!string.IsNullOrEmpty(items["00_Money"] as string))
				strList.Add(IconManager.GetEmojiText(items["00_Money"] as string));
			items.Remove("00_Money");
		}

		if (items.ContainsKey("10_Exp")){
			if (!string.IsNullOrEmpty(items["10_Exp"] as string))
				strList.Add(IconManager.GetEmojiText(items["10_Exp"] as string));
			items.Remove("10_Exp");
		}


		if (items.ContainsKey("11_Score")){
			if (!string.IsNullOrEmpty(items["11_Score"] as string))
				strList.Add(IconManager.GetLongText(items["11_Score"] as string));
			items.Remove("11_Score");
		}

		if (items.ContainsKey("12_Badge")){
			if (!string.IsNullOrEmpty(items["12_Badge"] as string))
				strList.Add(IconManager.GetEmojiText(items["12_Badge"] as string));
			items.Remove("12_Badge");
		}

		if (items.ContainsKey("13_Dkp")){
			if (!string.IsNullOrEmpty(items["13_Dkp"] as string))
				strList.Add(IconManager.GetLongText(items["13_Dkp"] as string));
			items.Remove("13_Dkp");
		}
		
		if (strList.Count > 0){
			
			// Strings beyond the number of labels are not shown.
			for (int i=0; i<Mathf.Min(strList.Count, textLabel.Length); i++){
				textLabel[i].text = strList[i];
				textLabel[i].gameObject.SetActive(true);
			}
			
			curHeight += 40;
			
			root4.localPosition = root4.localPosition + new Vector3(0, 20, 0);
			root3.localPosition = root3.localPosition + new Vector3(0, 20, 0);
		}	
		
		// A level change shows the bar and locks the confirm button until Update finishes the
		// climb.
		if (oldLevel != newLevel){
			
			expBarGroup.SetActive(this.gameObject);
			
			curHeight += 50;
			
			root3.localPosition = root3.localPosition + new Vector3(0, 25, 0);
			root2.localPosition = root2.localPosition + new Vector3(0, 25, 0);
			
			confirmButtonCollider.enabled = false;//can't click
			confirmButtonText.color = Color.gray;
			
		}
			
		victoryButton.SetActive(true);
		loseButton.SetActive(false);



		if (items.Count > 0){
			
			// Above 16 icons (four full rows), the panel becomes draggable and the anchor stays
			// hidden until the intro ends.
			if (items.Count > 16){
				itemDragPanel.enabled = true;
				itemsAnchor.gameObject.SetActive(false);
			}
			
			itemsGroup.SetActive(true);

			float itemsCount = items.Count;
			
			// Rows are four icons wide and the visible area is capped at four rows. For example, 5
			// items give ceil(1.25) = 2 rows, with a 200-high background and clip range.
			int lineCount = (int)Mathf.Min(4, Mathf.Ceil(itemsCount/4));
			
			itemsBg.localScale = new Vector3(itemsBg.localScale.x, lineCount*100, itemsBg.localScale.z);
			
			itemsPanel.clipRange = new Vector4(0, 0, 400, 100*lineCount);
			
			itemsAnchor.localPosition = itemsAnchor.localPosition + new Vector3(0, (lineCount-1)*50, 0);
			
			List<string> keys = new List<string>();
			
			foreach(KeyValuePair<string,object> entry in items){
					keys.Add(entry.Key);
			}
			
			// Sorting on the numeric prefixes orders the grid, for example items (20) before
			// equips (30) before shards (31).
			keys.Sort();
			
			int i = 0;
			string curKey;
			foreach(string keyOne in keys){
												
				curKey = keyOne;
			
				GenricIcon newAward = GenricIcon.IntiAnIcon(itemsAnchor);			
				
				newAward.isCurGet = true;
				
				newAward.Inti(items[curKey], true);
				
				// Index i becomes column i%4 and row i/4, so the sixth icon (i=5) sits at (100,
				// -100).
				newAward.transform.localPosition = new Vector3(i%4*100,i/4*-100,0);
				i++;
			}
			
			curHeight += 20;
			
			root2.localPosition = root2.localPosition + new Vector3(0, 10, 0);
			root1.localPosition = root1.localPosition + new Vector3(0, 10, 0);
			
			curHeight += lineCount*100;
			
			root2.localPosition = root2.localPosition + new Vector3(0, lineCount*50, 0);
			root1.localPosition = root1.localPosition + new Vector3(0, lineCount*50, 0);
		}
		else if (title == LocLang.GetLocString("Award_BattleLos") || !string.IsNullOrEmpty(bullShit)){
			
			// With no icons, a loss title or a non-empty extra message fills the area with a tip
			// instead. The loss tip is a random LoseTip_ string numbered 0 to 20.
			itemsGroup.SetActive(true);
			
			if (title == LocLang.GetLocString("Award_BattleLos")){
				gameTip.text = LocLang.GetLocString("LoseTip_"+Random.Range(0, 21));
			}
			else {
				gameTip.text = bullShit;
			}
			
			gameTip.enabled = true;
			
			// The tip's share of the background uses relativeSize.y times 28, and half of that
			// goes to each root shift.
			itemsBg.localScale = new Vector3(itemsBg.localScale.x, gameTip.relativeSize.y*28 + 30, itemsBg.localScale.z);

			curHeight += 110;

			root2.localPosition = root2.localPosition + new Vector3(0, 20, 0);
			root1.localPosition = root1.localPosition + new Vector3(0, 90, 0);
			
			curHeight += gameTip.relativeSize.y*28;
			
			root2.localPosition = root2.localPosition + new Vector3(0, gameTip.relativeSize.y*14, 0);
			root1.localPosition = root1.localPosition + new Vector3(0, gameTip.relativeSize.y*14, 0);

			if (title == LocLang.GetLocString("Award_BattleLos")){
				victoryButton.SetActive(false);
				loseButton.SetActive(true);
			}
			else {
				victoryButton.SetActive(true);
				loseButton.SetActive(false);
			}
		}
		
		confirmButtonGroup.SetActive(true);
		
		curHeight += 40;
		
		root1.localPosition = root1.localPosition + new Vector3(0, 40, 0);
		
		// Worked example: title 30 + text 40 + two icon rows (20 + 200) + button 40 gives 330. So
		// root0 drops 165 and the background scales to (90+330)/0.8 = 525.
		root0.localPosition = root0.localPosition - new Vector3(0, curHeight/2, 0);
		
		bgTexture.localScale = new Vector3(bgTexture.localScale.x, (90+curHeight)/0.8f, bgTexture.localScale.z);
		
		playingAni = true;
		
		// The wait is yielded through Timer; until it ends, Update keeps the bar at the old level.
		yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(aniLength));
		
		playingAni = false;
		
		itemsAnchor.gameObject.SetActive(true);

		yield break;
	}
	
			
}
