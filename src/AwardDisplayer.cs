/*
 * Keeps one persistent reward presenter that turns a result Hashtable into a keyed reward
 * dictionary and then shows it. GenerateItemList must run before PopWindow, since the window reads
 * itemDic and the two level values. Closing the window either opens the random award window, when
 * a pvp_award entry was seen, or hides the camera and fires the stored callback. The callback
 * object and method name are static, set through SetCallBack, and cleared after one report. Levels
 * are floats whose integer part is the level, so a level-up is found by comparing floors.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

/// <summary>
/// Very general pop up this and that script, instantly.
/// </summary>
public class AwardDisplayer : MonoBehaviour {
	
	/// <summary>
	/// Maps a sort key to a reward. Currencies and stats are stored as a "Name_amount" string;
	/// items, equips and shards are stored as the object itself. The numeric key prefixes set the
	/// display order once AwardWindow sorts the keys. AwardWindow also removes the text entries
	/// from this same dictionary instance while laying them out.
	/// </summary>
	public Dictionary<string, object> itemDic = new Dictionary<string, object>();
	
	public float oldLevel;
	public float newLevel;
	
	public GameObject myCamera;
	
	public AwardWindow windowPrefab;
	
	public GenricIcon itemPrefab;
	
	public AwardWindow curWindow;

	public GameObject levelupWindowGroup;
	public TextMesh levelupWindowText;

	public bool needRandomAward;
	public RandomAwardWindow randomAwardPrefab;
	public Hashtable randomAwardHashtable;
	public RandomAwardWindow curRandomAwardWindow;

	[System.NonSerialized]
	public static AwardDisplayer singleTon;
	
	[System.NonSerialized]
	public static GameObject reportGameobject;
	[System.NonSerialized]
	public static string reportFunction;
	
	/// <summary>
	/// The first instance becomes singleTon and survives scene loads; any later instance removes
	/// only this component.
	/// </summary>
	public void Start(){
		
		if (singleTon!=null)
			Destroy(this);
		else
		{
			DontDestroyOnLoad(this.gameObject);
			singleTon = this;
		}
		
	}
	
	public void GenerateItemList(Hashtable hash, float _oldLevel, float _newLevel){
		
		itemDic.Clear();
		
		oldLevel = _oldLevel;
		newLevel = _newLevel;

		string key = null;

		int val = 0;



		// Every numeric field arrives as a string and goes through int.Parse, so a non-string or
		// non-numeric value throws. Money, gem, exp and score are kept only when they are at least
		// 1.
		if (hash.ContainsKey("money_add")){
			val = int.Parse(hash["money_add"] as string);
			if (val >=1){
				key = "00_Money";
				itemDic[key] = ("Money_" + val) as string;
			}
		}

		if (hash.ContainsKey("gem_add")){
			val = int.Parse(hash["gem_add"] as string);
			if (val >=1){
				key = "01_Gem";
				itemDic[key] = ("Gem_" + val) as string;
			}
		}

		if (hash.ContainsKey("exp_add")){
			val = int.Parse(hash["exp_add"] as string);
			if (val >=1){
				key = "10_Exp";
				itemDic[key] = ("Exp_" + val) as string;
			}
		}

		if (hash.ContainsKey("score_add")){
			val = int.Parse(hash["score_add"] as string);
			if (val >=1){
				key = "11_Score";
				itemDic[key] = ("Score_" + val) as string;
			}
		}

		// elo_chg shares the 11_Score key, so when both are present it replaces score_add. It and
		// the badge and dkp changes below are kept even when zero or negative.
		if (hash.ContainsKey("elo_chg")){ 
			val = int.Parse(hash["elo_chg"] as string);
			key = "11_Score";
			itemDic[key] = ("Score_" + val) as string;
		}
		
		if (hash.ContainsKey("badge_chg")){
			val = int.Parse(hash["badge_chg"] as string);
			key = "12_Badge";
			itemDic[key] = ("Badge_" + val) as string;
		}

		if (hash.ContainsKey("dkp_chg")){
			val = int.Parse(hash["dkp_chg"] as string);
			key = "13_Dkp";
			itemDic[key] = ("Dkp_" + val) as string;
		}

		if (hash.ContainsKey("props")){
			// Only props whose curGet is above zero are listed; the Hashtable values are ignored
			// and the ItemManager entry itself is stored.
			foreach(DictionaryEntry de in (hash["props"] as Hashtable)){
				if (ItemManager.singleTon.myItemDic[de.Key as string].curGet > 0){
					key = "20_item_" + ItemManager.singleTon.myItemDic[de.Key as string].key;
					itemDic[key] = ItemManager.singleTon.myItemDic[de.Key as string] as ConsumeItem;
				}
			}
		}

		if (hash.ContainsKey("parts")){
			List<EquipInstance> equipList = RandomEquipManager.ImportEquips(hash["parts"] as Hashtable);
			for (int i = 0; i < equipList.Count; i++){
				// Appending the index gives every imported equip its own key. For example, the
				// third equip gets its rarity string plus 2.
				key = "30_Equip_" + equipList[i].GetRarityString(true) + i;
				itemDic[key] = equipList[i] as EquipInstance;
			}
		}

		
		if (hash.ContainsKey("chips")){
			foreach(DictionaryEntry de in (hash["chips"] as Hashtable)){
				if (PlayerData.singleTon.partShardsDic.ContainsKey(de.Key as string)){
					if (PlayerData.singleTon.partShardsDic[de.Key as string].myShardLastChange > 0){
						// Shards are keyed by rarity alone, so two changed shards of the same
						// rarity leave only the later one in itemDic.
						key = "31_Shard_" + PlayerData.singleTon.partShardsDic[de.Key as string].myShardType.GetRarityString(true);
						itemDic[key] = PlayerData.singleTon.partShardsDic[de.Key as string] as ShardSlot;
					}
				}
			}
		}
		
		// The random award window is not opened here; CloseWindow opens it after the main window
		// closes.
		if (hash.ContainsKey("pvp_award")){
			needRandomAward = true;
			randomAwardHashtable = hash["pvp_award"] as Hashtable;
		}
		
		// Example: going from 3.7 to 4.2 gives floors 3 and 4, so the level-up window pops at
		// once, except in the MainGame scene.
		if (Mathf.Floor(_oldLevel) != Mathf.Floor(_newLevel)){
			if (Application.loadedLevelName != "MainGame"){
				PopLevelUpWindow();
			}
		}
		
	}
	
	public void PopWindow(string title){
		PopWindow(title, string.Empty);
	}
	
	public void PopWindow(string title, string bullShit){
		
		// Only one award window exists at a time; a second call while it is open does nothing.
		if (curWindow) 
			return;
		
		myCamera.SetActive(true);
		
		// The clone takes the prefab's parent, scale and position, so the prefab placed in the
		// scene serves as the layout template.
		curWindow = Instantiate(windowPrefab) as AwardWindow;
		
		curWindow.gameObject.SetActive(true);
		
		curWindow.transform.parent = windowPrefab.transform.parent;
		curWindow.transform.localScale = windowPrefab.transform.localScale;
		curWindow.transform.localPosition = windowPrefab.transform.localPosition;
		
		// The layout coroutine runs on this component and receives itemDic itself, not a copy.
		StartCoroutine(curWindow.Inti(title, itemDic, oldLevel, newLevel, bullShit));
	}
	
	/// <summary>
	/// With no open window this returns before touching the camera or the callback.
	/// </summary>
	public void CloseWindow(){
		
		if (curWindow)
			Destroy(curWindow.gameObject);
		else
			return;

			// A pending pvp_award keeps the camera on and chains into the random window, whose own
			// close then reports instead.
			if (needRandomAward){
				needRandomAward = false;
				PopRandomWindow();
			}
			else {
				myCamera.SetActive(false);
				ReportClose();
			}
			
			
	}
	
	/// <summary>
	/// Unlike ReportClose, this appends WithIndex to the stored method name and passes the index,
	/// so OnDone becomes OnDoneWithIndex. It does not check for a pending random award.
	/// </summary>
	public void CloseWindowWithIndex(int index){
		
		if (curWindow)
			Destroy(curWindow.gameObject);

			myCamera.SetActive(false);

			if (reportGameobject && !string.IsNullOrEmpty(reportFunction)){
				reportGameobject.SendMessage(reportFunction+"WithIndex", index, SendMessageOptions.DontRequireReceiver);
				reportGameobject = null;
				reportFunction = string.Empty;	
			}
		
	}

	public void PopLevelUpWindow(){
		myCamera.SetActive(true);
		
		levelupWindowGroup.transform.parent.gameObject.SetActive(true);
		
		levelupWindowText.text = PlayerData.singleTon.GetLevelUpInfo(true);
		levelupWindowGroup.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		levelupWindowGroup.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
		
		// For newLevel 5.3 this looks up LevelUp_5. A result that still contains LevelUp_ counts
		// as no message, so only real localized text opens the popup.
		string popMessage = LocLang.GetLocString("LevelUp_"+Mathf.Floor(newLevel));
		
		if (!string.IsNullOrEmpty(popMessage)){
			if (!popMessage.Contains("LevelUp_")){
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, popMessage, "OK");
			}
		}
	}

	public void CloseLevelUp(){
		levelupWindowGroup.transform.parent.gameObject.SetActive(false);
		
		// The camera stays on while an award window is still open behind the level-up display.
		if (! curWindow){
			myCamera.SetActive(false);
		}
		
	}

	/// <summary>
	/// Must be called before the window closes; the pair is used once and then cleared.
	/// </summary>
	public static void SetCallBack(GameObject obj, string func){
		reportGameobject = obj;
		reportFunction = func;
	}

	/// <summary>
	/// Uses the Hashtable stored from pvp_award in GenerateItemList.
	/// </summary>
	public void PopRandomWindow(){
		curRandomAwardWindow = Instantiate(randomAwardPrefab) as RandomAwardWindow;
		
		curRandomAwardWindow.gameObject.SetActive(true);
		
		curRandomAwardWindow.transform.parent = randomAwardPrefab.transform.parent;
		curRandomAwardWindow.transform.localScale = randomAwardPrefab.transform.localScale;
		curRandomAwardWindow.transform.localPosition = randomAwardPrefab.transform.localPosition;
		
		curRandomAwardWindow.Inti(randomAwardHashtable);
	}

	public void CloseRandomAwardWindow(){

		if (curRandomAwardWindow){
			Destroy(curRandomAwardWindow.gameObject);
			myCamera.SetActive(false);

			ReportClose();
		}

	}

	public void ReportClose(){
		if (reportGameobject && !string.IsNullOrEmpty(reportFunction)){
			reportGameobject.SendMessage(reportFunction, SendMessageOptions.DontRequireReceiver);
			reportGameobject = null;
			reportFunction = string.Empty;	
		}
	}
}
