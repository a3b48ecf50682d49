// Campaign map, elite levels, sweep, raid, PvP arena, boss events: the host's level screens reached from the
// lobby and driven by taps, checked against what the game computed and the server got.
using System.Collections;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	public LevelTests(ServerFixture f) : base(f) { }

	// Taps the lobby button that loads scene and waits until its screen is up.
	static void Open(string button, string scene)
	{
		Tap(button);
		Assert.True(RunUntil(() => Application.loadedLevelName == scene && !ApplicationLoader.loading), Scenes.PopupText());
		Engine.Step();
	}

	// Taps the named button of a row.
	static void TapIn(Component row, string button)
	{
		Tap(row.transform.Find(button).gameObject);
	}

	// The campaign map from the lobby, with its camps listed.
	static LevelSelectManager OpenMap()
	{
		// A fresh game: no camp was opened before (the static outlives the engine reset).
		LevelSelectManager.selectCamp = null;
		Open("CampaignButton", "LevelSelect");
		LevelSelectManager manager = LevelSelectManager.singleTon;
		Assert.True(RunUntil(() => manager.campDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		return manager;
	}

	// The sweep window, opened from the lobby.
	static SearchManager OpenSweep()
	{
		Tap("SweepButton");
		return GameObject.Find("SearchManager").GetComponent<SearchManager>();
	}

	// The boss event scene from the lobby; its boss row shows the event given (no game code lists
	// the events: the test sets the row as the list would).
	static PveEventDisplayer OpenBoss(CurPveEvent boss)
	{
		Open("BossButton", "PveEventLevelSelect");
		PveEventDisplayer row = PveEventManager.singleTon.eventSelectRoot.transform.Find("PveEventDisplayer").GetComponent<PveEventDisplayer>();
		if (boss == null) return row;
		row.Inti(boss);
		row.gameObject.SetActive(true);
		return row;
	}

	[Fact]
	public void CampaignMapStartsLevelsWithAnAllyAndEachWinCountsItsStarsTheNextLevelAndTheChest()
	{
		Opponent(); // another player on the server, so the ally list is not empty
		LoginToMenu();
		LevelSelectManager manager = OpenMap();
		CampDisplayer camp = manager.campDisplayRoot.GetChild(0).GetComponent<CampDisplayer>();
		CampainData first = LevelManager.singleTon.myCampains[0];
		Assert.Same(first, camp.myCamp);
		Assert.Equal("0/" + first.thisCampTotalProgress, camp.occupyLabel.text);

		Tap(camp.gameObject);
		Assert.True(RunUntil(() => manager.levelSelectRoot.activeSelf && manager.levelDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		Assert.False(manager.campSelectRoot.activeSelf);
		Assert.Equal("0/" + first.thisCampTotalProgress, manager.campAwardDisplayer.statLabel.text);
		Assert.Equal("box00", manager.campAwardDisplayer.awardIcons[0].spriteName);
		LevelDisplayer level = manager.levelDisplayRoot.GetChild(0).GetComponent<LevelDisplayer>();
		Assert.Equal("1_1", level.myLevel.levelIndex);
		Assert.StartsWith("1 - 1", level.nameLabel.text);

		double energy = PlayerData.singleTon.playerEnergy;
		TapIn(level, "BattleButton");
		Assert.True(RunUntil(() => manager.allieDisplayRoot.childCount > 0));
		BattleAllieDisplayer allie = manager.allieDisplayRoot.GetChild(0).GetComponent<BattleAllieDisplayer>();
		Assert.Equal(allie.myFd.nickName, allie.nameLabel.text);
		TapIn(allie, "SelectButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading), Scenes.PopupText());

		var form = server.LastRequest("instance/preprocess/").Form;
		Assert.Equal("1_1", form["tollgate_id"]);
		Assert.Equal(allie.myFd.userID, form["fid"]);
		Assert.Same(level.myLevel, GlobalOption.selectedLevel);
		Assert.Same(allie.myFd, GlobalOption.selectedFriend);
		Assert.InRange(PlayerData.singleTon.playerEnergy, energy - level.myLevel.levelEnergyCost - 0.5, energy - level.myLevel.levelEnergyCost + 0.5);
		Assert.InRange(ServerPlayer().Sp, PlayerData.singleTon.playerEnergy - 0.5, PlayerData.singleTon.playerEnergy + 0.5);

		// Won, the level counts on the map at once: its stars in the camp, a battle less today, the next level.
		int stars = FightToAWin("1_1");
		manager = OpenCamp();
		Assert.Equal(stars + "/6", manager.campAwardDisplayer.statLabel.text);
		Assert.Equal(level.myLevel.dailyBattleCounts - 1, LevelManager.singleTon.myLevelDic["1_1"].theLevelBattleCountsRemain);
		Assert.False(LevelManager.singleTon.myLevelDic["1_3"].theLevelPlayable);
		TapIn(manager.levelDisplayRoot.Find("9997"), "BattleButton");
		Assert.True(RunUntil(() => manager.allieDisplayRoot.childCount > 0));
		TapIn(manager.allieDisplayRoot.GetChild(0), "SelectButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading), Scenes.PopupText());
		Assert.Equal("1_2", server.LastRequest("instance/preprocess/").Form["tollgate_id"]);

		// Both normal levels won: the camp's elite level opens, and its first chest (a third of the stars) is taken.
		stars += FightToAWin("1_2");
		manager = OpenCamp();
		Assert.Equal(stars + "/6", manager.campAwardDisplayer.statLabel.text);
		Assert.True(LevelManager.singleTon.myLevelDic["1_3"].theLevelPlayable);
		int money = PlayerData.singleTon.playerMoney;
		Tap("Chest0");
		Assert.Equal(stars + "/2", manager.campAwardDisplayer.awardWindowStatLabel.text);
		Tap("ClaimButton");
		Assert.True(RunUntil(() => PlayerData.singleTon.playerMoney == money + 500));
		Assert.Equal("1", server.LastRequest("tollgate/award_recv/").Form["award_no"]);
		Assert.Equal("box01", manager.campAwardDisplayer.awardIcons[0].spriteName);
	}

	// Fights the battle loaded to its end, a win, and goes back to the lobby; the level's stars the server took.
	int FightToAWin(string level)
	{
		Tap(GameManager.singleTon.toBattleButton);
		Assert.True(RunUntil(() => AwardDisplayer.singleTon.curWindow && AwardDisplayer.singleTon.curWindow.confirmButtonCollider.enabled, 90f));
		Assert.Equal(LocLang.GetLocString("Award_BattleSuc"), AwardDisplayer.singleTon.curWindow.titleLabel.text);
		Tap("ConfirmButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));
		return ServerPlayer().Tollgate[level];
	}

	// The campaign map again from the lobby: it opens on the camp chosen before.
	static LevelSelectManager OpenCamp()
	{
		Open("CampaignButton", "LevelSelect");
		Assert.True(RunUntil(() => LevelSelectManager.singleTon.levelDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		return LevelSelectManager.singleTon;
	}

	[Fact]
	public void EliteLevelsOpenAfterTheCampAndCountTheDaysBattlesAndBuyMore()
	{
		LoginToMenu();
		Open("EliteButton", "Elite");
		EliteLevelManager manager = GameObject.Find("EliteLevelManager").GetComponent<EliteLevelManager>();
		EliteCounter counter = GameObject.Find("EliteCounter").GetComponent<EliteCounter>();
		Assert.True(RunUntil(() => manager.campDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		// The first elite level waits for the camp's normal levels: one locked entry.
		LevelDisplayer locked = manager.campDisplayRoot.GetChild(0).GetComponent<LevelDisplayer>();
		Assert.Equal(1, manager.campDisplayRoot.childCount);
		Assert.True(locked.isNull);
		Assert.Contains(LocLang.GetLocString(LevelManager.singleTon.myCampains[0].GetCampName()), locked.attackCostLabel.text);
		Assert.Equal(LocLang.GetLocString("Level_EliteBattleCounter").Replace("{amount}", "3"), counter.counterLabel.text);
		Assert.False(counter.purchaseButton.activeSelf);

		// The camp's normal levels won and two of the day's elite battles used, as the server keeps them:
		// at the next login the elite level is open, and fighting it takes the day's last elite battle.
		ServerPlayer().Tollgate["1_1"] = 1;
		ServerPlayer().Tollgate["1_2"] = 1;
		ServerPlayer().EliteBattles = 2;
		LogInAgain();
		Open("EliteButton", "Elite");
		manager = EliteLevelManager.singleTon;
		counter = GameObject.Find("EliteCounter").GetComponent<EliteCounter>();
		Assert.True(RunUntil(() => manager.campDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		LevelDisplayer elite = manager.campDisplayRoot.Find("9996").GetComponent<LevelDisplayer>();
		Assert.False(elite.isNull);
		Assert.Equal(LocLang.GetLocString("Level_EliteBattleCounter").Replace("{amount}", "1"), counter.counterLabel.text);
		TapIn(elite, "BattleButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading), Scenes.PopupText());
		Assert.Equal("1_3", server.LastRequest("instance/preprocess/").Form["tollgate_id"]);
		Assert.Equal(0, LevelManager.singleTon.eliteLevelBattleRemains);
		Tap(GameManager.singleTon.toBattleButton);
		Assert.True(RunUntil(() => AwardDisplayer.singleTon.curWindow && AwardDisplayer.singleTon.curWindow.confirmButtonCollider.enabled, 90f));
		Tap("ConfirmButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));
		Open("EliteButton", "Elite");
		counter = GameObject.Find("EliteCounter").GetComponent<EliteCounter>();
		Assert.Equal(LocLang.GetLocString("Level_EliteBattleOver"), counter.counterLabel.text);
		Assert.True(counter.purchaseButton.activeSelf);
		int gem = PlayerData.singleTon.playerGem;
		int cost = LevelManager.singleTon.eliteLevelPurchaseCost;
		Assert.True(cost > 0);
		Tap(counter.purchaseButton);
		Engine.Step();
		TapPopupButton(LocLang.GetLocString("Level_EliteBattleOverPurchaseWindowBuy"));
		Assert.True(RunUntil(() => server.LastRequest("tollgate/pve/elite_extend/") != null && LevelManager.singleTon.eliteLevelBattleRemains > 0));
		Engine.Step();
		Assert.Equal(3, LevelManager.singleTon.eliteLevelBattleRemains);
		Assert.Equal(gem - cost, PlayerData.singleTon.playerGem);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Assert.Equal(1, ServerPlayer().EliteBought);
		Assert.Equal(LocLang.GetLocString("Level_EliteBattleCounter").Replace("{amount}", "3"), counter.counterLabel.text);
		Assert.False(counter.purchaseButton.activeSelf);
	}

	[Fact]
	public void SweepRunsAWonLevelSeveralTimes()
	{
		LoginToMenu();
		ServerPlayer().Tollgate["1_1"] = 3;
		SearchManager search = OpenSweep();
		Assert.True(RunUntil(() => search.timesLeft > 0));
		Assert.Equal(10, search.timesLeft);
		Assert.True(search.oneTimeMoney > 0);
		Assert.EndsWith("\n" + search.oneTimeMoney, search.searchIncomeLabel_2.text);

		Tap("SweepAddButton");
		Assert.Equal("2", search.searchLabel.text);
		Assert.EndsWith("\n" + 2 * search.oneTimeMoney, search.searchIncomeLabel_2.text);
		int money = PlayerData.singleTon.playerMoney;
		double energy = PlayerData.singleTon.playerEnergy;
		Tap("SweepStartButton");
		Assert.True(RunUntil(() => search.timesLeft == 8));
		Assert.Equal("2", server.LastRequest("tollgate/mopup/").Form["times"]);
		Assert.Equal(8, ServerPlayer().MopupTimes);
		Assert.Equal(money + 2 * search.oneTimeMoney, PlayerData.singleTon.playerMoney);
		Assert.InRange(PlayerData.singleTon.playerEnergy, energy - 2 * search.oneTimeFuel - 0.5, energy - 2 * search.oneTimeFuel + 0.5);
		Assert.Equal("1", search.searchLabel.text);
		Assert.Equal(LocLang.GetLocString("SearchManager_Time").Replace("{0}", "8"), search.searchLeftLabel.text);
		Assert.True(AwardDisplayer.singleTon.curWindow);
	}

	// The server's raid camp, open at all times: the raid screen lists the camp, a tap lists its levels,
	// a tap on a level lists the allies, an ally opens the raid battle, and its result is the server's.
	[Fact]
	public void RaidListsTheCampItsLevelsAndPlaysOneWithAnAlly()
	{
		Opponent(); // another player on the server, so the ally list is not empty
		LoginToMenu();
		GameServer.Player p = ServerPlayer();
		Open("RaidButton", "Event");
		RaidManager manager = RaidManager.singleTon;
		Assert.True(RunUntil(() => manager.campDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		Engine.Step();
		RaidCampDisplayer row = manager.campDisplayRoot.GetChild(0).GetComponent<RaidCampDisplayer>();
		Assert.Equal("0R1", row.name);
		Assert.Equal(LocLang.GetLocString("RaidCampDisplayer_Opening"), row.statLabel.text);

		Tap(row.gameObject);
		Assert.True(manager.levelSelectRoot.activeSelf);
		Assert.Equal(3, manager.levelDisplayRoot.childCount);
		RaidLevelDisplayer level = manager.levelDisplayRoot.Find("98").GetComponent<RaidLevelDisplayer>();
		Assert.Equal(LocLang.GetLocString("RaidLevelDisplayer_primary"), level.diffLabel.text);
		Assert.Equal(LocLang.GetLocString("DartDelivery_SurplusNum") + "\n" + LocLang.GetLocString("RaidLevelDisplayer_unlimited"), level.leftLabel.text);
		Tap(level.gameObject);
		Assert.True(RunUntil(() => manager.allieDisplayRoot.childCount > 0));
		Assert.Equal("R1_1", GlobalOption.selectedLevel.levelIndex);
		Assert.Equal(0, GlobalOption.selectedLevelDiffcult);
		BattleAllieDisplayer allie = manager.allieDisplayRoot.GetChild(0).GetComponent<BattleAllieDisplayer>();
		TapIn(allie, "SelectButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading), Scenes.PopupText());
		Assert.Equal("R1_1", server.LastRequest("instance/preprocess/").Form["tollgate_id"]);
		Assert.Equal(allie.myFd.userID, server.LastRequest("instance/preprocess/").Form["fid"]);
		Assert.Equal(2, GlobalOption.gameMode);

		int money = p.Money;
		Tap("ToBattleButton");
		Assert.True(RunUntil(() => AwardDisplayer.singleTon.curWindow, 90f), Scenes.PopupText());
		Assert.Equal(LocLang.GetLocString("Award_BattleSuc"), AwardDisplayer.singleTon.curWindow.titleLabel.text);
		Assert.Equal("R1_1", server.LastRequest("instance/postprocess/").Form["tollgate_id"]);
		Assert.Equal(money + 100, p.Money);
		Assert.Equal(p.Money, PlayerData.singleTon.playerMoney);
	}

	[Fact]
	public void BossEventShowsTheBossAndStartsTheFight()
	{
		Opponent(); // another player on the server, so the ally list is not empty
		LoginToMenu();
		// A boss this player found: its event row as the event list gives it.
		CurPveEvent boss = new CurPveEvent();
		boss.Inti(PlayerData.singleTon.playerId + "_1", new Hashtable { { "id", "boss_1" }, { "escape", "3600" }, { "unit", "" },
			{ "finder", new UnityScript.Lang.Array { PlayerData.singleTon.playerId, PlayerData.singleTon.playerName } }, { "hurt", new Hashtable() }, { "share", "false" } });
		PveEventDisplayer displayer = OpenBoss(boss);
		PveEventManager manager = PveEventManager.singleTon;
		Engine.Step();
		LevelData level = LevelManager.singleTon.myEventLevelDic["boss_1"];
		Assert.Equal(LocLang.GetLocString("Boss_Finder") + "\n" + PlayerData.singleTon.playerName, displayer.finderLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_Fight"), displayer.battleTypeLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_Cost").Replace("{num}", "" + LevelManager.eventCost), displayer.costLabel.text);
		Assert.EndsWith("10", displayer.nameLabel.text);
		Assert.StartsWith(LocLang.GetLocString("Boss_EscapeIn"), displayer.leftLabel.text);

		double energy = PlayerData.singleTon.playerEnergy;
		TapIn(displayer, "FightButton");
		Assert.True(RunUntil(() => manager.allieDisplayRoot.childCount > 0));
		Assert.False(manager.eventSelectRoot.activeSelf);
		BattleAllieDisplayer allie = manager.allieDisplayRoot.GetChild(0).GetComponent<BattleAllieDisplayer>();
		TapIn(allie, "SelectButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading), Scenes.PopupText());
		var form = server.LastRequest("instance/preprocess/").Form;
		Assert.Equal("boss_1", form["tollgate_id"]);
		Assert.Equal(boss.mykey, form["boss_id"]);
		Assert.Equal(allie.myFd.userID, form["fid"]);
		Assert.Equal(3, GlobalOption.gameMode);
		Assert.Same(boss, GlobalOption.selectEvent);
		Assert.Same(level, GlobalOption.selectedLevel);
		Assert.InRange(PlayerData.singleTon.playerEnergy, energy - LevelManager.eventCost - 0.5, energy - LevelManager.eventCost + 0.5);
	}

	[Fact]
	public void LevelStartRefusesWithoutBattlesLeftToday()
	{
		LoginToMenu();
		LevelSelectManager manager = OpenMap();
		Tap(manager.campDisplayRoot.GetChild(0).gameObject);
		Assert.True(RunUntil(() => manager.levelDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		LevelDisplayer level = manager.levelDisplayRoot.GetChild(0).GetComponent<LevelDisplayer>();
		int starts = RequestCount("instance/preprocess/");

		level.myLevel.theLevelBattleCountsRemain = 0;
		TapIn(level, "BattleButton");
		Engine.Step();
		Assert.Equal(LocLang.GetLocString("SearchManager_NoTimeLeft"), PopupManager.singleTon.curTextLabel.text);
		TapPopupButton("OK");

		Assert.True(manager.levelSelectRoot.activeSelf);
		Assert.False(manager.allieSelectRoot.activeSelf);
		Assert.NotSame(level.myLevel, GlobalOption.selectedLevel);
		Assert.Equal(starts, RequestCount("instance/preprocess/"));
	}

	[Fact]
	public void SweepWithNoRunsLeftRefusesAndBuysTenMoreForGems()
	{
		LoginToMenu();
		ServerPlayer().Tollgate["1_1"] = 3;
		ServerPlayer().MopupTimes = 0;
		SearchManager search = OpenSweep();
		Assert.True(RunUntil(() => search.oneTimeMoney > 0));
		Assert.Equal(LocLang.GetLocString("SearchManager_Time").Replace("{0}", "0"), search.searchLeftLabel.text);
		int sweeps = RequestCount("tollgate/mopup/");
		Tap("SweepStartButton");
		Engine.Step();
		Assert.Equal(LocLang.GetLocString("SearchManager_NoTimeLeft"), PopupManager.singleTon.curTextLabel.text);
		TapPopupButton("OK");
		Assert.Equal(sweeps, RequestCount("tollgate/mopup/"));

		int gem = PlayerData.singleTon.playerGem;
		int cost = (int)Mathf.Ceil(SearchManager.buyTimeCost * 10);
		Tap("SweepBuyButton");
		Engine.Step();
		Assert.Contains("" + cost, PopupManager.singleTon.curTextLabel.text);
		TapPopupButton(LocLang.GetLocString("_Yes"));
		Assert.True(RunUntil(() => search.timesLeft == 10));
		Assert.Equal("10", server.LastRequest("tollgate/buy_mopup/").Form["times"]);
		Assert.Equal(gem - cost, PlayerData.singleTon.playerGem);
		Assert.Equal(gem - cost, ServerPlayer().Gem);
		Assert.Equal(LocLang.GetLocString("SearchManager_Time").Replace("{0}", "10"), search.searchLeftLabel.text);
	}

	[Fact]
	public void PvpRandomAwardOpensBoxesAtTheConfiguredCostsAndTakesTheRest()
	{
		LoginToMenu();
		Assert.Equal(new[] { 0, 10, 20 }, RandomAwardWindow.oneTimeCost);
		Assert.Equal(30, RandomAwardWindow.getAllCost);
		Assert.Equal(1, RandomAwardWindow.totalFreeTime);
		AwardDisplayer award = AwardDisplayer.singleTon;
		// A won arena battle leaves three awards on the server; its reply lists them for the window.
		GameServer.Player me = ServerPlayer();
		me.PvpAwards = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> {
			GameServer.Server.D("type", "money", "awd", "500"), GameServer.Server.D("type", "gem", "awd", "5"), GameServer.Server.D("type", "props", "awd", "UPART_1,1") };
		Hashtable awards = new Hashtable();
		for (int i = 0; i < 3; i++)
			awards["" + i] = new Hashtable { { "type", (string)me.PvpAwards[i]["type"] }, { "awd", (string)me.PvpAwards[i]["awd"] } };
		float level = PlayerData.singleTon.playerLevel;
		award.GenerateItemList(new Hashtable { { "money_add", "100" }, { "pvp_award", awards } }, level, level);
		award.PopWindow("Win");
		Engine.Step();
		Tap("ConfirmButton");
		Engine.Step();
		RandomAwardWindow window = award.curRandomAwardWindow;
		Assert.True(window && window.gameObject.activeSelf);
		Assert.Equal(3, window.awardIcons.Length);
		Assert.Contains(window.awardIcons, icon => icon.transform.parent == window.awardIconAnchors[0]);
		Assert.Equal(LocLang.GetLocString("RandomAward_AllCost").Replace("{amount}", "30"), window.allCostLabel.text);
		Assert.Equal(LocLang.GetLocString("RandomAward_FreeTimes").Replace("{amount}", "1"), window.onceCostLabel.text);
		Assert.False(window.selectButtonsGroup.activeSelf);

		// The free box: the first award, no gems.
		int money = PlayerData.singleTon.playerMoney, gem = PlayerData.singleTon.playerGem, parts = me.Count(me.Props, "UPART_1");
		window.StartCoroutine(window.GetRandomAward(2));
		Assert.True(RunUntil(() => window.getCount == 1));
		Assert.Equal("once", server.LastRequest("pvp/recv_award/").Form["recv_type"]);
		Assert.Equal(money + 500, PlayerData.singleTon.playerMoney);
		Assert.Equal(gem, PlayerData.singleTon.playerGem);
		Assert.Same(window.boxIcons[2].parent, window.awardIconAnchors[0].parent);
		Assert.True(RunUntil(() => !window.boxIcons[2].gameObject.activeSelf, 2));
		Assert.Equal(LocLang.GetLocString("RandomAward_OnceCost").Replace("{amount}", "10"), window.onceCostLabel.text);
		Assert.True(window.selectButtonsGroup.activeSelf);

		// The second box costs 10 gems and holds 5.
		window.StartCoroutine(window.GetRandomAward(0));
		Assert.True(RunUntil(() => window.getCount == 2));
		Assert.Equal(gem - 10 + 5, PlayerData.singleTon.playerGem);
		Assert.Equal(gem - 10 + 5, me.Gem);

		// The rest at once for the all price; the window closes.
		Tap("TakeAllButton");
		Assert.True(RunUntil(() => !award.curRandomAwardWindow));
		Assert.Equal("all", server.LastRequest("pvp/recv_award/").Form["recv_type"]);
		Assert.Equal(gem - 10 + 5 - 30, PlayerData.singleTon.playerGem);
		Assert.Equal(gem - 10 + 5 - 30, me.Gem);
		Assert.Equal(parts + 1, me.Count(me.Props, "UPART_1"));
		Assert.Empty(me.PvpAwards);
	}

	[Fact]
	public void BossInvitersAndScoreWindowShowWhoAskedAndTheBonuses()
	{
		LoginToMenu();
		OpenBoss(null);
		PveEventManager manager = PveEventManager.singleTon;

		// Two inviter rows; three players asked for help.
		BossInviteWindow invites = GameObject.Find("BossInviteWindow").GetComponent<BossInviteWindow>();
		Hashtable inviters = new Hashtable { { "1002", new UnityScript.Lang.Array { "Bob", "2", "1" } } };
		invites.Inti(inviters);
		Assert.True(invites.myRoot.activeSelf);
		Assert.True(invites.myInviterDisplayer[0].gameObject.activeSelf);
		Assert.False(invites.myInviterDisplayer[1].gameObject.activeSelf);
		Assert.Equal("Bob", invites.myInviterDisplayer[0].nameMesh.text);
		Assert.Equal("13", invites.myInviterDisplayer[0].avatarSprite.spriteName);
		Assert.Equal(LocLang.GetLocString("Boss_totalCount").Replace("{0}", "1"), invites.countLabel.text);
		inviters["1003"] = new UnityScript.Lang.Array { "Cid", "0", "2" };
		inviters["1004"] = new UnityScript.Lang.Array { "Dan", "1", "0" };
		invites.Inti(inviters);
		Assert.True(invites.myInviterDisplayer[1].gameObject.activeSelf);
		Assert.Equal(LocLang.GetLocString("Boss_AboveDisplayer").Replace("{num}", "1"), invites.countLabel.text);
		Tap("InviteCloseButton");
		Assert.False(invites.myRoot.activeSelf);

		// The score of a boss fight by its finder who also dealt the most damage (bonuses from the config).
		Assert.Equal(0.1f, PveEventManager.eventFinderBonus);
		Assert.Equal(0.2f, PveEventManager.eventMvpBonus);
		BossScoreWindow score = GameObject.Find("BossScoreWindow").GetComponent<BossScoreWindow>();
		manager.eventSelectRoot.SetActive(false);
		manager.allieSelectRoot.SetActive(true);
		score.Inti(250, true, true, false);
		Assert.True(score.myRoot.activeSelf);
		Assert.Equal("193", score.standardScoreLabel.text);
		Assert.True(RunUntil(() => score.finalScoreLabel.text == "250", 30));
		Assert.Equal(LocLang.GetLocString("Boss_Finder"), score.bonusTitleLabel[0].text);
		Assert.Equal("+10%", score.bonusRateLabel[0].text);
		Assert.Equal(LocLang.GetLocString("Boss_MVP"), score.bonusTitleLabel[1].text);
		Assert.Equal("+20%", score.bonusRateLabel[1].text);
		Assert.Equal(string.Empty, score.bonusTitleLabel[2].text);
		Tap("ScoreCloseButton");
		Assert.False(score.myRoot.activeSelf);
		Assert.True(manager.eventSelectRoot.activeSelf);
		Assert.False(manager.allieSelectRoot.activeSelf);

		// No bonus at all: the score stands as it is.
		score.Inti(80, false, false, false);
		Assert.Equal("80", score.standardScoreLabel.text);
		Engine.Step();
		Assert.Equal(LocLang.GetLocString("Boss_NoReward"), score.bonusTitleLabel[0].text);
	}

	[Fact]
	public void ABossShowsTheDamageDoneAndAKilledBossIsNotFoughtAgain()
	{
		LoginToMenu();
		// Another player's boss this player already hit: two units, 8 of 20 hit points left.
		CurPveEvent boss = new CurPveEvent();
		boss.Inti("1002_1", new Hashtable { { "id", "boss_1" }, { "escape", "3600" }, { "unit", "3/10{n}5/10" },
			{ "finder", new UnityScript.Lang.Array { "1002", "Bob" } }, { "hurt", new Hashtable { { PlayerData.singleTon.playerId, "100" } } }, { "share", "false" } });
		Assert.False(boss.isFinder);
		Assert.False(boss.canShare);
		PveEventDisplayer displayer = OpenBoss(boss);
		Assert.Equal(LocLang.GetLocString("Boss_Damage") + "\n60%", displayer.damageLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_FightAgain"), displayer.battleTypeLabel.text);
		Assert.Equal("bossfight_buttonyellow", displayer.battleButtonSprite.spriteName);
		Assert.Equal("989", displayer.gameObject.name);

		// A hit takes 3 more points: 15% of the boss, 75% in all.
		Vector2 hit = boss.ApplyNewDamage("0/10{n}5/10");
		Assert.InRange(hit.x, 0.149f, 0.151f);
		Assert.InRange(hit.y, 0.749f, 0.751f);
		Assert.Equal("75%", boss.lossRate);

		// Killed: its reward waits, and the fight button only says so.
		boss.ApplyNewDamage("dead");
		displayer.Inti(boss);
		Assert.Equal(LocLang.GetLocString("Boss_CountScore"), displayer.addScoreLabel.text);
		Assert.Equal(string.Empty, displayer.costLabel.text);
		int starts = RequestCount("instance/preprocess/");
		TapIn(displayer, "FightButton");
		Engine.Step();
		Assert.Equal(boss.ReturnTime(), PopupManager.singleTon.curTextLabel.text);
		TapPopupButton("OK");
		Assert.True(PveEventManager.singleTon.eventSelectRoot.activeSelf);
		Assert.NotSame(boss, GlobalOption.selectEvent);
		Assert.Equal(starts, RequestCount("instance/preprocess/"));
	}
}
