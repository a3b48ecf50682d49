/*
 * Starts a one-phase test battle against a single boss deployment. It builds a LevelData by hand,
 * stores it in GlobalOption with difficulty 0 and game mode 13055, then starts the MainGame scene
 * load.
 */
using UnityEngine;

public class BossFightTest : MonoBehaviour {
	public void Start () {
		
	}
	public void  OnClick () {
        LevelData myLevel = new LevelData ();
        myLevel.levelLandType = 1;
        myLevel.levelLandLength = 1.1f;
        myLevel.enemyUnitLevel = 1;
        myLevel.enemyBuildSpeedBonus = 1;
        myLevel.enemyAttackBonus = 0.010f;
        myLevel.enemyRangeBonus = 1;
        myLevel.enemyHpBonus = 1;
        myLevel.enemySpeedBonus = 1;
        myLevel.enemyColor = Color.gray;
        myLevel.thisLevelTotalPhase = 1;
        // One deploy entry, matching thisLevelTotalPhase of 1.
        myLevel.enemyDepolyString = new string[] { "BOSS-WBOSS01" };
        myLevel.levelEnergyCost = 0;
        myLevel.theLevelBattleCountsRemain = 99;

        // These GlobalOption fields are set before LoadLevel is started, so they are in place when
        // the load begins.
        GlobalOption.selectedLevel = myLevel;
        GlobalOption.selectedLevelDiffcult = 0;
        GlobalOption.gameMode = 13055;

        StartCoroutine(ApplicationLoader.singleTon.LoadLevel ("MainGame"));
	}
}
