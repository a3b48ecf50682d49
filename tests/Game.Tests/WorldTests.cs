using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

// J28 dart delivery, J29 tax and city map, J30 grab slave, J34 guild hall.
public class WorldTests : GameTest
{
	public WorldTests(ServerFixture f) : base(f) { }

	// The dart delivery scene: panels, labels, the convoy track, car models and the car button prefab.
	static DartDeliveryManager BuildDartDelivery()
	{
		Scenes.Build<UnitMeshBG>("UnitMeshBG", bg => bg.meshBGName = Scenes.Make<UISprite>("Sprite", bg.transform));
		return Scenes.Build<DartDeliveryManager>("DartDeliveryManager", m => {
			Transform t = m.transform;
			m.transportGroups = Scenes.Many("Transport", 3, t);
			m.assaultGroups = Scenes.Many("Assault", 2, t);
			m.transportAnimGroup = Scenes.Make("TransportAnim", t);
			m.transportAnimGroup.AddComponent<Animation>();
			m.battleRank = Scenes.Make<UILabel>("BattleRank", t);
			m.transportReward = Scenes.Make<UILabel>("Reward", t);
			m.transportReward2 = Scenes.Make<UILabel>("Reward2", t);
			m.surplusTransportTimes = Scenes.Make<UILabel>("TransportTimes", t);
			m.surplusAssaultTimes = Scenes.Make<UILabel>("AssaultTimes", t);
			m.tiShi = Scenes.Make<UILabel>("Hint", t);
			m.goBtns = Scenes.Many("Go", 2, t);
			m.goBtns[1].SetActive(false);
			m.meshBGAnchor = Scenes.Make("MeshBG", t).transform;
			m.carPics = Scenes.Anchors("CarPic", 2, t);
			m.carmodel = Scenes.Anchors("CarModel", 2, t);
			m.carPic2 = Scenes.Make("CarPic2", t).transform;
			m.carAnchor = Scenes.Make("CarAnchor", t).transform;
			m.transportTF = Scenes.Make("TransportTF", t).transform;
			m.transportGrps = Scenes.Make("TransportGrps", t).transform;
			m.tankPic = Scenes.Make("Tank", t).transform;
			m.tankStartPoint = Scenes.Make("TankStart", t).transform;
			m.tankEndPoint = Scenes.Make("TankEnd", t).transform;
			m.tankEndPoint.position = new Vector3(400, 0, 0);
			m.progressBarPic = Scenes.Make<UISprite>("Progress", t);
			m.snowFieldPic = Scenes.Make<MeshRenderer>("SnowField", t);
			m.snowFieldPic.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
			m.touxiangPics = Scenes.Many<UISprite>("Avatar", 3, t);
			m.userInfos = Scenes.Many<UILabel>("UserInfo", 9, t);
			m.cheLiangInfo = Scenes.Many("CarInfo", 1, t);
			m.jieBiaoBtnGray = Scenes.Many("RobGray", 1, t);
			m.carRoot = Scenes.Make("CarRoot", t).transform;
			CarBtnPrefab car = Scenes.Make<CarBtnPrefab>("CarButton", t);
			car.carPic = Scenes.Make("Pic", car.transform).transform;
			car.carPics = m.carPics;
			car.zhunXing = Scenes.Make("Aim", car.transform);
			car.startPoint = Scenes.Anchors("CarStart", 3, t);
			car.endPoint = Scenes.Make("CarEnd", t).transform;
			car.endPoint.position = new Vector3(0, 0, 50);
			car.gameObject.SetActive(false);
			m.carData = car;
		});
	}

	[Fact]
	public void DartDeliveryRunsAConvoyToItsAwardAndShowsCarsToRob()
	{
		GameServer.Player bob = OtherPlayer("Bob");
		bob.EscortStart = System.DateTime.Now;
		LoginToMenu("Dart");
		PlayerPrefs.DeleteAll();
		DartDeliveryManager dart = BuildDartDelivery();
		Assert.True(RunUntil(() => dart.surplusAssaultTimes.text == "3/3"));
		Assert.Equal("銭 2000", dart.transportReward.text);
		Assert.EndsWith(" 3", dart.surplusTransportTimes.text);
		Assert.True(dart.transportGroups[0].activeSelf);
		Assert.Contains(CarBtnPrefab.surplusCars, c => c.carLevel == 1);

		// The go button starts a convoy; with no robbers it runs to the end and the award is paid.
		int money = ServerPlayer().Money;
		dart.gameObject.SendMessage("StartTransport");
		Assert.True(RunUntil(() => dart.transportGroups[1].activeSelf));
		Assert.Equal(1, ServerPlayer().EscortTimes);
		Assert.EndsWith(" 2", dart.surplusTransportTimes.text);
		Assert.True(RunUntil(() => (Scenes.PopupText() ?? string.Empty).Contains(" +2000"), 60));
		Assert.Equal(money + 2000, ServerPlayer().Money);
		Assert.Equal(money + 2000, PlayerData.singleTon.playerMoney);
		Assert.Equal(400f, dart.tankPic.position.x, 3);

		// OK on the award popup brings back the start panel.
		TapPopupButton("OK");
		Assert.True(RunUntil(() => Scenes.PopupText() == null && dart.transportGroups[0].activeSelf));

		// The rob tab lets cars drive by; pressing Bob's car shows him as the target.
		dart.SelectGroup(1);
		Assert.True(dart.assaultGroups[0].activeSelf);
		CarBtnPrefab bobCar = null;
		Assert.True(RunUntil(() => (bobCar = System.Array.Find(dart.carRoot.GetComponentsInChildren<CarBtnPrefab>(), c => !CarBtnPrefab.surplusCars.Contains(c))) != null, 30));
		bobCar.OnPress(true);
		Assert.Equal("Bob", dart.userInfos[6].text);
		Assert.EndsWith("500", dart.userInfos[8].text);
		Assert.True(dart.cheLiangInfo[0].activeSelf);
		Assert.False(dart.jieBiaoBtnGray[0].activeSelf);
	}

	static TaxManager BuildTax()
	{
		return Scenes.Build<TaxManager>("TaxManager", m => {
			Transform t = m.transform;
			m.taxGroup = Scenes.Make("TaxGroup", t);
			m.taxGroup.SetActive(false);
			m.canNolmalGroup = Scenes.Make("CanTax", m.taxGroup.transform);
			m.cantNormalGroup = Scenes.Make("CantTax", m.taxGroup.transform);
			m.canWarGroup = Scenes.Make("CanWarTax", m.taxGroup.transform);
			m.cantWarGroup = Scenes.Make("CantWarTax", m.taxGroup.transform);
			m.taxMaxLabel1 = Scenes.Make<UILabel>("MaxMoney", t);
			m.taxMaxLabel2 = Scenes.Make<UILabel>("MaxFuel", t);
			m.taxCurLabel1 = Scenes.Make<UILabel>("CurMoney", t);
			m.taxCurLabel2 = Scenes.Make<UILabel>("CurFuel", t);
			m.warTaxLabel = Scenes.Make<UILabel>("WarTax", t);
			m.warTaxTimeLabel = Scenes.Make<UILabel>("WarTaxTimes", t);
			m.warTaxInfoLabel = Scenes.Make<UILabel>("WarTaxInfo", t);
			m.taxButton = Scenes.Make("TaxButton", t);
			m.warTaxButton = Scenes.Make("WarTaxButton", t);
			m.taxAnim = Scenes.Make("TaxAnim", t);
		});
	}

	[Fact]
	public void TaxCollectsWhatFullyStarredCampsYieldAndForcedLevyCostsGems()
	{
		LoginToMenu("Taxman");
		GameServer.Player p = ServerPlayer();
		foreach (string level in new[] { "1_1", "1_2", "1_3" }) p.Tollgate[level] = 3;
		p.TaxClock = System.DateTime.Now.AddHours(-2);
		p.Level = 12;
		PlayerData.singleTon.playerLevel = 12;
		TaxManager tax = BuildTax();
		Assert.True(RunUntil(() => tax.taxGroup.activeSelf));
		Assert.Equal("200", tax.taxCurLabel1.text);
		Assert.Equal("20", tax.taxCurLabel2.text);
		Assert.Equal("/2400", tax.taxMaxLabel1.text);
		Assert.Equal("600", tax.warTaxLabel.text);
		Assert.True(tax.canNolmalGroup.activeSelf);
		Assert.True(tax.canWarGroup.activeSelf);

		// Collect: the server pays the due tax and the panel turns to its empty view.
		int money = p.Money;
		tax.gameObject.SendMessage("GetTax");
		Assert.True(RunUntil(() => tax.cantNormalGroup.activeSelf));
		Assert.Equal(money + 200, p.Money);
		Assert.Equal(p.Money, PlayerData.singleTon.playerMoney);

		// Forced levy: costs the configured gems, pays a quarter of the cap and uses one of three.
		int gem = p.Gem;
		tax.gameObject.SendMessage("GetWarTax");
		Assert.True(RunUntil(() => tax.watTaxMTime == 2));
		Assert.Equal(20, TaxManager.forceTaxPrice);
		Assert.Equal(gem - 20, p.Gem);
		Assert.Equal(money + 800, p.Money);
		Assert.Equal(p.Gem, PlayerData.singleTon.playerGem);
		Assert.Equal("3", server.LastRequest("tollgate/force_tax/").Form["remain"]);
	}

	// The labour screen: three factories with grab and operate buttons, the list panel, and the
	// capture target window.
	static GrabSlaveManager BuildGrabSlave()
	{
		Scenes.Build<selectMessage>("SelectMessage", m => {
			m.qinLueWindow = Scenes.Make("QinLue", m.transform);
			m.friendListWindow = Scenes.Make("FriendList", m.transform);
			m.friendListWindow.SetActive(false);
			m.PvpPanel = Scenes.Make<UIPanel>("Panel", m.friendListWindow.transform);
			m.PvpRoot = Scenes.Make("Root", m.PvpPanel.transform).transform;
			m.PvpRootTable = m.PvpRoot.gameObject.AddComponent<UITable>();
			friendListDisplayer row = Scenes.Make<friendListDisplayer>("TargetRow", m.transform);
			row.avatarSprite = Scenes.Make<UISprite>("Avatar", row.transform);
			row.nameLabel = Scenes.Make<UILabel>("Name", row.transform);
			row.infoLabel1 = Scenes.Make<UILabel>("Info1", row.transform);
			row.infoLabel2 = Scenes.Make<UILabel>("Info2", row.transform);
			row.infoLabel3 = Scenes.Make<UILabel>("Info3", row.transform);
			row.costLabel = Scenes.Make<UILabel>("Cost", row.transform);
			row.attackLabel = Scenes.Make<UILabel>("Attack", row.transform);
			row.gameObject.SetActive(false);
			m.PvpPrefab = row;
		});
		return Scenes.Build<GrabSlaveManager>("GrabSlaveManager", m => {
			Transform t = m.transform;
			m.groupRoots = Scenes.Many("Group", 3, t);
			m.factoryLabels = Scenes.Many<UILabel>("Factory", 3, m.groupRoots[0].transform);
			m.grabButtons = new GameObject[3];
			m.operateButtons = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				GrabSlaveOperate grab = Scenes.Make<GrabSlaveOperate>("Grab" + i, m.groupRoots[0].transform);
				grab.btnType = ButtonType.GrabSlave;
				grab.factoryIndex = i;
				m.grabButtons[i] = grab.gameObject;
				m.operateButtons[i] = Scenes.Make("Operate" + i, m.groupRoots[0].transform);
				GrabSlaveOperate blackmail = Scenes.Make<GrabSlaveOperate>("Blackmail", m.operateButtons[i].transform);
				blackmail.btnType = ButtonType.BlackmailSlave;
				blackmail.factoryIndex = i;
			}
			m.listRoot = Scenes.Make("ListRoot", t).transform;
			m.listRootTable = m.listRoot.gameObject.AddComponent<UITable>();
			m.helpPrefab = Scenes.SlaveRow(t);
		});
	}

	[Fact]
	public void GrabSlaveShowsFactoriesBlackmailsASlaveListsTargetsAndAsksAFriendForHelp()
	{
		LoginToMenu("Lord");
		GameServer.Player p = ServerPlayer();
		GameServer.Player sam = OtherPlayer("Sam"), fay = OtherPlayer("Fay"), oz = OtherPlayer("Oz");
		p.Slaves["0"] = sam.Uid;
		sam.Owner = p.Uid;
		GrabSlaveManager labour = BuildGrabSlave();
		Assert.True(RunUntil(() => labour.factoryLabels[0].text == "Sam"));
		Assert.True(labour.operateButtons[0].activeSelf);
		Assert.False(labour.grabButtons[0].activeSelf);
		Assert.True(labour.grabButtons[1].activeSelf);

		// Blackmail the slave of factory 0: 100 money a slave level.
		int money = p.Money;
		Tap(labour.operateButtons[0].transform.Find("Blackmail").gameObject);
		Assert.True(RunUntil(() => p.Money == money + 300));
		Assert.True(RunUntil(() => PlayerData.singleTon.playerMoney == money + 300));
		Assert.Equal("0", server.LastRequest("occupy/blackmail/").Form["index"]);

		// The grab button of an empty factory lists the players to capture, not the own slave.
		Tap(labour.grabButtons[1]);
		Assert.Equal(1, GrabSlaveManager.clickedGrabFactoryIndex);
		Transform targets = selectMessage.mySelectMessage.PvpRoot;
		Assert.True(RunUntil(() => targets.childCount > 0 && System.Array.Exists(targets.GetComponentsInChildren<friendListDisplayer>(), r => r.nameLabel.text == "Fay")));
		Assert.True(selectMessage.mySelectMessage.friendListWindow.activeSelf);
		Assert.DoesNotContain(targets.GetComponentsInChildren<friendListDisplayer>(), r => r.nameLabel.text == "Sam");

		// Captured by Oz, the player asks friend Fay for help from the help tab.
		p.Owner = oz.Uid;
		p.Friends.Add(fay.Uid);
		fay.Friends.Add(p.Uid);
		labour.StartCoroutine(labour.SelectGroup(2));
		Assert.True(RunUntil(() => labour.listRoot.childCount == 1));
		SlaveDisplayer fayRow = labour.listRoot.GetChild(0).GetComponent<SlaveDisplayer>();
		Assert.Equal("Fay", fayRow.nameLabel.text);
		fayRow.gameObject.SendMessage("OnClickBut1");
		Assert.True(RunUntil(() => !fayRow.btnGo.enabled));
		Assert.Equal("已求救", fayRow.attackLabel.text);
		Assert.Equal(fay.Uid, server.LastRequest("occupy/help_slave/").Form["fid"]);
		Assert.Single(fay.History);
	}

	// What the guild screens (not in this code) would have loaded on joining a guild.
	static PlayerUnionData JoinGuild()
	{
		PlayerUnionData union = PlayerUnionData.singleTon;
		union.playerUnionId = "G1";
		union.playerUnionLevel = 1;
		union.playerUnionExp = 0;
		union.playerUnionAlmsCD = -1;
		union.playerUnionSupplyCD = -1;
		UnityScript.Lang.Array rank = new UnityScript.Lang.Array();
		rank.Add(new System.Collections.Hashtable { ["name"] = "Gus", ["dkp"] = "50" });
		PlayerUnionData.unionInfo = new System.Collections.Hashtable { ["dkp_rank"] = rank };
		return union;
	}

	// The guild hall scene: the build (alms) and supply panels, with the two tab buttons.
	static daTing BuildGuildHall()
	{
		return Scenes.Build<daTing>("DaTing", d => {
			Transform t = d.transform;
			d.build = Scenes.Make("Build", t);
			d.buJi = Scenes.Make("Supply", t);
			foreach (System.Reflection.FieldInfo f in typeof(daTing).GetFields())
				if (f.FieldType == typeof(UILabel)) f.SetValue(d, Scenes.Make<UILabel>(f.Name, t));
			for (int i = 0; i < 3; i++) {
				d.bu_picture[i] = Scenes.Make("BuildButton" + i, d.build.transform);
				d.bu_picture[i].AddComponent<BoxCollider>();
				d.bu_font[i] = Scenes.Make<UILabel>("Label", d.bu_picture[i].transform);
			}
			d.bj_buttonLingt = Scenes.Make("SupplyButton", d.buJi.transform);
			d.bj_buttonHui = Scenes.Make("SupplyButtonGray", d.buJi.transform);
			for (int tab = 1; tab <= 2; tab++) {
				daTingSelectButtonClick b = Scenes.Make<daTingSelectButtonClick>("Tab" + tab, t);
				b.button = tab;
				b.bgSelect = Scenes.Make<UISprite>("Bg", b.transform);
				b.lable = Scenes.Make<UILabel>("Label", b.transform);
			}
		});
	}

	[Fact]
	public void GuildHallAlmsPaysTheConfiguredPriceAndSupplySpendsContribution()
	{
		LoginToMenu("Guildy");
		GameServer.Player p = ServerPlayer();
		PlayerUnionData union = JoinGuild();
		daTing hall = BuildGuildHall();
		Engine.Step();
		Assert.True(hall.build.activeSelf);
		Assert.Equal("銭1000[-]", hall.bu_label1000.text);
		Assert.Equal("鑚 20[-]", hall.bu_label20.text);
		Assert.Equal("1.Gus\n", hall.bu_paiHangList.text);

		// Alms of the first kind: the configured money goes, contribution and guild exp come.
		int money = p.Money;
		hall.gameObject.SendMessage("BuildValue", 1);
		Assert.True(RunUntil(() => union.playerUnionAlmsID == 1));
		Assert.Equal(money - 1000, p.Money);
		Assert.Equal(p.Money, PlayerData.singleTon.playerMoney);
		Assert.Equal(10, p.GuildDkp);
		Assert.Equal(10, union.playerUnionDkp);
		Assert.Contains("Guildy", hall.bu_paiHangList.text);
		Assert.All(hall.bu_picture, b => Assert.False(b.GetComponent<Collider>().enabled));
		Assert.True(union.playerUnionAlmsCD > 3600);

		// The supply tab: the reward of guild level 1; claiming spends the contribution.
		Tap(GameObject.Find("Tab2"));
		Assert.True(hall.buJi.activeSelf);
		Assert.Equal("10", hall.bj_label2.text);
		Assert.Equal("5", hall.bj_label2_1.text);
		Assert.True(hall.bj_buttonLingt.activeSelf);
		int badge = p.Badge;
		hall.gameObject.SendMessage("BuJiButtonClick");
		Assert.True(RunUntil(() => hall.bj_buttonHui.activeSelf));
		Assert.False(hall.bj_buttonLingt.activeSelf);
		Assert.Equal(badge + 10, p.Badge);
		Assert.Equal(0, p.GuildDkp);
		Assert.Equal(0, union.playerUnionDkp);
		Assert.Equal(p.Badge, PlayerData.singleTon.playerBadge);
	}

	[Fact]
	public void LockedTaxAndUnaffordableAlmsSendNoRequest()
	{
		LoginToMenu("Poor");
		int requests = server.RequestLog.Count;
		BuildTax();
		Engine.Run(10);
		Assert.NotNull(Scenes.PopupText());
		TapPopupButton("OK");
		Engine.Run(10);

		JoinGuild();
		daTing hall = BuildGuildHall();
		Engine.Step();
		int gem = ServerPlayer().Gem;
		Assert.True(gem < 200);
		hall.gameObject.SendMessage("BuildValue", 3);
		Engine.Run(10);
		Assert.NotNull(Scenes.PopupText());
		Assert.DoesNotContain(server.RequestLog.GetRange(requests, server.RequestLog.Count - requests), r => r.Path == "tollgate/get_tax/" || r.Path == "guild/alms/");
		Assert.Equal(gem, ServerPlayer().Gem);
		Assert.Equal(0, PlayerUnionData.singleTon.playerUnionAlmsID);
	}

	// The city map as the city hall scene holds it: three cities, the info and war windows, the
	// ranking labels and the three style tabs.
	static contralMap BuildCityMap(int style)
	{
		contralMap.style = style;
		return Scenes.Build<contralMap>("ContralMap", m => {
			Transform t = m.transform;
			m.camera1 = Scenes.Make<Camera>("MapCamera", t);
			m.screenTargetObj = Scenes.Make("Target", t).transform;
			m.cityObjs = new[] { Scenes.Make("c1", t), Scenes.Make("c2", t), Scenes.Make("c3", t) };
			m.cityMessageObj = Scenes.Make("CityMessage", t).transform;
			m.cityMesWindow = Scenes.Make("CityMesWindow", t);
			m.cityWarWindow = Scenes.Make("CityWarWindow", t);
			m.drawObj = Scenes.Make("Draw", t);
			m.citySummary = Scenes.Make("Summary", t).transform;
			foreach (System.Reflection.FieldInfo f in typeof(contralMap).GetFields())
				if (f.FieldType == typeof(UILabel)) f.SetValue(m, Scenes.Make<UILabel>(f.Name, t));
			m.citysLab = Scenes.Many<UILabel>("Guild", 5, t);
			m.citysLabValue = Scenes.Many<UILabel>("GuildScore", 5, t);
			m.usersLab = Scenes.Many<UILabel>("User", 5, t);
			m.usersLabValue = Scenes.Many<UILabel>("UserScore", 5, t);
			m.AninMess = Scenes.Many<UILabel>("AnimLabel", 6, t);
			m.aniObj = Scenes.Make("Ani", t);
			m.animBj = Scenes.Make("AniBg", t);
			m.zuo_avatarSprite = Scenes.Make<UISprite>("LeftAvatar", t);
			m.you_avatarSprite = Scenes.Make<UISprite>("RightAvatar", t);
			m.styleTexureL = Scenes.Many("TabOff", 3, t);
			m.styleTexure = Scenes.Many("TabOn", 3, t);
			m.styleWindow = Scenes.Many("StyleWindow", 3, t);
			m.sttack = Scenes.Make("Attack", t);
			m.minWindowBg = Scenes.Make("MinWindowBg", t);
		});
	}

	[Fact]
	public void CityMapShowsTheCitiesTheirAwardsAndRankingAndSwitchesTabs()
	{
		LoginToMenu();
		JoinGuild().playerUnionName = "Iron Wolves";
		initialCityMes hall = Scenes.Build<initialCityMes>("CityHall", h => {
			h.cityStr = new[] { "c1", "c2", "c3" };
			h.cityLabel = Scenes.Many<UILabel>("CityName", 3, h.transform);
			h.cityGongHui = Scenes.Many<UILabel>("CityHolder", 3, h.transform);
			h.cityPicObj = Scenes.Many<UITexture>("CityPic", 3, h.transform);
			foreach (UITexture pic in h.cityPicObj) pic.material = new Material(Shader.Find("Unlit/Texture"));
			h.cityPic = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		});
		Assert.True(RunUntil(() => hall.cityLabel[2].text != ""), "city hall: " + Scenes.PopupText());
		Assert.Equal(LocLang.GetLocString("CityName_c1"), hall.cityLabel[0].text);
		Assert.Equal(LocLang.GetLocString("CityName_c3"), hall.cityLabel[2].text);
		Assert.Equal("[ffff00]", hall.cityGongHui[1].text);
		Assert.Same(hall.cityPic[1], hall.cityPicObj[1].material.mainTexture);

		GameServer.Player top = OtherPlayer("Warlord");
		top.Level = 999;
		contralMap map = BuildCityMap(2);
		Engine.Step();
		Assert.True(map.cityWarWindow.activeSelf);
		Assert.False(map.cityMesWindow.activeSelf);
		map.gameObject.SendMessage("CitySelect", "c1");
		Assert.True(RunUntil(() => map.cityLevel.text == "LV1" && map.usersLab[0].text == "Warlord"), "city: " + Scenes.PopupText());
		Assert.Equal("c1", server.LastRequest("city/refresh/").Form["cid"]);
		Assert.Equal(LocLang.GetLocString("yao_chengShiWeiZhanLing"), map.gongHuiNameLable.text);
		Assert.Equal("Jingzhou" + LocLang.GetLocString("yao_zhanlingJL"), map.cityMesShowLable_1.text);
		Assert.Equal(LocLang.GetLocString("yao_zhanLingMS1").Replace("{1}", "5000"), map.cityMesShowLable_2.text);
		Assert.Equal(LocLang.GetLocString("yao_zhanLingMS4").Replace("{1}", "500"), map.cityMesShowLable_3.text);
		Assert.True(map.sttack.activeSelf);

		int refreshes = RequestCount("city/refresh/");
		map.gameObject.SendMessage("refershOnClick");
		Engine.Run(3);
		Assert.Equal(refreshes, RequestCount("city/refresh/"));
		Engine.RunFor(2.5f);
		map.gameObject.SendMessage("refershOnClick");
		Assert.True(RunUntil(() => RequestCount("city/refresh/") == refreshes + 1));

		selectStyle tab = Scenes.Make<selectStyle>("Tab2", map.transform);
		tab.style = 2;
		Tap(tab.gameObject);
		Assert.True(map.styleWindow[2].activeSelf && map.styleTexure[2].activeSelf && !map.styleTexureL[2].activeSelf);
		Assert.False(map.styleWindow[0].activeSelf || map.styleTexure[0].activeSelf);
		Assert.True(map.styleTexureL[0].activeSelf);
	}
}
