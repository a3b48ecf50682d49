/*
 * Drives the escort screen: it loads raid targets and the player's own escort state from the
 * server, moves an escorting tank along a progress bar, stops it at random points where an enemy
 * is met, and starts escorts or raids through server calls. Start, and BackToDartDelivery after a
 * finished run, call RefreshStartInterface. That coroutine fills the raid car list, labels and car
 * models, then either shows a prepare panel or resumes an unfinished escort. Update spawns raid
 * cars on per-slot timers and advances the tank, while Battle and Flee act on the enemy at the
 * head of transportEnemyUid. The PlayerPrefs keys isFinish and jinDu carry an escort's state
 * across restarts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DartDeliveryManager : MonoBehaviour
{
	
	//单例类
	public static DartDeliveryManager singleTon;
	
	/// <summary>
	/// Stores this instance in the static singleTon; if several instances wake, the last one is
	/// kept.
	/// </summary>
	public void Awake()
	{
        singleTon = this;
	}
	
	
	
	/// <summary>
	/// Each slot's first spawn timer is a random 0 to intervalTime.x (4) seconds, so the first cars
	/// appear staggered rather than all at once.
	/// </summary>
	public void Start()
	{
        //刷新劫镖面板刷新时间
        for (i = 0; i < refreshCarTime.Length; i++)
            refreshCarTime[i] = Random.Range(0.0f, intervalTime.x);
        //初始化界面数据
		StartCoroutine(RefreshStartInterface());
	}
    /// <summary>
    /// Static, so it outlives this component; RefreshStartInterface re-reads it from the isFinish
    /// PlayerPrefs key before using it.
    /// </summary>
    public static bool transportIsFinish = true;
	
	//分组显示
	public int curGroup = 0;
	/// <summary>
	/// Panels of the escort group, indexed by the TransportGroup panel index passed to
	/// RefreshInterface.
	/// </summary>
	public GameObject[] transportGroups;
	/// <summary>
	/// Panels of the raid group, indexed by the AssaultGroup panel index passed to
	/// RefreshInterface.
	/// </summary>
	public GameObject[] assaultGroups;
	public GameObject transportAnimGroup;
	
	//解镖面板
	public UILabel battleRank;
	
	public UILabel transportReward;
	
	//付镖面板
	public UILabel surplusTransportTimes;//剩余付镖次数
	/// <summary>
	/// Car prefabs indexed by the server's transport_scale; RefreshStartInterface clones one into
	/// carPic2.
	/// </summary>
	public Transform[] carPics;
	public UILabel tiShi;

	public GameObject[] goBtns;
	
	//共用滚屏
	public Transform meshBGAnchor;
	private UnitMeshBG meshBG = null;
	
	//进度条
	public Transform tankPic;
	public Transform tankStartPoint;
	public Transform tankEndPoint;
	public UISprite progressBarPic;
	public Renderer snowFieldPic;
	public Transform carPic2;
	public UILabel transportReward2;
	/// <summary>
	/// Escort count from cur_transport_times; when it is 0 the go buttons are swapped and the
	/// warning check below can apply.
	/// </summary>
	private int benRiCiShu = 0;
	/// <summary>
	/// Enemy uids of the running escort in the key order of transportEnemy; index 0 is the enemy
	/// that Battle, Flee and the result panel use.
	/// </summary>
	private ArrayList transportEnemyUid = new ArrayList();
	private Hashtable transportEnemy = new Hashtable();
	private Hashtable enemyList;
	private ArrayList enemyListUid = new ArrayList();
	/// <summary>
	/// Sorted fractions of the bar (0 to 1) at which the tank stops, one per enemy; index 0 is
	/// always the next stop.
	/// </summary>
	private ArrayList meetEnemyTime = new ArrayList();
	private float snowFieldMoveSpeed = 0.3f;
	/// <summary>
	/// Fill added per second, so a run from an empty bar to 1.0 takes 1 / 0.05 = 20 seconds plus
	/// any stops.
	/// </summary>
	private float tankMoveSpeed = 0.05f;
	//界面数据
	public UISprite[] touxiangPics;
	public UILabel[] userInfos;
	private bool tankCanMove = false;
	/// <summary>
	/// Group and panel index joined as text, e.g. group 0 with panel 1 gives "01"; SelectGroup
	/// compares against it.
	/// </summary>
	private string curInterfaceName = null;
	
	//劫镖面板
	public UILabel surplusAssaultTimes;//剩余劫镖次数
	
	
	//车辆信息
	public CarBtnPrefab carData;
	public Transform carRoot;
	public GameObject[] cheLiangInfo;
	public GameObject[] jieBiaoBtnGray;
	
	/// <summary>
	/// Hashtable of the car chosen by SelectCar; Jiebiao reads its uid, so SelectCar must run
	/// first.
	/// </summary>
	private Hashtable curCarData = null;

	//刷新新车辆的时间数组
	private float[] refreshCarTime = new float[3];
	//起始和暂停劫镖面板刷新间隔时间
	private Vector2 intervalTime = new Vector2(4, 10);
	
	public Transform transportTF;
	public Transform transportGrps;
	public Transform carAnchor;
	public Transform[] carmodel;
	public Transform car;
	public Transform carTF;
	
	//矢壁斗
	public static int shabidou = 0;

	/// <summary>
	/// Shared loop counters; every loop in the class reuses them, including the one in
	/// RefreshInterface, which can run from inside Update.
	/// </summary>
	int i, j;
	public void Update()
	{
        //判断是否是显示劫镖界面，显示则刷新
        if (curGroup == (int)LocLang.DartDeliveryControl.Assault)
        {
            // Each of the three slots counts down on its own while the raid group is shown.
            for (i = 0; i < refreshCarTime.Length; i++)
            {
                refreshCarTime[i] -= Time.deltaTime;
                if (refreshCarTime[i] <= 0)
                {
                    // On expiry the first spare car is sent to slot i and the slot waits 4 to 10
                    // seconds; with no spare car it retries after 0 to 4 seconds.
                    if (CarBtnPrefab.surplusCars.Count > 0)
                    {
                        CarBtnPrefab.surplusCars[0].Go(i);//出现新的车辆
                        refreshCarTime[i] = Random.Range(intervalTime.x, intervalTime.y);
                    }
                    else
                        refreshCarTime[i] = Random.Range(0.0f, intervalTime.x);
                }
            }
        }

        if (tankCanMove)
        {
            // The flag is held true for as long as the tank moves and cleared at every stop and at
            // the end.
            if (UICamera.noFuckingControl == false)
                UICamera.noFuckingControl = true;

            // Scrolling the texture offset down at 0.3 per second gives the moving-ground effect.
            snowFieldPic.renderer.material.mainTextureOffset -= new Vector2(0, Time.deltaTime * snowFieldMoveSpeed);
            progressBarPic.fillAmount += Time.deltaTime * tankMoveSpeed;
            // The stored values are boxed floats, so they are read back through ToString and
            // float.Parse.
            if (meetEnemyTime.Count > 0 && progressBarPic.fillAmount >= float.Parse(meetEnemyTime[0].ToString()))
            {
                // Clamping to the stop value keeps a large frame step from overshooting; the stop
                // is then removed so the same enemy is not met twice.
                progressBarPic.fillAmount = float.Parse(meetEnemyTime[0].ToString());
                meetEnemyTime.RemoveAt(0);
                tankCanMove = false;
                UICamera.noFuckingControl = false;
                // Saving the progress lets RefreshStartInterface resume from this point after a
                // restart.
                PlayerPrefs.SetFloat("jinDu", progressBarPic.fillAmount);
                PlayerPrefs.Save();
                RefreshInterface((int)LocLang.DartDeliveryControl.Transport, (int)LocLang.TransportGroup.BattleResult);
            }
            // Checked after the stop test, so a frame that crosses both the last stop and 1.0
            // finishes in the same frame.
            if (progressBarPic.fillAmount >= 1.0f)
            {
                progressBarPic.fillAmount = 1.0f;
                tankCanMove = false;
                UICamera.noFuckingControl = false;
                StartCoroutine(TransportFinish());
            }
            Vector3 tankPosition = tankPic.position;
            // Linear placement by fill; with start x 0, end x 8 and fill 0.25 the tank sits at x
            // 2.
            tankPosition.x = tankStartPoint.position.x + (tankEndPoint.position.x - tankStartPoint.position.x) * progressBarPic.fillAmount;
            tankPic.position = tankPosition;
        }
	}
	
	/// <summary>
	/// Reports the end of an escort to the server and, only on a valid reply, shows the money
	/// gained and marks the escort finished both in memory and in PlayerPrefs.
	/// </summary>
	public IEnumerator TransportFinish()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("escort/attack_finish/", form, resultHash, true));
		if (resultHash.isValid == true)
		{
			// Registers BackToDartDelivery by name as the popup's callback.
			PopupManager.SetCallBack(gameObject, "BackToDartDelivery");
			PopupManager.CallPopupOneButton("", LocLang.GetLocString("DartDelivery_transportRewards") + " 銭 +" + (resultHash.hash["money_add"] as string), "OK");
            transportIsFinish = true;
            PlayerPrefs.SetInt("isFinish", 1);
            PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The string argument is ignored; the whole screen is rebuilt from the server.
	/// </summary>
	public void BackToDartDelivery(string str)
	{
		StartCoroutine(RefreshStartInterface());
	}
	
	/// <summary>
	/// Makes two requests in order: rob_list builds the raid cars, then show sets the player's own
	/// escort data and picks the panel. The second runs even if the first reply is invalid.
	/// </summary>
	public IEnumerator RefreshStartInterface()
	{
        tiShi.text = LocLang.GetLocString("DartDelivery_SurplusNumAdd");
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("escort/rob_list/", form, resultHash, true));
		if (resultHash.isValid == true)
		{
            // Raid car info is hidden and the grey raid buttons shown until a car is picked.
            JieBiaoXianShi(false);
            enemyList = resultHash.hash;
            enemyListUid.Clear();
            CarBtnPrefab.surplusCars.Clear();
			foreach (string eKey in enemyList.Keys)
			{
				enemyListUid.Add(eKey);
                Hashtable tmpHash = enemyList[eKey] as Hashtable;
                // The server key is copied into the car's own table as uid, which Jiebiao later
                // sends as fid.
                tmpHash.Add("uid", eKey);
                CarBtnPrefab tmpCarData = null;
                tmpCarData = (CarBtnPrefab)Instantiate(carData);
                tmpCarData.transform.parent = carRoot;
                tmpCarData.Init(tmpHash);
                tmpCarData.gameObject.transform.localScale = carData.gameObject.transform.localScale;
                tmpCarData.gameObject.SetActive(true);
			}
            //本行代码是为了优先显示高级车
            int tmpCarIndex = -1;
            // Moves high-level cars toward the front of surplusCars. tmpCarIndex starts at -1 and
            // grows by 3 to 5 per high-level car; if that slot is before i the car is swapped into
            // it. E.g. the first such car at i 7 with a step of 4 moves to slot 3.
            for (i = 0; i < CarBtnPrefab.surplusCars.Count; i++)
            {
                if (CarBtnPrefab.surplusCars[i].carLevel > 0)
                {
                    tmpCarIndex += Random.Range(3, 6);
                    if (tmpCarIndex < i)
                    {
                        CarBtnPrefab tmpCar = CarBtnPrefab.surplusCars[i];
                        CarBtnPrefab.surplusCars[i] = CarBtnPrefab.surplusCars[tmpCarIndex];
                        CarBtnPrefab.surplusCars[tmpCarIndex] = tmpCar;
                    }
                    else
                        tmpCarIndex = i;
                }
            }
		}
		
		// The scrolling background is created once and reused on later refreshes.
		if(!meshBG)
			meshBG = UnitMeshBG.CreateMeshBg(meshBGAnchor);
		
		meshBG.SetMeshBG(1);

        // A missing isFinish key defaults to 1, so a fresh install counts as finished.
        if (PlayerPrefs.GetInt("isFinish", 1) == 0)
            transportIsFinish = false;
        else
            transportIsFinish = true;
        form = new WWWForm();
        resultHash = new NetDataHash();
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("escort/show/", form, resultHash, true));
        if (resultHash.isValid == true)
        {
            // award_money is parsed to int and written to both reward labels.
            transportReward2.text = transportReward.text = "銭 " + int.Parse((resultHash.hash["transport_award"] as Hashtable)["award_money"] as string).ToString();
            benRiCiShu = int.Parse(resultHash.hash["cur_transport_times"] as string);
            surplusTransportTimes.text = LocLang.GetLocString("DartDelivery_SurplusNum") + " " + benRiCiShu;
            if (benRiCiShu == 0)
            {
                tiShi.text = LocLang.GetLocString("DartDelivery_NoSurplusNum");
                goBtns[0].SetActive(false);
                goBtns[1].SetActive(true);
            }
            surplusAssaultTimes.text = (resultHash.hash["cur_rob_times"] as string) + "/" + (resultHash.hash["max_rob_times"] as string);
            // The character just before '/' is the last digit of cur_rob_times; with no escorts
            // left and that digit 0, the escort warning is removed.
            if(benRiCiShu == 0 && surplusAssaultTimes.text.Substring(surplusAssaultTimes.text.IndexOf('/') - 1, 1) == "0")
            {
				WarningManager.RemoveWarning("escort");
            }

            // The old car clone is destroyed first, so only one copy stays under carPic2.
            if(car != null)
			    Destroy(car.gameObject);
           
            // transport_scale picks the prefab index for both the 2D car and the 3D model below.
            car = (Transform)Instantiate(carPics[int.Parse(resultHash.hash["transport_scale"] as string)]);
            car.transform.parent = carPic2.transform;
            car.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
            car.transform.localPosition = new Vector3(17.0f, 0, 0);

            if (carTF != null)
                Destroy(carTF.gameObject);
            carTF = (Transform)Instantiate(carmodel[int.Parse(resultHash.hash["transport_scale"] as string)]);
            carTF.transform.parent = carAnchor.transform;
            carTF.transform.localScale = new Vector3(35.0f, 35.0f, 35.0f);
            carTF.transform.localEulerAngles = Vector3.zero;
            carTF.transform.localPosition = Vector3.zero;

            // Only when the server says the attack is over and the local flag agrees is a prepare
            // panel shown; otherwise the escort resumes.
            if (bool.Parse(resultHash.hash["attack_finished"] as string) && transportIsFinish == true)
            {
                // shabidou holds the last group chosen in SelectGroup and is used to reopen that
                // group.
                curGroup = shabidou;
                if (curGroup == (int)LocLang.DartDeliveryControl.Transport)
                    RefreshInterface((int)LocLang.DartDeliveryControl.Transport, (int)LocLang.TransportGroup.Prepare);
                else
                {
                    RefreshInterface((int)LocLang.DartDeliveryControl.Assault, (int)LocLang.AssaultGroup.Prepare);
                    // The raid prepare panel is replaced by the escort prepare panel when the raid
                    // digit is 0.
                    if (int.Parse(surplusAssaultTimes.text.Substring(surplusAssaultTimes.text.IndexOf('/') - 1, 1)) == 0)
                        RefreshInterface((int)LocLang.DartDeliveryControl.Transport, (int)LocLang.TransportGroup.Prepare);
                }
            }
            else
            {
                transportEnemy = resultHash.hash["attack_uids"] as Hashtable;
                transportEnemyUid.Clear();
                meetEnemyTime.Clear();
                // A saved 0 (also the default when the key is missing) means no stop has happened
                // yet, so a start point is derived from the enemy count.
                float jinDu = PlayerPrefs.GetFloat("jinDu");
                if (jinDu == 0)
                {
                    //用敌人的数量确定出去时的进度条开始时间
                	if(transportEnemy.Count == 0)
                        jinDu = 0.9f;
                    else
                        jinDu = 1 - transportEnemy.Count / 5f;
                }
                foreach (string tKey in transportEnemy.Keys)
                {
                    transportEnemyUid.Add(tKey);
                    // Stops fall between the start point and the end, so none lies behind the
                    // tank.
                    meetEnemyTime.Add(Random.Range(jinDu, 1.0f));
                }
                meetEnemyTime.Sort();
                RefreshInterface((int)LocLang.DartDeliveryControl.Transport, (int)LocLang.TransportGroup.Enter);
                tankCanMove = true;
                progressBarPic.fillAmount = jinDu;
            }
        }
	}
	
	/// <summary>
	/// Sets up a fight with the enemy at the head of transportEnemyUid: it fetches that user's
	/// tanks and formation and loads MainGame only on a valid reply.
	/// </summary>
	public IEnumerator Battle()
	{
		GlobalOption.gameMode = GlobalOption.GameMode.Transport;
		FriendData myFd = new FriendData();
		myFd.userID = ((string)transportEnemyUid[0]).ToString();
		GlobalOption.selectedFriend = myFd;
		WWWForm form = new WWWForm();
		form.AddField("fid", myFd.userID);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/", form, resultHash, true));
		if (resultHash.isValid == true)
		{
			myFd.SetBattleData(resultHash.hash["tanks"] as Hashtable, resultHash.hash["formation"] as string, resultHash.hash);
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
		}
	}
	
	/// <summary>
	/// Sends the head enemy's uid to escort/assist, then on success drops it from the uid list,
	/// shows the new reward and resumes the tank.
	/// </summary>
	public IEnumerator Flee()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("eid", ((string)transportEnemyUid[0]).ToString());
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("escort/assist/", form, resultHash, true));
		if (resultHash.isValid == true)
		{
			transportEnemy.Remove(transportEnemy[((string)transportEnemyUid[0]).ToString()]);
			transportEnemyUid.RemoveAt(0);
			transportReward2.text = transportReward.text = "銭 " + int.Parse(resultHash.hash["award_money"] as string).ToString();
			RefreshInterface((int)LocLang.DartDeliveryControl.Transport, (int)LocLang.TransportGroup.Enter);
			tankCanMove = true;
		}
	}
	
	/// <summary>
	/// Activates only the panel whose group and index both match, then fills that panel's data;
	/// every other panel of both groups is turned off.
	/// </summary>
	public void RefreshInterface(int groupIndex, int pnlIndex)
	{
		curInterfaceName = groupIndex  + string.Empty + pnlIndex;
		
		for (i = 0; i < transportGroups.Length; i = i + 1) {
			transportGroups[i].SetActive(groupIndex == (int)LocLang.DartDeliveryControl.Transport && i == pnlIndex);
		}
		for (i = 0; i < assaultGroups.Length; i = i + 1) {
			assaultGroups[i].SetActive(groupIndex == (int)LocLang.DartDeliveryControl.Assault && i == pnlIndex);
		}
		
		// The tank view objects are shown only on the escort Enter panel.
		if (groupIndex == (int)LocLang.DartDeliveryControl.Transport)
        {
            if (pnlIndex == (int)LocLang.TransportGroup.Enter)
            {
                transportGrps.gameObject.SetActive(true);
                transportTF.gameObject.SetActive(true);
            }
            else
            {
                transportTF.gameObject.SetActive(false);
                transportGrps.gameObject.SetActive(false);
            }
            switch (pnlIndex)
            {
                case (int)LocLang.TransportGroup.Prepare:
                    battleRank.text = LocLang.GetLocString("yao_zdl") + " " + PlayerData.singleTon.CountBattleRank();
                    break;
                case (int)LocLang.TransportGroup.Enter:
                    break;
                case (int)LocLang.TransportGroup.BattleResult:
                    touxiangPics[0].spriteName = "0" + (PlayerData.singleTon.playerAvatar + 1);
                    // Sprite names are "0" plus the element or avatar number plus 1, e.g. element
                    // 2 gives "03".
                    touxiangPics[1].spriteName = "0" + (int.Parse((transportEnemy[((string)transportEnemyUid[0]).ToString()] as Hashtable)["element"] as string) + 1);
                    userInfos[0].text = PlayerData.singleTon.playerName;
                    userInfos[1].text = LocLang.GetLocString("yao_level") + " " + PlayerData.singleTon.playerLevel;
                    userInfos[2].text = LocLang.GetLocString("yao_zdl") + " " + PlayerData.singleTon.CountBattleRank();
                    userInfos[3].text = (transportEnemy[((string)transportEnemyUid[0]).ToString()] as Hashtable)["nickname"] as string;
                    userInfos[4].text = LocLang.GetLocString("yao_level") + " " + ((transportEnemy[((string)transportEnemyUid[0]).ToString()] as Hashtable)["level"] as string);
                    userInfos[5].text = LocLang.GetLocString("yao_zdl") + " " + ((transportEnemy[((string)transportEnemyUid[0]).ToString()] as Hashtable)["all_power"] as string);
                    transportAnimGroup.animation.Play();

                    break;
            }
        }
		else if (groupIndex == (int)LocLang.DartDeliveryControl.Assault)
		{
			switch (pnlIndex) 
			{
			case (int)LocLang.AssaultGroup.Prepare:
				// Reopens as NotEnough when the raid digit before '/' is 0; the NotEnough case
				// returns at once, so the call goes no deeper.
				if (surplusAssaultTimes.text.Substring(surplusAssaultTimes.text.IndexOf('/') - 1, 1) == "0")
					RefreshInterface((int)LocLang.DartDeliveryControl.Assault, (int)LocLang.AssaultGroup.NotEnough);
				break;
			case (int)LocLang.AssaultGroup.NotEnough:
				return;
			}
		}

	}

    /// <summary>
    /// Switching is ignored while curInterfaceName is "01" or "02" or when the group is already
    /// current.
    /// </summary>
    public void SelectGroup(int groupIndex)
    {
        if (curInterfaceName != "01" && curInterfaceName != "02" && curGroup != groupIndex)
        {
            if (groupIndex == (int)LocLang.DartDeliveryControl.Transport)
            {
                RefreshInterface((int)LocLang.DartDeliveryControl.Transport, (int)LocLang.TransportGroup.Prepare);
                shabidou = (int)LocLang.DartDeliveryControl.Transport;
                PlayerPrefs.Save();
            }
            else if (groupIndex == (int)LocLang.DartDeliveryControl.Assault)
            {
                RefreshInterface((int)LocLang.DartDeliveryControl.Assault, (int)LocLang.AssaultGroup.Prepare);
                shabidou = (int)LocLang.DartDeliveryControl.Assault;
                PlayerPrefs.Save();
            }
            curGroup = groupIndex;
        }
    }

    /// <summary>
    /// Starts a new escort: on a valid reply it builds the enemy list with stops at random points
    /// from 0 to 1, sorts them, empties the bar and saves isFinish 0 and jinDu 0 so a restart
    /// resumes this run.
    /// </summary>
    public IEnumerator StartTransport()
    {
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("escort/transport/", form, resultHash, true));
        if (resultHash.isValid == true)
        {
            transportEnemy = resultHash.hash["attack_uids"] as Hashtable;
            transportEnemyUid.Clear();
            meetEnemyTime.Clear();
            foreach (string tKey in transportEnemy.Keys)
            {
                transportEnemyUid.Add(tKey);
                meetEnemyTime.Add(Random.value);
            }
            meetEnemyTime.Sort();
            surplusTransportTimes.text = LocLang.GetLocString("DartDelivery_SurplusNum") + " " + (resultHash.hash["surplus_times"] as string);
            RefreshInterface((int)LocLang.DartDeliveryControl.Transport, (int)LocLang.TransportGroup.Enter);
            tankCanMove = true;
            progressBarPic.fillAmount = 0.0f;
            transportIsFinish = false;
            PlayerPrefs.SetInt("isFinish", 0);
            PlayerPrefs.SetFloat("jinDu", 0f);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Fields are read as strings; element is parsed to int, so a missing or non-numeric value
    /// throws here.
    /// </summary>
    public void SelectCar(Hashtable selectCar)
    {
        curCarData = selectCar;
        touxiangPics[2].spriteName = "0" + (int.Parse(curCarData["element"] as string) + 1);
        userInfos[6].text = curCarData["nickname"] as string;
        userInfos[7].text = LocLang.GetLocString("yao_zdl") + " " + (curCarData["all_power"] as string);
        userInfos[8].text = LocLang.GetLocString("DartDelivery_RaidMoney") + (curCarData["award_money"] as string);
    }
    
    /// <summary>
    /// Car info objects and grey raid buttons are always set opposite to each other.
    /// </summary>
    public void JieBiaoXianShi(bool isShow)
    {
        for (i = 0; i < cheLiangInfo.Length; i++)
            cheLiangInfo[i].SetActive(isShow);
        for (i = 0; i < jieBiaoBtnGray.Length; i++)
            jieBiaoBtnGray[i].SetActive(!isShow);
    }

    /// <summary>
    /// Same flow as Battle, but in Grab mode and against the uid of the car picked by SelectCar.
    /// </summary>
    public IEnumerator Jiebiao()
    {
        GlobalOption.gameMode = GlobalOption.GameMode.Grab;
        FriendData myFd = new FriendData();
        myFd.userID = curCarData["uid"] as string;
        GlobalOption.selectedFriend = myFd;
        WWWForm form = new WWWForm();
        form.AddField("fid", myFd.userID);
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/", form, resultHash, true));
        if (resultHash.isValid == true)
        {
            myFd.SetBattleData(resultHash.hash["tanks"] as Hashtable, resultHash.hash["formation"] as string, resultHash.hash);
            StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
        }
    }
}
