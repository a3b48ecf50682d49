/*
 * Runs a guild hall screen with two panels: a building panel, where money or gems are spent on one
 * of three tiers, and a supply panel, where contribution points are spent on a claim that has its
 * own cooldown. Start fetches guild info from the server, stores it in PlayerUnionData and then
 * opens the building panel. Tier and supply requests run as NetDatatransformer coroutines, and
 * valid replies update cooldowns, experience and a top-three contribution ranking. The static
 * dating reference lets daTingSelectButtonClick switch panels, and the private level string, set
 * while the building labels are built, is the key for the per-level config read later.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class daTing : MonoBehaviour
{
	/// <summary>
	/// Set in Start; the tab buttons reach this screen through it, so they need Start to have run
	/// first.
	/// </summary>
	[NonSerialized]
	public static daTing dating;

	/// <summary>
	/// The tab number that daTingSelectButtonClick compares against to highlight itself; it starts
	/// at 1 to match the building panel opened by Start.
	/// </summary>
	public int selectButtonNum;

	public UILabel head_labelBuild;

	public UILabel head_labelBuJi;

	public UILabel contribution;

	public UILabel bj_label0;

	public UILabel bj_label1;

	public UILabel bj_label2;

	public UILabel bj_label2_1;

	public UILabel bj_label3;

	public UILabel bj_lingQuLableLinght;

	public UILabel bj_lingQuLableHui;

	public GameObject bj_buttonHui;

	public GameObject bj_buttonLingt;

	public UILabel bu_Style1;

	public UILabel bu_label1000;

	public UILabel bu_label1000_Ms;

	public UILabel bu_Style2;

	public UILabel bu_label20;

	public UILabel bu_label20_Ms;

	public UILabel bu_Style3;

	public UILabel bu_label200;

	public UILabel bu_label200_Ms;

	public UILabel bu_topLabel;

	public UILabel bu_topLabel_lv;

	public UILabel bu_paihang;

	public UILabel bu_paiHangList;

	public UILabel bu_paiHangListValue;

	public GameObject[] bu_picture;

	public UILabel[] bu_font;

	public GameObject build;

	public GameObject buJi;

	public UILabel gongxianvalue;

	/// <summary>
	/// Zero-based index of the tier last built, set by almsButtonShow from its one-based id.
	/// </summary>
	[NonSerialized]
	private static int id_value;

	/// <summary>
	/// Guild level as a string key into unionConfigSupply; only buildSetMes assigns it, so
	/// buJiSetMes and almsType rely on buildSetMes having run first.
	/// </summary>
	private string level;

	/// <summary>
	/// Set after a successful tier request so that BuildPaiHangLable keeps the newer ranking from
	/// that reply instead of redrawing the one from Start.
	/// </summary>
	private bool yiBulid;

	/// <summary>
	/// When true, buildSetMes shows the two cached level-up labels below instead of rebuilding them
	/// from playerUnionLevel.
	/// </summary>
	private bool levelUpdata;

	private string levelUpdataLV;

	private string levelUpdataValue;

	public daTing()
	{
		// The arrays are sized 3, one slot per tier; almsButtonShow indexes bu_font with the
		// bounds of bu_picture, so both must have the same length.
		selectButtonNum = 1;
		bu_picture = new GameObject[3];
		bu_font = new UILabel[3];
	}

	/// <summary>
	/// The guild's level, exp and contribution ranking come from the server each time the hall opens.
	/// </summary>
	public virtual IEnumerator Start()
	{
		dating = this;
		head_labelBuild.text = LocLang.GetLocString("yao_build");
		head_labelBuJi.text = LocLang.GetLocString("yao_buJi");
		NetDataHash resultHash = new NetDataHash();
		// Waits for the guild/info reply; if it is invalid the coroutine ends and neither panel is
		// filled in.
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("guild/info/", new WWWForm(), resultHash, true));
		if (!resultHash.isValid) yield break;
		// unionInfo must be stored before WindowShow, because BuildPaiHangLable reads its
		// "dkp_rank" array.
		PlayerUnionData.unionInfo = resultHash.hash;
		PlayerUnionData.singleTon.playerUnionLevel = int.Parse(resultHash.hash["glv"] as string);
		PlayerUnionData.singleTon.playerUnionExp = int.Parse(resultHash.hash["gexp"] as string);
		WindowShow(1);
	}

	/// <summary>
	/// Redraws the contribution total every frame, so changes to playerUnionDkp made elsewhere show
	/// up without any call into this class.
	/// </summary>
	public virtual void Update()
	{
		gongxianvalue.text = LocLang.GetLocString("yao_gongxian").Replace("{1}", PlayerUnionData.singleTon.playerUnionDkp.ToString());
	}

	/// <summary>
	/// Num 1 shows the building panel; any other value shows the supply panel.
	/// </summary>
	public virtual void WindowShow(int num)
	{
		if (num == 1)
		{
			build.SetActive(true);
			buJi.SetActive(false);
			buildSetMes();
			BuildPaiHangLable();
		}
		else
		{
			build.SetActive(false);
			buJi.SetActive(true);
			buJiSetMes();
		}
	}

	public virtual void buildSetMes()
	{
		if (levelUpdata)
		{
			bu_topLabel_lv.text = levelUpdataLV;
			bu_topLabel.text = levelUpdataValue;
		}
		else
		{
			// Wraps "LV" and the level in an NGUI colour tag, so level 3 becomes "[ffff00]LV3[-]".
			bu_topLabel_lv.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", "LV"), PlayerUnionData.singleTon.playerUnionLevel.ToString()), "[-]");
			level = PlayerUnionData.singleTon.playerUnionLevel.ToString();
			// Shows the localized prefix, the cached exp, "/", and the "guild" threshold for the
			// current level, for example "prefix  900/1000".
			bu_topLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_zongChengZhangZhi"), "  "), PlayerUnionData.singleTon.playerUnionExp.ToString()), "/"), (((Hashtable)PlayerUnionData.unionConfigSupply[level])["guild"] as string));
		}
		bu_paihang.text = LocLang.GetLocString("yao_paiHang");
		// Tiers are read from unionConfigAlms under keys "1" to "3"; each cost label is its symbol
		// plus the "cost" value, and each description replaces {1} with "exp" and {2} with "dkp".
		bu_label1000.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("銭", (PlayerUnionData.unionConfigAlms["1"] as Hashtable)["cost"] as string), "[-]");
		bu_label1000_Ms.text = LocLang.GetLocString("yao_build10000Lable").Replace("{1}", (PlayerUnionData.unionConfigAlms["1"] as Hashtable)["exp"] as string).Replace("{2}", (PlayerUnionData.unionConfigAlms["1"] as Hashtable)["dkp"] as string);
		bu_label20.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("鑚 ", (PlayerUnionData.unionConfigAlms["2"] as Hashtable)["cost"] as string), "[-]");
		bu_label20_Ms.text = LocLang.GetLocString("yao_build20Lable").Replace("{1}", (PlayerUnionData.unionConfigAlms["2"] as Hashtable)["exp"] as string).Replace("{2}", (PlayerUnionData.unionConfigAlms["2"] as Hashtable)["dkp"] as string);
		bu_label200.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("鑚 ", (PlayerUnionData.unionConfigAlms["3"] as Hashtable)["cost"] as string), "[-]");
		bu_label200_Ms.text = LocLang.GetLocString("yao_build200Lable").Replace("{1}", (PlayerUnionData.unionConfigAlms["3"] as Hashtable)["exp"] as string).Replace("{2}", (PlayerUnionData.unionConfigAlms["3"] as Hashtable)["dkp"] as string);
		// A negative cooldown (or NaN) means no tier is used up: all three labels are reset to the
		// build text and the colliders are left as they are; otherwise the stored tier is marked.
		if (!(PlayerUnionData.singleTon.playerUnionAlmsCD >= 0))
		{
			for (int i = 0; i < bu_picture.Length; i++)
			{
				bu_font[i].text = LocLang.GetLocString("yao_build");
			}
			return;
		}
		id_value = PlayerUnionData.singleTon.playerUnionAlmsID;
		almsButtonShow(id_value);
	}

	public virtual void BuildPaiHangLable()
	{
		// Skipped after a tier request, which has already drawn a newer ranking.
		if (!yiBulid)
		{
			// Entry 0 of "dkp_rank" is read with no length check, so the ranking needs at least
			// one entry; values that are not strings are coerced.
			object firstNameRaw = (((Hashtable)((UnityScript.Lang.Array)PlayerUnionData.unionInfo["dkp_rank"])[0])["name"]);
			if (!(firstNameRaw is string))
			{
				firstNameRaw = RuntimeServices.Coerce(firstNameRaw, typeof(string));
			}
			string firstName = (string)firstNameRaw;
			object firstDkpRaw = (((Hashtable)((UnityScript.Lang.Array)PlayerUnionData.unionInfo["dkp_rank"])[0])["dkp"]);
			if (!(firstDkpRaw is string))
			{
				firstDkpRaw = RuntimeServices.Coerce(firstDkpRaw, typeof(string));
			}
			string firstDkp = (string)firstDkpRaw;
			string secondName = null;
			string secondDkp = null;
			if (((UnityScript.Lang.Array)PlayerUnionData.unionInfo["dkp_rank"]).length > 1)
			{
				object secondNameRaw = (((Hashtable)((UnityScript.Lang.Array)PlayerUnionData.unionInfo["dkp_rank"])[1])["name"]);
				if (!(secondNameRaw is string))
				{
					secondNameRaw = RuntimeServices.Coerce(secondNameRaw, typeof(string));
				}
				secondName = (string)secondNameRaw;
				object secondDkpRaw = (((Hashtable)((UnityScript.Lang.Array)PlayerUnionData.unionInfo["dkp_rank"])[1])["dkp"]);
				if (!(secondDkpRaw is string))
				{
					secondDkpRaw = RuntimeServices.Coerce(secondDkpRaw, typeof(string));
				}
				secondDkp = (string)secondDkpRaw;
			}
			else
			{
				secondName = string.Empty;
				secondDkp = string.Empty;
			}
			string thirdName = null;
			string thirdDkp = null;
			if (((UnityScript.Lang.Array)PlayerUnionData.unionInfo["dkp_rank"]).length > 2)
			{
				object thirdNameRaw = (((Hashtable)((UnityScript.Lang.Array)PlayerUnionData.unionInfo["dkp_rank"])[2])["name"]);
				if (!(thirdNameRaw is string))
				{
					thirdNameRaw = RuntimeServices.Coerce(thirdNameRaw, typeof(string));
				}
				thirdName = (string)thirdNameRaw;
				object thirdDkpRaw = (((Hashtable)((UnityScript.Lang.Array)PlayerUnionData.unionInfo["dkp_rank"])[2])["dkp"]);
				if (!(thirdDkpRaw is string))
				{
					thirdDkpRaw = RuntimeServices.Coerce(thirdDkpRaw, typeof(string));
				}
				thirdDkp = (string)thirdDkpRaw;
			}
			else
			{
				thirdName = string.Empty;
				thirdDkp = string.Empty;
			}
			bu_paiHangList.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("1.", firstName), "\n");
			if (!string.IsNullOrEmpty(secondName))
			{
				bu_paiHangList.text = RuntimeServices.op_Addition(bu_paiHangList.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition("2.", secondName), "\n"));
			}
			if (!string.IsNullOrEmpty(thirdName))
			{
				bu_paiHangList.text = RuntimeServices.op_Addition(bu_paiHangList.text, RuntimeServices.op_Addition("3.", thirdName));
			}
			bu_paiHangListValue.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(firstDkp, "\n"), secondDkp), "\n"), thirdDkp);
		}
	}

	/// <summary>
	/// Spends money for tier 1 and gems for tiers 2 and 3 at the configured cost; the server
	/// request starts only when the local deduction returns true, and any other num does nothing.
	/// </summary>
	public virtual void BuildValue(int num)
	{
		if (num == 1)
		{
			Hashtable almsConfig = (PlayerUnionData.unionConfigAlms["1"] as Hashtable);
			int cost = int.Parse(almsConfig["cost"] as string);
			if (PlayerData.singleTon.AddOrConsumeMoney(-cost))
			{
				StartCoroutine_Auto(almsType(num));
			}
			return;
		}
		if (num == 2)
		{
			Hashtable almsConfig = (PlayerUnionData.unionConfigAlms["2"] as Hashtable);
			int cost = int.Parse(almsConfig["cost"] as string);
			if (PlayerData.singleTon.AddOrConsumeGem(-cost))
			{
				StartCoroutine_Auto(almsType(num));
			}
			return;
		}
		if (num == 3)
		{
			Hashtable almsConfig = (PlayerUnionData.unionConfigAlms["3"] as Hashtable);
			int cost = int.Parse(almsConfig["cost"] as string);
			if (PlayerData.singleTon.AddOrConsumeGem(-cost))
			{
				StartCoroutine_Auto(almsType(num));
			}
		}
	}

	public virtual IEnumerator almsType(int num)
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("alms_id", num.ToString());
		// Sends the chosen tier as "alms_id" and waits for the reply before touching state.
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("guild/alms/", form, resultHash, true));
		if (resultHash.isValid)
		{
			// "next" becomes the tier cooldown that buildSetMes checks.
			PlayerUnionData.singleTon.playerUnionAlmsCD = float.Parse(resultHash.hash["next"] as string);
			int expGain = int.Parse((PlayerUnionData.unionConfigAlms[num.ToString()] as Hashtable)["exp"] as string);
			int playerUnionExp = PlayerUnionData.singleTon.playerUnionExp;
			int levelUpExp = int.Parse((PlayerUnionData.unionConfigSupply[level] as Hashtable)["guild"] as string);
			// This predicts a level-up from the configured exp value plus the cached experience,
			// not from the server's "gexp". With 900 cached, 100 exp and a threshold of 1000, the
			// label moves to the next level.
			if (expGain + playerUnionExp >= levelUpExp)
			{
				int nextLevel = int.Parse(level);
				nextLevel++;
				bu_topLabel_lv.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", "LV"), nextLevel.ToString()), "[-]");
				// The new label shows the server's "gexp" over the next level's threshold; level
				// itself is not incremented here.
				bu_topLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_zongChengZhangZhi"), "  "), (resultHash.hash["gexp"] as string)), "/"), (((Hashtable)PlayerUnionData.unionConfigSupply[nextLevel.ToString()])["guild"] as string));
				// Cached copies of these two labels keep buildSetMes from drawing the old level
				// again when the panel is reopened.
				levelUpdataLV = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", "LV"), nextLevel.ToString()), "[-]");
				levelUpdataValue = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_zongChengZhangZhi"), "  "), (resultHash.hash["gexp"] as string)), "/"), (((Hashtable)PlayerUnionData.unionConfigSupply[nextLevel.ToString()])["guild"] as string));
				levelUpdata = true;
			}
			else
			{
				// No level-up predicted: only the exp line changes, using the server value over
				// the current threshold.
				bu_topLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_zongChengZhangZhi"), "  "), (resultHash.hash["gexp"] as string)), "/"), (((Hashtable)PlayerUnionData.unionConfigSupply[level])["guild"] as string));
			}
			// Parsed as float and then truncated, so "950.5" is stored as 950.
			PlayerUnionData.singleTon.playerUnionExp = (int)float.Parse(resultHash.hash["gexp"] as string);
			string firstName = null;
			string firstDkp = null;
			// Unlike BuildPaiHangLable, an empty ranking is allowed here, leaving firstName null
			// and the first line as just "1.".
			if (((UnityScript.Lang.Array)resultHash.hash["dkp_rank"]).length > 0)
			{
				object firstNameRaw = (((Hashtable)((UnityScript.Lang.Array)resultHash.hash["dkp_rank"])[0])["name"]);
				if (!(firstNameRaw is string))
				{
					firstNameRaw = RuntimeServices.Coerce(firstNameRaw, typeof(string));
				}
				firstName = (string)firstNameRaw;
				object firstDkpRaw = (((Hashtable)((UnityScript.Lang.Array)resultHash.hash["dkp_rank"])[0])["dkp"]);
				if (!(firstDkpRaw is string))
				{
					firstDkpRaw = RuntimeServices.Coerce(firstDkpRaw, typeof(string));
				}
				firstDkp = (string)firstDkpRaw;
			}
			string secondName = null;
			string secondDkp = null;
			if (((UnityScript.Lang.Array)resultHash.hash["dkp_rank"]).length > 1)
			{
				object secondNameRaw = (((Hashtable)((UnityScript.Lang.Array)resultHash.hash["dkp_rank"])[1])["name"]);
				if (!(secondNameRaw is string))
				{
					secondNameRaw = RuntimeServices.Coerce(secondNameRaw, typeof(string));
				}
				secondName = (string)secondNameRaw;
				object secondDkpRaw = (((Hashtable)((UnityScript.Lang.Array)resultHash.hash["dkp_rank"])[1])["dkp"]);
				if (!(secondDkpRaw is string))
				{
					secondDkpRaw = RuntimeServices.Coerce(secondDkpRaw, typeof(string));
				}
				secondDkp = (string)secondDkpRaw;
			}
			else
			{
				secondName = string.Empty;
				secondDkp = string.Empty;
			}
			string thirdName = null;
			string thirdDkp = null;
			if (((UnityScript.Lang.Array)resultHash.hash["dkp_rank"]).length > 2)
			{
				object thirdNameRaw = (((Hashtable)((UnityScript.Lang.Array)resultHash.hash["dkp_rank"])[2])["name"]);
				if (!(thirdNameRaw is string))
				{
					thirdNameRaw = RuntimeServices.Coerce(thirdNameRaw, typeof(string));
				}
				thirdName = (string)thirdNameRaw;
				object thirdDkpRaw = (((Hashtable)((UnityScript.Lang.Array)resultHash.hash["dkp_rank"])[2])["dkp"]);
				if (!(thirdDkpRaw is string))
				{
					thirdDkpRaw = RuntimeServices.Coerce(thirdDkpRaw, typeof(string));
				}
				thirdDkp = (string)thirdDkpRaw;
			}
			else
			{
				thirdName = string.Empty;
				thirdDkp = string.Empty;
			}
			bu_paiHangList.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("1.", firstName), "\n");
			if (!string.IsNullOrEmpty(secondName))
			{
				bu_paiHangList.text = RuntimeServices.op_Addition(bu_paiHangList.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition("2.", secondName), "\n"));
			}
			if (!string.IsNullOrEmpty(thirdName))
			{
				bu_paiHangList.text = RuntimeServices.op_Addition(bu_paiHangList.text, RuntimeServices.op_Addition("3.", thirdName));
			}
			bu_paiHangListValue.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(firstDkp, "\n"), secondDkp), "\n"), thirdDkp);
			// From here on BuildPaiHangLable no longer replaces this ranking with the one from
			// Start.
			yiBulid = true;
			PlayerUnionData.singleTon.playerUnionAlmsID = num;
			almsButtonShow(num);
		}
	}

	/// <summary>
	/// Id is the one-based tier; id 2 gives index 1, which gets the built text, while every tier is
	/// greyed and has its collider disabled.
	/// </summary>
	public virtual void almsButtonShow(int id)
	{
		id_value = id - 1;
		for (int i = 0; i < bu_picture.Length; i++)
		{
			if (i == id_value)
			{
				bu_font[i].text = LocLang.GetLocString("yao_yijJianShe");
				bu_font[i].color = Color.gray;
				bu_picture[i].gameObject.GetComponent<Collider>().enabled = false;
			}
			else
			{
				bu_font[i].text = LocLang.GetLocString("yao_build");
				bu_font[i].color = Color.gray;
				bu_picture[i].gameObject.GetComponent<Collider>().enabled = false;
			}
		}
	}

	public virtual void buJiSetMes()
	{
		bj_label0.text = LocLang.GetLocString("yao_dangQianGX");
		bj_label1.text = LocLang.GetLocString("yao_buJiTime").Replace("{1}", (PlayerUnionData.unionConfigGuild["spl_time"] as string));
		// The reward labels are filled only for a positive guild level, keyed by level.
		if (PlayerUnionData.singleTon.playerUnionLevel > 0)
		{
			bj_label2.text = (PlayerUnionData.unionConfigSupply[level] as Hashtable)["spl_badge"] as string;
			bj_label2_1.text = (PlayerUnionData.unionConfigSupply[level] as Hashtable)["spl_sp"] as string;
			bj_label3.text = LocLang.GetLocString("yao_bujiLable");
			contribution.text = LocLang.GetLocString("yao_gongxian").Replace("{1}", (PlayerUnionData.unionConfigGuild["spl_dkp"] as string));
		}
		// A negative cooldown shows the active claim button; otherwise the grey one is shown with
		// the same text.
		if (!(PlayerUnionData.singleTon.playerUnionSupplyCD >= 0))
		{
			bj_buttonLingt.SetActive(true);
			bj_lingQuLableLinght.text = LocLang.GetLocString("yao_lingQu");
			bj_buttonHui.SetActive(false);
		}
		else
		{
			bj_buttonLingt.SetActive(false);
			bj_buttonHui.SetActive(true);
			bj_lingQuLableHui.text = LocLang.GetLocString("yao_lingQu");
		}
	}

	public virtual IEnumerator BuJiButtonClick()
	{
		// Deducts the configured "spl_dkp" locally first; the guild/supply request is sent only if
		// that succeeds.
		int dkpCost = int.Parse(PlayerUnionData.unionConfigGuild["spl_dkp"] as string);
		if (PlayerData.singleTon.AddOrConsumeDkp(-dkpCost))
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("guild/supply/", form, resultHash, true));
			if (resultHash.isValid)
			{
				// The "supply" value becomes the new cooldown, and the claim button switches to
				// its grey state.
				PlayerUnionData.singleTon.playerUnionSupplyCD = float.Parse(resultHash.hash["supply"] as string);
				bj_buttonLingt.SetActive(false);
				bj_buttonHui.SetActive(true);
				bj_lingQuLableHui.text = LocLang.GetLocString("yao_lingQu");
			}
		}
	}

	public virtual void Main()
	{
	}
}
