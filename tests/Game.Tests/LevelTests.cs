// Campaign map, elite levels, sweep, raid, boss events: the host's level screens reached from the
// lobby and driven by taps, checked against what the game computed and the server got.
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

	// The boss event scene from the lobby, once it lists count bosses.
	PveEventManager OpenBoss(int count)
	{
		Open("BossButton", "PveEventLevelSelect");
		PveEventManager manager = PveEventManager.singleTon;
		Assert.True(RunUntil(() => manager.eventDisplayRoot.childCount == count && server.LastRequest("boss/list/") != null), Scenes.PopupText());
		Engine.Step();
		return manager;
	}

	// The ally uid in the list the level (or boss) row opened, tapped; then the battle, fought out.
	static void FightBeside(Transform allies, string uid)
	{
		Assert.True(RunUntil(() => allies.childCount > 0), Scenes.PopupText());
		foreach (Transform allie in allies)
			if (allie.GetComponent<BattleAllieDisplayer>().myFd.userID == uid) TapIn(allie, "SelectButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading && MainGameManager.singleTon.enemyUnits.Count > 0), Scenes.PopupText());
		Tap(GameManager.singleTon.toBattleButton);
		Assert.True(RunUntil(() => GameManager.battleFinish && AwardDisplayer.singleTon.curWindow, 120f), "no result");
	}

	// The boss row whose finder is named finder.
	static PveEventDisplayer Row(PveEventManager manager, string finder)
	{
		foreach (Transform row in manager.eventDisplayRoot)
			if (row.GetComponent<PveEventDisplayer>().finderLabel.text.EndsWith("\n" + finder)) return row.GetComponent<PveEventDisplayer>();
		return null;
	}

	// Another player's boss, shared with this player, as the server keeps it.
	GameServer.Boss SharedBoss(string finder, string with)
	{
		GameServer.Boss boss = new GameServer.Boss { Key = finder + "_1", Level = "boss_1", Finder = finder, Escape = System.DateTime.Now.AddHours(1) };
		boss.Shared.Add(with);
		server.Bosses[boss.Key] = boss;
		return boss;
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

	// A won level finds a boss (the result's banner leads back to the lobby); the boss screen lists it
	// with its finder, and its fight button opens the allies and the boss battle; the battle won kills
	// it, and its row then gives the score: the damage with the finder, most-damage and killer bonuses.
	[Fact]
	public void AWonLevelFindsABossThatIsFoughtAndScored()
	{
		// Two friends, listed first among the allies (an ally helps once a session).
		string allie = Opponent().Uid, allie2 = Opponent().Uid;
		LoginToMenu();
		ServerPlayer().Friends.AddRange(new[] { allie, allie2 });
		PveEventManager.haveNewBoss = false; // a fresh game (the static outlives the engine reset)
		LevelSelectManager map = OpenMap();
		Tap(map.campDisplayRoot.GetChild(0).gameObject);
		Assert.True(RunUntil(() => map.levelDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		TapIn(map.levelDisplayRoot.GetChild(0), "BattleButton");
		FightBeside(map.allieDisplayRoot, allie);
		Assert.True(PveEventManager.haveNewBoss);
		GameObject banner = BattleResultManager.singleTon.bossAni;
		Assert.True(RunUntil(() => banner.activeSelf && banner.GetComponent<Collider>().enabled));
		Tap(banner);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));
		Engine.Step();
		Assert.True(GameObject.Find("BossButton/NewBoss").GetComponent<NewBoss>().myRenderer.enabled);

		PveEventManager manager = OpenBoss(1);
		Assert.False(PveEventManager.haveNewBoss);
		PveEventDisplayer row = manager.eventDisplayRoot.GetChild(0).GetComponent<PveEventDisplayer>();
		Assert.Equal("989", row.name);
		Assert.EndsWith("10", row.nameLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_Finder") + "\n" + PlayerData.singleTon.playerName, row.finderLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_Damage") + "\n0%", row.damageLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_Fight"), row.battleTypeLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_Cost").Replace("{num}", "" + LevelManager.eventCost), row.costLabel.text);
		Assert.StartsWith(LocLang.GetLocString("Boss_EscapeIn") + "\n01:59:", row.leftLabel.text);

		double energy = PlayerData.singleTon.playerEnergy;
		TapIn(row, "FightButton");
		Assert.False(manager.eventSelectRoot.activeSelf);
		FightBeside(manager.allieDisplayRoot, allie2);
		var form = server.LastRequest("instance/preprocess/").Form;
		Assert.Equal("boss_1", form["tollgate_id"]);
		Assert.Equal(PlayerData.singleTon.playerId + "_1", form["boss_id"]);
		Assert.Equal(3, GlobalOption.gameMode);
		Assert.Same(LevelManager.singleTon.myEventLevelDic["boss_1"], GlobalOption.selectedLevel);
		Assert.InRange(PlayerData.singleTon.playerEnergy, energy - LevelManager.eventCost - 0.5, energy - LevelManager.eventCost + 0.5);
		Assert.Equal("1", server.LastRequest("instance/postprocess/").Form["win"]);
		Assert.Equal("boss_1", server.LastRequest("instance/postprocess/").Form["tollgate_id"]);
		Assert.Contains(allie2, server.Bosses[PlayerData.singleTon.playerId + "_1"].Shared);
		Tap("ConfirmButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));

		// Killed: the row gives the score.
		manager = OpenBoss(1);
		row = manager.eventDisplayRoot.GetChild(0).GetComponent<PveEventDisplayer>();
		Assert.Equal(LocLang.GetLocString("Boss_Damage") + "\n100%", row.damageLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_CountScore"), row.addScoreLabel.text);
		Assert.Equal("bossfight_buttongreen", row.battleButtonSprite.spriteName);
		TapIn(row, "FightButton");
		BossScoreWindow score = manager.scoreWindow;
		Assert.True(RunUntil(() => score.myRoot.activeSelf));
		Assert.False(manager.eventSelectRoot.activeSelf);
		Assert.Equal(PlayerData.singleTon.playerId + "_1", server.LastRequest("boss/award/").Form["boss_id"]);
		Assert.Equal("1000", score.standardScoreLabel.text);
		Assert.True(RunUntil(() => score.finalScoreLabel.text == "1600" && score.bonusTitleLabel[2].text.Length > 0));
		Assert.Equal(LocLang.GetLocString("Boss_Finder"), score.bonusTitleLabel[0].text);
		Assert.Equal("+10%", score.bonusRateLabel[0].text);
		Assert.Equal(LocLang.GetLocString("Boss_MVP"), score.bonusTitleLabel[1].text);
		Assert.Equal(LocLang.GetLocString("Boss_TheFinalBlow"), score.bonusTitleLabel[2].text);
		Tap("ScoreCloseButton");
		Assert.False(score.myRoot.activeSelf);
		Assert.True(RunUntil(() => manager.eventDisplayRoot.childCount == 0));
		Assert.True(manager.eventSelectRoot.activeSelf);
		Tap("BackButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));
	}

	[Fact]
	public void LevelStartRefusesWithoutBattlesLeftToday()
	{
		LoginToMenu();
		ServerPlayer().Tollgate["1_1"] = 1;
		ServerPlayer().LevelBattles["1_1"] = GameServer.GameData.LevelTimes;
		LogInAgain();
		LevelSelectManager manager = OpenMap();
		Tap(manager.campDisplayRoot.GetChild(0).gameObject);
		Assert.True(RunUntil(() => manager.levelDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		LevelDisplayer level = System.Array.Find(manager.levelDisplayRoot.GetComponentsInChildren<LevelDisplayer>(), l => l.myLevel.levelIndex == "1_1");
		int starts = RequestCount("instance/preprocess/");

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
	public void AWonLevelsDetailSweepsItThenCoolsDownUntilGemsClearIt()
	{
		Opponent(); // another player on the server, so the ally list is not empty
		LoginToMenu();
		ServerPlayer().Tollgate["1_1"] = 1;
		LogInAgain();
		LevelSelectManager manager = OpenMap();
		Tap(manager.campDisplayRoot.GetChild(0).gameObject);
		Assert.True(RunUntil(() => manager.levelDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		TapIn(manager.levelDisplayRoot.Find("9998"), "BattleButton");
		Assert.True(RunUntil(() => manager.allieDisplayRoot.childCount > 0));
		LevelData level = LevelDetailManager.singleTon.myLevel;
		Assert.Equal("1_1", level.levelIndex);
		// One star: the first difficulty's sweep, as many runs as are left up to the most at once.
		Collider swipe = GameObject.Find("SwipeButton0").GetComponent<Collider>();
		Collider clean = GameObject.Find("SwipeCleanButton0").GetComponent<Collider>();
		Assert.True(RunUntil(() => swipe.enabled));
		Assert.False(clean.enabled || GameObject.Find("SwipeButton1").GetComponent<Collider>().enabled);
		Assert.Equal(LocLang.GetLocString("LevelSelect_Raids").Replace("{0}", "5"), swipe.GetComponent<DetailSwipeButton>().myLabel.text);

		int money = PlayerData.singleTon.playerMoney;
		Tap(swipe.gameObject);
		Assert.True(RunUntil(() => AwardDisplayer.singleTon.curWindow));
		var form = server.LastRequest("tollgate/mopup/").Form;
		Assert.Equal(new[] { "1_1", "0", "5" }, new[] { form["tollgate_id"], form["diff"], form["times"] });
		Assert.Equal(money + 5 * level.beatMoney, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		Assert.Equal(5, ServerPlayer().LevelBattles["1_1"]);
		Assert.Equal(level.dailyBattleCounts - 5, level.theLevelBattleCountsRemain);
		Engine.RunFor(2);
		Assert.True(clean.enabled && !swipe.enabled);
		Assert.Equal(LocLang.GetLocString("LevelSelect_cooling") + GlobalFormulaForEquipSystem.floatToTime2((float)LevelManager.swipeTimeLeft), clean.GetComponent<DetailSwipeCleanButton>().myLabel.text);
		Assert.InRange(LevelManager.swipeTimeLeft, 1, LevelManager.tg_mopup_cd - 1);

		Tap("ConfirmButton");
		int gem = PlayerData.singleTon.playerGem;
		Tap(clean.gameObject);
		Engine.Step();
		TapPopupButton(LocLang.GetLocString("_Yes"));
		Assert.True(RunUntil(() => LevelManager.swipeTimeLeft == 0 && swipe.enabled));
		Assert.NotNull(server.LastRequest("tollgate/mopup/clear_cd/"));
		Assert.Equal(gem - LevelManager.tg_pve_gem, PlayerData.singleTon.playerGem);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Tap(swipe.gameObject);
		Assert.True(RunUntil(() => ServerPlayer().LevelBattles["1_1"] == 10 && !swipe.enabled && !clean.enabled));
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

	// Three players share their bosses with this one: the invite window shows two of the finders and
	// counts the third; a boss another player killed gives this player, who hit it for nothing, a score
	// with no bonus; a boss that escapes on screen is not fought, and one the server finds killed since
	// is refused.
	[Fact]
	public void SharedBossesInviteAndAreScoredEscapedOrRefused()
	{
		Opponent(); // another player on the server, so the ally list is not empty
		LoginToMenu();
		GameServer.Player me = ServerPlayer(), bob = OtherPlayer("Bob"), cid = OtherPlayer("Cid"), dan = OtherPlayer("Dan");
		cid.Element = 2;
		cid.Job = 1;
		GameServer.Boss bobs = SharedBoss(bob.Uid, me.Uid), cids = SharedBoss(cid.Uid, me.Uid), dans = SharedBoss(dan.Uid, me.Uid);
		cids.Hurt[me.Uid] = 0;
		cids.Hurt[cid.Uid] = 1000;
		cids.Units = "dead";
		cids.Killer = cid.Uid;
		dans.Escape = System.DateTime.Now.AddSeconds(3);
		PveEventManager manager = OpenBoss(3);
		BossInviteWindow invites = manager.inviteWindow;
		Assert.True(invites.myRoot.activeSelf);
		Assert.True(invites.myInviterDisplayer[1].gameObject.activeSelf);
		Assert.Equal(LocLang.GetLocString("Boss_AboveDisplayer").Replace("{num}", "1"), invites.countLabel.text);
		foreach (BossInviter invite in invites.myInviterDisplayer) {
			GameServer.Player finder = server.Players[invite.myFriend.userID];
			Assert.Equal(finder.Name, invite.nameMesh.text);
			Assert.Equal("" + finder.Job + (finder.Element + 1), invite.avatarSprite.spriteName);
		}
		Tap("InviteCloseButton");
		Assert.False(invites.myRoot.activeSelf);
		PveEventDisplayer bobRow = Row(manager, "Bob");
		Assert.Equal(LocLang.GetLocString("Boss_FightJoin"), bobRow.battleTypeLabel.text);
		Assert.Equal("bossfight_buttonred", bobRow.battleButtonSprite.spriteName);

		// The killed boss: no bonus for this player's score of nothing.
		TapIn(Row(manager, "Cid"), "FightButton");
		Assert.True(RunUntil(() => manager.scoreWindow.myRoot.activeSelf));
		Assert.Equal("0", manager.scoreWindow.standardScoreLabel.text);
		Engine.Step();
		Assert.Equal(LocLang.GetLocString("Boss_NoReward"), manager.scoreWindow.bonusTitleLabel[0].text);
		Tap("ScoreCloseButton");
		Assert.True(RunUntil(() => manager.eventDisplayRoot.childCount == 2));
		Assert.Contains(me.Uid, cids.Scored);

		// Dan's boss escapes while shown: its fight button only says so.
		PveEventDisplayer danRow = Row(manager, "Dan");
		Assert.True(RunUntil(() => danRow.leftLabel.text.EndsWith(LocLang.GetLocString("DartDelivery_hasFlee")), 10f));
		int starts = RequestCount("instance/preprocess/");
		TapIn(danRow, "FightButton");
		Engine.Step();
		Assert.Equal(LocLang.GetLocString("DartDelivery_hasFlee"), PopupManager.singleTon.curTextLabel.text);
		TapPopupButton("OK");
		Assert.Equal(starts, RequestCount("instance/preprocess/"));

		// Bob kills his boss meanwhile: the fight this player asks for is refused.
		bobs.Units = "dead";
		TapIn(Row(manager, "Bob"), "FightButton");
		Assert.True(RunUntil(() => manager.allieDisplayRoot.childCount > 0));
		TapIn(manager.allieDisplayRoot.GetChild(0), "SelectButton");
		Assert.True(RunUntil(() => PopupManager.IsDisplaying() && PopupManager.singleTon.curTextLabel.text == LocLang.GetLocString("ServerEvent_BossDead")), Scenes.PopupText());
		Assert.Equal(bobs.Key, server.LastRequest("instance/preprocess/").Form["boss_id"]);
		Assert.Equal("PveEventLevelSelect", Application.loadedLevelName);
	}
}
