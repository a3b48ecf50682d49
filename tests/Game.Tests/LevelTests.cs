// Campaign map, elite levels, sweep, PvP arena, boss events: the level screens built as their scenes hold them,
// driven by taps and button messages, checked against what the game computed and the server got.
using System.Collections;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	public LevelTests(ServerFixture f) : base(f) { }

	static LevelDisplayer LevelPrefab(string name, Transform parent)
	{
		return Scenes.Prefab<LevelDisplayer>(name, parent, d => {
			d.myTF = d.transform;
			d.nameLabel = Scenes.Make<UILabel>("Name", d.myTF);
			d.attackCostLabel = Scenes.Make<UILabel>("Cost", d.myTF);
			d.incomeLabel = Scenes.Make<UILabel>("Income", d.myTF);
			d.myProgressLabel = Scenes.Make<UILabel>("Progress", d.myTF);
			d.halfStar = Scenes.Make<UIFilledSprite>("HalfStar", d.myTF);
			d.eIcons = new Transform[0];
		});
	}

	static BattleAllieDisplayer AlliePrefab(Transform parent)
	{
		return Scenes.Prefab<BattleAllieDisplayer>("AllieDisplayer", parent, d => {
			d.myTF = d.transform;
			d.avatarSprite = Scenes.Make<UISprite>("Avatar", d.myTF);
			d.nameLabel = Scenes.Make<UILabel>("Name", d.myTF);
			d.infoLabel1 = Scenes.Make<UILabel>("Info1", d.myTF);
			d.infoLabel2 = Scenes.Make<UILabel>("Info2", d.myTF);
			d.infoLabel3 = Scenes.Make<UILabel>("Info3", d.myTF);
			d.myReporter = Scenes.Make<TurtPosReporter>("Reporter", d.myTF);
			d.myReporter.enabled = false;
		});
	}

	static void RegisterLevelSelect()
	{
		// A fresh game: no camp was opened before (the static outlives the engine reset).
		LevelSelectManager.selectCamp = null;
		Engine.RegisterScene("LevelSelect", () => Scenes.Build<LevelSelectManager>("LevelSelectManager", m => {
			Transform t = m.transform;
			m.maskCamera = Scenes.Make<Camera>("MaskCamera", t);
			m.campSelectRoot = Scenes.Make("CampSelect", t);
			m.campDisplayRootTable = Scenes.Make<UITable>("CampTable", m.campSelectRoot.transform);
			m.campDisplayRoot = m.campDisplayRootTable.transform;
			m.campDisplayPrefab = Scenes.Prefab<CampDisplayer>("CampDisplayer", t, d => {
				d.myTF = d.transform;
				d.nameLabel = Scenes.Make<UILabel>("Name", d.myTF);
				d.occupyLabel = Scenes.Make<UILabel>("Occupy", d.myTF);
				d.attackCostLabel = Scenes.Make<UILabel>("Tax", d.myTF);
				d.incomeLabel = Scenes.Make<UILabel>("Oil", d.myTF);
				d.myReporter = Scenes.Make<TurtPosReporter>("Reporter", d.myTF);
				d.myReporter.enabled = false;
			});
			m.levelSelectRoot = Scenes.Make("LevelSelect", t);
			m.levelDisplayRootTable = Scenes.Make<UITable>("LevelTable", m.levelSelectRoot.transform);
			m.levelDisplayRoot = m.levelDisplayRootTable.transform;
			m.levelDisplayDragPanel = Scenes.Make<UIDraggablePanel>("LevelPanel", m.levelSelectRoot.transform);
			m.levelDisplayPrefab = LevelPrefab("LevelDisplayer", t);
			m.campAwardDisplayer = Scenes.Build<CampAwardDisplayer>("CampAward", a => {
				a.awardIcons = Scenes.Many<UISprite>("Box", 3, a.transform);
				a.awardProgressBar = Scenes.Many<UISprite>("Bar", 3, a.transform);
				a.statRequirLabel = Scenes.Many<UILabel>("Need", 3, a.transform);
				a.statLabel = Scenes.Make<UILabel>("Stat", a.transform);
			}, m.levelSelectRoot.transform);
			m.allieSelectRoot = Scenes.Make("AllieSelect", t);
			m.allieDisplayRootTable = Scenes.Make<UITable>("AllieTable", m.allieSelectRoot.transform);
			m.allieDisplayRoot = m.allieDisplayRootTable.transform;
			m.allieDisplayPrefab = AlliePrefab(t);
		}));
	}

	// The sweep panel of a won level.
	static SearchManager SweepScreen()
	{
		return Scenes.Build<SearchManager>("SearchManager", s => {
			Transform t = s.transform;
			s.searchLabel = Scenes.Make<UILabel>("Times", t);
			s.searchLeftLabel = Scenes.Make<UILabel>("Left", t);
			s.searchIncomeLabel_1 = Scenes.Make<UILabel>("Oil", t);
			s.searchIncomeLabel_2 = Scenes.Make<UILabel>("Money", t);
			s.searchIncomeLabel_3 = Scenes.Make<UILabel>("Exp", t);
			s.searchResultPanel = Scenes.Make<UIPanel>("ResultPanel", t);
			s.searchResultTable = Scenes.Make<UITable>("ResultTable", s.searchResultPanel.transform);
			s.searchResultGo = s.searchResultPanel.gameObject;
		});
	}

	// The boss event scene: the event list and the ally list a fight starts from.
	static PveEventManager BossScreen()
	{
		Engine.RegisterScene("PveEventLevelSelect", () => Scenes.Build<PveEventManager>("PveEventManager", m => {
			m.eventSelectRoot = Scenes.Make("EventSelect", m.transform);
			m.allieSelectRoot = Scenes.Make("AllieSelect", m.transform);
			m.allieDisplayRootTable = Scenes.Make<UITable>("AllieTable", m.allieSelectRoot.transform);
			m.allieDisplayRoot = m.allieDisplayRootTable.transform;
			m.allieDisplayPrefab = AlliePrefab(m.transform);
		}));
		Application.LoadLevel("PveEventLevelSelect");
		Engine.Step();
		return PveEventManager.singleTon;
	}

	// A boss row of the event list.
	static PveEventDisplayer BossRow(PveEventManager manager)
	{
		return Scenes.Build<PveEventDisplayer>("PveEventDisplayer", d => {
			Transform t = d.transform;
			d.nameLabel = Scenes.Make<UILabel>("Name", t);
			d.finderLabel = Scenes.Make<UILabel>("Finder", t);
			d.damageLabel = Scenes.Make<UILabel>("Damage", t);
			d.leftLabel = Scenes.Make<UILabel>("Left", t);
			d.costLabel = Scenes.Make<UILabel>("Cost", t);
			d.battleButtonSprite = Scenes.Make<UISprite>("Button", t);
			d.battleTypeLabel = Scenes.Make<UILabel>("Type", t);
			d.addScoreLabel = Scenes.Make<UILabel>("Score", t);
		}, manager.eventSelectRoot.transform);
	}

	[Fact]
	public void CampaignMapListsCampsAndLevelsAndStartsALevelWithAnAlly()
	{
		Opponent(); // another player on the server, so the ally list is not empty
		LoginToMenu();
		RegisterLevelSelect();
		Application.LoadLevel("LevelSelect");
		LevelSelectManager manager = LevelSelectManager.singleTon;
		Assert.True(RunUntil(() => manager.campDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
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
		level.gameObject.SendMessage("OnClickToBattle");
		Assert.True(RunUntil(() => manager.allieDisplayRoot.childCount > 0));
		BattleAllieDisplayer allie = manager.allieDisplayRoot.GetChild(0).GetComponent<BattleAllieDisplayer>();
		Assert.Equal(allie.myFd.nickName, allie.nameLabel.text);
		allie.gameObject.SendMessage("OnClickBut1");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading), Scenes.PopupText());

		var form = server.LastRequest("instance/preprocess/").Form;
		Assert.Equal("1_1", form["tollgate_id"]);
		Assert.Equal(allie.myFd.userID, form["fid"]);
		Assert.Same(level.myLevel, GlobalOption.selectedLevel);
		Assert.Same(allie.myFd, GlobalOption.selectedFriend);
		Assert.InRange(PlayerData.singleTon.playerEnergy, energy - level.myLevel.levelEnergyCost - 0.5, energy - level.myLevel.levelEnergyCost + 0.5);
		Assert.InRange(ServerPlayer().Sp, PlayerData.singleTon.playerEnergy - 0.5, PlayerData.singleTon.playerEnergy + 0.5);
	}

	[Fact]
	public void EliteLevelsCountTheDaysBattlesAndBuyMore()
	{
		LoginToMenu();
		Engine.RegisterScene("Elite", () => {
			Scenes.Build<EliteLevelManager>("EliteLevelManager", m => {
				Transform t = m.transform;
				m.campSelectRoot = Scenes.Make("CampSelect", t);
				m.campDisplayPanel = Scenes.Make<UIPanel>("CampPanel", m.campSelectRoot.transform);
				m.campDisplayDragPanel = m.campDisplayPanel.gameObject.AddComponent<UIDraggablePanel>();
				m.campDisplayRootTable = Scenes.Make<UITable>("CampTable", m.campDisplayPanel.transform);
				m.campDisplayRoot = m.campDisplayRootTable.transform;
				m.levelSelectRoot = Scenes.Make("LevelSelect", t);
				m.levelDisplayPanel = Scenes.Make<UIPanel>("LevelPanel", m.levelSelectRoot.transform);
				m.allieSelectRoot = Scenes.Make("AllieSelect", t);
				m.allieDisplayPanel = Scenes.Make<UIPanel>("AlliePanel", m.allieSelectRoot.transform);
				m.allieDisplayRootTable = Scenes.Make<UITable>("AllieTable", m.allieDisplayPanel.transform);
				m.allieDisplayRoot = m.allieDisplayRootTable.transform;
				m.levelDisplayPrefab = LevelPrefab("EliteDisplayer", t);
				m.levelNullDisplayPrefab = LevelPrefab("EliteNullDisplayer", t);
				m.levelNullDisplayPrefab.isNull = true;
				m.allieDisplayPrefab = AlliePrefab(t);
			});
			Scenes.Build<EliteCounter>("EliteCounter", c => {
				c.counterLabel = Scenes.Make<UILabel>("Counter", c.transform);
				c.purchaseButton = Scenes.Make("PurchaseButton", c.transform);
			});
		});
		Application.LoadLevel("Elite");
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

		// The day's elite battles are used up (as the server counts them).
		ServerPlayer().EliteBattles = 3;
		LevelManager.singleTon.eliteLevelBattleRemains = 0;
		Engine.Step();
		Assert.Equal(LocLang.GetLocString("Level_EliteBattleOver"), counter.counterLabel.text);
		Assert.True(counter.purchaseButton.activeSelf);
		int gem = PlayerData.singleTon.playerGem;
		int cost = LevelManager.singleTon.eliteLevelPurchaseCost;
		Assert.True(cost > 0);
		counter.gameObject.SendMessage("Purchase");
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
		SearchManager search = SweepScreen();
		Assert.True(RunUntil(() => search.timesLeft > 0));
		Assert.Equal(10, search.timesLeft);
		Assert.True(search.oneTimeMoney > 0);
		Assert.EndsWith("\n" + search.oneTimeMoney, search.searchIncomeLabel_2.text);

		search.gameObject.SendMessage("SearchTimeAdd");
		Assert.Equal("2", search.searchLabel.text);
		Assert.EndsWith("\n" + 2 * search.oneTimeMoney, search.searchIncomeLabel_2.text);
		int money = PlayerData.singleTon.playerMoney;
		double energy = PlayerData.singleTon.playerEnergy;
		search.gameObject.SendMessage("StartSearch");
		Assert.True(RunUntil(() => search.timesLeft == 8));
		Assert.Equal("2", server.LastRequest("tollgate/mopup/").Form["times"]);
		Assert.Equal(8, ServerPlayer().MopupTimes);
		Assert.Equal(money + 2 * search.oneTimeMoney, PlayerData.singleTon.playerMoney);
		Assert.InRange(PlayerData.singleTon.playerEnergy, energy - 2 * search.oneTimeFuel - 0.5, energy - 2 * search.oneTimeFuel + 0.5);
		Assert.Equal("1", search.searchLabel.text);
		Assert.Equal(LocLang.GetLocString("SearchManager_Time").Replace("{0}", "8"), search.searchLeftLabel.text);
		Assert.True(AwardDisplayer.singleTon.curWindow);
	}

	[Fact]
	public void ArenaShowsAnOpponentAndChallengesIt()
	{
		GameServer.Player other = Opponent();
		LoginToMenu();
		Engine.RegisterScene("Pvp", () => {
			Scenes.Make<PvpManager>("PvpManager");
			Scenes.Build<PvpDisplayer>("PvpDisplayer", d => {
				Transform t = d.transform;
				d.avatarSprite = Scenes.Make<UISprite>("Avatar", t);
				d.nameLabel = Scenes.Make<UILabel>("Name", t);
				d.infoLabel1 = Scenes.Make<UILabel>("Info1", t);
				d.infoLabel2 = Scenes.Make<UILabel>("Info2", t);
				d.infoLabel3 = Scenes.Make<UILabel>("Info3", t);
				d.costLabel = Scenes.Make<UILabel>("Cost", t);
				d.rankLabel = Scenes.Make<UILabel>("Rank", t);
			});
		});
		Application.LoadLevel("Pvp");
		Engine.Step();
		// A row of the ranking with the day's award by rank.
		Hashtable row = new Hashtable { { "nickname", other.Name }, { "element", "1" }, { "level", "3" }, { "all_power", "5400" },
			{ "elo", new UnityScript.Lang.Array { "7", "1200" } } };
		FriendData fd = new FriendData();
		fd.ImportFriendDataNew(other.Uid, row);
		FriendManager.singleTon.newResultReward = new Hashtable { { "1-10", new UnityScript.Lang.Array { new UnityScript.Lang.Array { "badge", "50" } } },
			{ "11-50", new UnityScript.Lang.Array { new UnityScript.Lang.Array { "badge", "30" } } } };
		PvpDisplayer displayer = GameObject.Find("PvpDisplayer").GetComponent<PvpDisplayer>();
		displayer.Inti(fd);
		Assert.Equal(other.Name, displayer.nameLabel.text);
		Assert.Equal(LocLang.GetLocString("Pvp_Ranking") + "\n7", displayer.rankLabel.text);
		Assert.EndsWith("50", displayer.infoLabel2.text);
		Assert.Equal("00000007", displayer.gameObject.name);

		displayer.gameObject.SendMessage("OnClickBut1");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading), Scenes.PopupText());
		Assert.Equal(other.Uid, server.LastRequest("friend/equip/").Form["fid"]);
		Assert.Equal(1, GlobalOption.gameMode);
		Assert.Same(fd, GlobalOption.selectedFriend);
	}

	[Fact]
	public void BossEventShowsTheBossAndStartsTheFight()
	{
		Opponent(); // another player on the server, so the ally list is not empty
		LoginToMenu();
		PveEventManager manager = BossScreen();
		PveEventDisplayer displayer = BossRow(manager);
		// A boss this player found: its event row as the event list gives it.
		CurPveEvent boss = new CurPveEvent();
		boss.Inti(PlayerData.singleTon.playerId + "_1", new Hashtable { { "id", "boss_1" }, { "escape", "3600" }, { "unit", "" },
			{ "finder", new UnityScript.Lang.Array { PlayerData.singleTon.playerId, PlayerData.singleTon.playerName } }, { "hurt", new Hashtable() }, { "share", "false" } });
		displayer.Inti(boss);
		Engine.Step();
		LevelData level = LevelManager.singleTon.myEventLevelDic["boss_1"];
		Assert.Equal(LocLang.GetLocString("Boss_Finder") + "\n" + PlayerData.singleTon.playerName, displayer.finderLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_Fight"), displayer.battleTypeLabel.text);
		Assert.Equal(LocLang.GetLocString("Boss_Cost").Replace("{num}", "" + LevelManager.eventCost), displayer.costLabel.text);
		Assert.EndsWith("10", displayer.nameLabel.text);
		Assert.StartsWith(LocLang.GetLocString("Boss_EscapeIn"), displayer.leftLabel.text);

		double energy = PlayerData.singleTon.playerEnergy;
		displayer.gameObject.SendMessage("OnClickBut1");
		Assert.True(RunUntil(() => manager.allieDisplayRoot.childCount > 0));
		Assert.False(manager.eventSelectRoot.activeSelf);
		BattleAllieDisplayer allie = manager.allieDisplayRoot.GetChild(0).GetComponent<BattleAllieDisplayer>();
		allie.gameObject.SendMessage("OnClickBut1");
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
		RegisterLevelSelect();
		Application.LoadLevel("LevelSelect");
		LevelSelectManager manager = LevelSelectManager.singleTon;
		Assert.True(RunUntil(() => manager.campDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		Tap(manager.campDisplayRoot.GetChild(0).gameObject);
		Assert.True(RunUntil(() => manager.levelDisplayRoot.childCount > 0 && !ApplicationLoader.loading));
		LevelDisplayer level = manager.levelDisplayRoot.GetChild(0).GetComponent<LevelDisplayer>();
		int starts = RequestCount("instance/preprocess/");

		level.myLevel.theLevelBattleCountsRemain = 0;
		level.gameObject.SendMessage("OnClickToBattle");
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
		SearchManager search = SweepScreen();
		Assert.True(RunUntil(() => search.oneTimeMoney > 0));
		Assert.Equal(LocLang.GetLocString("SearchManager_Time").Replace("{0}", "0"), search.searchLeftLabel.text);
		int sweeps = RequestCount("tollgate/mopup/");
		search.gameObject.SendMessage("StartSearch");
		Engine.Step();
		Assert.Equal(LocLang.GetLocString("SearchManager_NoTimeLeft"), PopupManager.singleTon.curTextLabel.text);
		TapPopupButton("OK");
		Assert.Equal(sweeps, RequestCount("tollgate/mopup/"));

		int gem = PlayerData.singleTon.playerGem;
		int cost = (int)Mathf.Ceil(SearchManager.buyTimeCost * 10);
		search.gameObject.SendMessage("ClickBuySearchTime");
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
		Scenes.IconTemplate();
		AwardDisplayer award = AwardDisplayer.singleTon;
		award.randomAwardPrefab = Scenes.Prefab<RandomAwardWindow>("RandomAwardWindow", award.transform, w => {
			Transform t = w.transform;
			w.previewGroup = Scenes.Make("Preview", t);
			w.selectGroup = Scenes.Make("Select", t);
			w.animGroup = Scenes.Make("Anim", t);
			w.previewButtonsGroup = Scenes.Make("PreviewButtons", t);
			w.selectButtonsGroup = Scenes.Make("SelectButtons", t);
			w.awardIconAnchors = new Transform[3];
			w.boxIcons = new Transform[3];
			for (int i = 0; i < 3; i++) {
				w.awardIconAnchors[i] = Scenes.Make("Anchor" + i, w.previewGroup.transform).transform;
				w.boxIcons[i] = Scenes.Make<UITexture>("Box" + i, w.selectGroup.transform).transform;
			}
			w.stupidBoxIcon = Scenes.Make("BigBox", w.animGroup.transform).transform;
			w.anim = Scenes.Make<Animator>("Animator", w.animGroup.transform);
			w.allCostLabel = Scenes.Make<UILabel>("AllCost", t);
			w.onceCostLabel = Scenes.Make<UILabel>("OnceCost", t);
		});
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
		award.CloseWindow();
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
		window.StartCoroutine(window.GetAllRandomAward());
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
		PveEventManager manager = BossScreen();

		// Two inviter rows; three players asked for help.
		BossInviteWindow invites = Scenes.Build<BossInviteWindow>("BossInviteWindow", w => {
			w.myRoot = Scenes.Make("Root", w.transform);
			w.myRoot.SetActive(false);
			w.countLabel = Scenes.Make<UILabel>("Count", w.myRoot.transform);
			w.myInviterDisplayer = new BossInviter[2];
			for (int i = 0; i < 2; i++) {
				BossInviter row = Scenes.Make<BossInviter>("Inviter" + i, w.myRoot.transform);
				row.avatarSprite = Scenes.Make<UISprite>("Avatar", row.transform);
				row.nameMesh = Scenes.Make<UILabel>("Name", row.transform);
				row.gameObject.SetActive(false);
				w.myInviterDisplayer[i] = row;
			}
		});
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
		invites.Close();
		Assert.False(invites.myRoot.activeSelf);

		// The score of a boss fight by its finder who also dealt the most damage (bonuses from the config).
		Assert.Equal(0.1f, PveEventManager.eventFinderBonus);
		Assert.Equal(0.2f, PveEventManager.eventMvpBonus);
		BossScoreWindow score = Scenes.Build<BossScoreWindow>("BossScoreWindow", w => {
			w.myRoot = Scenes.Make("Root", w.transform);
			w.myRoot.SetActive(false);
			w.standardScoreLabel = Scenes.Make<UILabel>("Standard", w.myRoot.transform);
			w.finalScoreLabel = Scenes.Make<UILabel>("Final", w.myRoot.transform);
			w.bonusTitleLabel = Scenes.Many<UILabel>("Title", 3, w.myRoot.transform);
			w.bonusRateLabel = Scenes.Many<UILabel>("Rate", 3, w.myRoot.transform);
		});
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
		score.Close();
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
		PveEventDisplayer displayer = BossRow(BossScreen());
		// Another player's boss this player already hit: two units, 8 of 20 hit points left.
		CurPveEvent boss = new CurPveEvent();
		boss.Inti("1002_1", new Hashtable { { "id", "boss_1" }, { "escape", "3600" }, { "unit", "3/10{n}5/10" },
			{ "finder", new UnityScript.Lang.Array { "1002", "Bob" } }, { "hurt", new Hashtable { { PlayerData.singleTon.playerId, "100" } } }, { "share", "false" } });
		Assert.False(boss.isFinder);
		Assert.False(boss.canShare);
		displayer.Inti(boss);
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
		displayer.gameObject.SendMessage("OnClickBut1");
		Engine.Step();
		Assert.Equal(boss.ReturnTime(), PopupManager.singleTon.curTextLabel.text);
		TapPopupButton("OK");
		Assert.True(PveEventManager.singleTon.eventSelectRoot.activeSelf);
		Assert.NotSame(boss, GlobalOption.selectEvent);
		Assert.Equal(starts, RequestCount("instance/preprocess/"));
	}
}
