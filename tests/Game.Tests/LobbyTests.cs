/*
 * Drives the game's lobby end to end against the server fixture and checks on-screen text, the
 * server's player record and saved PlayerPrefs after taps and simulated time. A test usually logs
 * in with LoginToMenu and edits the record through ServerPlayer(). It then calls LogInAgain so
 * that the client reloads those values. Time advances by frames (Engine.Run, Engine.Step), by
 * seconds (Engine.RunFor) or until a condition holds (RunUntil). Assertions read the client's
 * singletons, such as Timer, PlayerData and PopupManager. Find looks objects up by their scene
 * names, so a window must be open before its parts can be found.
 */
using UnityEngine;
using Xunit;

// Lobby status, popups, language, options and account settings.
public class LobbyTests : GameTest
{
	public LobbyTests(ServerFixture f) : base(f) { }

	/// <summary>
	/// GameObject.Find finds only active objects and returns null otherwise, so GetComponent would
	/// then throw; this is why the tests open the Options window before looking up its option
	/// components.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void LobbyRegeneratesEnergyAndShowsTheBadges()
	{
		LoginToMenu();
		// A change to the server record reaches the client only through the new login on the next
		// line.
		ServerPlayer().Badge = 7;
		LogInAgain();
		BadgeDisplayer badge = Find<BadgeDisplayer>("Badge");
		// A new player's energy is below its cap.
		double before = PlayerData.singleTon.playerEnergy;
		// RunFor simulates 60 seconds of game time, so the energy gain below should be about 60
		// times the per-second rate.
		Engine.RunFor(60f);
		Assert.Equal("勛  7", badge.myTextMesh.text);
		// Allows 10% either way; with a rate of 0.01 per second the gain must lie between 0.54 and
		// 0.66.
		Assert.InRange(PlayerData.singleTon.playerEnergy - before, 60f * Timer.energyPreSecond * 0.9f, 60f * Timer.energyPreSecond * 1.1f);
		// The countdown to the next point must be at least 1 and at most the seconds one point
		// takes (the inverse of the rate).
		Assert.InRange(Timer.singleTon.timeToNextEnergyPoint, 1, 1f / Timer.energyPreSecond);
	}

	[Fact]
	public void BuyingAPvpTryAsksThePriceAndTheServerAddsTheTry()
	{
		LoginToMenu();
		Timer timer = Timer.singleTon;
		// Client tries, server gems and server tries are captured before the purchase so that each
		// can be compared after it.
		int tries = timer.pvpRemainTime, gems = ServerPlayer().Gem, serverTries = ServerPlayer().PvpTries;
		Tap("BuyPvpButton");
		Assert.True(RunUntil(() => Scenes.PopupText() != null && Scenes.PopupText().Contains("Add Battletimes")));
		Assert.Contains("Add Battletimes " + timer.buyPvpGemCount, Scenes.PopupText());
		Assert.True(timer.buyPvpGemCount > 0);
		TapPopupButton(LocLang.GetLocString("_Yes"));
		// The server's count changes first; the client values are checked only after it has.
		Assert.True(RunUntil(() => ServerPlayer().PvpTries == serverTries + 1));
		Assert.Equal(tries + 1, timer.pvpRemainTime);
		Assert.Equal("" + (tries + 1), timer.pvpRemainTimeToSting);
		Assert.Equal(gems - timer.buyPvpGemCount, ServerPlayer().Gem);
	}

	[Fact]
	public void APvpTryWithTooFewGemsOffersGemsAndBuysNothing()
	{
		LoginToMenu();
		// With no gems on the server and a fresh login, the client's purchase check refuses before
		// any request is sent.
		ServerPlayer().Gem = 0;
		LogInAgain();
		Timer timer = Timer.singleTon;
		int tries = timer.pvpRemainTime;
		Tap("BuyPvpButton");
		Assert.True(RunUntil(() => Scenes.PopupText() != null && Scenes.PopupText().Contains("Add Battletimes")));
		TapPopupButton(LocLang.GetLocString("_Yes"));
		// Five frames give the client time to show the low-gem popup; the null LastRequest then
		// shows that buy_pvp was never called.
		Engine.Run(5);
		Assert.Contains(LocLang.GetLocString("Iap_GemLowInfo"), Scenes.PopupText());
		Assert.Equal(tries, timer.pvpRemainTime);
		Assert.Null(server.LastRequest("user/buy_pvp/"));
	}

	[Fact]
	public void PopupsWaitTheirTurnAndTheSpinnerGivesWay()
	{
		LoginToMenu();
		// Energy at its cap makes the energy button answer with the full-tank popup instead of an
		// offer.
		ServerPlayer().Sp = ServerPlayer().MaxSp;
		LogInAgain();
		// The PvP try asks the server behind the spinner; the energy popup takes the spinner's place.
		Tap("BuyPvpButton");
		// Straight after the tap the current popup call is the waiting kind, shown while the PvP
		// request is in flight.
		Assert.Equal("Asshole", PopupManager.singleTon.curCall.kind);
		Tap("BuyEnergyButton");
		Engine.Run(2);
		Assert.Equal(LocLang.GetLocString("Iap_FuelFull") + " | " + LocLang.GetLocString("_Confirm"), Scenes.PopupText());
		// Once the server has answered, the PvP offer sits as the single entry in waitingCalls
		// instead of replacing the energy popup.
		Assert.True(RunUntil(() => server.LastRequest("user/buy_pvp_gems/") != null && PopupManager.singleTon.waitingCalls.Count == 1));
		Assert.Equal(LocLang.GetLocString("Iap_FuelFull") + " | " + LocLang.GetLocString("_Confirm"), Scenes.PopupText());
		// Dismissing the energy popup lets the queued PvP offer display next.
		TapPopupButton("OK");
		Engine.Run(2);
		Assert.Contains("Add Battletimes", Scenes.PopupText());
		TapPopupButton(LocLang.GetLocString("_No"));
		Engine.Run(2);
		// After No, the queue is empty and no popup remains.
		Assert.Null(Scenes.PopupText());
	}

	[Fact]
	public void SwitchingLanguageRelabelsTheScreenAndIsSaved()
	{
		LoginToMenu();
		// The index is forced to 0 so that a single tap moves it to a known value, whatever
		// earlier tests saved.
		GlobalOption.langIndex = 0;
		Engine.Run(1);
		Tap("OptionsButton");
		UILabel label = Find<UILabel>("CloseCaption");
		LangOption option = Find<LangOption>("LangOption");
		Engine.Run(1);
		Assert.Equal("Close", label.text);
		Assert.Equal("English", option.myMesh.text);
		// One tap steps the index from 0 to 1, and the caption, the option label and LocLang
		// lookups all switch to that language's strings.
		Tap(option.gameObject);
		Engine.Run(1);
		Assert.Equal(1, GlobalOption.langIndex);
		Assert.Equal(1, PlayerPrefs.GetInt("langIndex"));
		Assert.Equal("关闭", label.text);
		Assert.Equal("中文", option.myMesh.text);
		Assert.Equal("服务器列表", LocLang.GetLocString("StartGame_ServerList"));
	}

	[Fact]
	public void OptionButtonsToggleTheSettingsAndSaveThem()
	{
		LoginToMenu();
		// Each option starts from a known value so that one tap flips it to the state asserted
		// below.
		GlobalOption.enableSound = true;
		GlobalOption.leftPad = false;
		GlobalOption.graphicLevel = 1;
		GlobalOption.enableDamageNum = true;
		GlobalOption.enableMusic = true;
		AudioManager audio = AudioManager.singleTon;
		Tap("OptionsButton");
		MusicOption music = Find<MusicOption>("MusicOption");
		SoundOption sound = Find<SoundOption>("SoundOption");
		PadPosOption pad = Find<PadPosOption>("PadPosOption");
		GraphicOption graphic = Find<GraphicOption>("GraphicOption");
		DamageNumOption damage = Find<DamageNumOption>("DamageNumOption");
		// Every option gets exactly one tap, and one frame then lets the labels refresh.
		foreach (Component c in new Component[] { sound, music, pad, graphic, damage }) Tap(c.gameObject);
		Engine.Run(1);
		Assert.Equal(LocLang.GetLocString("Option_Sound_OFF"), sound.myMesh.text);
		Assert.Equal(LocLang.GetLocString("Option_Music_OFF"), music.myMesh.text);
		// Turning music off mutes the AudioManager's music source rather than only changing the
		// label.
		Assert.True(audio.musicSource.mute);
		Assert.Equal(LocLang.GetLocString("PadPosOption_LeftPad"), pad.myMesh.text);
		Assert.Equal(LocLang.GetLocString("Option_Graphicdetail_low"), graphic.myMesh.text);
		// The damage-number option uses the Option_Music_OFF string as its off label.
		Assert.Equal(LocLang.GetLocString("Option_Music_OFF"), damage.myMesh.text);
		// Each setting is saved as an int, with 0 for off and 1 for on.
		Assert.Equal(0, PlayerPrefs.GetInt("enableSound"));
		Assert.Equal(0, PlayerPrefs.GetInt("enableMusic"));
		Assert.Equal(1, PlayerPrefs.GetInt("leftPad"));
		Assert.Equal(0, PlayerPrefs.GetInt("graphicLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("enableDamageNum"));
	}

	[Fact]
	public void AccountButtonsOpenTheirWindowsAndLogoutReturnsToStart()
	{
		LoginToMenu();
		StaticUIManager ui = StaticUIManager.singleTon;
		// An empty stored email sets up the bind-state captions that are checked next.
		GlobalOption.playerEmail = string.Empty;
		Tap("OptionsButton");
		AccountOption account = Find<AccountOption>("AccountOption");
		BindEmailButton email = Find<BindEmailButton>("BindEmailButton");
		Engine.Run(1);
		Assert.Equal("绑定账号", account.myMesh.text);
		Assert.Equal("绑定邮箱", email.myMesh.text);
		Tap(account.gameObject);
		Tap(email.gameObject);
		// The account tap opens the register window and not the password-change window, while the
		// email tap opens the email window; both windows stay open together.
		Assert.True(ui.registerWindow.activeSelf);
		Assert.False(ui.changePsdWindow.activeSelf);
		Assert.True(ui.emailWindow.activeSelf);
		Tap("LogoutButton");
		// Logout loads the Start scene, and the test also waits for the loader's flag to clear.
		Assert.True(RunUntil(() => Application.loadedLevelName == "Start" && !ApplicationLoader.loading));
	}

	// The buy-energy choice as the game labels it (it compares the tapped label with this).
	static string FuelChoice(int amount, int price)
	{
		// For example, amount 50 and price 10 put 50 and 10 in place of {fuelnum} and {gemnum};
		// the last Replace changes only text that contains its literal.
		return LocLang.GetLocString("Iap_FuelLowItemAndPrice").Replace("{fuelnum}", "" + amount).Replace("{gemnum}", "" + price).Replace("(0金条)", "(首次免费)");
	}

	[Fact]
	public void BuyingEnergyIsFreeOnceADayThenCostsTheServersPrice()
	{
		LoginToMenu();
		GameServer.Player p = ServerPlayer();
		// Energy 10 is below the cap, so both refills below raise it.
		p.Sp = 10;
		LogInAgain();
		int gems = p.Gem;
		// ComfirmRefill is run directly with the choice label, which skips tapping through the
		// popup.
		PlayerData.singleTon.StartCoroutine(PlayerData.singleTon.ComfirmRefill(FuelChoice(PlayerData.halfFuelAmount, PlayerData.halfFuelPrice)));
		// The wait covers the request, the server's energy and the client's energy, so that all
		// three have updated before the checks.
		Assert.True(RunUntil(() => server.LastRequest("user/buy_sp/") != null && p.Sp > 11 && PlayerData.singleTon.playerEnergy > 11));
		Assert.Equal("half", server.LastRequest("user/buy_sp/").Form["buy_type"]);
		// The first half refill of the day leaves the gems unchanged.
		Assert.Equal(gems, p.Gem);
		// The client's energy keeps regenerating, so it may run up to one point above the server's
		// value.
		Assert.InRange(PlayerData.singleTon.playerEnergy, (int)p.Sp, (int)p.Sp + 1);
		// One step lets the Energy label refresh before its text is compared.
		Engine.Step();
		Assert.Equal((int)PlayerData.singleTon.playerEnergy + "/" + p.MaxSp, GameObject.Find("Energy").GetComponent<UILabel>().text);
		Assert.True(PlayerData.halfFuelPrice > 0 && PlayerData.fuelPrice > PlayerData.halfFuelPrice);

		// The second refill is a full one at fuelPrice, which the code above checks is dearer than
		// the half price.
		PlayerData.singleTon.StartCoroutine(PlayerData.singleTon.ComfirmRefill(FuelChoice(PlayerData.fuelAmount, PlayerData.fuelPrice)));
		Assert.True(RunUntil(() => p.Gem < gems && PlayerData.singleTon.playerGem == p.Gem));
		Assert.Equal("full", server.LastRequest("user/buy_sp/").Form["buy_type"]);
		Assert.Equal(gems - PlayerData.fuelPrice, p.Gem);
		// A full refill brings the client's energy to the server's MaxSp.
		Assert.Equal(p.MaxSp, (int)PlayerData.singleTon.playerEnergy);
	}

	[Fact]
	public void ANewDayBringsBackTheSignInAwardTheDismissedBadgesAndTheLevelBattles()
	{
		LoginToMenu();
		// Today's sign-in award taken, a report to read, level 1_1's battles all fought.
		GameServer.Player p = ServerPlayer();
		p.DailyAwardTaken = true;
		p.NewMsg = true;
		p.Tollgate["1_1"] = 1;
		p.LevelBattles["1_1"] = GameServer.GameData.LevelTimes;
		LogInAgain();
		// continuum[1] holds "true" while today's sign-in award is taken.
		Assert.Equal("true", QianDaoJiangLiMessage.continuum[1]);
		Assert.True(WarningManager.CheckWarning("new_msg"));
		Tap("ReportButton");
		// Opening the report clears the new_msg warning once the client has processed it.
		Assert.True(RunUntil(() => !WarningManager.CheckWarning("new_msg")));
		LevelData level = LevelManager.singleTon.myLevelDic["1_1"];
		// The clock moves in 10 s steps: two at most in 11 s (still 23:59:55), three at least in 32 s.
		System.DateTime evening = new System.DateTime(2026, 3, 1, 23, 59, 35);
		// Both clocks are set to 35 seconds before midnight, so the current and previous-frame
		// times start out equal.
		Timer.serverTimeToLocalTime = evening;
		Timer.lastFrameServerTimeToLocalTime = evening;
		// After 11 seconds the day has not changed, so the battles stay used up and the dismissed
		// badge stays off.
		Engine.RunFor(11f);
		Assert.Equal(0, level.theLevelBattleCountsRemain);
		Assert.False(WarningManager.CheckWarning("new_msg"));

		// Another 21 seconds, 32 in all, crosses midnight. The rollover clears the award flag,
		// raises the qiandao and new_msg warnings again and restores the level's daily battles.
		Engine.RunFor(21f);
		Assert.Equal("2026-03-02", Timer.singleTon.serverTimeStr);
		Assert.Equal("false", QianDaoJiangLiMessage.continuum[1]);
		Assert.True(WarningManager.CheckWarning("qiandao"));
		Assert.True(WarningManager.CheckWarning("new_msg"));
		Assert.Equal(level.dailyBattleCounts, level.theLevelBattleCountsRemain);
		Assert.True(level.dailyBattleCounts > 0);
	}

	[Fact]
	public void TheMarqueeFliesTheServersMessagesInTurn()
	{
		LoginToMenu();
		HeadTextManager marquee = HeadTextManager.singleTon;
		// Two system messages are queued, and the one pushed second is flown first, as the next
		// assertions show.
		HeadTextManager.PushJson("{\"type\":\"sys\",\"msg\":\"Servers restart at three\"}");
		HeadTextManager.PushJson("{\"type\":\"sys\",\"msg\":\"Double money today\"}");
		Engine.Step();
		HeadTextItem first = marquee.lastItem;
		Assert.Equal("Double money today", first.myLabel.text);
		Assert.True(first.gameObject.activeSelf);
		float start = first.myTF.localPosition.x;
		Engine.Step();
		// The item has moved left after one more frame.
		Assert.True(first.myTF.localPosition.x < start);

		// The next message takes lastItem within 20 seconds, and by then the first item is marked
		// canFlyNext.
		Assert.True(RunUntil(() => marquee.lastItem != first, 20f));
		Assert.Equal("Servers restart at three", marquee.lastItem.myLabel.text);
		Assert.True(first.canFlyNext);
		// The negation uses Unity's object truth test, which becomes false once the item has been
		// destroyed.
		Assert.True(RunUntil(() => !first, 20f));
	}

	[Fact]
	public void ALobbyBadgeShowsWhileItsWarningIsSetButNotOverTheTutorial()
	{
		LoginToMenu();
		ServerPlayer().NewMsg = true;
		LogInAgain();
		UITexture badge = Find<UITexture>("ReportWarning");
		Engine.Step();
		// The report badge is drawn while the server's new_msg flag holds.
		Assert.True(badge.enabled);
		// The tutorial at its lobby lesson: the welcome talk shows over the lobby.
		TurtManager turt = TurtManager.singleTon;
		// The tutorial is put on the Movie camp at the lesson with index Movie3, which brings up
		// the welcome talk.
		turt.curTurtCamp = turt.campDic["Movie"];
		turt.curLessonIndex = turt.myLessons.FindIndex(l => l.myIndex == "Movie3");
		Assert.True(RunUntil(() => TurtManager.displaying, 2f));
		Engine.Step();
		// While the tutorial is displaying, the lobby badge is hidden even though its warning is
		// still set.
		Assert.False(badge.enabled);
	}
}
