// The activity screens: sign-in, missions, level-up awards, recharge and consume, novice gifts,
// gift inbox, happenings, reports, help, invite code; each reached from its lobby button.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from the lobby with LoginToMenu, drives the game by taps, waits with RunUntil
/// for a visible effect, and then checks the same value twice, on the client (PlayerData,
/// ItemManager, the screens) and on the test server's player record, so an award paid on only one
/// side fails the test.
/// </summary>
public class ActivityTests : GameTest
{
	public ActivityTests(ServerFixture f) : base(f) { }

	[Fact]
	public void DailySignInAwardIsTakenOnceAndPaysTheServersAmount()
	{
		LoginToMenu();
		int moneyBefore = PlayerData.singleTon.playerMoney;
		Tap("DailyGiftButton");
		Engine.Run(2);
		DailyGiftManager screen = DailyGiftManager.singleTon;
		// The grid holds 28 day cells. With DailyGiftManager.daily at 1, only cell "01" may be
		// taken and cell "02" must not be.
		Assert.Equal(28, screen.table.childCount);
		Assert.Equal(1, DailyGiftManager.daily);
		DailyGiftItem today = screen.table.Find("01").GetComponent<DailyGiftItem>();
		Assert.True(today.canGet);
		Assert.False(screen.table.Find("02").GetComponent<DailyGiftItem>().canGet);

		// The wait is on the cell's got-mark turning active. Only after that are the request, the
		// 1000 money and the client/server agreement checked, so the reply has been applied by
		// then.
		Tap(today.gameObject);
		Assert.True(RunUntil(() => today.myGetTexture.gameObject.activeSelf));
		Assert.NotNull(server.LastRequest("user/dailyaward/"));
		Assert.Equal(moneyBefore + 1000, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		Assert.False(DailyGiftManager.canGetGift);

		// A second take is refused by the server: it pays nothing, and the game reports the error
		// and goes back to the start screen.
		GameServer.Player player = ServerPlayer();
		Tap(today.gameObject);
		// A refused take sends the game back to the Start scene. The wait also needs
		// ApplicationLoader.loading to be false, so the popup check below runs on the loaded
		// scene.
		Assert.True(RunUntil(() => Application.loadedLevelName == "Start" && !ApplicationLoader.loading));
		Assert.True(PopupManager.IsDisplaying());
		// The server money is still the single 1000 above the start, so the second take added
		// nothing.
		Assert.Equal(moneyBefore + 1000, player.Money);
	}

	[Fact]
	public void GiftInboxListsTheGiftAndReceivingItShowsThePartAndEmptiesTheList()
	{
		LoginToMenu();
		Tap("GiftButton");
		GiftUIManager inbox = GiftUIManager.singleTon;
		// The inbox row is named after the gift's id, "1". That name is used below both in the tap
		// path and as the gift_id the receive request must carry.
		Assert.True(RunUntil(() => inbox.giftRoot.childCount == 1));
		GiftDisplayer row = inbox.giftRoot.GetChild(0).GetComponent<GiftDisplayer>();
		Assert.Equal("1", row.gameObject.name);
		Assert.Equal("parts", row.myMission.giftType);
		Assert.Contains("PartName_TANK-M01", row.infoLabel2.text);
		Assert.True(GiftManager.haveGift);
		int gemBefore = PlayerData.singleTon.playerGem;

		Tap("GiftRoot/1/GetButton");
		Assert.True(RunUntil(() => PopupManager.IsDisplaying() && !GiftManager.haveGift));
		Assert.Contains("PartName_TANK-M01", Scenes.PopupText());
		Assert.Equal(0, inbox.giftRoot.childCount);
		Assert.Equal("1", server.LastRequest("user/receive/gift/").Form["gift_id"]);
		// Assert.Single requires exactly one TANK-M01 part on the server. A receive applied twice
		// would fail here.
		Assert.Single(ServerPlayer().Parts.Values, p => p.Type == "TANK-M01");
		// A parts gift pays no gems, so the gem count must be unchanged on both sides.
		Assert.Equal(gemBefore, ServerPlayer().Gem);
		Assert.Equal(gemBefore, PlayerData.singleTon.playerGem);
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so one frame is run after the tap before the
	/// input is looked up. The group is returned right after the confirm tap, while its request may
	/// still be pending, so callers wait on it with RunUntil.
	/// </summary>
	static InviterGroup InviterScreen(string code)
	{
		Tap("InviterButton");
		Engine.Run(1);
		GameObject.Find("InviterInput").GetComponent<UIInput>().text = code;
		Tap("InviterConfirm");
		return GameObject.Find("InviterGroup").GetComponent<InviterGroup>();
	}

	[Fact]
	public void InviteCodeOfAnotherPlayerIsSetOnceAndTheGroupHides()
	{
		LoginToMenu();
		string inviter = OtherPlayer("Inviter").Uid;
		int gemBefore = PlayerData.singleTon.playerGem;
		InviterGroup group = InviterScreen(inviter);
		// Success both hides the group and shows a popup. The wait needs both, so the checks below
		// see the reply applied.
		Assert.True(RunUntil(() => !group.gameObject.activeSelf && PopupManager.IsDisplaying()));
		Assert.Equal(inviter, server.LastRequest("user/set/inviter/").Form["invite_id"]);
		Assert.Equal(inviter, PlayerData.singleTon.inviterId);
		Assert.Equal(inviter, ServerPlayer().InviteId);
		// Setting an inviter pays the player 20 gems.
		Assert.Equal(gemBefore + 20, PlayerData.singleTon.playerGem);
	}

	[Fact]
	public void WrongInviteCodeIsRefusedAndTheGroupStaysForAnotherTry()
	{
		LoginToMenu();
		InviterGroup group = InviterScreen("no-such-player");
		// The wait ends once the request has gone out and loading has finished. The five frames
		// after it leave time for any late hide, so an active group then shows the refusal kept it
		// open.
		Assert.True(RunUntil(() => server.LastRequest("user/set/inviter/") != null && !ApplicationLoader.loading));
		Engine.Run(5);
		Assert.True(group.gameObject.activeSelf);
		Assert.True(string.IsNullOrEmpty(PlayerData.singleTon.inviterId));
		// The server leaves the inviter empty, and the client's value must be null or empty.
		Assert.Equal(string.Empty, ServerPlayer().InviteId);
	}

	/// <summary>
	/// Transform enumerates its direct children, so this returns their names sorted. Sibling order
	/// then doesn't matter: children "83", "71", "82" give {"71","82","83"}.
	/// </summary>
	static string[] Rows(Transform root)
	{
		return root.Cast<Transform>().Select(t => t.name).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void MissionsListFinishedAndOpenOnesAndAFinishedOnePaysItsAward()
	{
		LoginToMenu();
		Tap("MissionsButton");
		MissionUIManager screen = MissionUIManager.singleTon;
		Assert.True(RunUntil(() => screen.missionRoot.childCount == 3));
		// Row names: 7 = claimable, 8 = in progress, then the mission key.
		Assert.Equal(new[] { "71", "82", "83" }, Rows(screen.missionRoot));
		MissionDisplayer finished = screen.missionRoot.Find("71").GetComponent<MissionDisplayer>();
		Assert.Equal("100%", finished.infoLabel1.text);
		// The finished mission's first award icon shows 1000, the same amount the claim below must
		// add to money.
		Assert.Equal("1000", finished.myIcon[0].info.text);
		int moneyBefore = PlayerData.singleTon.playerMoney;

		Tap("MissionRoot/71/GetButton");
		Assert.True(RunUntil(() => Rows(screen.missionRoot).SequenceEqual(new[] { "82", "83" })));
		// Row "71" is claimable mission key 1, so the award request carries task_id "1". The wait
		// above ends only when that row has gone from the list.
		Assert.Equal("1", server.LastRequest("task/award/").Form["task_id"]);
		Assert.Equal(moneyBefore + 1000, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);

		// The daily page lists the day's missions, none done yet.
		Tap("DailyTab");
		Assert.True(RunUntil(() => Rows(screen.missionRoot).SequenceEqual(new[] { "8101", "8102" })));
		// Page light 1 is the daily page's marker, and the rows 8101 and 8102 are its two open
		// missions.
		Assert.True(screen.pageLabel.pageLights[1].activeSelf);
		Assert.NotNull(server.LastRequest("mission/get_daily_mission/"));
	}

	[Fact]
	public void RandomTaskIsRedrawnFreeAndForGemsAndOnceDonePaysItsAward()
	{
		LoginToMenu();
		Tap("MissionsButton");
		Engine.Run(2);
		Tap("RandomTab");
		dailyTaskManager task = dailyTaskManager.singleTon;
		// The wait on the remaining count "3" shows the random page is filled. The mission list
		// root must be hidden, the third page light on, 2 free redraws left and progress at 0%.
		Assert.True(RunUntil(() => task.remainLabel.text == "3"));
		Assert.False(MissionUIManager.singleTon.missionlRoot.activeSelf);
		Assert.True(MissionUIManager.singleTon.pageLabel.pageLights[2].activeSelf);
		Assert.Equal("2", task.freeLabel.text);
		Assert.Equal("0%", task.progLabel.text);

		Tap("FreeButton");
		Assert.True(RunUntil(() => task.freeLabel.text == "1"));
		// A free redraw sends value "1" and lowers the free count from 2 to 1.
		Assert.Equal("1", server.LastRequest("mission/random/refresh/").Form["value"]);
		int gem = PlayerData.singleTon.playerGem;
		Tap("GemRefreshButton");
		Assert.True(RunUntil(() => PlayerData.singleTon.playerGem == gem - 10));
		// A gem redraw sends value "0" and costs 10 gems. It leaves the free count at 1, which the
		// next assertions check.
		Assert.Equal("0", server.LastRequest("mission/random/refresh/").Form["value"]);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Assert.Equal("1", task.freeLabel.text);
		Assert.Equal(MissionManager.singleTon.GetMissionAwardProp(task.rarity).myName, task.rarityLabel.text);

		// Whatever the task, the server counts it done: battles, stars and PvP wins since the draw.
		ServerPlayer().LevelBattles["1_1"] = 3;
		ServerPlayer().Tollgate["1_1"] = 3;
		ServerPlayer().PvpWin = 2;
		// Leaving for the quests tab and coming back shows the page again, and the wait below
		// expects it to report the server's counts as 100%.
		Tap("QuestsTab");
		Tap("RandomTab");
		Assert.True(RunUntil(() => task.progLabel.text == "100%"));
		string done = task.curMission.missionIndex;
		// The expected money is taken before the claim, from the drawn mission's first bonus
		// entry. The test thus holds whatever mission was drawn.
		int money = PlayerData.singleTon.playerMoney + int.Parse(task.curMission.missionBonusContent[0]);
		Tap("ReceiveButton");
		// Claiming lowers the remaining count from 3 to 2, and the new draw starts at 0%.
		Assert.True(RunUntil(() => task.remainLabel.text == "2"));
		Assert.Equal(done, server.LastRequest("mission/random/award/").Form["value"]);
		Assert.Equal(money, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		Assert.Equal("0%", task.progLabel.text);
	}

	[Fact]
	public void LevelUpAwardOfAReachedLevelIsClaimedOnce()
	{
		LoginToMenu();
		// The level is raised only on the server, so LogInAgain is needed for the client to read
		// level 5.
		ServerPlayer().Level = 5;
		LogInAgain();
		ChongJiJiangLiMessage window = ChongJiJiangLiMessage.singleTon;
		Tap("LevelAwardButton");
		Assert.True(window.myCamera.activeSelf);
		Assert.True(RunUntil(() => window.levelAwardRoot.childCount == 3));
		LevelAwardDisplayer five = window.levelAwardRoot.Find("item05").GetComponent<LevelAwardDisplayer>();
		Assert.True(five.buttonBG.collider.enabled);
		// Row item05 is claimable at level 5 and row item10 is not.
		Assert.False(window.levelAwardRoot.Find("item10").GetComponent<LevelAwardDisplayer>().buttonBG.collider.enabled);
		int gemBefore = PlayerData.singleTon.playerGem;

		Tap("item05/ClaimButton");
		Assert.True(RunUntil(() => !five.buttonBG.collider.enabled));
		// The claim sends award_lv "5" and pays 20 gems. The button also turns to the blue sprite.
		Assert.Equal("5", server.LastRequest("activity/level/recv_award/").Form["award_lv"]);
		Assert.Equal(gemBefore + 20, PlayerData.singleTon.playerGem);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Assert.Equal("smallbutton_blue", five.buttonBG.spriteName);

		// Reopened, the row shows as claimed.
		Tap("LevelAwardClose");
		Tap("LevelAwardButton");
		// Waiting for an item05 Transform other than the old one makes sure the rows were rebuilt
		// on reopening. Otherwise the disabled collider read below could be the stale row's.
		Assert.True(RunUntil(() => window.levelAwardRoot.childCount == 3 && window.levelAwardRoot.Find("item05") != five.transform));
		Assert.False(window.levelAwardRoot.Find("item05").GetComponent<LevelAwardDisplayer>().buttonBG.collider.enabled);
	}

	[Fact]
	public void SevenDayGiftOfTheFirstDayIsReceivedAndLaterDaysStayLocked()
	{
		LoginToMenu();
		RecruitsPackage.GetInfoList = true;
		RecruitsPackage window = RecruitsPackage.singleTon;
		Engine.Run(1);
		Tap("SevenDayButton");
		Assert.True(window.myCamera.activeSelf);
		// The wait on day 2's disabled button shows the window is filled. Day 1 is then the only
		// open day, with a red button.
		Assert.True(RunUntil(() => !window.buttonBG[1].collider.enabled));
		Assert.True(window.buttonBG[0].collider.enabled);
		Assert.Equal("smallbutton_red", window.buttonBG[0].spriteName);
		// Day 2's icons: 2000 money, 10 gems, 2 part upgrade items.
		Assert.Equal(new[] { "2000", "10", "2" }, window.IconList[1].afm.Select(a => a.gameObject.GetComponentsInChildren<GenricIcon>()[0].info.text).ToArray());
		// Money and the UPART_1 count are read before the claim. Day 1 must add 1000 money and one
		// item, and the server's prop count must match.
		int moneyBefore = PlayerData.singleTon.playerMoney, itemsBefore = ItemManager.singleTon.myItemDic["UPART_1"].count;

		Tap("DayButton1");
		Assert.True(RunUntil(() => !window.buttonBG[0].collider.enabled));
		Assert.Equal("1", server.LastRequest("activity/novice_gift_recv/").Form["award_days"]);
		Assert.Equal(moneyBefore + 1000, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		Assert.Equal(itemsBefore + 1, ItemManager.singleTon.myItemDic["UPART_1"].count);
		Assert.Equal(ServerPlayer().Props["UPART_1"], ItemManager.singleTon.myItemDic["UPART_1"].count);
		// After the claim, day 1's status entry reads "2".
		Assert.Equal("2", RecruitsPackage.novice_gift_status[0]);
	}

	[Fact]
	public void NoviceGiftShowsADaysGiftsAndReceivesTheFirstDay()
	{
		LoginToMenu();
		NoviceGift.GetInfoList = true;
		Tap("NoviceGiftButton");
		NoviceGift window = NoviceGift.singleTon;
		// Filling is judged by an icon in the seventh of the seven day slots and in the first of
		// the three gift slots.
		Assert.True(RunUntil(() => window.sevenPoinPos[6].childCount == 1 && window.threePoinPos[0].childCount == 1));
		Assert.True(window.buttonBG.collider.enabled);
		// Day 2 shows its three gifts and cannot be taken yet.
		Tap("NoviceDay2");
		Assert.True(RunUntil(() => window.recevieGiftDays == 2));
		Assert.Equal(new[] { "2000", "10", "2" }, window.threePoinPos.Select(a => a.GetComponentsInChildren<GenricIcon>()[0].info.text).ToArray());
		// Selecting day 2 lists its three gifts but disables the receive button, since that day
		// can't be taken yet.
		Assert.False(window.buttonBG.collider.enabled);
		int moneyBefore = PlayerData.singleTon.playerMoney;

		Tap("NoviceDay1");
		// Selecting day 1 enables the button again. Receiving it then sends award_days "1" and
		// disables the button.
		Assert.True(RunUntil(() => window.buttonBG.collider.enabled));
		Tap("NoviceReceiveButton");
		Assert.True(RunUntil(() => !window.buttonBG.collider.enabled));
		Assert.Equal("1", server.LastRequest("activity/novice_gift_recv/").Form["award_days"]);
		Assert.Equal(moneyBefore + 1000, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		Assert.Equal("2", NoviceGift.novice_gift_status[0]);
	}

	[Fact]
	public void HappeningsHubShowsTheListedActivityAndItsConsumeAwardIsClaimed()
	{
		LoginToMenu();
		// The player spends 100 gems on 20 part upgrade items in the item shop's buy window.
		ItemManager.singleTon.PlayerWantToBuyItem("UPART_1", false);
		Assert.True(RunUntil(() => PopupManager.IsDisplaying() && PopupManager.singleTon.curDisPlayObj.GetComponent<PopupBuyItem>()));
		PopupBuyItem buy = PopupManager.singleTon.curDisPlayObj.GetComponent<PopupBuyItem>();
		TapPopupButton("Max");
		// Max sets the buy count to 20.
		Assert.Equal(20, buy.buyCount);
		TapPopupButton(LocLang.GetLocString("_Confirm"));
		// The wait is on the server's ConsumeTotal reaching 100 with loading done. The extra
		// frames let the client settle before the hub opens.
		Assert.True(RunUntil(() => ServerPlayer().ConsumeTotal == 100 && !ApplicationLoader.loading));
		Engine.Run(2);

		Tap("HappeningsButton");
		HappeningsManager hub = HappeningsManager.singleTon;
		// The hub opens on the consume page with two award rows. Row names are the spend step
		// padded to nine digits: 100 gives "000000100".
		Assert.True(RunUntil(() => ConsumeActivityManager.singleTon && ConsumeActivityManager.singleTon.consumeAwardRoot.childCount == 2));
		HappingButton consumeTab = hub.texGameObjectFather.Find("consume").GetComponent<HappingButton>();
		Assert.True(consumeTab.gameObject.activeSelf);
		Assert.True(consumeTab.selectedPic.enabled);
		ConsumeActivityManager shown = ConsumeActivityManager.singleTon;
		Assert.Equal(100, shown.spend);
		ConsumeAwardDisplayer reached = shown.consumeAwardRoot.Find("000000100").GetComponent<ConsumeAwardDisplayer>();
		Assert.True(reached.buttonBG.collider.enabled);
		// Only the step the 100 spent reaches is claimable; the 500 step is not.
		Assert.False(shown.consumeAwardRoot.Find("000000500").GetComponent<ConsumeAwardDisplayer>().buttonBG.collider.enabled);
		int moneyBefore = PlayerData.singleTon.playerMoney;

		Tap("000000100/ClaimButton");
		Assert.True(RunUntil(() => !reached.buttonBG.collider.enabled));
		Assert.Equal("100", server.LastRequest("activity/consume/award/").Form["spend"]);
		Assert.Equal(moneyBefore + 1000, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
	}

	[Fact]
	public void RechargeActivityShowsTheRechargedTotalAndPaysAReachedStepOnce()
	{
		LoginToMenu();
		// The recharge total is set on the server before the hub opens, so the page reads 60.
		ServerPlayer().RechargeTotal = 60;
		Tap("HappeningsButton");
		Assert.True(RunUntil(() => ConsumeActivityManager.singleTon));
		Tap("RechargeTab");
		Assert.True(RunUntil(() => RechargeAwardManager.singleTon && RechargeAwardManager.singleTon.rechargeAwardRoot.childCount == 2));
		RechargeAwardManager screen = RechargeAwardManager.singleTon;
		Assert.Equal(60, screen.spend);
		// The page's end date is shown as today plus 30 days in the form year.month.day.
		Assert.Contains(System.DateTime.Today.AddDays(30).ToString("yyyy.MM.dd"), screen.timeLable.text);
		RechargeAwardDisplayer reached = screen.rechargeAwardRoot.Find("000000060").GetComponent<RechargeAwardDisplayer>();
		Assert.True(reached.buttonBG.collider.enabled);
		Assert.False(screen.rechargeAwardRoot.Find("000000300").GetComponent<RechargeAwardDisplayer>().buttonBG.collider.enabled);
		int gemBefore = PlayerData.singleTon.playerGem;

		Tap("000000060/ClaimButton");
		Assert.True(RunUntil(() => !reached.buttonBG.collider.enabled));
		Assert.Equal("60", server.LastRequest("activity/recharge/award/").Form["recharge"]);
		// Claiming the 60 step sends recharge "60" and pays 10 gems.
		Assert.Equal(gemBefore + 10, PlayerData.singleTon.playerGem);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
	}

	[Fact]
	public void AFriendInviteArrivesAsAReportThatLeadsToItsScene()
	{
		LoginToMenu();
		GameServer.Player me = ServerPlayer();
		// Another player, on another device, invites this player.
		GameServer.Player other = OtherPlayer("Friend");
		// The invite is posted as the other player, with his uid and token, naming this player as
		// fid.
		OtherClientSends("friend/invite/", "uid", other.Uid, "token", other.Token, "fid", me.Uid);
		ReportUIManager reports = ReportUIManager.singleTon;
		Tap("ReportButton");
		Assert.True(reports.myRoot.activeSelf);
		Assert.True(RunUntil(() => reports.reportRoot.childCount == 1));
		ReportUIItem report = reports.reportRoot.GetChild(0).GetComponent<ReportUIItem>();
		Assert.Equal(other.Name, report.myItem.playerNameList[0]);
		Assert.Equal("Menu", report.myItem.gotoScene);
		// After the reports are opened, the server's new-message flag for this player is cleared.
		Assert.False(me.NewMsg);

		Tap("ReportRoot/0/GoButton");
		// The go button hides the report root at once, so this holds without running a frame.
		Assert.False(reports.myRoot.activeSelf);
		// The !reports check relies on Unity's comparison of destroyed objects with null. It holds
		// once the Menu scene has reloaded and the old manager is gone.
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading && !reports));
	}

	[Fact]
	public void FeedbackSentToSupportShowsInTheConversation()
	{
		// The player is named Helpme because the conversation line below begins with that name.
		LoginToMenu("Helpme");
		Tap("ServiceButton");
		OlHelpManager help = GameObject.Find("OlHelpManager").GetComponent<OlHelpManager>();
		// The conversation is fetched on opening and starts empty.
		Assert.True(RunUntil(() => server.LastRequest("feedback/show/") != null && !ApplicationLoader.loading));
		Assert.Equal(string.Empty, help.displayLabel.text);

		GameObject.Find("FeedbackInput").GetComponent<UIInput>().text = "Where is my tank?";
		Tap("SendButton");
		Assert.True(RunUntil(() => help.myTalkingList.Count == 1));
		Assert.Equal("Where is my tank?", server.LastRequest("feedback/submit/").Form["feedback"]);
		// A line is the name in a yellow tag, then a grey part closed by [-], then the message
		// followed by a blank line.
		Assert.StartsWith("[ffff00]Helpme[-]  [888888]", help.displayLabel.text);
		Assert.EndsWith("[-]\nWhere is my tank?\n\n", help.displayLabel.text);
		// The input is cleared after sending.
		Assert.Equal(string.Empty, help.myInput.text);
	}

	[Fact]
	public void HelpTopicTappedShowsItsPage()
	{
		LoginToMenu();
		Tap("HelpButton");
		Transform table = HelpManager.singleTon.myTable.transform;
		// The lobby page's two lines, then the battle topic's one, beside the hidden row templates.
		Assert.True(RunUntil(() => table.childCount == 4));
		Tap("Battle");
		// After the topic tap the table holds one child fewer. The line named 000 shows the
		// topic's first localized string.
		Assert.True(RunUntil(() => table.childCount == 3));
		Assert.Equal(LocLang.GetLocString("Help_Battle_0"), table.Find("000").GetComponentsInChildren<UILabel>()[0].text);
	}
}
