// The activity screens: sign-in, missions, level-up awards, recharge and consume, novice gifts,
// gift inbox, happenings, reports, help, invite code and the game's debug screens.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class ActivityTests : GameTest
{
	public ActivityTests(ServerFixture f) : base(f) { }

	static DailyGiftManager DailyGiftScreen()
	{
		Scenes.IconTemplate();
		DailyGiftItem item = Scenes.Make<DailyGiftItem>("DailyGiftItem");
		item.myIconAnchor = Scenes.Make("Anchor", item.transform).transform;
		item.myVIPTexture = Scenes.Make<UITexture>("VIP", item.transform);
		item.myGetTexture = Scenes.Make<UITexture>("Got", item.transform);
		item.myGetTexture.gameObject.SetActive(false);
		item.myBG = Scenes.Make<UITexture>("BG", item.transform);
		item.myBGLight = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1) };
		item.gameObject.AddComponent<BoxCollider>();
		item.gameObject.SetActive(false);
		return Scenes.Build<DailyGiftManager>("DailyGiftManager", m => {
			m.dailyGift = item;
			m.table = Scenes.Make<UITable>("Table", m.transform).transform;
			m.dailyCount = Scenes.Make<UILabel>("DailyCount", m.transform);
		});
	}

	[Fact]
	public void DailySignInAwardIsTakenOnceAndPaysTheServersAmount()
	{
		LoginToMenu();
		int moneyBefore = PlayerData.singleTon.playerMoney;
		DailyGiftManager screen = DailyGiftScreen();
		Engine.Run(2);
		Assert.Equal(28, screen.table.childCount);
		Assert.Equal(1, DailyGiftManager.daily);
		DailyGiftItem today = screen.table.Find("01").GetComponent<DailyGiftItem>();
		Assert.True(today.canGet);
		Assert.False(screen.table.Find("02").GetComponent<DailyGiftItem>().canGet);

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
		Assert.True(RunUntil(() => Application.loadedLevelName == "Start" && !ApplicationLoader.loading));
		Assert.True(PopupManager.IsDisplaying());
		Assert.Equal(moneyBefore + 1000, player.Money);
	}

	[Fact]
	public void GiftInboxListsTheGiftAndReceivingItShowsThePartAndEmptiesTheList()
	{
		LoginToMenu();
		Scenes.IconTemplate();
		GiftDisplayer prefab = Scenes.Make<GiftDisplayer>("GiftDisplayer");
		prefab.myTF = prefab.transform;
		prefab.myIconAnchor = Scenes.Make("Anchor", prefab.transform).transform;
		prefab.nameLabel = Scenes.Make<UILabel>("Name", prefab.transform);
		prefab.infoLabel2 = Scenes.Make<UILabel>("Info2", prefab.transform);
		prefab.gameObject.SetActive(false);
		if (!GiftManager.singleTon) Scenes.Make<GiftManager>("GiftManager");
		// The part's base type with one shown property, as the scene's equipment manager lists it.
		string baseType = RandomEquipManager.singleTon.advanceDatasDic["TANK-M01"].myBaseEquipType;
		RandomEquipManager.singleTon.baseDataDic[baseType] = new BaseEquipData { key = baseType, basicProps = new[] { new BaseProp { key = "dmg1" } } };
		GiftUIManager inbox = Scenes.Build<GiftUIManager>("GiftUIManager", m => {
			m.giftRoot = Scenes.Make("GiftRoot", m.transform).transform;
			m.giftRootTable = m.giftRoot.gameObject.AddComponent<UITable>();
			m.giftPrefab = prefab;
		});
		Assert.True(RunUntil(() => inbox.giftRoot.childCount == 1));
		GiftDisplayer row = inbox.giftRoot.GetChild(0).GetComponent<GiftDisplayer>();
		Assert.Equal("1", row.gameObject.name);
		Assert.Equal("gem", row.myMission.giftType);
		Assert.True(GiftManager.haveGift);
		int gemBefore = PlayerData.singleTon.playerGem;

		row.gameObject.SendMessage("GoGet");
		Assert.True(RunUntil(() => PopupManager.IsDisplaying() && !GiftManager.haveGift));
		Assert.Equal(0, inbox.giftRoot.childCount);
		Assert.Equal("1", server.LastRequest("user/receive/gift/").Form["gift_id"]);
		Assert.Equal(gemBefore + 50, PlayerData.singleTon.playerGem);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Assert.Contains(ServerPlayer().Parts.Values, p => p.Type == "TANK-M01");
	}

	static InviterGroup InviterScreen(string code)
	{
		InviterGroup group = Scenes.Build<InviterGroup>("InviterGroup", g => g.input = Scenes.Make<UIInput>("Input", g.transform));
		Engine.Run(1);
		group.input.text = code;
		group.gameObject.SendMessage("Confirm");
		return group;
	}

	// A request of another device's client, as form fields name, value, ...
	void OtherClientSends(string address, params string[] fields)
	{
		System.Collections.Generic.Dictionary<string, string> form = new System.Collections.Generic.Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
			Assert.True(http.PostAsync(server.BaseUrl + address, new System.Net.Http.FormUrlEncodedContent(form)).Result.IsSuccessStatusCode);
	}

	[Fact]
	public void InviteCodeOfAnotherPlayerIsSetOnceAndTheGroupHides()
	{
		LoginToMenu();
		string inviter = OtherPlayer("Inviter").Uid;
		int gemBefore = PlayerData.singleTon.playerGem;
		InviterGroup group = InviterScreen(inviter);
		Assert.True(RunUntil(() => !group.gameObject.activeSelf && PopupManager.IsDisplaying()));
		Assert.Equal(inviter, server.LastRequest("user/set/inviter/").Form["invite_id"]);
		Assert.Equal(inviter, PlayerData.singleTon.inviterId);
		Assert.Equal(inviter, ServerPlayer().InviteId);
		Assert.Equal(gemBefore + 20, PlayerData.singleTon.playerGem);
	}

	[Fact]
	public void WrongInviteCodeIsRefusedAndTheGroupStaysForAnotherTry()
	{
		LoginToMenu();
		InviterGroup group = InviterScreen("no-such-player");
		Assert.True(RunUntil(() => server.LastRequest("user/set/inviter/") != null && !ApplicationLoader.loading));
		Engine.Run(5);
		Assert.True(group.gameObject.activeSelf);
		Assert.True(string.IsNullOrEmpty(PlayerData.singleTon.inviterId));
		Assert.Equal(string.Empty, ServerPlayer().InviteId);
	}

	static MissionUIManager MissionScreen()
	{
		Scenes.IconTemplate();
		MissionDisplayer row = Scenes.Make<MissionDisplayer>("MissionDisplayer");
		row.myTF = row.transform;
		row.myButtonGo = Scenes.Make("Button", row.transform);
		row.myButtonSprite = Scenes.Make<UISprite>("ButtonBG", row.myButtonGo.transform);
		row.myButtonLabel = Scenes.Make<UILabel>("ButtonLabel", row.myButtonGo.transform);
		row.myIconAnchor = new Transform[] { Scenes.Make("Anchor1", row.transform).transform, Scenes.Make("Anchor2", row.transform).transform };
		row.myIcon = new GenricIcon[2];
		row.nameLabel = Scenes.Make<UILabel>("Name", row.transform);
		row.infoLabel1 = Scenes.Make<UILabel>("Prog", row.transform);
		row.gameObject.SetActive(false);
		return Scenes.Build<MissionUIManager>("MissionUIManager", m => {
			m.missionPanel = Scenes.Make<UIPanel>("Panel", m.transform);
			m.missionRoot = Scenes.Make("MissionRoot", m.missionPanel.transform).transform;
			m.missionRootTable = m.missionRoot.gameObject.AddComponent<UITable>();
			m.missionDragPanel = m.missionPanel.gameObject.AddComponent<UIDraggablePanel>();
			m.pageLabel = Scenes.Build<SplitPages>("Pages", p => p.pageLights = new GameObject[] { Scenes.Make("Quests"), Scenes.Make("Daily"), Scenes.Make("Random") }, m.transform);
			m.missionlRoot = Scenes.Make("MissionList", m.transform);
			m.randomRoot = Scenes.Make("RandomTask", m.transform);
			m.missionPrefab = row;
		});
	}

	static string[] Rows(Transform root)
	{
		return root.Cast<Transform>().Select(t => t.name).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void MissionsListFinishedAndOpenOnesAndAFinishedOnePaysItsAward()
	{
		LoginToMenu();
		MissionUIManager screen = MissionScreen();
		Assert.True(RunUntil(() => screen.missionRoot.childCount == 3));
		// Row names: 7 = claimable, 8 = in progress, then the mission key.
		Assert.Equal(new[] { "71", "82", "83" }, Rows(screen.missionRoot));
		MissionDisplayer finished = screen.missionRoot.Find("71").GetComponent<MissionDisplayer>();
		Assert.Equal("100%", finished.infoLabel1.text);
		Assert.Equal("1000", finished.myIcon[0].info.text);
		int moneyBefore = PlayerData.singleTon.playerMoney;

		finished.gameObject.SendMessage("GoGet");
		Assert.True(RunUntil(() => Rows(screen.missionRoot).SequenceEqual(new[] { "82", "83" })));
		Assert.Equal("1", server.LastRequest("task/award/").Form["task_id"]);
		Assert.Equal(moneyBefore + 1000, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);

		// The daily page lists the day's missions, none done yet.
		screen.SendMessage("Inti", 1);
		Assert.True(RunUntil(() => Rows(screen.missionRoot).SequenceEqual(new[] { "8101", "8102" })));
		Assert.True(screen.pageLabel.pageLights[1].activeSelf);
		Assert.NotNull(server.LastRequest("mission/get_daily_mission/"));
	}

	static ChongJiJiangLiMessage LevelAwardWindow()
	{
		Scenes.IconTemplate();
		LevelAwardDisplayer row = Scenes.Make<LevelAwardDisplayer>("LevelAwardDisplayer");
		row.label = Scenes.Make<UILabel>("Label", row.transform);
		row.buttonBG = Scenes.Make<UISprite>("Button", row.transform);
		row.buttonBG.gameObject.AddComponent<BoxCollider>();
		row.buttonLabel = Scenes.Make<UILabel>("ButtonLabel", row.buttonBG.transform);
		row.iconShowTF = new Transform[] { Scenes.Make("Icon1", row.transform).transform, Scenes.Make("Icon2", row.transform).transform };
		row.gameObject.SetActive(false);
		return Scenes.Build<ChongJiJiangLiMessage>("ChongJiJiangLiMessage", m => {
			m.myCamera = Scenes.Make("Camera", m.transform);
			m.myCamera.SetActive(false);
			m.topLabel = Scenes.Make<UILabel>("Top", m.myCamera.transform);
			m.levelAwardPanel = Scenes.Make<UIPanel>("Panel", m.myCamera.transform);
			m.levelAwardRoot = Scenes.Make("Root", m.levelAwardPanel.transform).transform;
			m.levelAwardTable = m.levelAwardRoot.gameObject.AddComponent<UITable>();
			m.levelAwardPrefab = row;
		});
	}

	[Fact]
	public void LevelUpAwardOfAReachedLevelIsClaimedOnce()
	{
		LoginToMenu();
		ServerPlayer().Level = 5;
		PlayerData.singleTon.playerLevel = 5;
		ChongJiJiangLiMessage window = LevelAwardWindow();
		LevelUpAward button = Scenes.Make<LevelUpAward>("LevelUpAward");
		button.gameObject.AddComponent<BoxCollider>();
		Engine.Run(1);
		Tap(button.gameObject);
		Assert.True(window.myCamera.activeSelf);
		Assert.True(RunUntil(() => window.levelAwardRoot.childCount == 3));
		LevelAwardDisplayer five = window.levelAwardRoot.Find("item05").GetComponent<LevelAwardDisplayer>();
		Assert.True(five.buttonBG.collider.enabled);
		Assert.False(window.levelAwardRoot.Find("item10").GetComponent<LevelAwardDisplayer>().buttonBG.collider.enabled);
		int gemBefore = PlayerData.singleTon.playerGem;

		five.gameObject.SendMessage("OnClickButton");
		Assert.True(RunUntil(() => !five.buttonBG.collider.enabled));
		Assert.Equal("5", server.LastRequest("activity/level/recv_award/").Form["award_lv"]);
		Assert.Equal(gemBefore + 20, PlayerData.singleTon.playerGem);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Assert.Equal("smallbutton_blue", five.buttonBG.spriteName);

		// Reopened, the row shows as claimed.
		window.closeLevelAwardWindow();
		Tap(button.gameObject);
		Assert.True(RunUntil(() => window.levelAwardRoot.childCount == 3 && window.levelAwardRoot.Find("item05") != five.transform));
		Assert.False(window.levelAwardRoot.Find("item05").GetComponent<LevelAwardDisplayer>().buttonBG.collider.enabled);
	}

	[Fact]
	public void SevenDayGiftOfTheFirstDayIsReceivedAndLaterDaysStayLocked()
	{
		LoginToMenu();
		Scenes.IconTemplate();
		RecruitsPackage.GetInfoList = true;
		RecruitsPackage window = Scenes.Build<RecruitsPackage>("RecruitsPackage", m => {
			m.myCamera = Scenes.Make("Camera", m.transform);
			m.myCamera.SetActive(false);
			m.topLabel = Scenes.Make<UILabel>("Top", m.transform);
			m.downLabel = Scenes.Make<UILabel>("Down", m.transform);
			m.dayLabel = new UILabel[7];
			m.buttonBG = new UISprite[7];
			m.buttonLabel = new UILabel[7];
			for (int day = 0; day < 7; day++) {
				m.dayLabel[day] = Scenes.Make<UILabel>("Day" + (day + 1), m.myCamera.transform);
				m.buttonBG[day] = Scenes.Make<UISprite>("Button" + (day + 1), m.myCamera.transform);
				m.buttonBG[day].gameObject.AddComponent<BoxCollider>();
				m.buttonLabel[day] = Scenes.Make<UILabel>("Label", m.buttonBG[day].transform);
				IconShowTF slots = new IconShowTF();
				slots.afm = Enumerable.Range(1, 3).Select(i => Scenes.Make("Icon" + i, m.buttonBG[day].transform).transform).ToArray();
				m.IconList.Add(slots);
			}
		});
		SevenDaysAward entry = Scenes.Make<SevenDaysAward>("SevenDaysAward");
		entry.gameObject.AddComponent<BoxCollider>();
		Engine.Run(1);
		Tap(entry.gameObject);
		Assert.True(window.myCamera.activeSelf);
		Assert.True(RunUntil(() => !window.buttonBG[1].collider.enabled));
		Assert.True(window.buttonBG[0].collider.enabled);
		Assert.Equal("smallbutton_red", window.buttonBG[0].spriteName);
		// Day 2's icons: 2000 money, 10 gems, 2 part upgrade items.
		Assert.Equal(new[] { "2000", "10", "2" }, window.IconList[1].afm.Select(a => a.gameObject.GetComponentsInChildren<GenricIcon>()[0].info.text).ToArray());
		int moneyBefore = PlayerData.singleTon.playerMoney, itemsBefore = ItemManager.singleTon.myItemDic["UPART_1"].count;

		window.SendMessage("ReceiveGift", 1);
		Assert.True(RunUntil(() => !window.buttonBG[0].collider.enabled));
		Assert.Equal("1", server.LastRequest("activity/novice_gift_recv/").Form["award_days"]);
		Assert.Equal(moneyBefore + 1000, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		Assert.Equal(itemsBefore + 1, ItemManager.singleTon.myItemDic["UPART_1"].count);
		Assert.Equal(ServerPlayer().Props["UPART_1"], ItemManager.singleTon.myItemDic["UPART_1"].count);
		Assert.Equal("2", RecruitsPackage.novice_gift_status[0]);
	}

	// One award row of the recharge and consume activities: a claim button and two icon slots.
	static T AwardRow<T>(string name, Transform parent) where T : Component
	{
		GameObject row = Scenes.Make(name, parent);
		row.SetActive(false);
		UISprite buttonBG = Scenes.Make<UISprite>("Button", row.transform);
		buttonBG.gameObject.AddComponent<BoxCollider>();
		T displayer = row.AddComponent<T>();
		dynamic d = displayer; // ConsumeAwardDisplayer and RechargeAwardDisplayer share these field names
		d.buttonBG = buttonBG;
		d.buttonLabel = Scenes.Make<UILabel>("ButtonLabel", buttonBG.transform);
		d.label = Scenes.Make<UILabel>("Label", row.transform);
		d.iconShowTF = new Transform[] { Scenes.Make("Icon1", row.transform).transform, Scenes.Make("Icon2", row.transform).transform };
		return displayer;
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
		Assert.Equal(20, buy.buyCount);
		TapPopupButton(LocLang.GetLocString("_Confirm"));
		Assert.True(RunUntil(() => ServerPlayer().ConsumeTotal == 100 && !ApplicationLoader.loading));
		Engine.Run(2);
		Scenes.IconTemplate();
		Scenes.Make<StaticUIManager>("StaticUIManager").headGroup = Scenes.Make("Head");

		// The consume page as Resources/Happenings/consume holds it.
		GameObject page = Scenes.Make("consume");
		page.SetActive(false);
		ConsumeActivityManager consume = page.AddComponent<ConsumeActivityManager>();
		consume.consumeAwardPanel = Scenes.Make<UIPanel>("Panel", page.transform);
		consume.consumeAwardRoot = Scenes.Make("Root", consume.consumeAwardPanel.transform).transform;
		consume.consumeAwardTable = consume.consumeAwardRoot.gameObject.AddComponent<UITable>();
		consume.consumeAwardPrefab = AwardRow<ConsumeAwardDisplayer>("ConsumeAwardDisplayer", page.transform);
		consume.timeLable = Scenes.Make<UILabel>("Time", page.transform);
		consume.mainMesLable = Scenes.Make<UILabel>("Main", page.transform);
		Engine.RegisterResource("Happenings/consume", page);

		HappeningsManager hub = Scenes.Build<HappeningsManager>("HappeningsManager", m => {
			m.texGameObjectFather = Scenes.Make("Tabs", m.transform).transform;
			m.prefabParentGameObject = Scenes.Make("Page", m.transform).transform;
			m.anchor = Scenes.Make("Anchor", m.transform).transform;
			m.offset = 100;
			HappingButton tab = Scenes.Build<HappingButton>("consume", b => {
				b.normalPic = Scenes.Make<UITexture>("Normal", b.transform);
				b.selectedPic = Scenes.Make<UITexture>("Selected", b.transform);
				b.slidePic = Scenes.Make<UITexture>("Slide", b.transform);
				b.prefabName = "consume";
				b.target = m.transform;
			}, m.texGameObjectFather);
			tab.gameObject.SetActive(false);
		});
		Assert.True(RunUntil(() => ConsumeActivityManager.singleTon && ConsumeActivityManager.singleTon.consumeAwardRoot.childCount == 2));
		HappingButton consumeTab = hub.texGameObjectFather.Find("consume").GetComponent<HappingButton>();
		Assert.True(consumeTab.gameObject.activeSelf);
		Assert.True(consumeTab.selectedPic.enabled);
		ConsumeActivityManager shown = ConsumeActivityManager.singleTon;
		Assert.Equal(100, shown.spend);
		ConsumeAwardDisplayer reached = shown.consumeAwardRoot.Find("000000100").GetComponent<ConsumeAwardDisplayer>();
		Assert.True(reached.buttonBG.collider.enabled);
		Assert.False(shown.consumeAwardRoot.Find("000000500").GetComponent<ConsumeAwardDisplayer>().buttonBG.collider.enabled);
		int moneyBefore = PlayerData.singleTon.playerMoney;

		reached.SendMessage("ReceiveConsumeAward");
		Assert.True(RunUntil(() => !reached.buttonBG.collider.enabled));
		Assert.Equal("100", server.LastRequest("activity/consume/award/").Form["spend"]);
		Assert.Equal(moneyBefore + 1000, PlayerData.singleTon.playerMoney);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
	}

	[Fact]
	public void RechargeActivityShowsTheRechargedTotalAndPaysAReachedStepOnce()
	{
		LoginToMenu();
		Scenes.IconTemplate();
		ServerPlayer().RechargeTotal = 60;
		RechargeAwardManager screen = Scenes.Build<RechargeAwardManager>("RechargeAwardManager", m => {
			m.rechargeAwardPanel = Scenes.Make<UIPanel>("Panel", m.transform);
			m.rechargeAwardRoot = Scenes.Make("Root", m.rechargeAwardPanel.transform).transform;
			m.rechargeAwardTable = m.rechargeAwardRoot.gameObject.AddComponent<UITable>();
			m.rechargeAwardPrefab = AwardRow<RechargeAwardDisplayer>("RechargeAwardDisplayer", m.transform);
			m.timeLable = Scenes.Make<UILabel>("Time", m.transform);
			m.mainMesLable = Scenes.Make<UILabel>("Main", m.transform);
		});
		Assert.True(RunUntil(() => screen.rechargeAwardRoot.childCount == 2));
		Assert.Equal(60, screen.spend);
		Assert.Contains(System.DateTime.Today.AddDays(30).ToString("yyyy.MM.dd"), screen.timeLable.text);
		RechargeAwardDisplayer reached = screen.rechargeAwardRoot.Find("000000060").GetComponent<RechargeAwardDisplayer>();
		Assert.True(reached.buttonBG.collider.enabled);
		Assert.False(screen.rechargeAwardRoot.Find("000000300").GetComponent<RechargeAwardDisplayer>().buttonBG.collider.enabled);
		int gemBefore = PlayerData.singleTon.playerGem;

		reached.SendMessage("ReceiveRechargeAward");
		Assert.True(RunUntil(() => !reached.buttonBG.collider.enabled));
		Assert.Equal("60", server.LastRequest("activity/recharge/award/").Form["recharge"]);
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
		OtherClientSends("friend/invite/", "uid", other.Uid, "token", other.Token, "fid", me.Uid);
		ReportUIManager reports = Scenes.Build<ReportUIManager>("ReportUIManager", m => {
			m.myRoot = Scenes.Make("ReportRoot", m.transform);
			m.myRoot.SetActive(false);
			m.reportRoot = Scenes.Make("Reports", m.myRoot.transform).transform;
			m.reportRootTable = m.reportRoot.gameObject.AddComponent<UITable>();
			ReportUIItem row = Scenes.Make<ReportUIItem>("ReportUIItem", m.transform);
			foreach (string label in new[] { "timeLabel", "titleLabel", "contentLabel", "buttonLabel" })
				typeof(ReportUIItem).GetField(label).SetValue(row, Scenes.Make<UILabel>(label, row.transform));
			row.gameObject.SetActive(false);
			m.reportPrefab = row;
		});
		ReportButton button = Scenes.Make<ReportButton>("ReportButton");
		button.gameObject.AddComponent<BoxCollider>();
		Tap(button.gameObject);
		Assert.True(reports.myRoot.activeSelf);
		Assert.True(RunUntil(() => reports.reportRoot.childCount == 1));
		ReportUIItem report = reports.reportRoot.GetChild(0).GetComponent<ReportUIItem>();
		Assert.Equal(other.Name, report.myItem.playerNameList[0]);
		Assert.Equal("Menu", report.myItem.gotoScene);
		Assert.False(me.NewMsg);

		report.SendMessage("GoGet");
		Assert.False(reports.myRoot.activeSelf);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading && !reports));
	}

	[Fact]
	public void FeedbackSentToSupportShowsInTheConversation()
	{
		LoginToMenu("Helpme");
		OlHelpManager help = Scenes.Build<OlHelpManager>("OlHelpManager", m => {
			m.displayLabel = Scenes.Make<UILabel>("Talk", m.transform);
			m.myInput = Scenes.Make<UIInput>("Input", m.transform);
		});
		Assert.True(RunUntil(() => server.LastRequest("feedback/show/") != null && !ApplicationLoader.loading));
		Assert.Equal(string.Empty, help.displayLabel.text);

		help.myInput.text = "Where is my tank?";
		help.SendMessage("Send");
		Assert.True(RunUntil(() => help.myTalkingList.Count == 1));
		Assert.Equal("Where is my tank?", server.LastRequest("feedback/submit/").Form["feedback"]);
		Assert.StartsWith("[ffff00]Helpme[-]  [888888]", help.displayLabel.text);
		Assert.EndsWith("[-]\nWhere is my tank?\n\n", help.displayLabel.text);
		Assert.Equal(string.Empty, help.myInput.text);
	}
}
