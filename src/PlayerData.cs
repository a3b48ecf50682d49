/*
 * Keeps the signed-in player's profile in one component that survives scene loads, and fills it
 * and many static managers from the game server. ContinueLoading first awaits RefleshNetConfig,
 * which polls the config version and pulls the full config through GetNetConfig when it changed.
 * It then posts the login form and hands the reply to LoadDateFromWeb. OnApplicationPause repeats
 * that login on resume, and OnLevelWasLoaded re-checks the config version on scene changes. The
 * remaining methods check balances before a spend, keep the equipment list, and answer popups
 * whose replies come back to methods named by string in PopupManager.SetCallBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Several public methods here, such as ConnectFail, VersionSuckCb, PlayerBanned and TestAddGem,
/// are named only as strings passed to PopupManager.SetCallBack, so renaming one means changing
/// that string too.
/// </summary>
[System.Serializable]
public class PlayerData : MonoBehaviour {

	/// <summary>
	/// Claimed by the first Awake. Later copies of the component destroy their own GameObject.
	/// </summary>
	[System.NonSerialized]
	public static PlayerData singleTon;
	[System.NonSerialized]
	public static bool nothingChange=true;
	
	// 服务器配置信息
	[System.NonSerialized]
	public static bool webConfigReady=true;
	/// <summary>
	/// Copied from the config's base "ZCSDK" entry in GetNetConfig, and stays empty until a config
	/// pull succeeds.
	/// </summary>
	[System.NonSerialized]
	public static string enableZCPay=string.Empty;

	// 记录临时变量
	public bool	newUser;
	
	/// <summary>
	/// Indexed by player level from 0 to maxLv and filled from each level row's "leading" value.
	/// GetStandardIp reads it.
	/// </summary>
	public int[]	playerStandardIpArray;
	/// <summary>
	/// Indexed by PVP level and filled from each level row's "pvp_leading" value. GetBonusIp reads
	/// it.
	/// </summary>
	public int[]	playerBonusIpArray;
	/// <summary>
	/// Parsed from the login reply's "leading" field, and GetCurIp() returns it unchanged.
	/// </summary>
	public int	playerIpFromNet;
	/// <summary>
	/// Sized maxPvpLv, not maxPvpLv+1 like the other PVP tables, so a level row keyed exactly
	/// maxPvpLv is not stored here. GetPvpXp uses it as the experience table.
	/// </summary>
	public int[]	playerPvpXpArray;
	/// <summary>
	/// Per-level "package" value from the config level table.
	/// </summary>
	public int[]	playerPartsMax;
	/// <summary>
	/// Per-level "max_friend" value. GetLevelUpInfo reads both [playerLevel-1] and [playerLevel],
	/// so it needs playerLevel of at least 1.
	/// </summary>
	public int[]	playerFriendsCountMax;
	/// <summary>
	/// Per-PVP-level fractions from "attack". GetLevelUpInfo multiplies them by 100 for display, so
	/// 0.05 shows as 5%.
	/// </summary>
	public float[]	playerUnitAttackBonusArry;
	/// <summary>
	/// Per-PVP-level "hp" fraction, shown in the same way as the attack bonus.
	/// </summary>
	public float[]	playerUnitHpBonusArry;
	public float[]	playerMoneyBonus;
	public float[]	playerExpBonus;
	/// <summary>
	/// Per-level "sp_add" value from the config level table.
	/// </summary>
	public float[]	playerBonusFuelArray;
	/// <summary>
	/// Filled by GetNetConfig from the config "vip" table, using each key as an index. GetNetConfig
	/// does not allocate it, so its length must cover every key the server sends.
	/// </summary>
	public int[]	playerVipExpArray;
	/// <summary>
	/// Each entry is matched to the config "vipgift" table through its serverKey. An entry whose
	/// key is absent keeps whatever it held before.
	/// </summary>
	public VipGift[] playerVipGiftArray;

	/// <summary>
	/// The unit and part strings are used only by the offline branch of ContinueLoading. The
	/// newPlayer variants are the defaults when nothing is stored in PlayerPrefSec.
	/// </summary>
	public string playerUnitStr;
	public string newPlayerUnitStr;
	public string playerPartStr;
	public string newPlayerPartStr;
	/// <summary>
	/// In the offline branch this defaults to "0" when no stored value exists.
	/// </summary>
	public string levelProgressStr;
	public string playerTimerStr;
	public string playerSkillStr;
	public string playerMissionProgressStr;
	/// <summary>
	/// Slot order joined by "{n}". LoadDateFromWeb turns the server's commas into that separator,
	/// and ExportSelfAsFriend copies it out.
	/// </summary>
	public string playerUnitsBattleArrangeStr;
	/// <summary>
	/// Cleared together with playerToken whenever the "Start" scene loads.
	/// </summary>
	public string playerId;
	public string playerToken;
	public bool saving=false;

        // 玩家好友邀请码
        public string inviterId;
        public double lastSaveTime;

	/// <summary>
	/// Config version behind the currently loaded static data. RefleshNetConfig pulls a new config
	/// only when the server version differs, and CheckConfigAndEvent goes back to Start on a
	/// mismatch.
	/// </summary>
	public string webConfigVersion;
	/// <summary>
	/// Activity name from sys/activity/stat. Update counts curEventContinue down and clears this
	/// field when the count reaches zero.
	/// </summary>
	public string curEventType;
	public float curEventContinue;
	/// <summary>
	/// Starts at MinValue, so the first CheckConfigAndEvent call is never skipped by the
	/// 1800-second throttle.
	/// </summary>
	public System.DateTime lastCheckVersionTime=System.DateTime.MinValue;
	
	// 游戏玩家数据

	public List<UnitData> playerUnits=new List<UnitData>();
	public List<UnitData> playerUnitsBackup=new List<UnitData>();
	// player's equip
	public List<EquipInstance> playerParts=new List<EquipInstance>();
	
	public string playerName;
	public int playerAvatar;
	public int playerSide;
	public int playerLevel;
	public int playerExp;
	public int playerExpToNext;
	public int playerPvpLevel;
	public int playerPvpExp;
	public int playerVipLevel;
	public int playerVipExp;
	/// <summary>
	/// Parsed as a double from "sp". AddOrConsumeEnergy compares against it, and RefillFuel sets it
	/// to playerEnergyMax.
	/// </summary>
	public double playerEnergy;
	/// <summary>
	/// Defaults to 100 but is overwritten from "maxsp" on login. If that field cannot be parsed,
	/// TryParse leaves 0.
	/// </summary>
	public float playerEnergyMax=100;
	public double playerBattleEnergy;
	public float playerBattleEnergyMax;
	public int playerMoney;
	public int playerGem;
	public int playerBR;	//当前实时总突击力。
	public int playerBRLast;
	public int playerSupportBR;//当前实时总支援突击力。
	public string playerSupportUnitString;//支援计算用的小人设置
	public string playerTurtProgress;
	
	/// <summary>
	/// Three storage capacities from the login "pkg_size" array. GetPartsCurCount counts index 0 as
	/// "Chassic", index 1 as the shell, engine, armor and radio types, and index 2 as "Driver".
	/// </summary>
	public int[] playerBackPackExtend;
	/// <summary>
	/// Storage category that ChekPartCountAvailible last checked. TryExtendBackPack and
	/// ExtendBackPackAnswer both index price and size arrays with it, so it must stay 0 to 2.
	/// </summary>
	public int partCheckIndex=0;
	
	/// <summary>
	/// Taken from element 0 of the login "elo" array, while playerPvpScore comes from element 1.
	/// </summary>
	public int playerPvpLader;
	public int playerPvpScore;
	public int playerPvpWin;
	public int playerPvpLose=0;
	public int playerXpChange=0;
	public int playerBadge;

	/// <summary>
	/// The list and partShardsDic share the same ShardSlot objects. GetNetConfig rebuilds both
	/// together, so a count changed through one is seen through the other.
	/// </summary>
	public  List<ShardSlot> partShards= new List<ShardSlot>(); //碎片的简化结构
	public Dictionary<string,ShardSlot> partShardsDic= new Dictionary<string, ShardSlot>(); 
	
	public int moneyCheckForCheat;
	public int gemCheckForCheat;
	public double energyCheckForCheat;
	public string moneyStrCheckForCheat;
	public string gemStrCheckForCheat;
	public string energyStrCheckForCheat;

	/// <summary>
	/// Snapshots of the level values, taken when CheckCheat starts and compared against the live
	/// values every cycle.
	/// </summary>
	public string playerLevelString;
	public string playerPvpLevelString;
	public string playerExpString;
	
	/// <summary>
	/// A single reused object. ExportSelfAsFriend overwrites its fields and returns it, so callers
	/// get the same instance every time.
	/// </summary>
	public FriendData selfAsFriend=new FriendData();
	#region init,load,save
	/// <summary>
	/// Acts as a stack of UI objects for the Escape key. Update sends "OnClick" to the last entry.
	/// </summary>
	public List<GameObject> backList=new List<GameObject>();
	
	public string dropThisItemToParts;

	/// <summary>
	/// Gem price per storage category. The config "ext_pkg_gem" sets it first, the login
	/// "next_pkg_cost" can override it, and each successful extension replaces one entry.
	/// </summary>
	[System.NonSerialized]
	public static int[] extendPrice;
	/// <summary>
	/// Slots added per extension in each category, from the config "ext_pkg_size" list.
	/// </summary>
	[System.NonSerialized]
	public static int[] extendSize;
	/// <summary>
	/// ComfirmRefill builds the expected button labels from these four amounts and prices, so they
	/// must match the text of the popup that was shown.
	/// </summary>
	[System.NonSerialized]
	public static int halfFuelAmount;
	[System.NonSerialized]
	public static int fuelAmount;
	[System.NonSerialized]
	public static int halfFuelPrice;
	[System.NonSerialized]
	public static int fuelPrice;
	[System.NonSerialized]
	public static int levelEnergyBonus;
	
	/// <summary>
	/// Only the first instance becomes singleTon and is marked DontDestroyOnLoad. A later copy, for
	/// example from reloading a scene that contains this object, destroys its own GameObject. The
	/// !singleTon test uses Unity's object check, so a destroyed earlier instance counts as absent.
	/// </summary>
	public virtual void Awake() {	
		if(!singleTon){
			singleTon=this;
			DontDestroyOnLoad(gameObject);
		}else{
			if(singleTon!=this){Destroy(gameObject);}
		}
		
	}
	
	public virtual void Start () {
	}
	
	/// <summary>
	/// Treats Escape as a back button. It does nothing while a popup whose object name contains
	/// "Ass" is showing, while the tutorial or a level load is running, or in the MainGame scene
	/// when the back list is empty. Otherwise the top back-list entry is clicked, or, with no entry
	/// and no popup, the SDK binding's Exit is called.
	/// </summary>
	public virtual void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			bool thisSell=true;
			if(		PopupManager.IsDisplaying()
				  &&(PopupManager.singleTon.curDisPlayObj)
				  && PopupManager.singleTon.curDisPlayObj.name.Contains("Ass")	)									{thisSell=false;}
			else if(TurtManager.displaying)																		{thisSell=false;}
			else if(ApplicationLoader.loading)																	{thisSell=false;}
			else if(Application.loadedLevelName.Contains("MainGame") && backList.Count==0)						{thisSell=false;}

			if(thisSell){
				// The top entry is tested with Unity's object check, because a destroyed object
				// can still be in the list. Such an entry falls through to the exit branch.
				if(backList.Count>0 && backList[backList.Count-1])	{backList[backList.Count-1].SendMessage("OnClick");}
				else if(!PopupManager.IsDisplaying())				{UCGameSDKBinding.Exit();}
			}
		}
		
		// Event timers count down by Timer.deltaRealTime. For example, 5.0 seconds left reaches
		// zero after about five seconds of frames, and then the event type is cleared.
		if(curEventType!=string.Empty){
			curEventContinue-=Timer.deltaRealTime;
			if(curEventContinue<=0){curEventType=string.Empty;}
		}

	}
	
	/// <summary>
	/// Popup reply handler that quits only when the reply text equals the localized "_Yes" string.
	/// </summary>
	public virtual void QuitAnswer(string str){
		if(str==LocLang.GetLocString("_Yes")){
			Application.Quit();
		}
	}

	public virtual void AddToBackList(GameObject obj){
		backList.Add(obj);
	}
	
	public virtual void RemoveFromBackList(GameObject obj){
		// Remove takes out only the first matching entry, so an object added twice needs two calls
		// to leave the list.
		if(backList.Contains(obj)) backList.Remove(obj);
	}

	/// <summary>
	/// Covers only the config-refresh step of ContinueLoading. It is released before the login
	/// request is sent.
	/// </summary>
	private bool yieldLock;
	/// <summary>
	/// Startup sequence: refresh the server config, then log in online and feed the reply to
	/// LoadDateFromWeb, or read local prefs when forceOL is off. Both paths end in
	/// GameStart.singleTon.ContinueLoading, while every failure stops at a popup instead.
	/// </summary>
	public virtual IEnumerator	ContinueLoading(){
		if(yieldLock) yield break;
		yieldLock=true;
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallAsshole(string.Empty);
		yield return StartCoroutine(RefleshNetConfig());
		PopupManager.CancelAsshole();
		yieldLock=false;
		// Without a device id there is nothing to log in with, so loading stops at an error popup.
		if(GlobalOption.playerUdid==string.Empty || string.IsNullOrEmpty(GlobalOption.playerUdid)){
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_LoginError"),"OK");
			yield break;
		}
		if(GlobalOption.forceOL){
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallAsshole(string.Empty);
			
			WWWForm form = new WWWForm();
			// Account and password are sent only when account login is in use. The udid field is
			// always sent as the selected server key, an underscore and the device id, so server
			// key "s1" and id "abc" give "s1_abc".
			if(GlobalOption.usingPlayerAccount){
				form.AddField("aid",GlobalOption.playerAccount);
				form.AddField("password",GlobalOption.playerPassword);
			}
			form.AddField("udid",GlobalOption.selectServer.key+"_"+GlobalOption.playerUdid);
			form.AddField("device",SystemInfo.deviceModel);
			form.AddField("os",SystemInfo.operatingSystem);
			form.AddField("v",GlobalOption.playerVersion);
			
			// The form's raw bytes and headers are posted directly, with an enctype header added
			// to the form's own headers.
			Hashtable headers = form.headers;
			byte[] rawData = form.data;
			headers["enctype"] = "multipart/form-data";
			
			WWW w = new WWW(GlobalOption.serviceSecAd+"user/login/", rawData, headers);
			yield return w;
			
			PopupManager.CancelAsshole();
			
			// On a transport error the Retry button is routed to ConnectFail, which starts this
			// whole coroutine again.
			if(!string.IsNullOrEmpty(w.error)){
				print(w.error);
				PopupManager.SetCallBack(gameObject,"ConnectFail");
				PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_ConnectFail"),LocLang.GetLocString("_Retry"));
				yield break;
			}else{
				Hashtable hash = JSON.ParseJSON(w.text);
				
				// A non-empty ERR ends loading through ServerMsg, which stops this object's
				// coroutines and returns to Start. A non-empty MSG is only shown, and processing
				// goes on.
				if(hash.Contains("ERR") ){
					string errStr=hash["ERR"] as string;
					if(!string.IsNullOrEmpty(errStr)){
						singleTon.ServerMsg(errStr);
						yield break;
					}
				}
				if(hash.Contains("MSG") ){
					string msgStr=hash["MSG"] as string;
					if(!string.IsNullOrEmpty(msgStr)){
						singleTon.ServerGentleMsg(msgStr);
					}
				}
				//version sucks, lets notice the player
				if(hash.ContainsKey("v")){
					VersionSuck();
					yield break;
				}else if(hash.ContainsKey("rc")){
					AccountSuck();
					yield break;	
				}else{
                    // new_user is true only when its value contains "true". A missing key counts
                    // as false.
                    if (hash.ContainsKey("new_user"))
                        if ((hash["new_user"] as string).Contains("true"))
                        {
                            newUser = true;
                        }
                        else
                        {
                            newUser = false;
                        }
                    else
                        newUser = false;

					// A new user skips LoadDateFromWeb entirely. An existing user continues only
					// when that call returns true, since false means a popup is already showing.
					if(newUser){
					}else if(!LoadDateFromWeb(hash)) yield break;
					
					GameStart.singleTon.ContinueLoading();
				}
				
			}
		}else{
			//NerverOL, then load user data from local, should not use this code anymore.
			playerName=PlayerPrefSec.GetString("playerName","NoName");
			if(playerName==string.Empty) playerName="NoName";
			playerSide=PlayerPrefSec.GetInt("playerSide",1);
			playerAvatar=PlayerPrefSec.GetInt("playerAvatar",0);
			GlobalOption.playerFaction=playerSide;
			playerLevel=PlayerPrefSec.GetInt("playerLevel",1);
			playerExp=PlayerPrefSec.GetInt("playerExp");
			playerPvpLevel=PlayerPrefSec.GetInt("playerPvpLevel",1);
			playerPvpExp=PlayerPrefSec.GetInt("playerPvpExp");
			playerEnergy=PlayerPrefSec.GetFloat("playerEnergy",100);
			playerMoney=PlayerPrefSec.GetInt("playerMoney");
			playerGem=PlayerPrefSec.GetInt("playerGem");
			playerUnitStr=PlayerPrefSec.GetString("playerUnits",newPlayerUnitStr);
			playerPartStr=PlayerPrefSec.GetString("playerParts",newPlayerPartStr);
			levelProgressStr=PlayerPrefSec.GetString("levelProgressStr","0");
			playerTimerStr=PlayerPrefSec.GetString("playerTimerStr");
			playerSkillStr=PlayerPrefSec.GetString("playerSkillStr");
			playerMissionProgressStr=PlayerPrefSec.GetString("playerMissionProgressStr");
			// Default slot order lists slots 0 to 9 with slot 4 moved to the end.
			playerUnitsBattleArrangeStr=PlayerPrefSec.GetString("playerUnitsBattleArrangeStr","0{n}1{n}2{n}3{n}5{n}6{n}7{n}8{n}9{n}4");
			playerTurtProgress=PlayerPrefSec.GetString("playerTurtProgress",string.Empty);

			// recieve all the player data.
			playerParts=RandomEquipManager.ImportEquips(playerPartStr);
			playerUnits=ImportUnits(playerUnitStr);
			LevelManager.singleTon.ImportLevelProgress(levelProgressStr);
			Timer.singleTon.ImportTimeData(playerTimerStr);
			SupportManager.singleTon.ImportData(playerSkillStr);
			MissionManager.singleTon.ImportMissionsProg(playerMissionProgressStr);
			TurtManager.singleTon.SetProgress(playerTurtProgress);
			
			StartCoroutine(CheckCheat());
			
			GameStart.singleTon.ContinueLoading();
		}
	}
	
	/// <summary>
	/// Copies a login reply into this object and into static manager fields. It returns false after
	/// a version-too-low or banned popup, and true otherwise. Fields read with TryParse become 0
	/// when absent or malformed. Fields read with int.Parse or double.Parse, such as drawn_num and
	/// mopup_cd, throw instead.
	/// </summary>
	public virtual bool LoadDateFromWeb(Hashtable hash){
		// Warnings are cleared first because the warning section below rebuilds them from this
		// reply.
		WarningManager.ClearAll();
		StopCoroutine("CheckCheat");
		//version sucks, lets notice the player
		if(hash.ContainsKey("v")){
			VersionSuck();
			return false;
		}else{
			Timer.singleTon.GetServerTime(hash["time"] as string);
			playerId=hash["uid"] as string;
			playerToken=hash["token"] as string;

            string temp1 = hash["playable"] as string;
            // A "playable" value of "2" blocks play. The OK button leads to PlayerBanned, which
            // quits the application.
            if (temp1 == "2")//0,1Ok
            {
                PopupManager.SetCallBack(gameObject, "PlayerBanned");
                PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Net_Banned"), "OK");
                return false;
            }

			playerName=hash["nickname"] as string;
			// TryParse writes 0 when a value is missing or not numeric, so an absent field resets
			// the stored value rather than keeping it.
			int.TryParse(hash["element"] as string,out playerAvatar);
			int.TryParse(hash["job"] as string,out playerSide);
			GlobalOption.playerFaction=playerSide;
			int.TryParse(hash["level"] as string, out playerLevel);
			int.TryParse(hash["exp"] as string, out playerExp);
			int.TryParse(hash["upexp"] as string, out playerExpToNext);
			int.TryParse(hash["pvp_level"] as string, out playerPvpLevel);
			int.TryParse(hash["pvp_exp"] as string, out playerPvpExp);
			double.TryParse(hash["sp"] as string, out playerEnergy);
			float.TryParse(hash["maxsp"] as string, out playerEnergyMax);
			double.TryParse(hash["bp"] as string, out playerBattleEnergy);
			float.TryParse(hash["maxbp"] as string, out playerBattleEnergyMax);
			int.TryParse(hash["money"] as string, out playerMoney);
			int.TryParse(hash["gem"] as string, out playerGem);
			int.TryParse(hash["badge"] as string, out playerBadge);
			// Always allocates a new three-slot array, filled from the three elements of
			// "pkg_size".
			playerBackPackExtend=new int[3];
			int.TryParse((hash["pkg_size"] as UnityScript.Lang.Array)[0] as string,out playerBackPackExtend[0]);
			int.TryParse((hash["pkg_size"] as UnityScript.Lang.Array)[1] as string,out playerBackPackExtend[1]);
			int.TryParse((hash["pkg_size"] as UnityScript.Lang.Array)[2] as string,out playerBackPackExtend[2]);
			int.TryParse(hash["leading"] as string,out playerIpFromNet);
			int.TryParse(hash["vip"] as string,out playerVipLevel);
			int.TryParse(hash["vipexp"] as string,out playerVipExp);
			int.TryParse(hash["pow"] as string,out playerBR);
			inviterId = hash["invite_id"] as string;
			time = hash["time"] as string;
			register_time = hash["register_time"] as string;

            // The first active gift key is looked up in serverhash["base"], the config stored by
            // GetNetConfig, so a config pull must have happened before this. Its value is a comma
            // list: name, pay key, and a third part handed to NewPackage's timer.
            boons_gift_actv = (string[])(hash["boons_gift_actv"] as UnityScript.Lang.Array).ToBuiltin(typeof(string));
            if (boons_gift_actv.Length > 0)
            {
                string[] serverPointHash = System.Text.RegularExpressions.Regex.Split((serverhash["base"] as Hashtable)[boons_gift_actv[0]] as string, ",", RegexOptions.IgnoreCase);
                boons_gift_name = serverPointHash[0];
                boons_gift_paykey = serverPointHash[1];
                // Takes the text after the last underscore, so the key "gift_30" gives "30".
                boons_gift_BRCG = boons_gift_actv[0].Substring(boons_gift_actv[0].LastIndexOf("_") + 1);
                
                NewPackage.AddSetActiveTimerItem(boons_gift_name, serverPointHash[2]);

                if (boons_gift_actv.Length > 1 && boons_gift_actv[1] != null)
                {
                }
            }

			int.TryParse((hash["elo"] as UnityScript.Lang.Array)[0] as string, out playerPvpLader);
			int.TryParse((hash["elo"] as UnityScript.Lang.Array)[1] as string, out playerPvpScore);
			int.TryParse(hash["total_win"] as string, out playerPvpWin);
			int.TryParse(hash["total_lose"] as string, out playerPvpLose);
			// A positive PVP cooldown gets 3 seconds added, so 10 becomes 13. A zero cooldown
			// stays zero.
			float.TryParse(hash["pvp_cd"] as string, out Timer.singleTon.pvpCd);
			if(Timer.singleTon.pvpCd>0)
				Timer.singleTon.pvpCd += 3;
			double.TryParse(hash["free_war"] as string, out Timer.freewar);
			if(hash.Contains("gift") && (hash["gift"] as string).Contains("true")){
				GiftManager.haveGift=true;
			}
			if(hash.Contains("newboss") && (hash["newboss"] as string).Contains("true")){
				PveEventManager.haveNewBoss=true;
			}
			
			if(hash.Contains("drawn_num")){
				// A drawn_num of 0 sets the first-draw flag in slot 2 to 1, and a value of 1 sets
				// it to 0. Any other value leaves the flag unchanged.
				if(int.Parse(hash["drawn_num"] as string)==0 || int.Parse(hash["drawn_num"] as string)==1){
					BlackMarketManager.equipHaveFirstDraw[2]=1-int.Parse(hash["drawn_num"] as string);
				}
			}
			if(hash.Contains("has_drawn9") && (hash["has_drawn9"] as string).Contains("false")){
				BlackMarketManager.equipHaveFirstDraw[3]=1;
			}
			
			// Parts and units are rebuilt only in the Start, Menu and PlayerCreat scenes. A reload
			// made elsewhere, such as from OnApplicationPause, keeps the parts and units already
			// in memory.
			if(Application.loadedLevelName=="Start" || Application.loadedLevelName=="Menu" || Application.loadedLevelName =="PlayerCreat"){
				playerParts = RandomEquipManager.ImportEquips(hash["package"] as Hashtable);
				playerParts.AddRange(RandomEquipManager.ImportEquips(hash["tpkg"] as Hashtable));
				// Units are imported into 12 slots and linked to parts from the combined package
				// and tpkg list built just above.
				playerUnits = ImportUnits(hash["tanks"] as Hashtable, playerParts, 12); 
			}

			// Counts are zeroed before chips and tchips are applied, so a shard missing from both
			// ends at 0.
			ClearShardCount();
			SetShardsCount(hash["chips"] as Hashtable);
			SetShardsCount(hash["tchips"] as Hashtable);

			LevelManager.singleTon.ImportLevelProgressWithWebData(hash["tollgate"] as Hashtable,hash["tollgate_award_info"] as Hashtable);
			LevelManager.singleTon.IntiEliteLevelData(hash["elite"] as UnityScript.Lang.Array);
			LevelManager.swipeTimeLeft=double.Parse(hash["mopup_cd"] as string);
			
			SupportManager.singleTon.ImportDataFromWeb( hash["skills"] as Hashtable);
			playerMissionProgressStr=hash["sub_task_progress"] as string;
			
			// An empty formation falls back to slots 0 to 11. Otherwise commas become "{n}", so
			// "3,1,2" becomes "3{n}1{n}2".
			playerUnitsBattleArrangeStr=hash["formation"] as string;
	      	if(string.IsNullOrEmpty(playerUnitsBattleArrangeStr)){	playerUnitsBattleArrangeStr="0{n}1{n}2{n}3{n}4{n}5{n}6{n}7{n}8{n}9{n}10{n}11";}
			else playerUnitsBattleArrangeStr=playerUnitsBattleArrangeStr.Replace(",","{n}");
				
			playerTurtProgress=hash["tutorial"] as string;
			TurtManager.singleTon.SetProgress(playerTurtProgress);
			
       		// The literal text "null" in these strings is normalized to an empty string.
       		if(playerUnitStr=="null")	playerUnitStr=string.Empty;
			if(playerPartStr=="null")	playerPartStr=string.Empty;
        	if(levelProgressStr=="null")	levelProgressStr=string.Empty;
        	if(playerSkillStr=="null")	playerSkillStr=string.Empty;
			
			DailyGiftManager.userLoginHash=hash["dailyaward"] as Hashtable;
			Timer.singleTon.SetFreeGachaTime(hash["freelucky"] as Hashtable);
			// Just the presence of "rechg" shows the thank-you popup, whatever its value.
			if(hash.Contains("rechg")){
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallPopupOneButton(LocLang.GetLocString(""),LocLang.GetLocString("Iap_ThankYouInfo"),"OK");
			}
			if(hash.Contains("props")){
                ItemManager.singleTon.SetItemsCount(hash["props"] as Hashtable, true);
			}
			if(hash.Contains("buff")){
				Timer.singleTon.SetBuffs(hash["buff"] as Hashtable, true);
			}
            if (hash.Contains("continuum")) QianDaoJiangLiMessage.continuum = hash["continuum"] as UnityScript.Lang.Array;

            if (hash.Contains("lvup_recv"))
            {
                ChongJiJiangLiMessage.received = hash["lvup_recv"] as UnityScript.Lang.Array;
                ChongJiJiangLiMessage.ClearTemp();
            }

            if (hash.Contains("marshal_status"))
            {
                GrowthPlanMessager.marshal_status = hash["marshal_status"] as string;
                GrowthPlanMessager.marshal_recv = hash["marshal"] as UnityScript.Lang.Array;
            }
			#region Union Data
			// With a "gid" key, union fields are copied one by one when present, and chat joins
			// the union only for a non-empty id. Without it, chat leaves the union and the union
			// data is reset.
			if(hash.Contains("gid")){
				PlayerUnionData.singleTon.playerUnionId=hash["gid"] as string;
				if(!string.IsNullOrEmpty(PlayerUnionData.singleTon.playerUnionId)) ChatManager.JoinUnion();
				if(hash.Contains("dkp"))	PlayerUnionData.singleTon.playerUnionDkp=int.Parse(hash["dkp"] as string);
				if(hash.Contains("maxdkp"))	PlayerUnionData.singleTon.playerUnionTotalDkp=int.Parse(hash["maxdkp"] as string);
				if(hash.Contains("office"))	PlayerUnionData.singleTon.playerUnionOffice=hash["office"] as string;
				if(hash.Contains("alms"))	PlayerUnionData.singleTon.playerUnionAlmsCD=double.Parse(hash["alms"] as string);
				if(hash.Contains("alms_id"))PlayerUnionData.singleTon.playerUnionAlmsID=int.Parse(hash["alms_id"] as string);
				if(hash.Contains("supply"))	PlayerUnionData.singleTon.playerUnionSupplyCD=double.Parse(hash["supply"] as string);
				if(hash.Contains("gname"))  PlayerUnionData.singleTon.playerUnionName=hash["gname"] as string;
			}else{
				ChatManager.LeaveUnion();
				PlayerUnionData.singleTon.ResetUnionData();
			}
			if(hash.Contains("joincd"))  double.TryParse(hash["joincd"] as string,out PlayerUnionData.singleTon.playerUnionJoinCD);
			#endregion
			#region Messager Stuff
			// The escort warning is added when either of the two counts is above zero.
			if(hash.Contains("daily_sp")) WarningManager.AddWarning("daily_sp",string.Empty,0,float.Parse((hash["daily_sp"] as UnityScript.Lang.Array)[0] as string),string.Empty);
			if(hash.Contains("escort")){
				if( int.Parse((hash["escort"] as UnityScript.Lang.Array)[0] as string)>0 ||
					int.Parse((hash["escort"] as UnityScript.Lang.Array)[1] as string)>0
					)	WarningManager.AddWarning("escort",string.Empty,25,0,string.Empty);
			}
			if(hash.Contains("tax"))  WarningManager.AddWarning("tax",string.Empty,12,float.Parse(hash["tax"] as string),string.Empty);
			if(hash.Contains("task") && (hash["task"] as string).Contains("true")) WarningManager.AddWarning("MissionManager",string.Empty,0,0,"MissionManager");
			if(hash.Contains("has_frd_apply") && (hash["has_frd_apply"] as string).Contains("true")) WarningManager.AddWarning("friend",string.Empty,0,0,string.Empty);
			if(hash.Contains("gapply") && (hash["gapply"] as string).Contains("true")) WarningManager.AddWarning("gapply",string.Empty,0,0,string.Empty);
			if(hash.Contains("new_msg") && (hash["new_msg"] as string).Contains("true"))	WarningManager.AddWarning("new_msg",string.Empty,0,0,string.Empty);
			#endregion
			

			// A per-player price list from the login reply replaces the config prices set by
			// GetNetConfig.
			if(hash.ContainsKey("next_pkg_cost")){
				extendPrice=new int[3];
				extendPrice[0]=int.Parse((hash["next_pkg_cost"] as UnityScript.Lang.Array)[0] as string);
				extendPrice[1]=int.Parse((hash["next_pkg_cost"] as UnityScript.Lang.Array)[1] as string);
				extendPrice[2]=int.Parse((hash["next_pkg_cost"] as UnityScript.Lang.Array)[2] as string);
			}else{Debug.Log("mia");}
			
			WarningManager.singleTon.dayPass();

			// Activity tables are kept only when the value really is a Hashtable. Any other value
			// clears the static field to null.
			if(hash.Contains("consume_actv") && hash["consume_actv"].GetType()==typeof(Hashtable)){
				HappeningsManager.consume_actv=hash["consume_actv"] as Hashtable;
				ConsumeActivityManager.ClearTemp();
			}else HappeningsManager.consume_actv=null;
			
			if(hash.Contains("lmt_gift") && hash["lmt_gift"].GetType()==typeof(Hashtable)){
				LimitedAwardManager.Limited_lmt_gift=hash["lmt_gift"] as Hashtable;
				LimitedAwardManager.ClearTemp();
			}else LimitedAwardManager.Limited_lmt_gift=null;
			
			if(hash.Contains("month_card"))	MonthCardsManager.month_card=hash["month_card"] as UnityScript.Lang.Array;
            // The same array object is assigned to both static fields.
            if (hash.Contains("novice_gift_status")) RecruitsPackage.novice_gift_status = NoviceGift.novice_gift_status = hash["novice_gift_status"] as UnityScript.Lang.Array;


            Debug.Log("111111");

            // Package initialization starts only when a NewPackage instance exists, and it runs on
            // this object's coroutines.
            if (NewPackage.singleTon != null)
            StartCoroutine(NewPackage.singleTon.InitPackage());

            return true;
		}
	}
	[System.NonSerialized]
	public static bool newsEnable=false;
	[System.NonSerialized]
	public static bool needCheckPurchase=false;
	
	/// <summary>
	/// Shows the connection-failed popup without going back to Start, unlike the DataSuck overload,
	/// which defaults to going back.
	/// </summary>
	public virtual void NetSuck(){
		NetSuck(false);
	}
	
	public virtual void NetSuck(bool needToStart){
        PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_ConnectFail"),LocLang.GetLocString("_Retry"));
		// With needToStart, BackToStart stops this object's coroutines right after the popup is
		// raised.
		if(needToStart){
			BackToStart();
		}
		
	}
	
	/// <summary>
	/// Data-error popup that by default also returns to the Start scene.
	/// </summary>
	public virtual void DataSuck(){
		DataSuck(true);
	}
	
	public virtual void DataSuck(bool needToStart){
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_DataError"),LocLang.GetLocString("_Retry"));
		if(needToStart){
			BackToStart();
		}
	}
	
	public virtual void AccountSuck(){
        PopupManager.SetCallBack(null, string.Empty);
        PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Account_AccountOrPsdError"), "OK");
	}
	
	/// <summary>
	/// StopAllCoroutines also ends CheckCheat and any pending request on this object before Start
	/// loads.
	/// </summary>
	public virtual void BackToStart(){
		StopAllCoroutines();
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Start"));
	}
	
	/// <summary>
	/// The popup's OK goes to VersionSuckCb, which quits whatever the reply is.
	/// </summary>
	public virtual void VersionSuck(){
		PopupManager.SetCallBack(gameObject,"VersionSuckCb");
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_VersionLow"),"OK");
	}
	
	public virtual void VersionSuckCb(string str){
		Application.Quit();
	}
	
	/// <summary>
	/// Shows a server error, stops every coroutine on this object, including the caller, and loads
	/// Start unless that scene is already loaded. OK goes to ServerMsgCallBack, which quits.
	/// </summary>
	public virtual void ServerMsg(string info){
		PopupManager.SetCallBack(gameObject,"ServerMsgCallBack");
		PopupManager.CallPopupOneButton(string.Empty,info,"OK");
		StopAllCoroutines();
		if ( Application.loadedLevelName!= "Start" )
		{	
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Start"));
		}
	}
	
	public virtual void ServerMsgCallBack(){
		Application.Quit();
	}

	public virtual void ServerGentleMsg(string info){
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,info,"OK");
	}

	/// <summary>
	/// Same steps as BackToStart. OnLevelWasLoaded then clears the id and token once Start loads.
	/// </summary>
	public virtual void Logout(){
		StopAllCoroutines();
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Start"));
	}

	/// <summary>
	/// Retry handler from the login failure popup, which restarts the full loading sequence.
	/// </summary>
	public virtual void ConnectFail(string result){
		StartCoroutine(ContinueLoading());
	}

    public virtual void PlayerBanned(string result)
    {
        Application.Quit();
    }
	#endregion
	#region LoadLevel and Re_Login
	/// <summary>
	/// Reaching Start drops the session id and token. Any other scene runs a throttled
	/// config-version check, so SaveAll, which calls this with 999, runs that check too.
	/// </summary>
	public virtual void OnLevelWasLoaded(int loadedLevel) {
		if(Application.loadedLevelName=="Start"){
			playerId=string.Empty;
			playerToken=string.Empty;
		}else{
			StartCoroutine(CheckConfigAndEvent(false));
		}
	}

	/// <summary>
	/// Returns IEnumerator so the resume handling can wait on a web request. Nothing happens on
	/// pause. On resume outside the listed scenes, the tutorial and level loading, it logs in again
	/// with the device id only and reloads the data.
	/// </summary>
	public virtual IEnumerator OnApplicationPause(bool bol) {
		if(Application.loadedLevelName=="donghua" || Application.loadedLevelName =="Start" || Application.loadedLevelName=="CutScene"){
			yield break;
		}
		
		if(bol){
		}else{
			if(
			   Application.loadedLevelName!="Start" && 
			   Application.loadedLevelName!="PlayerCreat" &&
			   Application.loadedLevelName!="donghua" &&
			   !TurtManager.displaying	&&
			   !ApplicationLoader.loading	
			   ){
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallAsshole(LocLang.GetLocString("Net_Connecting"));
				
				WWWForm form = new WWWForm();
				form.AddField("udid",GlobalOption.selectServer.key+"_"+GlobalOption.playerUdid);
				form.AddField("device",SystemInfo.deviceModel);
				form.AddField("os",SystemInfo.operatingSystem);
				form.AddField("v",GlobalOption.playerVersion);
	
				Hashtable headers = form.headers;
				byte[] rawData = form.data;
				headers["enctype"] = "multipart/form-data";
	
				WWW w = new WWW(GlobalOption.serviceSecAd+"user/login/", rawData, headers);
				yield return w;
				PopupManager.CancelAsshole();
			
				if(!string.IsNullOrEmpty(w.error)){
					print(w.error);
					// A transport failure on resume shows the popup and returns to Start.
					NetSuck(true);
					yield break;
				}else{
					Hashtable hash = JSON.ParseJSON(w.text);
					if(hash.Contains("ERR") ){
						string errStr=hash["ERR"] as string;
						if(!string.IsNullOrEmpty(errStr)){
							singleTon.ServerMsg(errStr);
							PopupManager.CancelAsshole();
							yield break;
						}
					}
					if(hash.Contains("MSG") ){
						string msgStr=hash["MSG"] as string;
						if(!string.IsNullOrEmpty(msgStr)){
							singleTon.ServerGentleMsg(msgStr);
						}		
					}
					//version sucks, lets notice the player
					if(hash.ContainsKey("v")){
						VersionSuck();
						yield break;
					}else if(!LoadDateFromWeb(hash)){
						NetSuck(true);
						yield break;	
					}else{
                        // After a successful reload the version check is forced, bypassing the
                        // 30-minute throttle.
                        StartCoroutine(CheckConfigAndEvent(true));
					}
				}
				
			}
		}
	}
	#endregion
	#region Edit Web Config
	/// <summary>
	/// webConfigReady works as a lock here: a second call while a refresh runs returns at once. The
	/// version request is retried every real second until it succeeds. The full config is pulled
	/// only when the version differs from webConfigVersion, and then gacha and event data load.
	/// </summary>
	public virtual IEnumerator RefleshNetConfig(){
		string curVersion=null;
		if(!webConfigReady) yield break;

		StartCoroutine(GetSysTime());
		
		// This must stay before GetNetConfig, because GetNetConfig loops only while webConfigReady
		// is false and would otherwise return without fetching anything.
		webConfigReady=false;
		
		bool gotVersion=false;
		while(!gotVersion){
			//Get the Version
			WWW w = new WWW(GlobalOption.serviceAd+"sys/config/version/?meow="+Random.Range(0,999999));
			yield return w;
			if(string.IsNullOrEmpty(w.error)){
				Hashtable hash2 = JSON.ParseJSON(w.text);
				// An ERR reply ends the coroutine here with webConfigReady still false.
				if(hash2.Contains("ERR") ){
					string errStr=hash2["ERR"] as string;
					if(!string.IsNullOrEmpty(errStr)){
						singleTon.ServerMsg(errStr);
						PopupManager.CancelAsshole();
						yield break;
					}
				}
				if(hash2.Contains("MSG") ){
					string msgStr=hash2["MSG"] as string;
					if(!string.IsNullOrEmpty(msgStr)){
						singleTon.ServerGentleMsg(msgStr);
					}
				}
				curVersion=hash2["version"] as string;
				gotVersion=true;
				break;
			}else{
				Debug.Log("Get config version error: "+w.error);
				yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(1f));
			}
		}
		yield return null;
		
		
		//compare it with the local
		if(curVersion==webConfigVersion){
		}else{
			// The version is stored before the pull finishes, and GetNetConfig retries until it
			// succeeds.
			webConfigVersion=curVersion;
			//get the config
			yield return StartCoroutine(GetNetConfig());
		}
		yield return StartCoroutine(GachaManager.singleTon.Inti());
		yield return StartCoroutine(CheckEvent());
		webConfigReady=true;
	}
	
	/// <summary>
	/// Skips the check when the last one was under 1800 seconds ago, unless forced. For example, a
	/// check 600 seconds earlier is skipped. A version mismatch or a network error calls DataSuck,
	/// which returns to Start.
	/// </summary>
	public virtual IEnumerator CheckConfigAndEvent(bool force){
		if( (((System.DateTime.Now - lastCheckVersionTime)).TotalSeconds<1800) &&
			(!force)
			)
		{
			yield break;
		}else{

			lastCheckVersionTime=System.DateTime.Now;
		WWW w = new WWW(GlobalOption.serviceAd+"sys/config/version/");
		yield return w;
		if(string.IsNullOrEmpty(w.error)){
			Hashtable hash = JSON.ParseJSON(w.text);
			string curVersion=hash["version"] as string;
			if(webConfigVersion!=curVersion){
				Debug.Log("Version Renew "+webConfigVersion+" vs "+curVersion);
				DataSuck();
                yield break;
			}
		}else{
			Debug.Log("Net Error Relogin");
			DataSuck();
            yield break;
		}
		StartCoroutine(CheckEvent());
	  }
    }

    /// <summary>
    /// Reads the current activity name. When a name and a "time" array are present, element 1 is
    /// parsed as the remaining seconds. If "time" is missing, curEventContinue keeps its old value.
    /// </summary>
    public virtual IEnumerator CheckEvent()
    {
        WWW w = new WWW(GlobalOption.serviceAd + "sys/activity/stat/");
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            Hashtable hash = JSON.ParseJSON(w.text);
            if (hash.ContainsKey("actv"))
                curEventType = hash["actv"] as string;
            else
                curEventType = string.Empty;
			if(curEventType!=string.Empty && hash.ContainsKey("time"))
			{
				float.TryParse( (hash["time"] as UnityScript.Lang.Array)[1] as string , out curEventContinue);
			}
        }else{
			curEventType=string.Empty;
        }
    }

	/// <summary>
	/// Uses a PlayerPrefs counter to detect a crash while the notice is open. The stored value is
	/// decremented before the notice shows, and the key is deleted after 10 seconds. If the app
	/// dies inside that window, the next launch reads 4 instead of the default 5 and skips the
	/// notice.
	/// </summary>
	public virtual IEnumerator GetNotice()
    {
        if (Application.platform == RuntimePlatform.WP8Player) yield break;

        int WebviewCrush = PlayerPrefs.GetInt("WebviewCrush", 5);
        PlayerPrefs.SetInt("WebviewCrush", WebviewCrush-1);
        PlayerPrefs.Save();
        if (WebviewCrush != 5) yield break;

        // When news is disabled, nothing is shown. Mobile players get the in-app webview, and
        // other platforms open the address externally.
        if (newsEnable)
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                PopupManager.SetCallBack(null, string.Empty);
                PopupManager.CallWebview(GlobalOption.noticeAd, "OK");
            }
            else
            {
                Application.OpenURL(GlobalOption.noticeAd);
            }

        yield return new WaitForSeconds(10f);
        if (PlayerPrefs.HasKey("WebviewCrush"))
            PlayerPrefs.DeleteKey("WebviewCrush");
    }


    /// <summary>
    /// Loops until one config pull parses fully. A parse exception, such as a missing key or a bad
    /// number, retries after 1 second, and a transport error retries after 4. Static fields set
    /// before an exception keep their values until the retry overwrites them.
    /// </summary>
    public virtual IEnumerator GetNetConfig()
    {	
		while(!webConfigReady){
			WWW w = new WWW(GlobalOption.serviceAd+"sys/config/pull/");
			yield return w;
			float retryTime=0;
			if(string.IsNullOrEmpty(w.error)){
		        try{
					Hashtable hash2 = JSON.ParseJSON(w.text);
					// Stored before parsing because LoadDateFromWeb later reads serverhash["base"]
					// for gift entries.
					serverhash = hash2;
					if(hash2.Contains("ERR") ){
						string errStr=hash2["ERR"] as string;
						if(!string.IsNullOrEmpty(errStr)){
							// An ERR reply breaks out with webConfigReady still false.
							singleTon.ServerMsg(errStr);
							break;
						}
					}
					if(hash2.Contains("MSG") ){
						string msgStr=hash2["MSG"] as string;
						if(!string.IsNullOrEmpty(msgStr)){
							singleTon.ServerGentleMsg(msgStr);
						}
					}
					
					//给静态数据赋值！
					GetNetDataFromWeb(hash2["level"] as Hashtable,int.Parse((hash2["base"] as Hashtable)["maxlv"] as string),
					                  int.Parse((hash2["base"] as Hashtable)["max_pvp_lv"] as string));
					
					// 推图
					LevelManager.mopup_gem=int.Parse((hash2["base"] as Hashtable)["mopup_gem"] as string);
					LevelManager.tg_sp_cost=int.Parse((hash2["base"] as Hashtable)["tg_sp_cost"] as string);
					LevelManager.tg_pve_gem=int.Parse((hash2["base"] as Hashtable)["tg_pve_gem"] as string);
					LevelManager.tg_mopup_cd=int.Parse((hash2["base"] as Hashtable)["tg_mopup_cd"] as string);
					LevelManager.singleTon.IntiCampainDataFromWeb(hash2["stage"] as Hashtable,hash2["tollgate_award"] as Hashtable);
					LevelManager.singleTon.IntiLevelDataFromWeb(hash2["tollgate"] as Hashtable);
					LevelManager.singleTon.IntiRaidCampainDataFromWeb(hash2["instance"] as Hashtable);
					
					// pve活动
					LevelManager.eventCost=int.Parse((hash2["base"] as Hashtable)["boss_sp_cost"] as string);
					LevelManager.singleTon.IntiEventData(hash2["boss"] as Hashtable);
					LevelManager.singleTon.IntiPvpEventData(hash2["pvp_actv"] as Hashtable);
					LevelManager.singleTon.IntiPvRobotEventData(hash2["robot_actv"] as Hashtable);
					
					// 黑市
					BlackMarketManager.equipPrice[0]=int.Parse((hash2["base"] as Hashtable)["draw_mny1"] as string);
					BlackMarketManager.equipPrice[1]=int.Parse((hash2["base"] as Hashtable)["draw_mny9"] as string);
					BlackMarketManager.equipPrice[2]=int.Parse((hash2["base"] as Hashtable)["draw_gem1"] as string);
					BlackMarketManager.equipPrice[3]=int.Parse((hash2["base"] as Hashtable)["draw_gem9"] as string);
					BlackMarketManager.equipPrice[4]=int.Parse((hash2["base"] as Hashtable)["draw_voucher"] as string);
					
					SupportManager.singleTon.IntiFromWeb(hash2["skill"] as Hashtable);
					SupportManager.cantUpgradeCd=float.Parse((hash2["base"] as Hashtable)["sk_lvup_allow"] as string);
					SupportManager.cleanCdPrice=int.Parse((hash2["base"] as Hashtable)["clear_upcd"] as string);
					MysShopUIManager.refleshCost=int.Parse((hash2["base"] as Hashtable)["mshop_gem"] as string);
					if((hash2["base"] as Hashtable).ContainsKey("sk_clear_cd_gem"))	SupportManager.cleanSkillCdPrice=int.Parse((hash2["base"] as Hashtable)["sk_clear_cd_gem"] as string);
					else SupportManager.cleanSkillCdPrice=5;
					if((hash2["base"] as Hashtable).ContainsKey("service_info"))	KefuNumber.info=(hash2["base"] as Hashtable)["service_info"] as string;
						
					// ext_pkg_gem is a comma list of three prices, so "10,20,30" gives prices 10,
					// 20 and 30 for categories 0 to 2.
					extendPrice=new int[3];
					tempStrs = Regex.Split((hash2["base"] as Hashtable)["ext_pkg_gem"] as string,",",RegexOptions.IgnoreCase);
				    extendPrice[0]=int.Parse(tempStrs[0]);
				    extendPrice[1]=int.Parse(tempStrs[1]);
				    extendPrice[2]=int.Parse(tempStrs[2]);
					
					extendSize=new int[3];
					tempStrs = Regex.Split((hash2["base"] as Hashtable)["ext_pkg_size"] as string,",",RegexOptions.IgnoreCase);
				    extendSize[0]=int.Parse(tempStrs[0]);
				    extendSize[1]=int.Parse(tempStrs[1]);
				    extendSize[2]=int.Parse(tempStrs[2]);
					
					TaxManager.forceTaxPrice=int.Parse((hash2["base"] as Hashtable)["force_tax_gem"] as string);
					
					PvpDisplayer.staticFuelCost=int.Parse((hash2["base"] as Hashtable)["pvp_bp_cost"] as string);
					PvpManager.clearCdCost=int.Parse((hash2["base"] as Hashtable)["pvp_clear_cd_gem"] as string);
					PvpManager.pvpFuelCost=PvpDisplayer.staticFuelCost;
					// Both fuel costs come from the same "apvp_sp_cost" entry.
					PvpEventManager.pvpFuelCost=int.Parse((hash2["base"] as Hashtable)["apvp_sp_cost"] as string);
					PvpEventManager.pvrobotFuelCost=int.Parse((hash2["base"] as Hashtable)["apvp_sp_cost"] as string);


					// The config gives seconds per point, so inverting gives points per second. A
					// value of "300" becomes about 0.00333.
					Timer.energyPreSecond =1f/float.Parse((hash2["base"] as Hashtable)["sp_recover"] as string);
					Timer.battleEnergyPreSecond = 1f/float.Parse((hash2["base"] as Hashtable)["bp_recover"] as string);
					
					UnitData.bpValueHP=float.Parse((hash2["base"] as Hashtable)["hp_power"] as string);
					UnitData.bpValueDPS=float.Parse((hash2["base"] as Hashtable)["damage_power"] as string);
					Bullet.blockHpRate=float.Parse((hash2["base"] as Hashtable)["missile_hp"] as string);
					
					UnitSelectManager.IntiPosUnlockLevel((hash2["base"] as Hashtable)["unit_unlock"] as string);
					
					SearchManager.buyTimeCost=float.Parse((hash2["base"] as Hashtable)["mopup_gem"] as string);
					
					PveEventManager.eventFinderBonus=float.Parse((hash2["base"] as Hashtable)["boss_finder"] as string);
					PveEventManager.eventMvpBonus=float.Parse((hash2["base"] as Hashtable)["boss_mvp"] as string);
					PveEventManager.eventKillerBonus=float.Parse((hash2["base"] as Hashtable)["boss_killer"] as string);
					
					// first_rchg is "rate,max". For example, "0.5,1000" gives a rate of 0.5 and a
					// maximum of 1000.
					tempStr=(hash2["base"] as Hashtable)["first_rchg"] as string;
					tempStrs = Regex.Split(tempStr,",",RegexOptions.IgnoreCase);
				    IapButton.firstPurchaseRate=float.Parse(tempStrs[0]);
				    IapButton.firstPurchaseMax=int.Parse(tempStrs[1]);
					if((hash2["base"] as Hashtable).ContainsKey("news")){
						// News is on when the value contains "1", and off when it is absent or has
						// no "1".
						if(((hash2["base"] as Hashtable)["news"] as string).Contains("1"))newsEnable=true;
						else newsEnable=false;
					}else newsEnable=false;
					
					// The RTS values are copied only when rts_allieBuildCost exists. The other rts
					// keys are then read as strings, and a missing one becomes null.
					if((hash2["base"] as Hashtable).ContainsKey("rts_allieBuildCost")){
						GameManager.allieBuildCost=(hash2["base"] as Hashtable)["rts_allieBuildCost"] as string;
						GameManager.sovietBuildCost=(hash2["base"] as Hashtable)["rts_sovietBuildCost"] as string;
						GameManager.allieBuildTime=(hash2["base"] as Hashtable)["rts_allieBuildTime"] as string;
						GameManager.sovietBuildTime=(hash2["base"] as Hashtable)["rts_sovietBuildTime"] as string;
						GameManager.allieUnit=(hash2["base"] as Hashtable)["rts_allieUnit"] as string;
						GameManager.sovietUnit=(hash2["base"] as Hashtable)["rts_sovietUnit"] as string;
						
						GameManager.playerIncome=(hash2["base"] as Hashtable)["rts_playerIncome"] as string;
						GameManager.enemyIncome=(hash2["base"] as Hashtable)["rts_enemyIncome"] as string;
						GameManager.playerStrenge=(hash2["base"] as Hashtable)["rts_playerStrenge"] as string;
						GameManager.enemyStrenge=(hash2["base"] as Hashtable)["rts_enemyStrenge"] as string;
					}
					
					if((hash2["base"] as Hashtable).ContainsKey("wboss_open")){
						BossFightManager.bossTime=(hash2["base"] as Hashtable)["wboss_open"] as string;
						
						// wboss_repair_gem is "normal,enhanced", two gem costs split at the comma.
						tempStrs=Regex.Split((hash2["base"] as Hashtable)["wboss_repair_gem"] as string,",",RegexOptions.IgnoreCase);
					    BossFightManager.repairCost=int.Parse(tempStrs[0]);
					    BossFightManager.enhanceRepairCost=int.Parse(tempStrs[1]);
						
						BossFightManager.enhanceAmount=float.Parse((hash2["base"] as Hashtable)["wboss_repair_buff"] as string);
						
						
						GameManager.totalBossTime=float.Parse((hash2["base"] as Hashtable)["wboss_fight_duration"] as string);
					}
					if((hash2["base"] as Hashtable).ContainsKey("acc_consume_time")){
						HappeningsManager.acc_consume_time=(hash2["base"] as Hashtable)["acc_consume_time"] as string;
						HappeningsManager.AddActiveTimerItem("ConsumeAward",(hash2["base"] as Hashtable)["acc_consume_time"] as string);
						#region ConsumeAward
						HappeningsManager.consume_award=hash2["consume_award"] as Hashtable;
						HappeningsManager.actv_list=(hash2["base"] as Hashtable)["actv_list"] as string;
						#endregion
					}
					
					if((hash2["base"] as Hashtable).ContainsKey("acc_recharge_time")){
						HappeningsManager.AddActiveTimerItem("RechargeAward",(hash2["base"] as Hashtable)["acc_recharge_time"] as string);
						HappeningsManager.recharge_award=hash2["recharge_award"] as Hashtable;//充值活动
					}
					
					if((hash2["base"] as Hashtable).ContainsKey("lmtgift_time")){
						LimitedAwardManager.Limited_time=(hash2["base"] as Hashtable)["lmtgift_time"] as string;
						HappeningsManager.AddActiveTimerItem("LimitedAward",(hash2["base"] as Hashtable)["lmtgift_time"] as string);
						LimitedAwardManager.Limited_limitgift=hash2["limitgift"] as Hashtable;
				    }
					
					if((hash2["base"] as Hashtable).ContainsKey("month_card")) MonthCardsManager.base_month_card=(hash2["base"] as Hashtable)["month_card"] as string;
					if((hash2["base"] as Hashtable).ContainsKey("month_card_key")) IapManager.monthCardItemName=(hash2["base"] as Hashtable)["month_card_key"] as string;

					//get extra data
					RandomEquipManager.singleTon.IntiBuffData(hash2["pskill"] as Hashtable);
					// Advance data must be imported before the shard loop below, which builds one
					// slot for each advance entry with shardNeed above zero.
					RandomEquipManager.singleTon.ImportNewAdvancedData(hash2["part"] as Hashtable,hash2["teqp"] as Hashtable);
					RandomEquipManager.singleTon.ImportLevelExp(hash2["level"] as Hashtable);
					LevelManager.singleTon.IntiUnitDataFromWeb(hash2["part"] as Hashtable);
					
					partShards.Clear();
					partShardsDic.Clear();
					foreach(KeyValuePair<string,AdvanceEquipData> advData in RandomEquipManager.singleTon.advanceDatasDic){
						if(advData.Value.shardNeed>0){
							ShardSlot newSlot= new ShardSlot();
							newSlot.Inti(advData.Value);
							partShards.Add(newSlot);
							partShardsDic[advData.Key]=newSlot;				//有键值则更改，无则加入
						}
					}
					
					//套装
					if(hash2.ContainsKey("suit"))	RandomEquipManager.singleTon.IntiSetData(hash2["suit"] as Hashtable);
					if(hash2.ContainsKey("props"))	ItemManager.singleTon.ItemAdjust(hash2["props"] as Hashtable);
					
					
					DailyGiftManager.dailyGiftDataHash= hash2["dailyaward"] as Hashtable;
					QianDaoJiangLiMessage.ward = hash2["dailyaward"] as Hashtable;
					
					ChongJiJiangLiMessage.award = hash2["lvup_award"] as Hashtable;

                    GrowthPlanMessager.marshal_award = hash2["marshal_award"] as Hashtable;
						
					if(hash2.ContainsKey("coat"))	IntiColors(hash2["coat"] as Hashtable);
					// Each vip key is parsed as an index into playerVipExpArray and its value
					// stored there.
					foreach(DictionaryEntry de in (hash2["vip"] as Hashtable)){
						int.TryParse(de.Value as string,out playerVipExpArray[int.Parse(de.Key as string)]);
					}
					for(int i=0;i<playerVipGiftArray.Length;i++){
						if((hash2["vipgift"] as Hashtable).ContainsKey(playerVipGiftArray[i].serverKey)){
							playerVipGiftArray[i].Import((hash2["vipgift"] as Hashtable)[playerVipGiftArray[i].serverKey] as Hashtable);
						}
					}
					
					recharge_actv_time=(hash2["base"] as Hashtable)["recharge_actv_time"] as string;
					first_rchg_rate=int.Parse((hash2["base"] as Hashtable)["first_rchg_rate"] as string);
					
					ShopManager.singleTon.IntiAmmItem(hash2["munitions"] as Hashtable);
					

					// Union configuration is read only when a "guild" table exists. The supply
					// table comes from the same "level" entry used for per-level data.
					if(hash2.ContainsKey("guild")){
						PlayerUnionData.unionConfigGuild=hash2["guild"] as Hashtable;
                        PlayerUnionData.unionConfigSupply = hash2["level"] as Hashtable;//公会属性在level配置项里
						PlayerUnionData.unionConfigAlms=hash2["alms"] as Hashtable;
						PlayerUnionData.unionConfigCity=hash2["city"] as Hashtable;
						
						PlayerUnionData.singleTon.DealUnionConfig();
						
						SupportManager.singleTon.IntiUnionSupportData(hash2["tech"] as Hashtable);
					}
					
					GiftUIManager.enableCode=(hash2["base"] as Hashtable)["inviter_code"] as string;
					
                    if (hash2.ContainsKey("msg")) ReportUIManager.msgDic = hash2["msg"] as Hashtable;
					
					enableZCPay=(hash2["base"] as Hashtable)["ZCSDK"] as string;
					
					if(hash2.ContainsKey("pvp_award_spend")) RandomAwardWindow.IntiCost(hash2["pvp_award_spend"] as Hashtable);
					if(hash2.ContainsKey("purify")) equipEnhanceData=hash2["purify"] as Hashtable;
					// Success is the only path that sets the flag and leaves the loop.
					webConfigReady=true;
					break;
				}catch(System.Exception ex){
					webConfigReady=false;
					Debug.Log(ex);
					retryTime=1;
				}
			}else{
				webConfigReady=false;
				Debug.Log(w.error);
				retryTime=4f;
			}
			yield return new WaitForSeconds(retryTime);
		}
	}
	
	#endregion
	/// <summary>
	/// Fetches server time, strips quote marks, and parses it with the pattern yyyy-MM-dd-HH-mm-ss.
	/// On a parse failure the text is printed and Timer.serverTime keeps its previous value.
	/// </summary>
	public virtual IEnumerator GetSysTime(){
		WWW w = new WWW(GlobalOption.serviceAd+"sys/time/");
		yield return w;
		if(string.IsNullOrEmpty(w.error)){
			Hashtable hash2 = JSON.ParseJSON(w.text);
			string netTime=hash2["result"] as string;
			try{
				netTime=netTime.Replace("\"",string.Empty);
				Timer.serverTime=System.DateTime.ParseExact(netTime,"yyyy-MM-dd-HH-mm-ss",null);
			}catch(System.Exception ){
				print("parse error"+netTime);
			}
		}
	}
	
	/// <summary>
	/// Reallocates every per-level table, then fills each one from the level rows. A row whose key
	/// is past an array's end is skipped for that array, so with maxLv 60 a row "61" is dropped. A
	/// non-numeric key parses to 0 and overwrites index 0.
	/// </summary>
	public virtual void GetNetDataFromWeb(Hashtable hash,int maxLv,int maxPvpLv){
		playerPvpXpArray=new int[maxPvpLv];
		
		playerStandardIpArray=new int[maxLv+1];
		playerPartsMax=new int[maxLv+1];
		playerFriendsCountMax=new int[maxLv+1];
		playerBonusFuelArray=new float[maxLv+1];
		
		playerUnitAttackBonusArry=new float[maxPvpLv+1];		
        playerUnitHpBonusArry = new float[maxPvpLv + 1]; 	
        playerMoneyBonus = new float[maxPvpLv + 1]; 		
        playerExpBonus = new float[maxPvpLv + 1]; 			
		
		playerBonusIpArray=new int[maxPvpLv+1];
		
		foreach(DictionaryEntry de in hash){
			// Writes the shared field i. No loop here yields, so other methods that use i cannot
			// interleave with it.
			int.TryParse(de.Key as string,out i);
			if(playerPvpXpArray.Length>i){
				int.TryParse((de.Value as Hashtable)["pvp"] as string,out playerPvpXpArray[i]);
			}
			if(playerStandardIpArray.Length>i){
				int.TryParse((de.Value as Hashtable)["leading"] as string,out playerStandardIpArray[i]);
			}
			if(playerPartsMax.Length>i){
				int.TryParse((de.Value as Hashtable)["package"] as string,out playerPartsMax[i]);
			}
			if(playerFriendsCountMax.Length>i){
				int.TryParse((de.Value as Hashtable)["max_friend"] as string,out playerFriendsCountMax[i]);
			}
			if(playerBonusFuelArray.Length>i){
				float.TryParse((de.Value as Hashtable)["sp_add"] as string,out playerBonusFuelArray[i]);
			}
			
			if(playerUnitAttackBonusArry.Length>i){
				float.TryParse((de.Value as Hashtable)["attack"] as string,out playerUnitAttackBonusArry[i]);
			}
			if(playerUnitHpBonusArry.Length>i){
				float.TryParse( (de.Value as Hashtable)["hp"] as string,out playerUnitHpBonusArry[i]);
			}
			if(playerMoneyBonus.Length>i){
				float.TryParse((de.Value as Hashtable)["money"] as string,out playerMoneyBonus[i] );	
			}
			if(playerExpBonus.Length>i){
				float.TryParse((de.Value as Hashtable)["exp"] as string,out playerExpBonus[i] );	
			}
			if(playerBonusIpArray.Length>i){
				int.TryParse((de.Value as Hashtable)["pvp_leading"] as string,out playerBonusIpArray[i]);	
			}
		}
	}
	
	#region Save Methos
	/// <summary>
	/// Runs the OnLevelWasLoaded logic directly: in Start it clears the session, and elsewhere it
	/// runs the throttled config check.
	/// </summary>
	public virtual void SaveAll(){
		OnLevelWasLoaded(999);
	}
	
	public virtual void SaveFail(string result){
		NetSuck(true);
	}

	/// <summary>
	/// Only valid, non-shard equipment joins storage. Shards are counted through partShards
	/// instead.
	/// </summary>
	public virtual void AddAEquip(EquipInstance equip){
		if(equip.isValid && !equip.isShard){
			playerParts.Add(equip);
		}
	}
	
	public virtual void AddEquipList(List<EquipInstance> equipList){
		for(int i=0;i<equipList.Count;i++){
			// Null or destroyed entries are skipped by Unity's object test.
			if(equipList[i] && equipList[i].isValid && !equipList[i].isShard)
				playerParts.Add(equipList[i]);
		}
	}
	
	/// <summary>
	/// Searches from the end, so when two parts share a webId the later one is returned.
	/// </summary>
	public virtual EquipInstance GetAEquip(string id){
		for(i=playerParts.Count-1;i>=0;i--){
			if(playerParts[i].webId==id) {return playerParts[i];}
		}
		return null;
	}
	
	/// <summary>
	/// Removes only the last part with the given id and reports whether one was found.
	/// </summary>
	public virtual bool RemoveAEquip(string id){
		for(i=playerParts.Count-1;i>=0;i--){
			if(playerParts[i].webId==id) {playerParts.RemoveAt(i);return true;}
		}
		return false;
	}
	
	public virtual void RemoveAEquip(EquipInstance equip){
		playerParts.Remove(equip);
	}
	
	public virtual void RemoveEquipList(List<EquipInstance> equipList){
		for(int i=0;i<equipList.Count;i++){
			if(equipList[i]) playerParts.Remove(equipList[i]);
		}
	}

	/// <summary>
	/// Looks in storage first, then in each unit's equipped parts.
	/// </summary>
	public virtual bool CheckPartbelong(EquipInstance part){
		if(playerParts.Contains(part)) return true;
		else{
			for(i=0;i<playerUnits.Count;i++){
				if(playerUnits[i].myParts.Contains(part))	return true;
			}
		}
		return false;
	}
	#endregion
	#region Cheat check
	/// <summary>
	/// Every 1.5 real seconds, compares the current level values against the snapshot taken when
	/// this coroutine started. Any change, including one made by GetPvpXp, calls NetSuck and ends
	/// the loop.
	/// </summary>
	public virtual IEnumerator CheckCheat(){
		playerLevelString=string.Empty+playerLevel;
		playerPvpLevelString=string.Empty+playerPvpLevel;
		while(true){
			yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(1.5f));
			
			if( playerLevelString!=(string.Empty+playerLevel)	||
				playerPvpLevelString!=(string.Empty+playerPvpLevel)
			 ){
				NetSuck();
				break;
			}
		}
	}
	#endregion
	#region add or consume
	/// <summary>
	/// Only checks the balance and never changes it. With 100 money, a count of -150 shows the
	/// low-money popup and returns false, while -50 returns true. Positive counts always pass.
	/// </summary>
	public virtual bool AddOrConsumeMoney(int count){
		if(count<0 && playerMoney+count<0){
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(LocLang.GetLocString("Iap_MoneyLowTitle"),LocLang.GetLocString("Iap_MoneyLowInfo"),"OK");
			return false;
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// Same check for gems. Its Yes reply goes to TestAddGem, which opens the purchase window.
	/// </summary>
	public virtual bool AddOrConsumeGem(int count){
		if(count<0 && playerGem+count<0){
			PopupManager.SetCallBack(gameObject,"TestAddGem");
			PopupManager.CallPopupTwoButtons(LocLang.GetLocString("Iap_GemLowTitle"),LocLang.GetLocString("Iap_GemLowInfo"),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
			return false;	
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// A player with zero VIP experience is treated as never having paid. Yes opens the purchase
	/// window through TestGetVip.
	/// </summary>
	public virtual bool CheckPaid(){
		if(playerVipExp==0){
			PopupManager.SetCallBack(gameObject,"TestGetVip");
			PopupManager.CallPopupTwoButtons(string.Empty,LocLang.GetLocString("Iap_NoPaid"),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
			return false;	
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// Passes when the VIP level is at or above the required level. For example, level 2 against a
	/// requirement of 3 shows the popup and returns false.
	/// </summary>
	public virtual bool CheckVIP(int level){
		if(playerVipLevel<level){
			PopupManager.SetCallBack(gameObject,"TestGetVip");
			PopupManager.CallPopupTwoButtons(string.Empty,LocLang.GetLocString("Iap_VipLow"),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
			return false;	
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// Increases always pass. A spend passes while the result stays at or above zero, so 5 energy
	/// with -5 passes and -6 opens the fuel-item popup.
	/// </summary>
	public virtual bool AddOrConsumeEnergy(float amount){
		if(amount<0){
			if(playerEnergy+amount<0){
				PopLowEnergy();
				return false;
			}
		}
		return true;
	}
	
	public virtual bool AddOrConsumeBattleEnergy(float amount){
		if(amount<0){
			if(playerBattleEnergy+amount<0){			
				PopLowAmmo();
				return false;
			}
		}
		return true;
	}
	
	public virtual bool AddOrConsumeBadge(int amount){
		if(amount<0)
		{
			if(playerBadge+amount<0){
				PopLowBadge();
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Checks the union DKP held in PlayerUnionData, not a field of this class.
	/// </summary>
	public virtual bool AddOrConsumeDkp(int amount){
		if(amount<0)
		{
			if(PlayerUnionData.singleTon.playerUnionDkp+amount<0){
				PopLowDkp();
				return false;
			}
		}
		return true;
	}
	
	public virtual List<EquipInstance> GetAllParts(bool includeEquiping,string typeFliter){
		return GetAllParts(includeEquiping,true, typeFliter);
	}
	
	/// <summary>
	/// With includeEquiping, parts on units are flagged as equipping and storage parts as not, and
	/// both are returned. Without it, entries flagged as equipping by an earlier call are removed.
	/// Invalid entries are dropped, and a filter keeps a part only if the filter text contains its
	/// base type, so "1Shell2Engine3Armor4Radio" matches "Engine".
	/// </summary>
	public virtual List<EquipInstance> GetAllParts(bool includeEquiping,bool includeStroage,string typeFliter){
		bool tempBool=true;
		
		List<EquipInstance> tempList= new List<EquipInstance>();
		if(includeEquiping){
			for(i=0;i<playerUnits.Count;i++){
				if(playerUnits[i]!=null)tempList.AddRange(playerUnits[i].myParts);
			}
			for(i=0;i<tempList.Count;i++){
				if(tempList[i])tempList[i].isEquiping=true;	
			}
	
			for(i=0;i<playerParts.Count;i++){
				if(playerParts[i])playerParts[i].isEquiping=false;	
			}
		}
		if(includeStroage){
			tempList.AddRange(playerParts);
		}
		for(i=tempList.Count-1;i>=0;i--){
			if(!includeEquiping && tempList[i].isEquiping==tempBool){tempList.RemoveAt(i);continue;}
			if(!tempList[i] || !tempList[i].isValid){tempList.RemoveAt(i);continue;}
			if(!string.IsNullOrEmpty(typeFliter))
				if(!(typeFliter.Contains(tempList[i].myAdvanceType.myBaseEquipType))) {	tempList.RemoveAt(i);continue; }
		}
		return tempList;
	}
	
	/// <summary>
	/// Splits on "{next}" ignoring case, builds one unit per piece, and pads the list to 20 units.
	/// An empty string still gives one unit from "" plus 19 blank ones.
	/// </summary>
	public static List<UnitData> ImportUnits(string name){
		List<UnitData>  tempList = new List<UnitData>();
		int a=0;
		string[] strArray=null;
		UnitData tempUnitData=null;
		strArray=Regex.Split(name,"{next}",RegexOptions.IgnoreCase);
		for(a=0;a<strArray.Length;a++){
			tempUnitData=new UnitData();
			tempUnitData.ImportUnitData(strArray[a]);
			tempList.Add(tempUnitData); 
		}
		while(tempList.Count<20) tempList.Add(new UnitData());
		return tempList;
	}
	
	/// <summary>
	/// Reads slots keyed "0" through count-1. A missing slot gives a unit with isValid false, so
	/// the result always has count entries. A null table returns null.
	/// </summary>
	public static List<UnitData> ImportUnits(Hashtable hash,List<EquipInstance> partList,int count){
		if(hash==null) return null;
		List<UnitData>  tempList = new List<UnitData>();
		int i=0;
		UnitData tempUnitData=null;
		for(i=0;i<count;i++){
			tempUnitData= new UnitData();
			if(hash.Contains(string.Empty+i)) tempUnitData.ImportUnitData(hash[string.Empty+i] as Hashtable,partList);
			else tempUnitData.isValid=false;
			tempList.Add(tempUnitData); 
		}
		return tempList;
	}
	
	/// <summary>
	/// Joins the units with "{next}", the separator ImportUnits(string) splits on. An empty list
	/// returns null, not an empty string.
	/// </summary>
	public static string ExportUnits(List<UnitData> Units){
		int i=0;
		string tempStr=null;
		for(i=0;i<Units.Count;i++){
			tempStr=tempStr+Units[i].ExportUnitData();
			if(i!=Units.Count-1){
				tempStr=tempStr+"{next}";
			}
		}
		return tempStr;
	}
	
	public virtual void GetXp(int amount){
	}
	
	/// <summary>
	/// Adds the experience through the shared formula with the PVP table and stores the new level
	/// and remainder. The level change is visible to CheckCheat.
	/// </summary>
	public virtual void GetPvpXp(int amount){
		Vector2 result = new Vector2();
		result=GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2(playerPvpLevel,playerPvpExp),amount,playerPvpXpArray,playerPvpXpArray.Length);
		playerPvpLevel=(int)result.x;
		playerPvpExp=(int)result.y;
	}
	#endregion
	
	#region Iap Stuff
	
	/// <summary>
	/// Only runs the balance check for the amount, and the result is discarded.
	/// </summary>
	public virtual void GetIapMoney(int amount){
		AddOrConsumeMoney(amount);
	}
	
	public virtual void GetIapGem(int amount){
		AddOrConsumeGem(amount);
	}
	
	/// <summary>
	/// Adds money only when the reply matches one fixed literal string.
	/// </summary>
	public virtual void TestAddMoney(string str){
		if(str=="确定"){
			GetIapMoney(500000);
		}
	}
	
	public virtual void TestAddGem(string str){
		if(str==LocLang.GetLocString("_Yes")){
			PopupIapWindow();
		}
	}
	
	public virtual void TestGetVip(string str){
		if(str==LocLang.GetLocString("_Yes")){
			PopupIapWindow();
		}
	}
	
	#endregion
	/// <summary>
	/// Offers two fuel items, "SP1" and "SP2", with no callback target set.
	/// </summary>
	public virtual void PopLowEnergy(){
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallUseTwoItem(LocLang.GetLocString("Item_UseFuelItems"),"SP1","SP2");
	}
	
	public virtual void PopLowAmmo(){
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallUseTwoItem(LocLang.GetLocString("Item_UseAmmoItems"),"BP1","BP2");
	}
	
	public virtual void PopLowBadge(){
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Badge_Low"),"OK");
	}

	public virtual void PopLowDkp(){
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Dkp_Low"),"OK");
	}
	
	/// <summary>
	/// At or above maximum ammo it reports full, otherwise it offers the ammo items.
	/// </summary>
	public virtual void PlayerWantAmmo(){
		if(playerBattleEnergy>=playerBattleEnergyMax){
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Iap_AmmoFull"),"OK");
		}else{
			PopLowAmmo();
		}
	}
	
	public virtual void PlayerWantToRefill(){
		if(playerEnergy>=playerEnergyMax){
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Iap_FuelFull"),"OK");
		}else{
			PopLowEnergy();
		}
	}
	
	/// <summary>
	/// Works out which button was pressed by rebuilding both localized labels with the half and
	/// full amounts and prices. The zero-price phrase is swapped for another fixed phrase in both.
	/// A gem check then runs before "half" or "full" is sent as buy_type. Any other reply ends with
	/// no request.
	/// </summary>
	public virtual IEnumerator ComfirmRefill(string str){
		string tempKey=null;
		if(str==LocLang.GetLocString("Iap_FuelLowItemAndPrice").Replace("{fuelnum}",string.Empty+halfFuelAmount).Replace("{gemnum}",string.Empty+halfFuelPrice).Replace("(0金条)","(首次免费)")){
			if(AddOrConsumeGem(-halfFuelPrice)){
				tempKey="half";
			}else{
				yield break;
			}
		}else if(str==LocLang.GetLocString("Iap_FuelLowItemAndPrice").Replace("{fuelnum}",string.Empty+fuelAmount).Replace("{gemnum}",string.Empty+fuelPrice).Replace("(0金条)","(首次免费)")){
			if(AddOrConsumeGem(-fuelPrice)){
				tempKey="full";
			}else{
				yield break;
			}
		}else{
			yield break;
		}
		WWWForm form=new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("buy_type",tempKey);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/buy_sp/",form,resultHash,true));
	}
	
	/// <summary>
	/// Fills energy to its maximum locally and calls SaveAll.
	/// </summary>
	public virtual void RefillFuel(){
		playerEnergy=playerEnergyMax;
		energyCheckForCheat=707-playerEnergy;
		SaveAll();
	}
	
	public virtual void ComfirmIapAsking(string str){
		if(str==LocLang.GetLocString("_Yes")){
			PopupIapWindow();
		}
	}
	
	public virtual void PopupIapWindow(){
		StartCoroutine(IapManager.singleTon.OpenIapMenu());
	}
	
	public virtual int CountUnitsCost(){
		return 0;
	}
	
	public virtual int CountBattleRank(){
		return playerBR;
	}
	
	/// <summary>
	/// The message key ends with the category index. The price fills {num} and the size fills
	/// {num2}, so partCheckIndex must be 0 to 2.
	/// </summary>
	public virtual void TryExtendBackPack(){
		PopupManager.SetCallBack(gameObject,"ExtendBackPackAnswer");
		PopupManager.CallPopupTwoButtons(string.Empty
			,LocLang.GetLocString("Iap_StroageExtendInfo"+partCheckIndex).Replace("{num}",string.Empty+extendPrice[partCheckIndex])
			.Replace("{num2}",string.Empty+extendSize[partCheckIndex])
			,LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
	}
	
	/// <summary>
	/// After a Yes and a gem check, it sends the category code epkg, tpkg or dpkg for index 0 to 2.
	/// On a valid reply, capacity grows by that category's size. The next price is parsed as a
	/// float and truncated, so "12.0" becomes 12.
	/// </summary>
	public virtual IEnumerator ExtendBackPackAnswer(string str){
		if(str==LocLang.GetLocString("_Yes")){
			if(AddOrConsumeGem(-extendPrice[partCheckIndex])){
				WWWForm form=new WWWForm();
				if(partCheckIndex==0){form.AddField("p_type","epkg");}
				else if(partCheckIndex==1){form.AddField("p_type","tpkg");}			
				else if(partCheckIndex==2){form.AddField("p_type","dpkg");}
				NetDataHash resultHash = new NetDataHash();
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/extpkg/",form,resultHash,true));
				if(resultHash.isValid){
					playerBackPackExtend[partCheckIndex]+=extendSize[partCheckIndex];
					extendPrice[partCheckIndex]=(int)float.Parse(resultHash.hash["next_ext_cost"] as string);
				}
			}
		}
		yield break;
	}
	
	public virtual int GetCurIp(){
		return playerIpFromNet;
	}
	
	/// <summary>
	/// Adds the standard value for the current playerLevel to the bonus for the current
	/// playerPvpLevel.
	/// </summary>
	public virtual int GetCurIp(int level){
		return GetStandardIp(playerLevel)+GetBonusIp(playerPvpLevel);
	}
	
	public virtual int GetStandardIp(int level){
		i=playerStandardIpArray[level];
		return i;
	}
	
	public virtual int GetBonusIp(int pvpLevel){
		// Adds SupportManager.GetPower(9) to the table value and truncates the sum to an int.
		i=(int)(playerBonusIpArray[pvpLevel]+SupportManager.singleTon.GetPower(9));
		return i;
	}
	
	public virtual bool CheckIpAvailible(){
		return true;
	}
	
	public virtual void CheckIpAvailibelListener(string str){
		if(str==LocLang.GetLocString("BattleErr_GotoUnitEdit")){
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("UnitAssembly"));
		}else{
			webConfigReady=false;
		}
	}
	
	public virtual int GetPlayerPartsMax(int index){
		return playerBackPackExtend[index];
	}
	
	/// <summary>
	/// Counts only parts in storage, not equipped ones, for the category's base types. An index
	/// outside 0 to 2 gives 0.
	/// </summary>
	public virtual int GetPartsCurCount(int index){
		if(index==0){return GetAllParts(false,"Chassic").Count;}
		else if(index==1){return GetAllParts(false,"1Shell2Engine3Armor4Radio").Count;}
		else if(index==2){return GetAllParts(false,"Driver").Count;}
		return 0;
	}
	
	/// <summary>
	/// Fails only when storage is strictly over capacity: with a capacity of 50, a count of 50
	/// passes and 51 shows the popup. Chassis storage also gets an upgrade button, so it uses the
	/// four-button popup.
	/// </summary>
	public virtual bool ChekPartCountAvailible(int index){	//out of date
		partCheckIndex=index;
		if(GetPartsCurCount(index)>GetPlayerPartsMax(index)){
			PopupManager.SetCallBack(gameObject,"ChekPartCountAvailibleListener");
            if (index==0)
            {
                PopupManager.CallPopupFourButtons(string.Empty, LocLang.GetLocString("BattleErr_PartTooMuch" + index)
                    , LocLang.GetLocString("BattleErr_PartSell" + index)
                    , LocLang.GetLocString("BattleErr_PartUpgrade" + index)
                    , LocLang.GetLocString("BattleErr_ExtendStroage" + index)
                    , LocLang.GetLocString("_Cancel"));
            }
            else
            {
                PopupManager.CallPopupThreeButtons(string.Empty
                    , LocLang.GetLocString("BattleErr_PartTooMuch" + index)
                    , LocLang.GetLocString("BattleErr_PartSell" + index)
                    , LocLang.GetLocString("BattleErr_ExtendStroage" + index), LocLang.GetLocString("_Cancel"));
            }
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Matches the reply against the localized labels for the stored category and opens the
	/// part-management scene in sell or upgrade mode, or offers a storage extension.
	/// </summary>
	public virtual void ChekPartCountAvailibleListener(string str){//out of date
		if(str==LocLang.GetLocString("BattleErr_PartSell"+partCheckIndex)){
			PartManagementManager.stroageType=0;	// sell = equip
			NGUITapAndGoToAnotherScene.sceneKeyCode="Factory_Sell{st}"+partCheckIndex;
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
		}else if(str==LocLang.GetLocString("BattleErr_PartUpgrade"+partCheckIndex)){
			PartManagementManager.stroageType=0;	// advanced = equip
			NGUITapAndGoToAnotherScene.sceneKeyCode="Factory_UpgradeSelect{st}"+partCheckIndex;
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
		}else if(str==LocLang.GetLocString("BattleErr_ExtendStroage"+partCheckIndex)){
			TryExtendBackPack();
		}
	}
	
	/// <summary>
	/// Blocks when the player level is below the requirement, and puts the required level into the
	/// message.
	/// </summary>
	public virtual bool CheckLevelUnlock(int levelRequir){
		if(playerLevel<levelRequir){
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("_LockedByLevel").Replace("{num}",string.Empty+levelRequir),"OK");
			return false;
		}
		return true;
	}
	
	public virtual void NotNow(){
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("_ComingSoon"),"OK");
	}

	/// <summary>
	/// Builds rich-text lines comparing the previous level with the current one. The PVP branch
	/// shows the fraction tables as percentages, so a bonus moving from 0.05 to 0.08 reads 5 → 8%.
	/// Both branches index [level-1], so the level must be at least 1.
	/// </summary>
	public virtual string GetLevelUpInfo(bool isPve){
		if(isPve){
			tempStr=LocLang.GetLocString("_Level4")+"  "+"\t"+(playerLevel-1)+"\t"+"<color=#00ff00>→   "+playerLevel+"</color>\n";
			tempStr+=LocLang.GetLocString("_FriendMax4")+"  "+"\t"+(playerFriendsCountMax[playerLevel-1])+"\t"+"<color=#00ff00>→   "+playerFriendsCountMax[playerLevel]+"</color>\n";
			tempStr+="<color=#00ff00>"+LocLang.GetLocString("_SupportsCdClear")+"</color>";
		}else{
			i=playerPvpLevel;
			tempStr=LocLang.GetLocString("_PvpLevel4")+"  "+"\t"+(i-1)+"\t"+"<color=#00ff00>→   "+i+"</color>\n";
			tempStr+=LocLang.GetLocString("_ArmyAttack4")+"  "+"\t"+(singleTon.playerUnitAttackBonusArry[i-1]*100)+"\t"+"<color=#00ff00>→   "+(singleTon.playerUnitAttackBonusArry[i]*100)+"%"+"</color>\n";
			tempStr+=LocLang.GetLocString("_ArmyHp4")+"  "+"\t"+(singleTon.playerUnitHpBonusArry[i-1]*100)+"\t"+"<color=#00ff00>→   "+(singleTon.playerUnitHpBonusArry[i]*100)+"%"+"</color>\n";
			tempStr+=LocLang.GetLocString("_MoneyBonus4")+"  "+"\t"+(singleTon.playerMoneyBonus[i-1]*100)+"\t"+"<color=#00ff00>→   "+(singleTon.playerMoneyBonus[i]*100)+"%"+"</color>\n";
			tempStr+=LocLang.GetLocString("_ExpBonus4")+"  "+"\t"+(singleTon.playerExpBonus[i-1]*100)+"\t"+"<color=#00ff00>→   "+(singleTon.playerExpBonus[i]*100)+"%"+"</color>\n";
			tempStr+=LocLang.GetLocString("_IpBonus4")+"  "+"\t"+(playerBonusIpArray[i-1])+"\t"+"<color=#00ff00>→   "+(playerBonusIpArray[i])+"</color>";
		}
		return tempStr;
	}

    #region equip-shard exchange stuff
    /// <summary>
    /// Resets the counts and last-change values of every known shard slot before a fresh import.
    /// </summary>
    public virtual void ClearShardCount(){
      foreach(KeyValuePair<string, ShardSlot> kvp in partShardsDic){
				kvp.Value.myShardCount=0;
				kvp.Value.myShardLastChange=0;
			}
    }

    /// <summary>
    /// Sets the count for every key that names a known slot. It then removes from the caller's
    /// table each key whose slot has myShardLastChange at or below zero, so the passed table is
    /// changed. Unknown keys stay, and a null table throws.
    /// </summary>
    public virtual void SetShardsCount(Hashtable hash){
      List<string> keepingSlot= new List<string>();

			foreach(DictionaryEntry de in hash){
				if(de.Key!=null && partShardsDic.ContainsKey(de.Key as string)){
					partShardsDic[de.Key as string].SetCount(int.Parse(de.Value as string));
					if(partShardsDic[de.Key as string].myShardLastChange<=0){
						keepingSlot.Add(de.Key as string);
					}
				}
			}
			foreach(string de in keepingSlot){
				hash.Remove(de);
			}
    }
	#endregion
	
	#region custom make
	
	/// <summary>
	/// Fills the shared selfAsFriend object from current profile fields and returns that same
	/// instance.
	/// </summary>
	public virtual FriendData ExportSelfAsFriend(){
		selfAsFriend.userID=playerId;
		selfAsFriend.faction=playerSide;
		selfAsFriend.avatar=playerAvatar;
		selfAsFriend.nickName=playerName;
		selfAsFriend.level=playerLevel;
		selfAsFriend.pvpLevel=playerPvpLevel;
		selfAsFriend.bp=playerBR;
		selfAsFriend.supportBp=playerSupportBR;
		selfAsFriend.isAllie=true;
  		selfAsFriend.battleFormation=playerUnitsBattleArrangeStr;
		selfAsFriend.isTurtFriend=false;
		selfAsFriend.lastLogin=0;
		selfAsFriend.rank=playerPvpLader;
		selfAsFriend.elo=playerPvpScore;
		selfAsFriend.unitData=null;
		return selfAsFriend;
	}
	#endregion

	public  	    List<ColorMask> 		ColorList=new List<ColorMask>();
	public 			Dictionary<string,ColorMask> ColorDic=new Dictionary<string, ColorMask>();
	
	/// <summary>
	/// Rebuilds the color list and lookup from the config "coat" table. A repeated key replaces the
	/// dictionary entry but adds a second list item.
	/// </summary>
	public virtual void IntiColors(Hashtable hash){
		ColorList.Clear();
		ColorDic.Clear();
		
		foreach(DictionaryEntry de in hash){
			ColorMask newColor=new ColorMask();
			newColor.Inti(de.Key as string,de.Value as Hashtable);
			ColorList.Add(newColor);
			ColorDic[newColor.key]=newColor;
		}
	}

	/// <summary>
	/// Holds the config "purify" table when GetNetConfig finds one.
	/// </summary>
	public		Hashtable			equipEnhanceData;

	/// <summary>
	/// Returns the unit with the highest CalBattleRank above zero. On a tie the earlier unit is
	/// kept, and when every rank is zero it returns null.
	/// </summary>
	public virtual UnitData GetTheStrongestUnit(){
		j=0; UnitData ret=null;
		for(i=0;i<playerUnits.Count;i++){
			if(playerUnits[i]!=null && playerUnits[i].CalBattleRank()>j){
				j=playerUnits[i].CalBattleRank(); ret=playerUnits[i];
			}
		}
		
		return ret;
	}

	/// <summary>
	/// Scratch counters shared by several methods. None of the loops that use them yields, so their
	/// values never pass between calls.
	/// </summary>
	private		int		i;
	private		int		j;
	#region Temporay Values
	string tempStr;
	string[] tempStrs;
	string[] tempStrs2;
	#endregion
	private int addFuelGemCount;
	
	#region NetConfigvalue
	//Chongzhi

	public string[] boons_gift_actv;
    public string boons_gift_name;
    public string boons_gift_paykey;
    public string boons_gift_BRCG;
	public string recharge_actv_time;
	public int first_rchg_rate;
	public string time;
	public string register_time;
	/// <summary>
	/// The whole reply of the last successful config pull, read later by LoadDateFromWeb.
	/// </summary>
	public Hashtable serverhash;

	#endregion
}
