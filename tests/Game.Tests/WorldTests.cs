/*
 * Integration tests for lobby features that go through the test server: dart delivery and robbing,
 * tax and forced levy, grab slave, the guild hall and the city map. Tests log in and may edit
 * server-side GameServer.Player records, logging in again when the client must load those edits.
 * They then tap UI objects by name, wait with RunUntil, and check both the UI and either the
 * server record or the last request's form. RobbedConvoyMeetsItsRobber and EnterGuildHall are
 * shared steps that several tests reuse.
 */
using UnityEngine;
using Xunit;

// Dart delivery, tax and city map, grab slave, guild hall.
public class WorldTests : GameTest
{
	public WorldTests(ServerFixture f) : base(f) { }

	[Fact]
	public void DartDeliveryRunsAConvoyToItsAwardAndShowsCarsToRob()
	{
		GameServer.Player bob = OtherPlayer("Bob");
		// An escort start of now puts Bob's convoy on the road, so that his car can appear in the
		// rob tab.
		bob.EscortStart = System.DateTime.Now;
		LoginToMenu("Dart");
		PlayerPrefs.DeleteAll();
		Tap("DartDeliveryButton");
		DartDeliveryManager dart = DartDeliveryManager.singleTon;
		// A rob count of "3/3" shows that the panel has loaded. The reward of 2000 and three
		// transports left are the starting values.
		Assert.True(RunUntil(() => dart.surplusAssaultTimes.text == "3/3"));
		Assert.Equal("銭 2000", dart.transportReward.text);
		Assert.EndsWith(" 3", dart.surplusTransportTimes.text);
		Assert.True(dart.transportGroups[0].activeSelf);
		// surplusCars must hold a level-1 car; the rob tab later picks out Bob's car as one that
		// is not in this list.
		Assert.Contains(CarBtnPrefab.surplusCars, c => c.carLevel == 1);

		// The go button starts a convoy; with no robbers it runs to the end and the award is paid.
		int money = ServerPlayer().Money;
		Tap("GoButton");
		Assert.True(RunUntil(() => dart.transportGroups[1].activeSelf));
		Assert.Equal(1, ServerPlayer().EscortTimes);
		Assert.EndsWith(" 2", dart.surplusTransportTimes.text);
		// The convoy gets up to 60 seconds to arrive. The " +2000" popup marks arrival, after
		// which the server and the client must both hold exactly the reward more, and the tank
		// picture must have stopped at x 400.
		Assert.True(RunUntil(() => (Scenes.PopupText() ?? string.Empty).Contains(" +2000"), 60));
		Assert.Equal(money + 2000, ServerPlayer().Money);
		Assert.Equal(money + 2000, PlayerData.singleTon.playerMoney);
		Assert.Equal(400f, dart.tankPic.position.x, 3);

		// OK on the award popup brings back the start panel.
		TapPopupButton("OK");
		Assert.True(RunUntil(() => Scenes.PopupText() == null && dart.transportGroups[0].activeSelf));

		// The rob tab lets cars drive by; pressing Bob's car shows him as the target.
		Tap("RobTab");
		Assert.True(dart.assaultGroups[0].activeSelf);
		CarBtnPrefab bobCar = null;
		// Cars drive by over time, so this polls the car root and takes the first CarBtnPrefab
		// that is not among surplusCars as Bob's car.
		Assert.True(RunUntil(() => (bobCar = System.Array.Find(dart.carRoot.GetComponentsInChildren<CarBtnPrefab>(), c => !CarBtnPrefab.surplusCars.Contains(c))) != null, 30));
		Tap(bobCar.gameObject);
		Assert.Equal("Bob", dart.userInfos[6].text);
		Assert.EndsWith("500", dart.userInfos[8].text);
		Assert.True(dart.cheLiangInfo[0].activeSelf);
		Assert.False(dart.jieBiaoBtnGray[0].activeSelf);
	}

	// Starts a convoy; the robber's device sends his won rob battle; after a new login the dart screen
	// opens again and the convoy, rebuilt from the server's robbers, stops at his ambush.
	DartDeliveryManager RobbedConvoyMeetsItsRobber(GameServer.Player robber)
	{
		Tap("DartDeliveryButton");
		DartDeliveryManager dart = DartDeliveryManager.singleTon;
		// Waits for any "x/y" count, because the number of robs left depends on earlier rounds in
		// the same test.
		Assert.True(RunUntil(() => dart.surplusAssaultTimes.text.Contains("/")));
		Tap("GoButton");
		Assert.True(RunUntil(() => dart.transportGroups[1].activeSelf));
		// The robber's win goes straight to the server as if from his own device, with fid set to
		// the player's id. Only a fresh login makes the client read the robbers back.
		OtherClientSends("escort/postprocess/", "uid", robber.Uid, "token", robber.Token, "fid", PlayerData.singleTon.playerId, "win", "1");
		LogInAgain();
		Tap("DartDeliveryButton");
		dart = DartDeliveryManager.singleTon;
		// The popup text goes into the failure message. The level line is the localized
		// "yao_level" plus the robber's level, and the regex requires the power to be a positive
		// integer with no leading zero.
		Assert.True(RunUntil(() => dart.userInfos[3].text == robber.Name), "no ambush: " + Scenes.PopupText());
		Assert.True(dart.transportGroups[2].activeSelf);
		Assert.False(dart.transportGroups[1].activeSelf);
		Assert.Equal(LocLang.GetLocString("yao_level") + " " + robber.Level, dart.userInfos[4].text);
		Assert.Matches(LocLang.GetLocString("yao_zdl") + @" [1-9]\d*$", dart.userInfos[5].text);
		Assert.Equal(PlayerData.singleTon.playerName, dart.userInfos[0].text);
		return dart;
	}

	// A convoy robbed on its way meets the robber: fought and beaten, he is driven off and the convoy
	// brings its whole award; the next robbed convoy flees him, and brings a quarter less.
	[Fact]
	public void ARobbedConvoyFightsOffItsRobberOrFleesAndBringsLess()
	{
		GameServer.Player robber = Opponent();
		LoginToMenu();
		GameServer.Player me = ServerPlayer();
		// Fits tank slot "1" with two new parts, keyed "c" and "1"; LogInAgain then loads the
		// changed tank into the client.
		me.Tanks["1"] = new System.Collections.Generic.Dictionary<string, string> { { "c", me.AddPart("TANK-T01").Id }, { "1", me.AddPart("TANK-G01").Id } };
		LogInAgain();
		PlayerPrefs.DeleteAll();
		DartDeliveryManager dart = RobbedConvoyMeetsItsRobber(robber);
		Tap("FightButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading && MainGameManager.singleTon.enemyUnits.Count > 0), Scenes.PopupText());
		Assert.Equal(GlobalOption.GameMode.Transport, GlobalOption.gameMode);
		// The last friend/equip/ request must name the robber as fid.
		Assert.Equal(robber.Uid, server.LastRequest("friend/equip/").Form["fid"]);
		Tap("ToBattleButton");
		// Allows up to 90 seconds. The player's own escort/postprocess/ result is told apart from
		// the robber's earlier one by its uid.
		Assert.True(RunUntil(() => GameManager.battleFinish && server.LastRequest("escort/postprocess/").Form["uid"] == me.Uid, 90f), "no result");
		Assert.Equal("1", server.LastRequest("escort/postprocess/").Form["win"]);
		// ConfirmButton can exist before its collider is enabled, so the test waits for both
		// before tapping.
		Assert.True(RunUntil(() => GameObject.Find("ConfirmButton") && GameObject.Find("ConfirmButton").collider.enabled));
		Tap("ConfirmButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));
		// Read after the battle, so the check that follows counts only the arrival payment.
		int money = me.Money;
		Tap("DartDeliveryButton");
		dart = DartDeliveryManager.singleTon;
		Assert.True(RunUntil(() => (Scenes.PopupText() ?? string.Empty).Contains(" +2000")), "arrival: " + Scenes.PopupText());
		Assert.Equal(money + 2000, me.Money);

		// The next convoy flees the robber: it goes on with the reward less his quarter.
		TapPopupButton("OK");
		Assert.True(RunUntil(() => Scenes.PopupText() == null && dart.transportGroups[0].activeSelf));
		Tap("CloseDartDelivery");
		dart = RobbedConvoyMeetsItsRobber(robber);
		Tap("FleeButton");
		// Fleeing lowers the reward from 2000 to 1500, a quarter of 2000 being 500. Over both
		// convoys the money rises by 2000 + 1500 = 3500.
		Assert.True(RunUntil(() => dart.transportReward.text == "銭 1500"));
		Assert.Equal(robber.Uid, server.LastRequest("escort/assist/").Form["eid"]);
		Assert.True(RunUntil(() => (Scenes.PopupText() ?? string.Empty).Contains(" +1500")), "arrival: " + Scenes.PopupText());
		Assert.Equal(money + 3500, me.Money);
		Assert.Equal(me.Money, PlayerData.singleTon.playerMoney);
	}

	[Fact]
	public void TaxCollectsWhatFullyStarredCampsYieldAndForcedLevyCostsGems()
	{
		LoginToMenu("Taxman");
		GameServer.Player p = ServerPlayer();
		// Three chapter-1 levels at 3 stars each, the tax clock two hours back and level 12, all
		// loaded by LogInAgain.
		foreach (string level in new[] { "1_1", "1_2", "1_3" }) p.Tollgate[level] = 3;
		p.TaxClock = System.DateTime.Now.AddHours(-2);
		p.Level = 12;
		LogInAgain();
		Tap("TaxButton");
		TaxManager tax = GameObject.Find("TaxManager").GetComponent<TaxManager>();
		Assert.True(RunUntil(() => tax.taxGroup.activeSelf));
		Assert.Equal("200", tax.taxCurLabel1.text);
		Assert.Equal("20", tax.taxCurLabel2.text);
		Assert.Equal("/2400", tax.taxMaxLabel1.text);
		// The war tax of 600 is a quarter of the 2400 cap, so after collecting 200 and then
		// levying, the money stands 200 + 600 = 800 higher.
		Assert.Equal("600", tax.warTaxLabel.text);
		Assert.True(tax.canNolmalGroup.activeSelf);
		Assert.True(tax.canWarGroup.activeSelf);

		// Collect: the server pays the due tax and the panel turns to its empty view.
		int money = p.Money;
		Tap("CollectButton");
		Assert.True(RunUntil(() => tax.cantNormalGroup.activeSelf));
		Assert.Equal(money + 200, p.Money);
		Assert.Equal(p.Money, PlayerData.singleTon.playerMoney);

		// Forced levy: costs the configured gems, pays a quarter of the cap and uses one of three.
		int gem = p.Gem;
		Tap("LevyButton");
		// watTaxMTime dropping to 2 marks the levy as done, one of its three uses spent.
		Assert.True(RunUntil(() => tax.watTaxMTime == 2));
		Assert.Equal(20, TaxManager.forceTaxPrice);
		Assert.Equal(gem - 20, p.Gem);
		Assert.Equal(money + 800, p.Money);
		Assert.Equal(p.Gem, PlayerData.singleTon.playerGem);
		Assert.Equal("3", server.LastRequest("tollgate/force_tax/").Form["remain"]);
	}

	[Fact]
	public void GrabSlaveShowsFactoriesBlackmailsASlaveListsTargetsAndAsksAFriendForHelp()
	{
		LoginToMenu("Lord");
		GameServer.Player p = ServerPlayer();
		GameServer.Player sam = OtherPlayer("Sam"), fay = OtherPlayer("Fay"), oz = OtherPlayer("Oz");
		// Both sides of the link are set on the server: slot 0 of the player's Slaves and Sam's
		// Owner.
		p.Slaves["0"] = sam.Uid;
		sam.Owner = p.Uid;
		Tap("LabourButton");
		GrabSlaveManager labour = GrabSlaveManager.singleTon;
		// Factory 0 holds Sam and shows its operate buttons, while empty factory 1 shows its grab
		// button instead.
		Assert.True(RunUntil(() => labour.factoryLabels[0].text == "Sam"));
		Assert.True(labour.operateButtons[0].activeSelf);
		Assert.False(labour.grabButtons[0].activeSelf);
		Assert.True(labour.grabButtons[1].activeSelf);

		// Blackmail the slave of factory 0: 100 money a slave level.
		int money = p.Money;
		Tap("Operate0/Blackmail");
		// 300 at 100 a slave level means Sam is at level 3. The server changes first and the
		// client follows, so there are two waits.
		Assert.True(RunUntil(() => p.Money == money + 300));
		Assert.True(RunUntil(() => PlayerData.singleTon.playerMoney == money + 300));
		Assert.Equal("0", server.LastRequest("occupy/blackmail/").Form["index"]);

		// The grab button of an empty factory lists the players to capture, not the own slave.
		Tap("Grab1");
		Assert.Equal(1, GrabSlaveManager.clickedGrabFactoryIndex);
		Transform targets = selectMessage.mySelectMessage.PvpRoot;
		// Waits for Fay to be listed. Sam, already the player's slave, must not appear among the
		// targets.
		Assert.True(RunUntil(() => targets.childCount > 0 && System.Array.Exists(targets.GetComponentsInChildren<SlaveDisplayer>(), r => r.nameLabel.text == "Fay")));
		Assert.True(selectMessage.mySelectMessage.friendListWindow.activeSelf);
		Assert.DoesNotContain(targets.GetComponentsInChildren<SlaveDisplayer>(), r => r.nameLabel.text == "Sam");

		// Captured by Oz, the player asks friend Fay for help from the help tab.
		p.Owner = oz.Uid;
		p.Friends.Add(fay.Uid);
		fay.Friends.Add(p.Uid);
		Tap("HelpTab");
		Assert.True(RunUntil(() => labour.listRoot.childCount == 1));
		SlaveDisplayer fayRow = labour.listRoot.GetChild(0).GetComponent<SlaveDisplayer>();
		Assert.Equal("Fay", fayRow.nameLabel.text);
		Tap(fayRow.btnGo.gameObject);
		// The disabled button marks the help request as sent, and Fay's history must gain exactly
		// one entry.
		Assert.True(RunUntil(() => !fayRow.btnGo.enabled));
		Assert.Equal("已求救", fayRow.attackLabel.text);
		Assert.Equal(fay.Uid, server.LastRequest("occupy/help_slave/").Form["fid"]);
		Assert.Single(fay.History);
	}

	// The guild hall scene, from its lobby button.
	static daTing EnterGuildHall()
	{
		Tap("GuildHallButton");
		// Besides the scene load and the static daTing.dating, this waits for the ranking text to
		// fill, which is the last sign that the guild data has arrived.
		Assert.True(RunUntil(() => Application.loadedLevelName == "DaTing" && !ApplicationLoader.loading && daTing.dating && daTing.dating.bu_paiHangList.text != ""));
		return daTing.dating;
	}

	[Fact]
	public void GuildHallAlmsPaysTheConfiguredPriceAndSupplySpendsContribution()
	{
		// With 50 contribution against the new player's none, Gus must head the ranking as
		// "1.Gus\n".
		OtherPlayer("Gus").GuildDkp = 50; // the guild's member first in contribution
		LoginToMenu("Guildy");
		GameServer.Player p = ServerPlayer();
		PlayerUnionData union = PlayerUnionData.singleTon;
		daTing hall = EnterGuildHall();
		Assert.Equal(GameServer.Server.GuildId, union.playerUnionId);
		Assert.True(hall.build.activeSelf);
		Assert.Equal("[ffff00]LV1[-]", hall.bu_topLabel_lv.text);
		Assert.Equal("銭1000[-]", hall.bu_label1000.text);
		Assert.Equal("鑚 20[-]", hall.bu_label20.text);
		Assert.StartsWith("1.Gus\n", hall.bu_paiHangList.text);

		// Alms of the first kind: the configured money goes, contribution and guild exp come.
		int money = p.Money;
		// The first alms costs 1000 money and brings 10 contribution. Afterwards every alms
		// button's collider is off and the cooldown is over 3600 seconds.
		Tap("BuildButton0");
		Assert.True(RunUntil(() => union.playerUnionAlmsID == 1));
		Assert.Equal(money - 1000, p.Money);
		Assert.Equal(p.Money, PlayerData.singleTon.playerMoney);
		Assert.Equal(10, p.GuildDkp);
		Assert.Equal(10, union.playerUnionDkp);
		Assert.Contains("Guildy", hall.bu_paiHangList.text);
		Assert.All(hall.bu_picture, b => Assert.False(b.GetComponent<Collider>().enabled));
		Assert.True(union.playerUnionAlmsCD > 3600);

		// The supply tab: the reward of guild level 1; claiming spends the contribution.
		Tap("SupplyTab");
		Assert.True(hall.buJi.activeSelf);
		// Supply at guild level 1 shows 10 and 5. Claiming adds 10 badges and takes the whole 10
		// contribution, leaving 0.
		Assert.Equal("10", hall.bj_label2.text);
		Assert.Equal("5", hall.bj_label2_1.text);
		Assert.True(hall.bj_buttonLingt.activeSelf);
		int badge = p.Badge;
		Tap("SupplyButton");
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
		// The log length is taken first so that only the requests sent in this test are checked.
		int requests = server.RequestLog.Count;
		Tap("TaxButton");
		// Runs a fixed span instead of waiting on a condition, since the check is that nothing
		// gets sent.
		Engine.Run(10);
		Assert.NotNull(Scenes.PopupText());
		TapPopupButton("OK");
		Engine.Run(10);

		daTing hall = EnterGuildHall();
		int gem = ServerPlayer().Gem;
		// The test relies on the player holding fewer than 200 gems, so that BuildButton2 cannot
		// be paid for.
		Assert.True(gem < 200);
		Tap("BuildButton2");
		Engine.Run(10);
		Assert.NotNull(Scenes.PopupText());
		Assert.DoesNotContain(server.RequestLog.GetRange(requests, server.RequestLog.Count - requests), r => r.Path == "tollgate/get_tax/" || r.Path == "guild/alms/");
		Assert.Equal(gem, ServerPlayer().Gem);
		Assert.Equal(0, PlayerUnionData.singleTon.playerUnionAlmsID);
	}

	[Fact]
	public void CityMapShowsTheCitiesTheirAwardsAndRankingAndSwitchesTabs()
	{
		LoginToMenu();
		Tap("CityHallButton");
		initialCityMes hall = GameObject.Find("CityHall").GetComponent<initialCityMes>();
		// Waits for the third city label, the last of the three to fill.
		Assert.True(RunUntil(() => hall.cityLabel[2].text != ""), "city hall: " + Scenes.PopupText());
		Assert.Equal(LocLang.GetLocString("CityName_c1"), hall.cityLabel[0].text);
		Assert.Equal(LocLang.GetLocString("CityName_c3"), hall.cityLabel[2].text);
		// Only the colour tag shows, with no guild name after it.
		Assert.Equal("[ffff00]", hall.cityGongHui[1].text);
		Assert.Same(hall.cityPic[1], hall.cityPicObj[1].material.mainTexture);

		// Created after the hall has opened; level 999 puts Warlord first among c1's users once
		// the city is refreshed.
		GameServer.Player top = OtherPlayer("Warlord");
		top.Level = 999;
		Tap("CityWarButton");
		// One step is enough for the war window to replace the message window.
		Engine.Step();
		contralMap map = contralMap.contralmap;
		Assert.True(map.cityWarWindow.activeSelf);
		Assert.False(map.cityMesWindow.activeSelf);
		Tap("c1");
		Assert.True(RunUntil(() => map.cityLevel.text == "LV1" && map.usersLab[0].text == "Warlord"), "city: " + Scenes.PopupText());
		Assert.Equal("c1", server.LastRequest("city/refresh/").Form["cid"]);
		Assert.Equal(LocLang.GetLocString("yao_chengShiWeiZhanLing"), map.gongHuiNameLable.text);
		Assert.Equal("Jingzhou" + LocLang.GetLocString("yao_zhanlingJL"), map.cityMesShowLable_1.text);
		// The {1} placeholders of the localized texts are filled with 5000 and 500.
		Assert.Equal(LocLang.GetLocString("yao_zhanLingMS1").Replace("{1}", "5000"), map.cityMesShowLable_2.text);
		Assert.Equal(LocLang.GetLocString("yao_zhanLingMS4").Replace("{1}", "500"), map.cityMesShowLable_3.text);
		Assert.True(map.sttack.activeSelf);

		// A refresh tap soon after the last refresh sends nothing. After 2.5 more seconds, a tap
		// sends exactly one.
		int refreshes = RequestCount("city/refresh/");
		Tap("RefreshButton");
		Engine.Run(3);
		Assert.Equal(refreshes, RequestCount("city/refresh/"));
		Engine.RunFor(2.5f);
		Tap("RefreshButton");
		Assert.True(RunUntil(() => RequestCount("city/refresh/") == refreshes + 1));

		Tap("StyleTab2");
		// The chosen tab shows its window and texture and hides its L texture, while tab 0 shows
		// only its L texture.
		Assert.True(map.styleWindow[2].activeSelf && map.styleTexure[2].activeSelf && !map.styleTexureL[2].activeSelf);
		Assert.False(map.styleWindow[0].activeSelf || map.styleTexure[0].activeSelf);
		Assert.True(map.styleTexureL[0].activeSelf);
	}
}
