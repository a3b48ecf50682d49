/*
 * Sends form posts to the game servers as coroutines, parses each JSON reply into a NetDataHash,
 * and copies the fields it recognises into player, union, timer and inventory state. A request is
 * built from a WWWForm, or from a WWWFormSec whose myForm is sent after CRC32Encrypt. The player
 * id, token and version fields are added to the form, and a blocking popup may be shown while the
 * request is awaited. DealDataValid first decides whether a reply counts as success. Only a valid
 * reply goes on to the long field-by-field update. Callers read the outcome from the NetDataHash
 * they pass in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// Scene-persistent component. Its first instance becomes the shared singleTon that other code
/// reaches through the static field.
/// </summary>
[Serializable]
public class NetDatatransformer  : MonoBehaviour {
	/// <summary>
	/// The field is static, so it is shared by every instance and is not stored in scenes.
	/// </summary>
	[NonSerialized]
	public static NetDatatransformer singleTon;
	/// <summary>
	/// Reply codes in this list that have no dedicated branch in DealDataValid are shown through
	/// the localization key "RC_" plus the code, and the reply counts as failed.
	/// </summary>
	public List<string> gentelRC = new List<string>();
	/// <summary>
	/// When set, raw reply text is written to the Unity log.
	/// </summary>
	public bool debug = false;

	/// <summary>
	/// The first instance claims the singleton and survives scene loads. Any later copy destroys
	/// its own GameObject, so only one stays active.
	/// </summary>
	public virtual void Start () {
		if (singleTon == null) {
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		} else if (singleTon != this) {
			Destroy(gameObject);
		}
	}

	public virtual void Update () {
	}

	/// <summary>
	/// Disposes the request only while it is still running. A finished request is left alone.
	/// </summary>
	public virtual void YieldDestroyWWW ( WWW www , float timeOut  ) {
		if (!(www.isDone))
			www.Dispose();
	}

	/// <summary>
	/// Posts to the master server address instead of the service addresses. It makes a single
	/// attempt with no retry and does not take the player id or token.
	/// </summary>
	public virtual System.Collections.IEnumerator SendMasterServerData ( string address , WWWForm form , NetDataHash returnHash  )  {
		form.AddField("v", GlobalOption.playerVersion);
		Hashtable headers = form.headers;
		byte[] rawData = form.data;
		headers["enctype"] = "multipart/form-data";
		WWW w = null;
		w = new WWW(GlobalOption.masterServerAd+address, rawData, headers);
		// Clears any popup callback before showing the wait popup. CancelAsshole must run after
		// the yield, or the popup stays up.
		PopupManager.SetCallBack(null, String.Empty);
		PopupManager.CallAsshole(String.Empty);
		yield return w;
		PopupManager.CancelAsshole();
		// A null returnHash is replaced locally, so a caller that passed null has nothing to read
		// the result from.
		if (returnHash == null) returnHash = new NetDataHash();
		// Any transport error marks the result invalid and reports a network failure to PlayerData
		// before anything is parsed.
		if (!(String.IsNullOrEmpty(w.error))) {
			print(w.error+"\n"+address);
			PlayerData.singleTon.NetSuck(true);
			returnHash.isValid = false;
			yield break;
		}
		if (debug)
			Debug.Log(w.text);
		returnHash.rawData = w.text;
		returnHash.hash = JSON.ParseJSON(w.text);
		// The parsed table's validity depends on DealDataValid, which may show popups or adjust
		// player state as a side effect.
		returnHash.isValid = DealDataValid(returnHash.hash);
		Debug.Log(returnHash.isValid);
	}

	/// <summary>
	/// Convenience overload that leaves needSec false, so the request goes to the normal service
	/// address.
	/// </summary>
	public virtual System.Collections.IEnumerator SendData ( string address , object sendData , NetDataHash returnHash , bool needAsshole = true )  {
		yield return StartCoroutine(SendData(address, sendData, returnHash, needAsshole, false));
	}

	/// <summary>
	/// Runs at most two attempts. A transport error on the first attempt loops back and resends,
	/// and only the second failure is reported. Only an exact WWWForm or WWWFormSec is accepted;
	/// any other type, subclasses included, fails at once with isValid false.
	/// </summary>
	public virtual System.Collections.IEnumerator SendData ( string address , object sendData , NetDataHash returnHash , bool needAsshole , bool needSec  )  {
		// One retry is allowed. The value 1 gives two requests in total before the failure is
		// reported.
		int retry = 1;
		WWWForm form = null;
		for (;;) {
			// The type comparison is exact, so a subclass of WWWForm falls to the else branch.
			if (RuntimeServices.EqualityOperator(sendData.GetType(), typeof(WWWForm))) {
				form = sendData as WWWForm;
				// uid and token are added only when PlayerData exists and holds non-empty values,
				// so requests made before login carry just the version.
				if (PlayerData.singleTon != null && !(String.IsNullOrEmpty(PlayerData.singleTon.playerId)))
					form.AddField("uid", PlayerData.singleTon.playerId);
				if (PlayerData.singleTon != null && !(String.IsNullOrEmpty(PlayerData.singleTon.playerToken)))
					form.AddField("token", PlayerData.singleTon.playerToken);
				form.AddField("v", GlobalOption.playerVersion);
			} else if (RuntimeServices.EqualityOperator(sendData.GetType(), typeof(WWWFormSec))) {
				WWWFormSec formSec = sendData as WWWFormSec;
				if (PlayerData.singleTon != null && !(String.IsNullOrEmpty(PlayerData.singleTon.playerId)))
					formSec.AddField("uid", PlayerData.singleTon.playerId);
				if (PlayerData.singleTon != null && !(String.IsNullOrEmpty(PlayerData.singleTon.playerToken)))
					formSec.AddField("token", PlayerData.singleTon.playerToken);
				formSec.AddField("v", GlobalOption.playerVersion);
				// Encryption must come after every AddField, because myForm is read only once the
				// secure form is finalised.
				formSec.CRC32Encrypt();
				form = formSec.myForm;
			} else {
				returnHash.isValid = false;
				yield break;
			}
			Hashtable headers = form.headers;
			byte[] rawData = form.data;
			headers["enctype"] = "multipart/form-data";
			WWW w = null;
			if (address.Contains("http://"))
				w = new WWW(address, rawData, headers);
			else if (needSec)
				w = new WWW(GlobalOption.serviceSecAd+address, rawData, headers);
			else
				w = new WWW(GlobalOption.serviceAd+address, rawData, headers);
			// With needAsshole false, the request runs silently with no blocking popup.
			if (needAsshole) {
				PopupManager.SetCallBack(null, String.Empty);
				PopupManager.CallAsshole(String.Empty);
			}
			yield return w;
			if (needAsshole)
				PopupManager.CancelAsshole();
			if (returnHash == null) returnHash = new NetDataHash();
			// On the first error, retry drops from 1 to 0 and the loop rebuilds and resends. On
			// the second error, the failure is logged and reported.
			if (!(String.IsNullOrEmpty(w.error))) {
				if (retry > 0) {
					retry--;
					continue;
				} else {
					print(w.error+"\n"+address);
					PlayerData.singleTon.NetSuck(true);
					returnHash.isValid = false;
					yield break;
				}
			}
			// Any exception during parsing or updating, such as int.Parse on a non-numeric field,
			// is caught below. Fields applied before the exception stay applied.
			try {
				if (debug)
					Debug.Log(w.text+"\nform: "+address);
				returnHash.rawData = w.text;
				returnHash.hash = JSON.ParseJSON(w.text);
				returnHash.isValid = DealDataValid(returnHash.hash);
				// An invalid reply leaves the try at once, so none of the player state below is
				// touched. The raw text and parsed hash are still stored for the caller.
				if (!(returnHash.isValid))
					break;
				// Each numeric field is coerced to a string before parsing. With TryParse, an
				// unparsable value sets the target field to 0 instead of throwing.
				if (returnHash.hash.Contains("money")) {
					object temp = returnHash.hash["money"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerMoney);
				}
				if (returnHash.hash.Contains("gem")) {
					object temp = returnHash.hash["gem"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerGem);
				}
				if (returnHash.hash.Contains("gem_dec")) {
					object temp = returnHash.hash["gem_dec"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					ConsumeActivityManager.UpDateConsumeGem(int.Parse((string)temp));
				}
				if (returnHash.hash.Contains("badge")) {
					object temp = returnHash.hash["badge"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerBadge);
				}
				if (returnHash.hash.Contains("sp")) {
					object temp = returnHash.hash["sp"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					double.TryParse((string)temp, out PlayerData.singleTon.playerEnergy);
				}
				if (returnHash.hash.Contains("maxsp")) {
					object temp = returnHash.hash["maxsp"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					float.TryParse((string)temp, out PlayerData.singleTon.playerEnergyMax);
					StaticUIManager.singleTon.FuelCapChanged();
				}
				if (returnHash.hash.Contains("bp")) {
					object temp = returnHash.hash["bp"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					double.TryParse((string)temp, out PlayerData.singleTon.playerBattleEnergy);
				}
				if (returnHash.hash.Contains("maxbp")) {
					object temp = returnHash.hash["maxbp"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					float.TryParse((string)temp, out PlayerData.singleTon.playerBattleEnergyMax);
				}
				// "pow" is read with an as-cast, so a non-string value gives null, TryParse fails,
				// and playerBR becomes 0.
				if (returnHash.hash.Contains("pow"))
					int.TryParse(returnHash.hash["pow"] as string, out PlayerData.singleTon.playerBR);
				// Entries under "teqps" are merged into "parts", overwriting equal keys, or become
				// "parts" when none exists. "teqps" is then removed so that only "parts" is
				// imported below.
				if (returnHash.hash.Contains("teqps")) {
					if (returnHash.hash.Contains("parts")) {
						foreach (DictionaryEntry de in returnHash.hash["teqps"] as Hashtable) {
							(returnHash.hash["parts"] as Hashtable)[de.Key as string] = de.Value as Hashtable;
						}
					} else
						returnHash.hash["parts"] = returnHash.hash["teqps"] as Hashtable;
					returnHash.hash.Remove("teqps");
				}
				if (returnHash.hash.Contains("parts")) {
					List<EquipInstance> newEqArray = RandomEquipManager.ImportEquips(returnHash.hash["parts"] as Hashtable);
					PlayerData.singleTon.AddEquipList(newEqArray);
				}
				// The flag counts as set whenever its string contains "true". A non-string value
				// gives null and throws, and the throw is caught below.
				if (returnHash.hash.Contains("new_msg") && (returnHash.hash["new_msg"] as string).Contains("true"))
					WarningManager.AddWarning("new_msg", String.Empty, 0, 0, String.Empty);
				float oldLevel = new float();
				float newLevel = new float();
				float foo1 = new float();
				float foo2 = new float();
				// The fractional level is the level plus exp divided by expToNext. For example,
				// level 5 with 30 of 120 exp gives 5.25. A non-positive expToNext gives level plus
				// 0.999, which avoids dividing by zero.
				if (PlayerData.singleTon.playerExpToNext <= 0)
					oldLevel = PlayerData.singleTon.playerLevel+0.999f;
				else {
					oldLevel = (float)PlayerData.singleTon.playerLevel;
					foo1 = (float)PlayerData.singleTon.playerExp;
					foo2 = (float)PlayerData.singleTon.playerExpToNext;
					oldLevel+=foo1/foo2;
				}
				if (returnHash.hash.Contains("exp")) {
					object temp = returnHash.hash["exp"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerExp);
				}
				if (returnHash.hash.Contains("upexp")) {
					object temp = returnHash.hash["upexp"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerExpToNext);
				}
				if (returnHash.hash.Contains("level")) {
					object temp = returnHash.hash["level"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerLevel);
					PlayerData.singleTon.playerLevelString = string.Empty+PlayerData.singleTon.playerLevel;
				}
				// Uses the same formula after the reply's exp, upexp and level are applied.
				// AwardDisplayer receives both values so it can show progress between them.
				if (PlayerData.singleTon.playerExpToNext <= 0)
					newLevel = PlayerData.singleTon.playerLevel+0.999f;
				else {
					newLevel = (float)PlayerData.singleTon.playerLevel;
					foo1 = (float)PlayerData.singleTon.playerExp;
					foo2 = (float)PlayerData.singleTon.playerExpToNext;
					newLevel+=foo1/foo2;
				}
				// Any positive "lv_up" count cools down all supports. A non-numeric value throws
				// and is caught below.
				if (returnHash.hash.Contains("lv_up")) {
					object temp = returnHash.hash["lv_up"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					if (int.Parse((string)temp) > 0)
						SupportManager.singleTon.CoolDownAllSupports();
				}
				if (returnHash.hash.Contains("exp_add")) {
					object temp = returnHash.hash["exp_add"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerXpChange);
				}
				if (returnHash.hash.Contains("pvp_level")) {
					object temp = returnHash.hash["pvp_level"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerPvpLevel);
					PlayerData.singleTon.playerPvpLevelString = string.Empty+PlayerData.singleTon.playerPvpLevel;
				}
				if (returnHash.hash.Contains("pvp_exp")) {
					object temp = returnHash.hash["pvp_exp"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerPvpExp);
				}
				if (returnHash.hash.Contains("pvp_cd")) {
					object temp = returnHash.hash["pvp_cd"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					float.TryParse((string)temp, out Timer.singleTon.pvpCd);
					// A positive cooldown is lengthened by 3. For example, 10 becomes 13. Zero or
					// negative values are kept as parsed.
					if (Timer.singleTon.pvpCd > 0) Timer.singleTon.pvpCd = (float)((float)Timer.singleTon.pvpCd+3);
				}
				if (returnHash.hash.Contains("free_war")) {
					object temp = returnHash.hash["free_war"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					double.TryParse((string)temp, out Timer.freewar);
				}
				if (returnHash.hash.Contains("task"))
					WarningManager.AddWarning("MissionManager", String.Empty, 0, 0, "MissionManager");
				// Rank and elo are applied only when their values are strings. Other JSON types
				// are skipped.
				if (returnHash.hash.Contains("rank") && RuntimeServices.EqualityOperator(returnHash.hash["rank"].GetType(), typeof(string))) {
					object temp = returnHash.hash["rank"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerPvpLader);
				}
				if (returnHash.hash.Contains("elo") && RuntimeServices.EqualityOperator(returnHash.hash["elo"].GetType(), typeof(string))) {
					object temp = returnHash.hash["elo"];
					if (!(temp is string)) temp = (string)RuntimeServices.Coerce(temp, typeof(string));
					int.TryParse((string)temp, out PlayerData.singleTon.playerPvpScore);
				}
				if (returnHash.hash.Contains("has_frd_apply") && (returnHash.hash["has_frd_apply"] as string).Contains("true"))
					WarningManager.AddWarning("friend", String.Empty, 0, 0, String.Empty);
				if (returnHash.hash.Contains("sp_cost")) {
					// The first array element goes to halfFuelPrice and the second to fuelPrice.
					// An array with fewer than two elements throws, and the throw is caught below.
					int.TryParse((returnHash.hash["sp_cost"] as UnityScript.Lang.Array)[0] as string, out PlayerData.halfFuelPrice);
					int.TryParse((returnHash.hash["sp_cost"] as UnityScript.Lang.Array)[1] as string, out PlayerData.fuelPrice);
				}
				if (returnHash.hash.Contains("gift") && (returnHash.hash["gift"] as string).Contains("true"))
					GiftManager.haveGift = true;
				if (returnHash.hash.Contains("rechg")) {
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Iap_ThankYouInfo"), "OK");
					PlayerData.needCheckPurchase = false;
				}
				if (returnHash.hash.Contains("newboss"))
					PveEventManager.haveNewBoss = true;
				// Merges "tchips" into "chips" the same way "teqps" is merged into "parts", but
				// here each value is cast to string.
				if (returnHash.hash.Contains("tchips")) {
					if (returnHash.hash.Contains("chips")) {
						foreach (DictionaryEntry de in returnHash.hash["tchips"] as Hashtable) {
							(returnHash.hash["chips"] as Hashtable)[de.Key as string] = de.Value as string;
						}
					} else
						returnHash.hash["chips"] = returnHash.hash["tchips"] as Hashtable;
					returnHash.hash.Remove("tchips");
				}
				if (returnHash.hash.Contains("chips"))
					PlayerData.singleTon.SetShardsCount(returnHash.hash["chips"] as Hashtable);
				if (returnHash.hash.Contains("props"))
					ItemManager.singleTon.SetItemsCount(returnHash.hash["props"] as Hashtable, false);
				if (returnHash.hash.Contains("buff") && RuntimeServices.EqualityOperator(returnHash.hash["buff"].GetType(), typeof(Hashtable)))
					Timer.singleTon.SetBuffs(returnHash.hash["buff"] as Hashtable, false);
				// These fields use int.Parse and double.Parse, so a missing or malformed value
				// throws into the catch instead of defaulting to 0.
				if (returnHash.hash.Contains("leading"))
					PlayerData.singleTon.playerIpFromNet = int.Parse(returnHash.hash["leading"] as string);
				if (returnHash.hash.Contains("vip"))
					PlayerData.singleTon.playerVipLevel = int.Parse(returnHash.hash["vip"] as string);
				if (returnHash.hash.Contains("vipexp"))
					PlayerData.singleTon.playerVipExp = int.Parse(returnHash.hash["vipexp"] as string);
				// A changed union id resets the stored union data before the new id is saved. Chat
				// joins the union only when the new id is non-empty.
				if (returnHash.hash.Contains("gid") && PlayerUnionData.singleTon.playerUnionId != (returnHash.hash["gid"] as string)) {
					PlayerUnionData.singleTon.ResetUnionData();
					PlayerUnionData.singleTon.playerUnionId = returnHash.hash["gid"] as string;
					if (!(String.IsNullOrEmpty(PlayerUnionData.singleTon.playerUnionId))) ChatManager.JoinUnion();
				}
				if (returnHash.hash.Contains("dkp"))
					PlayerUnionData.singleTon.playerUnionDkp = int.Parse(returnHash.hash["dkp"] as string);
				if (returnHash.hash.Contains("maxdkp"))
					PlayerUnionData.singleTon.playerUnionTotalDkp = int.Parse(returnHash.hash["maxdkp"] as string);
				if (returnHash.hash.Contains("office"))
					PlayerUnionData.singleTon.playerUnionOffice = returnHash.hash["office"] as string;
				if (returnHash.hash.Contains("alms"))
					PlayerUnionData.singleTon.playerUnionAlmsCD = double.Parse(returnHash.hash["alms"] as string);
				if (returnHash.hash.Contains("supply"))
					PlayerUnionData.singleTon.playerUnionSupplyCD = double.Parse(returnHash.hash["supply"] as string);
				if (returnHash.hash.Contains("joincd"))
					PlayerUnionData.singleTon.playerUnionJoinCD = double.Parse(returnHash.hash["joincd"] as string);
				if (returnHash.hash.Contains("elite_info"))
					LevelManager.singleTon.IntiEliteLevelData(returnHash.hash["elite_info"] as UnityScript.Lang.Array);
				if (returnHash.hash.Contains("freelucky"))
					Timer.singleTon.SetFreeGachaTime(returnHash.hash["freelucky"] as Hashtable);
				// Runs last, after every state update, and receives the whole reply together with
				// the before and after fractional levels.
				AwardDisplayer.singleTon.GenerateItemList(returnHash.hash, oldLevel, newLevel);
			} catch (Exception e) {
				returnHash.isValid = false;
				returnHash.error = Convert.ToString(e);
				Debug.Log("Parse error: "+Convert.ToString(e)+" "+returnHash.rawData);
			}
			// Success, and a parse failure caught above, both end the loop. Only the retry path
			// continues it.
			break;
		}
	}

	/// <summary>
	/// Decides whether a parsed reply counts as success. Checks run in a fixed order: the version
	/// key, then ERR, then MSG, then rc. Each failing branch reports the problem itself before
	/// returning false.
	/// </summary>
	public virtual bool DealDataValid ( Hashtable hash  ) {
		// The presence of a "v" key alone marks a version mismatch, whatever its value.
		if (hash.Contains("v")) {
			PlayerData.singleTon.VersionSuck();
			return false;
		}
		// An ERR key with an empty or non-string value does not fail the reply, and checking
		// continues.
		if (hash.Contains("ERR")) {
			string err = hash["ERR"] as string;
			if (!(String.IsNullOrEmpty(err))) {
				PlayerData.singleTon.ServerMsg(err);
				return false;
			}
		}
		// MSG only shows a message. It never makes the reply fail.
		if (hash.Contains("MSG")) {
			string err = hash["MSG"] as string;
			if (!(String.IsNullOrEmpty(err))) PlayerData.singleTon.ServerGentleMsg(err);
		}
		// Spaces are removed before the comparison, so " 0 " counts as "0". A reply without an rc
		// key passes.
		if (hash.Contains("rc")) {
			string rcStr = hash["rc"].ToString().Replace(" ", string.Empty);
			// The "0" code is removed from the table, so later code never sees it.
			if (rcStr == "0") {
				hash.Remove("rc");
				return true;
			}
			if (rcStr == "FriendNumLimited") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_FriendLimit"), "OK");
				return false;
			}
			if (rcStr == "OtherFriendNumLimited") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_OtherFriendLimit"), "OK");
				return false;
			}
			if (rcStr == "PltCodeError") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_GiftCodeError"), "OK");
				return false;
			}
			if (rcStr == "BossEscaped") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_BossEscaped"), "OK");
				return false;
			}
			if (rcStr == "BossDead") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_BossDead"), "OK");
				return false;
			}
			if (rcStr == "InvCodeError") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_InviterInvalid"), "OK");
				return false;
			}
			if (rcStr == "Truce") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Pvp_Locked"), "OK");
				return false;
			}
			if (rcStr == "MoneyNotEnough") {
				// Each resource shortfall passes a very large negative amount to the matching
				// AddOrConsume method on PlayerData.
				PlayerData.singleTon.AddOrConsumeMoney(-99999999);
				return false;
			}
			if (rcStr == "GemNotEnough") {
				PlayerData.singleTon.AddOrConsumeGem(-99999999);
				return false;
			}
			if (rcStr == "SpNotEnough") {
				PlayerData.singleTon.AddOrConsumeEnergy(-99999999);
				return false;
			}
			if (rcStr == "BpNotEnough") {
				PlayerData.singleTon.AddOrConsumeBattleEnergy(-99999999);
				return false;
			}
			if (rcStr == "BadgeNotEnough") {
				PlayerData.singleTon.AddOrConsumeBadge(-99999999);
				return false;
			}
			if (rcStr == "ApplyOverage") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_ApplyTooMuch"), "OK");
				return false;
			}
			if (rcStr == "CanntImpeach") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_CanntImpeach"), "OK");
				return false;
			}
			if (rcStr == "NameConflict") {
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("_NameConflict"), "OK");
				return false;
			}
			// Codes in gentelRC always fail. A popup appears only when a localized message exists
			// for them.
			if (gentelRC.Contains(rcStr)) {
				string message = LocLang.GetLocString("RC_" + rcStr);
				if (!(String.IsNullOrEmpty(message))) {
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, message, "OK");
				}
				return false;
			}
			// Any other code is treated as a data error and reported to PlayerData.
			PlayerData.singleTon.DataSuck(true);
			Debug.Log("Server report error: "+rcStr);
			return false;
		}
		// Reached only when there is no version key, no non-empty ERR and no rc key.
		return true;
	}

	public virtual void Main () {
	}
}
