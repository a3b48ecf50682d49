/*
 * Tracks the main character's level, experience and upgrade buffs, and each frame draws its health
 * and experience bars and a marker over the manually chosen target. ExpAdd pauses the game with
 * Time.timeScale 0 and shows the level-up buttons once experience fills. LevelUpLogic, called with
 * the chosen upgrade, resumes time, raises one buff and calls LevelUp. PlayerDied pauses the same
 * way and shows the reset button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActModule : MonoBehaviour
{
	public static ActModule singleTon;

	public UnitBattleBuff mainChacterBuff;

	public UnitLogic manualTarget;

	public int mainChacterLevel;

	public float mainChacterXp;

	public float mainChacterXpMax;

	public Transform leftDown;

	public Transform rightUp;

	public Canvas mainCav;

	public Text lifebarText;

	public RectTransform lifebarTextureBgTF;

	public RectTransform lifebarTextureTF;

	public Text expbarText;

	public RectTransform expbarTextureBgTF;

	public RectTransform expbarTextureTF;

	public Camera gameCam;

	public RectTransform manualTargetTF;

	public GameObject levelUpButs;

	public GameObject resetBut;

	/// <summary>
	/// Level 1 starts at 0 of 3 experience, and the buff holder exists before any level-up.
	/// </summary>
	void Awake()
	{
		singleTon = this;
		mainChacterLevel = 1;
		mainChacterXp = 0;
		mainChacterXpMax = 3;
		mainChacterBuff = new UnitBattleBuff();
	}

	void Update()
	{
		if (UnitLogic.mainChacter)
		{
			var max = UnitLogic.mainChacter.maxHp;
			var cur = UnitLogic.mainChacter.hp;
			// A negative right offset shrinks the fill by the missing fraction: with a 200-wide
			// background and 30 of 60 hp, offsetMax.x is 200*(0.5-1) = -100, half the bar.
			lifebarTextureTF.offsetMax = new Vector2(lifebarTextureBgTF.rect.width * (cur / max - 1), 0);
			lifebarText.text = cur.ToString("f0") + "/" + max.ToString("f0");

			expbarTextureTF.offsetMax = new Vector2(expbarTextureBgTF.rect.width * (mainChacterXp / mainChacterXpMax - 1), 0);
			expbarText.text = mainChacterXp.ToString("f0") + "/" + mainChacterXpMax.ToString("f0");
		}
	}

	void LateUpdate()
	{
		if (manualTargetTF != null)
		{
			if (manualTarget != null)
			{
				var view = gameCam.WorldToScreenPoint(manualTarget.myTF.position);
				manualTargetTF.position = view;
			}
			else
				manualTargetTF.position = Vector3.left * 999;
		}
	}

	public void ExpAdd(int amount)
	{
		mainChacterXp += amount;
		// Leftover experience is dropped: at 2 of 3, gaining 5 gives level 2 with 0 of 4.
		if (mainChacterXp >= mainChacterXpMax)
		{
			mainChacterLevel++;
			mainChacterXp = 0;
			mainChacterXpMax += 1.0f;
			Time.timeScale = 0;
			levelUpButs.SetActive(true);
		}
	}

	public void LevelUpLogic(string type)
	{
		// Time resumes and LevelUp runs for any type string, even one that matches no buff.
		Time.timeScale = 1;
		levelUpButs.SetActive(false);
		if(type=="MOVE")
			mainChacterBuff.SetBuff("MOVE", mainChacterBuff.GetBuff("MOVE") + 0.3f);
		else if(type=="DAMAGE")
			mainChacterBuff.SetBuff("DAMAGE", mainChacterBuff.GetBuff("DAMAGE") + 0.25f);
		else if(type=="AIMING")
			mainChacterBuff.SetBuff("AIMING", mainChacterBuff.GetBuff("AIMING") + 0.2f);
		else if(type=="RELOAD")
			mainChacterBuff.SetBuff("RELOAD", mainChacterBuff.GetBuff("RELOAD") + 0.2f);
		else if(type=="HP")
			mainChacterBuff.SetBuff("HP", mainChacterBuff.GetBuff("HP") + 0.25f);
		else if(type=="TURN")
			mainChacterBuff.SetBuff("TURN", mainChacterBuff.GetBuff("TURN") + 0.3f);
		else if(type=="REPAIR")
			mainChacterBuff.SetBuff("REPAIR", mainChacterBuff.GetBuff("REPAIR") + 0.005f);

		if (UnitLogic.mainChacter != null)
		{
			UnitLogic.mainChacter.LevelUp();
		}

	}

	public void PlayerDied()
	{
		Time.timeScale = 0;
		resetBut.SetActive(true);
	}
}
