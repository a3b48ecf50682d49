using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	public BattleTests(ServerFixture f) : base(f) { }

	// Starts level key from the campaign map, opened from the lobby, as its "fight alone" answer
	// does (instance/preprocess/, then MainGame), at the given difficulty, with the player's one
	// unit and the level's `enemies` enemy units.
	void StartLevel(string key, int enemies, int difficulty)
	{
		Tap("CampaignButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "LevelSelect" && !ApplicationLoader.loading));
		requestsBefore = server.RequestLog.Count;
		// A fresh game: no strategy was picked before (the static outlives the engine reset).
		MainGameStgButton.st = StrategyType.CenterAdvance;
		LevelData level = LevelManager.singleTon.myLevelDic[key];
		GlobalOption.selectedLevel = level;
		GlobalOption.selectedLevelDiffcult = difficulty;
		LevelSelectManager.singleTon.NoAllieConfirm(LocLang.GetLocString("_Yes"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading
			&& MainGameManager.singleTon.playerUnits.Count > 0 && MainGameManager.singleTon.enemyUnits.Count == enemies), "battle: " + Scenes.PopupText());
		Assert.Single(MainGameManager.singleTon.playerUnits);
	}

	int requestsBefore;

	// The battle's result as the server received it (instance/postprocess/ sent since the level started).
	Dictionary<string, string> SentResult()
	{
		Assert.True(RunUntil(() => server.RequestLog.Skip(requestsBefore).Any(r => r.Path == "instance/postprocess/"), 10f), "no result sent");
		return server.LastRequest("instance/postprocess/").Form;
	}

	// The fight runs through GameManager and MainGameManager alone: the units stand in their slots,
	// find each other and fire; the shells wear the enemy down until it dies, and the battle ends in
	// a win sent to the server.
	[Fact]
	public void ALevelWithOneUnitEachSideIsFoughtToItsResult()
	{
		LoginToMenu();
		StartLevel("1_1", 1, 0);
		UnitLogic mine = MainGameManager.singleTon.playerUnits[0], theirs = MainGameManager.singleTon.enemyUnits[0];
		Tap(GameManager.singleTon.toBattleButton);
		Engine.RunFor(3f);
		Assert.False(MainGameManager.singleTon.preparingPhase);
		Assert.Same(theirs, mine.myTarget);
		Assert.Same(mine, theirs.myTarget);
		Assert.InRange(theirs.hp, 1f, theirs.maxHp - 1f);
		Assert.InRange(mine.hp, 1f, mine.maxHp - 1f);
		Assert.True(RunUntil(() => GameManager.battleFinish, 60f), "no result; hp " + mine.hp + " / " + theirs.hp);
		Assert.Equal(UnitStat.Dead, theirs.stat);
		Assert.True(theirs.hp <= 0);
		Assert.Equal(UnitStat.OK, mine.stat);
		Assert.Empty(MainGameManager.singleTon.enemyUnits);
		Dictionary<string, string> result = SentResult();
		Assert.Equal("1", result["win"]);
		Assert.Equal("1_1", result["tollgate_id"]);
		// The result screen; its confirm button, live once the exp bar is filled, leads back to the lobby.
		Assert.True(RunUntil(() => AwardDisplayer.singleTon.curWindow && AwardDisplayer.singleTon.curWindow.confirmButtonCollider.enabled));
		Assert.Equal(LocLang.GetLocString("Award_BattleSuc"), AwardDisplayer.singleTon.curWindow.titleLabel.text);
		// The shards the level's drop list names, two of each, among the window's icons.
		GenricIcon[] icons = AwardDisplayer.singleTon.curWindow.GetComponentsInChildren<GenricIcon>();
		foreach (string key in new[] { "TANK-T02", "TANK-G01" }) {
			Assert.Equal(2, PlayerData.singleTon.partShardsDic[key].myShardLastChange);
			Assert.Contains(icons, icon => icon.myItem == PlayerData.singleTon.partShardsDic[key]);
		}
		Assert.Equal(7, ServerPlayer().Chips["TANK-T02"]);
		Tap("ConfirmButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));
	}

	// From player level 2 a tap on an enemy unit (OnPointerClick → MainGameManager.ForceAttack) makes
	// it the target of the player's units although another enemy stands nearer: only the tapped one is shot. Two
	// enemies of the level's second difficulty outgun the player's one unit, and the lost battle is sent to the server as win=0.
	[Fact]
	public void ATappedEnemyIsTheOneAttackedAndALostBattleIsSentAsALoss()
	{
		LoginToMenu();
		ServerPlayer().Tollgate["1_1"] = 3;
		ServerPlayer().Level = 2;
		LogInAgain();
		StartLevel("1_2", 2, 1);
		UnitLogic mine = MainGameManager.singleTon.playerUnits[0];
		List<UnitLogic> enemies = MainGameManager.singleTon.enemyUnits.OrderBy(u => (u.myTF.position - mine.myTF.position).sqrMagnitude).ToList();
		UnitLogic near = enemies[0], far = enemies[1];
		Assert.True(RunUntil(() => MainGameManager.singleTon.preparingPhase, 1f));
		Tap(GameManager.singleTon.toBattleButton);
		Assert.True(RunUntil(() => !MainGameManager.singleTon.preparingPhase, 10f));
		far.OnPointerClick(null);
		Assert.Same(far, MainGameManager.singleTon.forceAttackEnemyUnit);
		Assert.True(RunUntil(() => GameManager.battleFinish, 60f), "no result; hp " + mine.hp + " / " + near.hp + ", " + far.hp);
		Assert.Same(far, mine.myTarget);
		Assert.InRange(far.hp, 1f, far.maxHp - 1f);
		Assert.Equal(near.maxHp, near.hp);
		Assert.Equal(UnitStat.Dead, mine.stat);
		Assert.Empty(MainGameManager.singleTon.playerUnits);
		Dictionary<string, string> result = SentResult();
		Assert.Equal("0", result["win"]);
		Assert.Equal("1_2", result["tollgate_id"]);
	}

	// In the arrange phase the player's team is put down in another slot (no game code drags it;
	// the test moves it); ending the phase sends the new formation, which the server keeps.
	[Fact]
	public void AUnitMovedToAnotherSlotIsSentAsTheNewFormation()
	{
		LoginToMenu();
		StartLevel("1_1", 1, 0);
		Transform team = MainGameManager.singleTon.playerUnits[0].myTF.parent;
		team.position = MainGameManager.singleTon.playerUnitPoses[4].position;
		Tap(GameManager.singleTon.toBattleButton);
		Assert.True(RunUntil(() => server.RequestLog.Skip(requestsBefore).Any(r => r.Path == "equip/set_formation/"), 5f), "no formation sent");
		Assert.Equal("4{n}1{n}2{n}3{n}0{n}5{n}6{n}7{n}8{n}9{n}10{n}11", server.LastRequest("equip/set_formation/").Form["formation"]);
		Assert.Equal("4,1,2,3,0,5,6,7,8,9,10,11", ServerPlayer().Formation);
		Assert.Equal(server.LastRequest("equip/set_formation/").Form["formation"], PlayerData.singleTon.playerUnitsBattleArrangeStr);
	}

	// The strategy button offers the seven strategies in a popup; the one picked shows on the button
	// and steers the player's units once the battle starts: a left-wing assault gives each unit a
	// hook swinging anticlockwise that it follows even near its target.
	[Fact]
	public void AStrategyPickedOnTheStrategyButtonSteersTheUnits()
	{
		LoginToMenu();
		StartLevel("1_1", 1, 0);
		UnitLogic mine = MainGameManager.singleTon.playerUnits[0];
		MainGameStgButton stg = GameManager.singleTon.stgButton.GetComponent<MainGameStgButton>();
		Tap(stg.gameObject);
		string leftAssault = LocLang.GetLocString("MainGame_LeftWingAssault");
		Assert.True(PopupManager.IsDisplaying(), "no strategy popup");
		TapPopupButton(leftAssault);
		Assert.True(RunUntil(() => MainGameManager.singleTon.playerBehavior.strategyType == StrategyType.LeftAssault, 2f));
		Engine.Step();
		Assert.Equal(leftAssault, stg.myLabel.text);
		Assert.Equal(StrategyType.CenterAdvance, MainGameManager.singleTon.enemyBehavior.strategyType);
		Tap(GameManager.singleTon.toBattleButton);
		Assert.True(RunUntil(() => mine.myHook != null, 10f), "no strategy hook");
		Assert.True(mine.myHook.forceHook);
		Assert.Equal(-1, mine.myHook.clockwise);
		Assert.Null(MainGameManager.singleTon.enemyUnits[0].myHook);
	}

	// Lets the battle run from the arrange phase to its end; the result sent to address since it started.
	Dictionary<string, string> FightToResult(string address)
	{
		Tap(GameManager.singleTon.toBattleButton);
		Assert.True(RunUntil(() => GameManager.battleFinish, 90f), "no result; hp " + string.Join(",", MainGameManager.singleTon.playerUnits.Select(u => u.hp))
			+ " / " + string.Join(",", MainGameManager.singleTon.enemyUnits.Select(u => u.hp)));
		Assert.True(RunUntil(() => server.RequestLog.Skip(requestsBefore).Any(r => r.Path == address), 10f), "no " + address);
		return server.LastRequest(address).Form;
	}

	bool InBattle()
	{
		return Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading
			&& MainGameManager.singleTon.playerUnits.Count > 0 && MainGameManager.singleTon.enemyUnits.Count > 0;
	}

	// The arena lists the ranking the server sends: the other player's row with his rank and the day's
	// award for it, and the player's own row. The challenge on his row loads the battle against his unit;
	// leaving the arrange phase starts it on the server (a try and the battle energy); the player's two
	// units win, the score (elo) goes from him to the player, with medals, and the random award window
	// opens on the result window's close: two boxes opened, then the rest taken at once.
	[Fact]
	public void AnArenaChallengeFromTheRankingIsWonAndItsRandomAwardTaken()
	{
		GameServer.Player other = Opponent();
		LoginToMenu();
		GameServer.Player me = ServerPlayer();
		me.Tanks["1"] = new Dictionary<string, string> { { "c", me.AddPart("TANK-T01").Id }, { "1", me.AddPart("TANK-G01").Id } };
		LogInAgain();
		int myElo = me.Elo, otherElo = other.Elo, tries = me.PvpTries, badge = me.Badge;
		double bp = me.Bp;
		Tap("ArenaButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Pvp" && !ApplicationLoader.loading && PvpManager.singleTon.pvpDisplayRoot.childCount > 0));
		PvpDisplayer[] rows = PvpManager.singleTon.pvpDisplayRoot.GetComponentsInChildren<PvpDisplayer>();
		Assert.Equal(server.Players.Count, rows.Length);
		PvpDisplayer row = rows.Single(r => r.myFd != null && r.myFd.userID == other.Uid);
		int otherRank = 1 + server.Players.Values.Count(p => p.Elo > other.Elo);
		Assert.Equal(other.Name, row.nameLabel.text);
		Assert.Equal(LocLang.GetLocString("Pvp_Ranking") + "\n" + otherRank, row.rankLabel.text);
		Assert.Equal(LocLang.GetLocString("Pvp_DailyRewards") + "勛 " + (otherRank <= 10 ? 50 : otherRank <= 100 ? 30 : 10), row.infoLabel2.text);
		Assert.Equal(me.Name, rows.Single(r => r.myFd == null).nameLabel.text);
		requestsBefore = server.RequestLog.Count;
		Tap(row.transform.Find("ChallengeButton").gameObject);
		Assert.True(RunUntil(InBattle), "battle: " + Scenes.PopupText());
		Assert.Equal(1, GlobalOption.gameMode);
		Assert.Equal(other.Uid, server.LastRequest("friend/equip/").Form["fid"]);
		Dictionary<string, string> result = FightToResult("pvp/postprocess2/");
		Assert.Contains(server.RequestLog.Skip(requestsBefore), r => r.Path == "pvp/preprocess2/");
		Assert.Equal(tries - 1, me.PvpTries);
		Assert.True(me.Bp < bp, "no battle energy taken");
		Assert.Equal("1", result["win"]);
		Assert.Equal(other.Uid, result["fid"]);
		Assert.Equal(myElo + 16, me.Elo);
		Assert.Equal(otherElo - 16, other.Elo);
		Assert.Equal(badge + 10, me.Badge);
		Assert.True(RunUntil(() => PlayerData.singleTon.playerBadge == me.Badge && GameObject.Find("ConfirmButton") != null));
		Assert.Equal(1 + server.Players.Values.Count(p => p.Elo > me.Elo), PlayerData.singleTon.playerPvpLader);

		// The random awards: the first box is free (500 money), the next costs 10 gems (5 gems in it), the rest 30.
		Tap("ConfirmButton");
		Assert.True(RunUntil(() => GameObject.Find("OpenBoxesButton") != null), Scenes.PopupText());
		RandomAwardWindow window = AwardDisplayer.singleTon.curRandomAwardWindow;
		Tap("OpenBoxesButton");
		Assert.True(RunUntil(() => GameObject.Find("Box1") != null));
		Engine.Step();
		Assert.Equal(LocLang.GetLocString("RandomAward_AllCost").Replace("{amount}", "30"), window.allCostLabel.text);
		Assert.Equal(LocLang.GetLocString("RandomAward_FreeTimes").Replace("{amount}", "1"), window.onceCostLabel.text);
		int money = me.Money, gem = me.Gem;
		Tap("Box1");
		Assert.True(RunUntil(() => PlayerData.singleTon.playerMoney == money + 500));
		Assert.Equal(1, window.getCount);
		Assert.Equal("once", server.LastRequest("pvp/recv_award/").Form["recv_type"]);
		Assert.Equal(gem, me.Gem);
		Engine.Step();
		Assert.Equal(LocLang.GetLocString("RandomAward_OnceCost").Replace("{amount}", "10"), window.onceCostLabel.text);
		// A box or a take-all the server refuses (the gems went on another device) is neither shown,
		// counted nor closed, so the player can take it later.
		me.Gem = 0;
		Tap("Box0");
		Assert.True(RunUntil(() => (Scenes.PopupText() ?? "").Contains(LocLang.GetLocString("Iap_GemLowInfo"))));
		TapPopupButton(LocLang.GetLocString("_No"));
		Assert.Equal(1, window.getCount);
		Assert.True(GameObject.Find("Box0").activeSelf);
		Tap("TakeAllButton");
		Assert.True(RunUntil(() => (Scenes.PopupText() ?? "").Contains(LocLang.GetLocString("Iap_GemLowInfo"))));
		TapPopupButton(LocLang.GetLocString("_No"));
		Assert.Same(window, AwardDisplayer.singleTon.curRandomAwardWindow);
		Assert.Equal(2, me.PvpAwards.Count);
		me.Gem = gem;
		Tap("Box0");
		Assert.True(RunUntil(() => PlayerData.singleTon.playerGem == gem - 10 + 5));
		Assert.Equal(2, window.getCount);
		Assert.Equal(gem - 10 + 5, me.Gem);
		Assert.Equal(me.Gem, PlayerData.singleTon.playerGem);
		Tap("TakeAllButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));
		Assert.Equal("all", server.LastRequest("pvp/recv_award/").Form["recv_type"]);
		Assert.Equal(gem - 10 + 5 - 30, me.Gem);
		Assert.Empty(me.PvpAwards);
	}

	// A capture target listed by the labour screen's grab button: a tap on its row's go button spends the battle energy and loads the
	// battle (gameMode 20) against its units; the player's two units beat its one, and the server, given
	// the win, makes it the player's slave in the first free factory.
	[Fact]
	public void ACaptureBattleWonMakesTheOpponentASlave()
	{
		GameServer.Player other = Opponent();
		LoginToMenu();
		GameServer.Player me = ServerPlayer();
		me.Tanks["1"] = new Dictionary<string, string> { { "c", me.AddPart("TANK-T01").Id }, { "1", me.AddPart("TANK-G01").Id } };
		LogInAgain();
		Assert.Equal(2, PlayerData.singleTon.playerUnits.Count(u => u.isValid));
		Tap("LabourButton");
		Tap("Grab0");
		Transform targets = selectMessage.mySelectMessage.PvpRoot;
		Assert.True(RunUntil(() => System.Array.Exists(targets.GetComponentsInChildren<SlaveDisplayer>(), r => r.myFd.userID == other.Uid)));
		SlaveDisplayer row = System.Array.Find(targets.GetComponentsInChildren<SlaveDisplayer>(), r => r.myFd.userID == other.Uid);
		requestsBefore = server.RequestLog.Count;
		Tap(row.btnGo.gameObject);
		Assert.True(RunUntil(InBattle), "battle: " + Scenes.PopupText());
		Assert.Equal(20, GlobalOption.gameMode);
		Assert.Equal(2, MainGameManager.singleTon.playerUnits.Count);
		Assert.Single(MainGameManager.singleTon.enemyUnits);
		Dictionary<string, string> result = FightToResult("occupy/postprocess/");
		Assert.Empty(MainGameManager.singleTon.enemyUnits);
		Assert.Equal("1", result["win"]);
		Assert.Equal(other.Uid, result["fid"]);
		Assert.Equal(me.Uid, other.Owner);
		Assert.Equal(other.Uid, me.Slaves["0"]);
	}
}
