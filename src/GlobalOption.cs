/*
 * Holds the game's global settings and session state as static fields: server addresses, account
 * and device identity, saved preferences, selected match data and game mode. On the first
 * instance, Awake keeps the object across scenes, loads the preferences from PlayerPrefs and sets
 * effect and quality flags from the hardware; SaveAll writes the preferences back. IntiUdid gets
 * the player id by waiting for SetUdid or GetUdidFail to be called back. GetLocalUdid, SetTestId
 * and SaveAccAndPsd set the id directly instead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GlobalOption : MonoBehaviour
{
	public static GlobalOption singleTon;
	
	public static string playerVersion="1.0.1";
	
	//global setting values
	public static string masterServerAd = "http://203.0.113.10:37002/";
	public static string noticeAd= "http://203.0.113.10:37002/sys/notice/";
	public static string loclangExt= "http://203.0.113.10:37002/static/cli/SLZHExtLang.txt";
	public static string serviceAd = "http://203.0.113.20:37002/";
	public static string serviceSecAd = "http://203.0.113.20:37002/";
	//if force on line, can not turn to AI 
	public static bool forceOL = true;
	
	
	public static bool testBuild;
	
	
	//user name setting values
	public static bool usingPlayerAccount;
	public static string playerUdid;
	public static string playerAccount;
	public static string playerPassword;
	public static string playerEmail;
	public string testPlayerId;
	public string forcePlayerId;
	public string playerIdTitle;

	
	//char creation values
	public static int playerFaction=1;
	
	public static ServerData selectServer;
	
	public static int langIndex=1;
	
	public static int graphicLevel =1;
	public static bool enableSound=true;
	public static bool enableMusic=true;
	public static bool enableBloom;
	public static bool enableDamageNum=true;
	public static bool suckerDevice;
	public static bool leftPad = false;
	public static bool usingNewEffect = true;
	
	public static bool canLogin = true;
	
	// pve match values
	public static LevelData selectedLevel = new LevelData();	// the plain field, for a battle of no level (capture, escort) before any level was picked
	public static int selectedLevelDiffcult=0;
	public static bool selectedLevelElite=false;
	//pvp match values
	public static FriendData selectedFriend;
	public static int selectedPvpXp=0;
	
	public static int gameMode=0;//0= PVE, 1 = PVP Friend,2=PVP Random ,3=tutorial,4=shop
	public static class GameMode { public const int Transport = 30; public const int Grab = 31; }//dart delivery: defend the convoy, rob a convoy
	public static string pacticeReturn;//event ,arena, mission, outpost
	public static CurPveEvent selectEvent;
	public static PvpeventCampainData selectPvpEvent;
	
	public static bool levelSelectByMission=false;
	public static string setup1;
	public static string setup2;

	private int i;
	
	//use this in any login or air lock scene
	public  void Awake (){
		// Only the first instance loads settings; a duplicate is destroyed and returns before
		// touching any static value.
		if(!singleTon)
		{
			singleTon=this;
			// The server's numbers use a dot, whatever the device's locale.
			System.Threading.Thread.CurrentThread.CurrentCulture=System.Globalization.CultureInfo.InvariantCulture;
			
			DontDestroyOnLoad(gameObject);
		}
		else if (singleTon!= this)
		{
			Destroy(gameObject );
			return;
		}
		
		//set default
		langIndex=1;
		// Missing keys fall back to defaults: graphics level 0, sound, music and damage numbers
		// on, left pad off.
		graphicLevel = PlayerPrefs.GetInt("graphicLevel",0);
		if(PlayerPrefs.GetInt("enableSound",1)!=0)
			enableSound=true;
		else
			enableSound=false;
		
		if(PlayerPrefs.GetInt("enableMusic",1)!=0)
			enableMusic=true;
		else
			enableMusic=false;
		if(PlayerPrefs.GetInt("leftPad",0)!=0)
			leftPad=true;
		else
			leftPad=false;
		if(PlayerPrefs.GetInt("enableDamageNum",1)!=0)
			enableDamageNum=true;
		else
			enableDamageNum=false;
		
		
		// Bloom is turned off when the GPU vendor name contains "arm" or the device has fewer than
		// two cores.
		if(SystemInfo.graphicsDeviceVendor.ToLower ().Contains("arm")||SystemInfo.processorCount<2)
			enableBloom=false;
		else
		enableBloom=true;
		
		// Devices that report 300 MB of system memory or less set suckerDevice.
		if(SystemInfo.systemMemorySize<=300)
			suckerDevice =true;
		else
			suckerDevice=false;
		
		// In the Windows editor, the secondary address is replaced by the main service address.
		if(Application.platform==RuntimePlatform.WindowsEditor)
			serviceSecAd=serviceAd;
		
		
		if(usingNewEffect)Unit.exploSizeRate=1;
		else	Unit.exploSizeRate=6;
		
		Screen.sleepTimeout =-1;//SleepTimeout.NeverSleep ;
		
	}

	public  void Start (){
		// Graphics level 2 turns on 2x anti-aliasing, and every other level turns it off; SaveAll
		// applies the same rule.
		if(graphicLevel==2)
			QualitySettings.antiAliasing =2;
		else
			QualitySettings.antiAliasing =0;

	}

	/// <summary>
	/// Clears the id and starts the login. It then checks once per frame until SetUdid supplies a
	/// non-empty id or GetUdidFail sets udidFail; there is no timeout.
	/// </summary>
	public  IEnumerator IntiUdid (){
		udidFail=false;
		playerUdid=string.Empty;
 	 	 	 	 	 	 	
		UCGameSDKBinding.Login();
 	 	 	
		//关于playerUdid
		//UCGameSDKBinding.Login()用于获取UC的平台id 获取的信息会通过引擎的GlobalOption脚本的SetUdid方法传入playerUdid
		//GetLocalUdid()用于以机器的设备id作为unique id,将设备id传入playerUdid
		//该脚本非常简单，使用者完全可以重写成自己需要的样子，只要将用于登陆游戏的唯一id赋值给 playerUdid 就可以了
 	 	 	
		Debug.Log("以上代码将playerUdid赋值为设备唯一id,如果需要使用平台id作为playerUdi，请把以上代码替换为playerUdid=平台id");
		
		
		

		while(true){
			if(udidFail||playerUdid!=string.Empty)break;
			yield return null;
		}
	}
	
	
	
	public string GetLocalUdid (){
		// Reads the saved id, defaulting to the device identifier, and writes it back so later
		// calls return the same first value.
		string localUdid=PlayerPrefs.GetString("LocalUdid",SystemInfo.deviceUniqueIdentifier);
		 	 	 	
		PlayerPrefs.SetString("LocalUdid",localUdid);
 	 	 	
 	 	 	
		return localUdid;
	}
	
	/// <summary>
	/// Saves the settings that Awake loads, under the same keys, with booleans stored as 1 or 0,
	/// and applies the anti-aliasing rule at once.
	/// </summary>
	public static void SaveAll (){
		PlayerPrefs.SetInt("langIndex",langIndex);
		PlayerPrefs.SetInt("graphicLevel",graphicLevel);
		if(graphicLevel==2)
			QualitySettings.antiAliasing =2;
		else
			QualitySettings.antiAliasing =0;
		
		if(enableSound)PlayerPrefs.SetInt("enableSound",1);
		else
			PlayerPrefs.SetInt("enableSound",0);
		if(enableMusic)PlayerPrefs.SetInt("enableMusic",1);
		else
			PlayerPrefs.SetInt("enableMusic",0);
		if(leftPad)PlayerPrefs.SetInt("leftPad",1);
		else
			PlayerPrefs.SetInt("leftPad",0);
		if(enableDamageNum)PlayerPrefs.SetInt("enableDamageNum",1);
		else
			PlayerPrefs.SetInt("enableDamageNum",0);
	}
	
	/// <summary>
	/// GetUdidFail sets this, and IntiUdid polls it to stop waiting.
	/// </summary>
	public static bool udidFail;
	public  void SetUdid (string str){
		playerUdid=str;
	}
	
	public  void GetUdidFail (){
		udidFail=true;
	}
	
	public  void SwitchToLocal (){
 	 	
		PopupManager.CallPopupOneButton(string.Empty,"切换为测试服务器","OK");		
	}
	
	/// <summary>
	/// Empty input is ignored; otherwise the value becomes both the test id and the player udid.
	/// </summary>
	public void SetTestId (string str){
		if(string.IsNullOrEmpty(str))return;
		testPlayerId = str;
		playerUdid = str;
	}
	
	
	/// <summary>
	/// The udid becomes the account with a "SELF_" prefix, so account "abc" gives "SELF_abc". The
	/// password is stored through PlayerPrefSec, while the account and email go to plain
	/// PlayerPrefs.
	/// </summary>
	public static void SaveAccAndPsd (string acc,string psd,string email){
	 	 	
		playerAccount= acc;
		playerPassword = psd;
		playerUdid = acc;
 	 	 	
		playerUdid = "SELF_"+playerUdid;
		usingPlayerAccount = true;
		playerEmail = email;
		PlayerPrefs.SetString ("playerAccount",acc);
		PlayerPrefSec.SetString ("playerPassword",psd);
		PlayerPrefs.SetString ("playerEmail",email);
	}
	
	public static void SaveEmail (string email){
		playerEmail = email;
		PlayerPrefs.SetString ("playerEmail",email);
	}
	
	public void Main (){}

}
