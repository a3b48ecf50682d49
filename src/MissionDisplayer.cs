/*
 * Binds one MissionData to a UI row made of a button, labels and reward icons. GoGet is the
 * button's action. Inti chooses the button from missionStat: 2 shows a red claim button, and 1
 * shows a "go" button only when the mission has a link type. Any other status destroys the row.
 * For a claimable mission, GoGet starts MissionUIManager's finish coroutine. For an in-progress
 * mission, it dispatches on missionSpType: 1 opens a level or campaign in LevelSelect, 2 opens a
 * URL, 3 opens the purchase window and 4 loads a named scene.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System.Text.RegularExpressions;

[System.Serializable]
public class MissionDisplayer : MonoBehaviour
{
	public Transform myTF;
	public GameObject myButtonGo;
	public UISprite myButtonSprite;
	public UILabel myButtonLabel;
	public MissionData myMission;
	public Transform[] myIconAnchor;
	public GenricIcon[] myIcon;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public GameObject sellingCheck;
	public UISprite meow;
	public TurtPosReporter myReporter;
	[System.NonSerialized]
	public static string[] strs;
	
		public virtual void Inti (MissionData mission)
	{
		myMission = mission;
		switch (myMission.missionStat) {
		case 2:
			myButtonGo.SetActive(true);
			myButtonLabel.text = LocLang.GetLocString("yao_lingQu");
			myButtonSprite.spriteName = "smallbutton_red";
		break;
		case 1:
			if (myMission.missionSpType != 0) {
				myButtonGo.SetActive(true);
				myButtonLabel.text = LocLang.GetLocString("ItemBox_Go");
			} else {
				myButtonGo.SetActive(false);
			}
		break;
		default:
			// Destroy is deferred by Unity, so the remaining statements in Inti still run on this
			// call.
			Destroy(gameObject);
		break;
	}
		nameLabel.text = LocLang.GetLocString(myMission.GetInfo());
		infoLabel1.text = myMission.GetProg();
		// The loop count is the smaller of the anchor count and the reward count, so myIcon must
		// have at least as many slots as myIconAnchor. The old icon in each slot is destroyed
		// first, which keeps repeated Inti calls from stacking icons.
		for (int i = 0; i < Mathf.Min(myIconAnchor.Length, mission.missionBonusType.Count); i++) {
			if (myIcon[i]) {
				Destroy(myIcon[i].gameObject);
			}
			myIcon[i] = GenricIcon.IntiAnIcon(myIconAnchor[i]);
			myIcon[i].IntiFromWebFormat(myMission.missionBonusType[i], myMission.missionBonusContent[i], true);
			// Scales the icon's info object to 80% of the scale that IntiAnIcon gave it.
			myIcon[i].info.transform.localScale *= 0.8f;
		}
		// The name starts with 9 minus the status and is followed by the key. For example, status
		// 2 with key "3_1_2" gives "73_1_2", and status 1 gives "83_1_2".
		gameObject.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, 9 - myMission.missionStat), myMission.missionIndex);
		// Two specific mission keys enable myReporter with fixed report keys; other missions leave
		// the reporter as it is.
		if (mission.missionIndex == "1_1_1") {
			myReporter.myIndex = "First_Receive";
			myReporter.enabled = true;
		} else if (mission.missionIndex == "1_2_1") {
			myReporter.myIndex = "Second_Battle_Go";
			myReporter.enabled = true;
		}
	}
	
		public virtual void GoGet ()
	{
		if (myMission.missionStat == 2) {
			StartCoroutine_Auto(MissionUIManager.singleTon.FinsihAMission(myMission));
		} else if (myMission.missionStat == 1) {
			if (myMission.missionSpType == 1) {
				// A value containing "_" is looked up as a level key. Otherwise "Camp" is stripped
				// and the result is used as a campaign key, so "Camp3" becomes "3". Either key
				// must exist, because the dictionary indexer throws on a missing key.
				if (myMission.missionSpValue.Contains("_")) {
					LevelData level;
					level = LevelManager.singleTon.myLevelDic[myMission.missionSpValue];
					if (!level.theLevelPlayable) {
						// The popup callback is reset before the locked-level popup is shown.
						PopupManager.SetCallBack(null, string.Empty);
						PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("MissionManager_Unlockedthislevel"), "OK");
					} else {
						// The global selection is set before LevelSelect loads, with the
						// difficulty taken from the level's own progress.
						GlobalOption.selectedLevel = level;
						GlobalOption.selectedLevelDiffcult = level.thisLevelProgress;
						GlobalOption.levelSelectByMission = true;
						LevelSelectManager.selectCamp = LevelManager.singleTon.myCampDic[level.myCampkey];
						GlobalOption.gameMode = 0;
						StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("LevelSelect"));
					}
				} else {
					CampainData camp;
					camp = LevelManager.singleTon.myCampDic[myMission.missionSpValue.Replace("Camp", string.Empty)];
					if (!camp.thisCampCanPlay) {
						PopupManager.SetCallBack(null, string.Empty);
						PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("MissionManager_Unlockedthislevel"), "OK");
					} else {
						// A null level means only the campaign is preselected.
						GlobalOption.selectedLevel = null;
						GlobalOption.levelSelectByMission = true;
						LevelSelectManager.selectCamp = camp;
						GlobalOption.gameMode = 0;
						StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("LevelSelect"));
					}
				}
			} else if (myMission.missionSpType == 2) {
				Application.OpenURL(myMission.missionSpValue);
				Debug.Log("TODO");
			} else if (myMission.missionSpType == 3) {
				PlayerData.singleTon.PopupIapWindow();
			} else if (myMission.missionSpType == 4) {
				// A value of the form "Scene-Key" is split at "-". Part 0 is loaded as the scene
				// and part 1 is handed to NGUITapAndGoToAnotherScene. The split result goes into
				// the shared static strs.
				if (myMission.missionSpValue.Contains("-")) {
					MissionDisplayer.strs = Regex.Split(myMission.missionSpValue, "-", RegexOptions.IgnoreCase);
					NGUITapAndGoToAnotherScene.sceneKeyCode = MissionDisplayer.strs[1];
					StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel(MissionDisplayer.strs[0]));
				} else {
					StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel(myMission.missionSpValue));
				}
			}
		}
	}
	
		public virtual void Main ()
	{
	}
}
