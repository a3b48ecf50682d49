// The lobby's activity windows (sign-in, missions, awards, gifts, happenings, reports, help, invite code).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Each window hangs in the lobby inactive until its lobby button opens it.
	static void ActivityScreens()
	{
		IconTemplate();
		if (!GiftManager.singleTon) Make<GiftManager>("GiftManager");
		DailyGiftManager daily = DailyGiftWindow();
		OpenButton("DailyGiftButton", null, daily.gameObject);
		MissionUIManager missions = MissionWindow();
		// The missions button carries the new-mission badge.
		SimpleOpen missionsButton = Button<SimpleOpen>("MissionsButton");
		missionsButton.target = missions.gameObject;
		Make<NewMissionWarning>("NewMissionWarning", missionsButton.transform);
		// A scene loaded with the key DailyTask or DailyAward opens that window.
		Build<DailyWindowShow>("DailyWindowShow", d => {
			d.DailyTask = missions.gameObject;
			d.DailyAward = daily.gameObject;
		});
		LevelAwardWindow();
		Make<LevelUpAward>("LevelAwardButton").gameObject.AddComponent<BoxCollider>();
		SevenDayWindow();
		Make<SevenDaysAward>("SevenDayButton").gameObject.AddComponent<BoxCollider>();
		NoviceGiftWindow();
		Make<OpenNoviceGiftWindow>("NoviceGiftButton").gameObject.AddComponent<BoxCollider>();
		// The gift inbox's button carries the badge that shows while a gift waits.
		SimpleOpen giftButton = Button<SimpleOpen>("GiftButton");
		giftButton.target = GiftWindow().gameObject;
		NewGift badge = Make<NewGift>("NewGift", giftButton.transform);
		badge.myRenderer = badge.gameObject.AddComponent<MeshRenderer>();
		OpenButton("InviterButton", null, InviterWindow().gameObject);
		HappeningsPages();
		OpenButton("HappeningsButton", null, HappeningsHub().gameObject);
		ReportWindow();
		Make<ReportButton>("ReportButton").gameObject.AddComponent<BoxCollider>();
		HelpWindows();
	}

	// The 28 days of the sign-in award; today's day is tapped to take it.
	static DailyGiftManager DailyGiftWindow()
	{
		return Prefab<DailyGiftManager>("DailyGiftManager", null, m => {
			DailyGiftItem item = Make<DailyGiftItem>("DailyGiftItem", m.transform);
			item.myIconAnchor = Make("Anchor", item.transform).transform;
			item.myVIPTexture = Make<UITexture>("VIP", item.transform);
			item.myGetTexture = Make<UITexture>("Got", item.transform);
			item.myGetTexture.gameObject.SetActive(false);
			item.myBG = Make<UITexture>("BG", item.transform);
			item.myBGLight = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1) };
			item.gameObject.AddComponent<BoxCollider>();
			item.gameObject.SetActive(false);
			m.dailyGift = item;
			m.table = Make<UITable>("Table", m.transform).transform;
			m.dailyCount = Make<UILabel>("DailyCount", m.transform);
			CloseButton("DailyGiftClose", m.transform, m.gameObject);
		});
	}

	// The quest list and the daily missions, a page each; a row's button takes its award.
	static MissionUIManager MissionWindow()
	{
		return Prefab<MissionUIManager>("MissionUIManager", null, m => {
			MissionDisplayer row = Make<MissionDisplayer>("MissionDisplayer", m.transform);
			row.myTF = row.transform;
			row.myButtonGo = MessageButton("GetButton", row.transform, row.gameObject, "GoGet");
			row.myButtonSprite = Make<UISprite>("ButtonBG", row.myButtonGo.transform);
			row.myButtonLabel = Make<UILabel>("ButtonLabel", row.myButtonGo.transform);
			row.myIconAnchor = new Transform[] { Make("Anchor1", row.transform).transform, Make("Anchor2", row.transform).transform };
			row.myIcon = new GenricIcon[2];
			row.nameLabel = Make<UILabel>("Name", row.transform);
			row.infoLabel1 = Make<UILabel>("Prog", row.transform);
			row.myReporter = row.gameObject.AddComponent<TurtPosReporter>();
			row.myReporter.enabled = false;
			row.gameObject.SetActive(false);
			m.missionPrefab = row;
			m.missionlRoot = Make("MissionList", m.transform);
			m.missionPanel = Make<UIPanel>("Panel", m.missionlRoot.transform);
			m.missionRoot = Make("MissionRoot", m.missionPanel.transform).transform;
			m.missionRootTable = m.missionRoot.gameObject.AddComponent<UITable>();
			m.missionDragPanel = m.missionPanel.gameObject.AddComponent<UIDraggablePanel>();
			// The page tabs, each lit while its page shows.
			GameObject quests = SendButton("QuestsTab", m.transform, m.gameObject, "Inti", 0);
			GameObject dailyTab = SendButton("DailyTab", m.transform, m.gameObject, "Inti", 1);
			GameObject randomTab = MessageButton("RandomTab", m.transform, m.gameObject, "RandomTask");
			m.pageLabel = Build<SplitPages>("Pages", p => p.pageLights = new GameObject[] { Make("QuestsLight", quests.transform), Make("DailyLight", dailyTab.transform), Make("RandomLight", randomTab.transform) }, m.transform);
			// The random daily task's page: the task, its rarity, the free redraws and tasks left,
			// its award icons, and its buttons (redraw free or for gems, one more task, the award, its scene).
			m.sbTaskManager = Build<dailyTaskManager>("RandomTask", d => {
				Transform t = d.transform;
				d.nameLabel = Make<UILabel>("TaskName", t);
				d.progLabel = Make<UILabel>("TaskProg", t);
				d.rarityLabel = Make<UILabel>("Rarity", t);
				d.rarityTexture = Make<UITexture>("RarityIcon", t);
				d.freeLabel = Make<UILabel>("FreeLeft", t);
				d.remainLabel = Make<UILabel>("TasksLeft", t);
				d.iconAnchors = Anchors("Award", 2, t);
				d.icons = new GenricIcon[2];
				string[][] buttons = { new[] { "FreeButton", "free" }, new[] { "GemRefreshButton", "gemRefersh" },
					new[] { "MoreButton", "more" }, new[] { "ReceiveButton", "receive" }, new[] { "GoButton", "go" } };
				foreach (string[] b in buttons) Button<DailyMissionRefershOnClick>(b[0], t).type = b[1];
			}, m.transform);
			m.randomRoot = m.sbTaskManager.gameObject;
			CloseButton("MissionsClose", m.transform, m.gameObject);
		});
	}

	// The level-up awards, opened by the lobby's LevelUpAward button; it lives through the game.
	static void LevelAwardWindow()
	{
		Build<ChongJiJiangLiMessage>("ChongJiJiangLiMessage", m => {
			m.myCamera = Make("LevelAwardWindow", m.transform);
			m.myCamera.SetActive(false);
			m.topLabel = Make<UILabel>("Top", m.myCamera.transform);
			m.levelAwardPanel = Make<UIPanel>("Panel", m.myCamera.transform);
			m.levelAwardRoot = Make("LevelAwardRoot", m.levelAwardPanel.transform).transform;
			m.levelAwardTable = m.levelAwardRoot.gameObject.AddComponent<UITable>();
			LevelAwardDisplayer row = Make<LevelAwardDisplayer>("LevelAwardDisplayer", m.transform);
			row.label = Make<UILabel>("Label", row.transform);
			row.buttonBG = MessageButton("ClaimButton", row.transform, row.gameObject, "OnClickButton").AddComponent<UISprite>();
			row.buttonLabel = Make<UILabel>("ButtonLabel", row.buttonBG.transform);
			row.iconShowTF = new Transform[] { Make("Icon1", row.transform).transform, Make("Icon2", row.transform).transform };
			row.gameObject.SetActive(false);
			m.levelAwardPrefab = row;
			MessageButton("LevelAwardClose", m.myCamera.transform, m.gameObject, "closeLevelAwardWindow");
		});
	}

	// The seven-day gifts, opened by the lobby's SevenDaysAward button; a day's button takes it.
	static void SevenDayWindow()
	{
		Build<RecruitsPackage>("RecruitsPackage", m => {
			m.myCamera = Make("SevenDayWindow", m.transform);
			m.myCamera.SetActive(false);
			m.topLabel = Make<UILabel>("Top", m.myCamera.transform);
			m.downLabel = Make<UILabel>("Down", m.myCamera.transform);
			m.dayLabel = new UILabel[7];
			m.buttonBG = new UISprite[7];
			m.buttonLabel = new UILabel[7];
			for (int day = 0; day < 7; day++) {
				m.dayLabel[day] = Make<UILabel>("Day" + (day + 1), m.myCamera.transform);
				m.buttonBG[day] = SendButton("DayButton" + (day + 1), m.myCamera.transform, m.gameObject, "ReceiveGift", day + 1).AddComponent<UISprite>();
				m.buttonLabel[day] = Make<UILabel>("Label", m.buttonBG[day].transform);
				IconShowTF slots = new IconShowTF();
				slots.afm = Enumerable.Range(1, 3).Select(i => Make("Icon" + i, m.buttonBG[day].transform).transform).ToArray();
				m.IconList.Add(slots);
			}
			MessageButton("SevenDayClose", m.myCamera.transform, m.gameObject, "CloseRecruitsPackage");
		});
	}

	// The other seven-day gift window, opened by the lobby's OpenNoviceGiftWindow button: a
	// day's button shows its three gifts, the receive button takes the day shown.
	static void NoviceGiftWindow()
	{
		Build<NoviceGift>("NoviceGift", m => {
			m.myCamera = Make("NoviceGiftWindow", m.transform);
			m.myCamera.SetActive(false);
			m.dayLabel = new UILabel[7];
			m.sevenPoinPos = new Transform[7];
			for (int day = 0; day < 7; day++) {
				GiftDaySelect select = Make<GiftDaySelect>("NoviceDay" + (day + 1), m.myCamera.transform);
				select.days = day + 1;
				select.gameObject.AddComponent<BoxCollider>();
				m.dayLabel[day] = select.gameObject.AddComponent<UILabel>();
				m.sevenPoinPos[day] = Make("Icon", select.transform).transform;
			}
			m.threePoinPos = Anchors("Gift", 3, m.myCamera.transform);
			m.buttonBG = MessageButton("NoviceReceiveButton", m.myCamera.transform, m.gameObject, "ReceiveGift").AddComponent<UISprite>();
			m.buttonLabel = Make<UILabel>("Label", m.buttonBG.transform);
			MessageButton("NoviceGiftClose", m.myCamera.transform, m.gameObject, "CloseNoviceGiftWindow");
		});
	}

	// The gift inbox; a gift's button receives it.
	static GiftUIManager GiftWindow()
	{
		return Prefab<GiftUIManager>("GiftUIManager", null, m => {
			GiftDisplayer row = Make<GiftDisplayer>("GiftDisplayer", m.transform);
			row.myTF = row.transform;
			row.myIconAnchor = Make("Anchor", row.transform).transform;
			row.nameLabel = Make<UILabel>("Name", row.transform);
			row.infoLabel2 = Make<UILabel>("Info2", row.transform);
			row.myButtonGo = MessageButton("GetButton", row.transform, row.gameObject, "GoGet");
			row.gameObject.SetActive(false);
			m.giftPrefab = row;
			m.giftRoot = Make("GiftRoot", m.transform).transform;
			m.giftRootTable = m.giftRoot.gameObject.AddComponent<UITable>();
			CloseButton("GiftClose", m.transform, m.gameObject);
		});
	}

	// The invite code: the player types another player's id and confirms.
	static InviterGroup InviterWindow()
	{
		return Prefab<InviterGroup>("InviterGroup", null, g => {
			g.input = Make<UIInput>("InviterInput", g.transform);
			MessageButton("InviterConfirm", g.transform, g.gameObject, "Confirm");
			CloseButton("InviterClose", g.transform, g.gameObject);
		});
	}

	// One award row of the recharge and consume activities: a claim button and two icon slots.
	static T AwardRow<T>(string name, Transform parent, string claim) where T : Component
	{
		GameObject row = Make(name, parent);
		row.SetActive(false);
		UISprite buttonBG = MessageButton("ClaimButton", row.transform, row, claim).AddComponent<UISprite>();
		T displayer = row.AddComponent<T>();
		dynamic d = displayer; // ConsumeAwardDisplayer and RechargeAwardDisplayer share these field names
		d.buttonBG = buttonBG;
		d.buttonLabel = Make<UILabel>("ButtonLabel", buttonBG.transform);
		d.label = Make<UILabel>("Label", row.transform);
		d.iconShowTF = new Transform[] { Make("Icon1", row.transform).transform, Make("Icon2", row.transform).transform };
		return displayer;
	}

	// The pages the happenings hub loads from Resources/Happenings: consume and recharge.
	static void HappeningsPages()
	{
		GameObject page = Off("consume");
		ConsumeActivityManager consume = page.AddComponent<ConsumeActivityManager>();
		consume.consumeAwardPanel = Make<UIPanel>("Panel", page.transform);
		consume.consumeAwardRoot = Make("ConsumeRoot", consume.consumeAwardPanel.transform).transform;
		consume.consumeAwardTable = consume.consumeAwardRoot.gameObject.AddComponent<UITable>();
		consume.consumeAwardPrefab = AwardRow<ConsumeAwardDisplayer>("ConsumeAwardDisplayer", page.transform, "ReceiveConsumeAward");
		consume.timeLable = Make<UILabel>("Time", page.transform);
		consume.mainMesLable = Make<UILabel>("Main", page.transform);
		Engine.RegisterResource("Happenings/consume", page);

		page = Off("recharge");
		RechargeAwardManager recharge = page.AddComponent<RechargeAwardManager>();
		recharge.rechargeAwardPanel = Make<UIPanel>("Panel", page.transform);
		recharge.rechargeAwardRoot = Make("RechargeRoot", recharge.rechargeAwardPanel.transform).transform;
		recharge.rechargeAwardTable = recharge.rechargeAwardRoot.gameObject.AddComponent<UITable>();
		recharge.rechargeAwardPrefab = AwardRow<RechargeAwardDisplayer>("RechargeAwardDisplayer", page.transform, "ReceiveRechargeAward");
		recharge.timeLable = Make<UILabel>("Time", page.transform);
		recharge.mainMesLable = Make<UILabel>("Main", page.transform);
		Engine.RegisterResource("Happenings/recharge", page);
	}

	// The happenings hub: a tab per listed activity (the server's actv_list) and the
	// recharge page's button; leaving it goes back to the lobby.
	static HappeningsManager HappeningsHub()
	{
		return Prefab<HappeningsManager>("HappeningsManager", null, m => {
			m.texGameObjectFather = Make("Tabs", m.transform).transform;
			m.prefabParentGameObject = Make("Page", m.transform).transform;
			m.anchor = Make("Anchor", m.transform).transform;
			m.offset = 100;
			HappingButton tab = Make<HappingButton>("consume", m.texGameObjectFather);
			tab.normalPic = Make<UITexture>("Normal", tab.transform);
			tab.selectedPic = Make<UITexture>("Selected", tab.transform);
			tab.slidePic = Make<UITexture>("Slide", tab.transform);
			tab.prefabName = "consume";
			tab.target = m.transform;
			tab.gameObject.AddComponent<BoxCollider>();
			tab.gameObject.SetActive(false);
			ItemSelectOnClick rechargeTab = Make<ItemSelectOnClick>("RechargeTab", m.transform);
			rechargeTab.partNum = 1;
			rechargeTab.prefabName = "recharge";
			rechargeTab.gameObject.AddComponent<BoxCollider>();
			GoToButton("HappeningsClose", "Menu", "", m.transform);
		});
	}

	// The reports, opened by the lobby's ReportButton; a report's button goes to its scene.
	static void ReportWindow()
	{
		Build<ReportUIManager>("ReportUIManager", m => {
			m.myRoot = Make("ReportWindow", m.transform);
			m.myRoot.SetActive(false);
			m.reportRoot = Make("ReportRoot", m.myRoot.transform).transform;
			m.reportRootTable = m.reportRoot.gameObject.AddComponent<UITable>();
			ReportUIItem row = Make<ReportUIItem>("ReportUIItem", m.transform);
			row.timeLabel = Make<UILabel>("Time", row.transform);
			row.titleLabel = Make<UILabel>("Title", row.transform);
			row.contentLabel = Make<UILabel>("Content", row.transform);
			row.myBg = Make("Bg", row.transform).transform;
			row.myCol = row.gameObject.AddComponent<BoxCollider>();
			row.myBut = MessageButton("GoButton", row.transform, row.gameObject, "GoGet").transform;
			row.buttonLabel = Make<UILabel>("ButtonLabel", row.myBut);
			row.gameObject.SetActive(false);
			m.reportPrefab = row;
			CloseButton("ReportClose", m.myRoot.transform, m.myRoot);
		});
	}

	// Help (the service number and the help pages) and the support conversation, opened
	// through the lobby's fixed UI (OpenHelp, OpenOlService).
	static void HelpWindows()
	{
		GameObject help = Off("HelpWindow");
		Make<KefuNumber>("ServiceNumber", help.transform).label = Make<UILabel>("ServiceLabel", help.transform);
		// The help pages: a topic's button (HelpClass, reading its Help_<name>_<n> lines) fills the
		// table from the hidden text and picture rows; the lobby page shows first.
		HelpManager pages = Make<HelpManager>("HelpManager", help.transform);
		pages.myPanel = Make<UIDraggablePanel>("HelpPanel", pages.transform);
		pages.myTable = Make<UITable>("HelpTable", pages.myPanel.transform);
		pages.textPrefab = Off("HelpText", pages.myTable.transform).transform;
		Make<UILabel>("HelpLine", pages.textPrefab);
		pages.picPrefab = Off("HelpPic", pages.myTable.transform).AddComponent<UITexture>();
		pages.defaultClass = Make<HelpClass>("Lobby", pages.transform);
		pages.defauleClassInBattle = Make<HelpClass>("Battle", pages.transform);
		pages.defaultClass.gameObject.AddComponent<BoxCollider>();
		pages.defauleClassInBattle.gameObject.AddComponent<BoxCollider>();
		CloseButton("HelpClose", help.transform, help);
		OlHelpManager ol = Prefab<OlHelpManager>("OlHelpManager", null, m => {
			m.displayLabel = Make<UILabel>("Talk", m.transform);
			m.myInput = Make<UIInput>("FeedbackInput", m.transform);
			MessageButton("SendButton", m.transform, m.gameObject, "Send");
			CloseButton("OlClose", m.transform, m.gameObject);
		});
		// The lobby's fixed UI holds the windows its option buttons open.
		StaticUIManager ui = StaticUIManager.singleTon;
		if (!ui) ui = Build<StaticUIManager>("StaticUIManager", s => s.headGroup = Make("Head", s.transform));
		ui.helpWindow = help;
		ui.olWindow = ol.gameObject;
		Make<OpenHelp>("HelpButton").gameObject.AddComponent<BoxCollider>();
		Make<OpenOlService>("ServiceButton").gameObject.AddComponent<BoxCollider>();
	}
}
