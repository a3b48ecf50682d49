using UnityEngine;
using System.Collections;

/// <summary>
/// The end of a battle: the win or lose animation, then the result sent to the server for the
/// battle's game mode, and the award window with what the reply gave (the reply's money, exp and
/// parts are taken in by NetDatatransformer and listed by AwardDisplayer). Closing the window
/// returns to the menu through GameManager.BattleResultResult.
/// </summary>
[System.Serializable]
public class BattleResultManager : MonoBehaviour
{
	public static BattleResultManager singleTon;

	public GameObject winAnim;
	public GameObject loseAnim;
	public float animLength = 2;
	public GameObject bossAni;

	public virtual void Awake()
	{
		singleTon = this;
	}

	public virtual IEnumerator DisplayAnim(bool playerWin)
	{
		GameObject anim = playerWin ? winAnim : loseAnim;
		anim.SetActive(true);
		anim.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(animLength);
	}

	/// <summary>
	/// The address the result of the current game mode goes to, beside the one its battle was
	/// prepared at; empty for a practice battle, which sends nothing.
	/// </summary>
	private string GetResultAddress()
	{
		switch (GlobalOption.gameMode)
		{
		case 1: return "pvp/postprocess2/";
		case 4: return "pvp/actv/pvp_postprocess2/";
		case 5: return "pvp/actv/pvp_robot_postprocess2/";
		case 20: case 21: case 22: return "occupy/postprocess/";
		case 30: case 31: case 32: return "escort/postprocess/";
		case 40: return "city/war/postprocess/";
		case 13055: return "boss/postprocess/";
		case 98: return string.Empty;
		default: return "instance/postprocess/";
		}
	}

	public virtual IEnumerator DealLootLogicAndDisplayHud(bool playerWin)
	{
		Time.timeScale = 1;
		string address = GetResultAddress();
		NetDataHash resultHash = new NetDataHash();
		if (address != string.Empty)
		{
			WWWForm form = new WWWForm();
			form.AddField("win", playerWin ? "1" : "0");
			form.AddField("star", playerWin ? GameManager.starRank : 0);
			form.AddField("remain", GameManager.endStarStr ?? string.Empty);
			if (GlobalOption.selectedLevel != null)
				form.AddField("tollgate_id", GlobalOption.selectedLevel.levelIndex);
			if (GlobalOption.selectedFriend != null)
				form.AddField("fid", GlobalOption.selectedFriend.userID);
			if (GlobalOption.gameMode == 3)
				form.AddField("enemy_hp", GameManager.singleTon.ExportEnemyHp());
			if (GlobalOption.gameMode == 13055)
				form.AddField("damage", (int)GameManager.singleTon.bossDamage);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData(address, form, resultHash, true));
			// A reply the server refused leaves nothing to list: back to the menu.
			if (!resultHash.isValid)
			{
				GameManager.singleTon.BattleResultResult(string.Empty);
				yield break;
			}
			// A campaign or elite level won counts at once: its stars, a battle less today, and
			// the levels it opens.
			if (playerWin && (GlobalOption.gameMode == 0 || GlobalOption.gameMode == 6)) {
				GlobalOption.selectedLevel.thisLevelProgress = Mathf.Max(GlobalOption.selectedLevel.thisLevelProgress, GameManager.starRank);
				GlobalOption.selectedLevel.theLevelBattleCountsRemain--;
				LevelManager.singleTon.RecountProgress();
			}
		}
		else
			AwardDisplayer.singleTon.itemDic.Clear();

		bossAni.SetActive(PveEventManager.haveNewBoss);
		AwardDisplayer.SetCallBack(gameObject, "CloseHud");
		AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString(playerWin ? "Award_BattleSuc" : "Award_BattleLos"));
	}

	public virtual void CloseHud()
	{
		GameManager.singleTon.BattleResultResult(string.Empty);
	}

	/// <summary>
	/// The boss banner: the result window closes as its confirm does, back to the menu, where the
	/// boss found after this battle is fought.
	/// </summary>
	public virtual void AskFightBoss()
	{
		AwardDisplayer.singleTon.CloseWindow();
	}

	/// <summary>
	/// Leaves the arrange phase without fighting.
	/// </summary>
	public virtual void Quit()
	{
		Time.timeScale = 1;
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Menu"));
	}
}
