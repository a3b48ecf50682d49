using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// J11 strengthen a part, J12 parts warehouse, J13 assemble a unit, J33 shard snatch.
public class EquipmentTests : GameTest
{
	public EquipmentTests(ServerFixture f) : base(f) { }

	// The upgrade animation the strengthen and warehouse screens play.
	static UpgradeAnimListener UpgradeAnim(Transform parent)
	{
		GameObject anim = Scenes.Make("UpgradeAnim", parent);
		anim.SetActive(false);
		anim.AddComponent<Animation>();
		UpgradeAnimListener listener = anim.AddComponent<UpgradeAnimListener>();
		listener.lightObject = Scenes.Make("Light", anim.transform);
		listener.lightObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
		listener.cameraBloom = anim.AddComponent<FastBloom>();
		return listener;
	}

	// True once the game sent this address and shows a popup other than the waiting spinner.
	bool SentAndShows(string path)
	{
		return server.LastRequest(path) != null && PopupManager.singleTon && PopupManager.singleTon.curCall != null && PopupManager.singleTon.curCall.kind != "Asshole";
	}

	string Sent()
	{
		return string.Join(",", server.RequestLog.Skip(server.RequestLog.Count - 3).Select(r => r.Path)) + " popup: " + Scenes.PopupText();
	}

	static EquipInstance ClientPart(string id)
	{
		return PlayerData.singleTon.GetAllParts(true, null).FirstOrDefault(e => e.webId == id);
	}

	string ServerPartId(string type)
	{
		return ServerPlayer().Parts.Values.First(p => p.Type == type).Id;
	}

	// ---- J11: strengthen a part ----

	static StrengthenManager StrengthenScreen()
	{
		return Scenes.Build<StrengthenManager>("StrengthenManager", s => {
			Transform t = s.transform;
			s.myRoot = Scenes.Make("Root", t);
			s.myCamera = Scenes.Make<Camera>("Camera", t);
			s.background = Scenes.Many("Background", 2, t);
			s.RootGroups = Scenes.Many("RootGroup", 5, t);
			s.upgradeDisassemblePanel = Scenes.Make<UIPanel>("DisassemblePanel", t);
			s.upgradeResultPanel = Scenes.Make<UIPanel>("ResultPanel", t);
			s.equipStars = Scenes.Many("EquipStar", 5, t);
			s.driverStars = Scenes.Many("DriverStar", 5, t);
			s.driverStars[1].transform.localPosition = new Vector3(30, 0, 0);
			s.driverName = Scenes.Make<UILabel>("DriverName", t);
			s.driverIconPicture = Scenes.Make<UITexture>("DriverIcon", t);
			s.driverIconPicture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			s.driverInfo1 = Scenes.Many<UILabel>("DriverInfo1_", 6, t);
			s.driverInfo2 = Scenes.Many<UILabel>("DriverInfo2_", 6, t);
			s.driverUpgradeJiantou = Scenes.Many("DriverArrow", 6, t);
			s.driverSurBookNum = Scenes.Make<UILabel>("BooksOwned", t);
			s.driverCurBookNum = Scenes.Make<UILabel>("BooksUsed", t);
			s.driverXHJQ = Scenes.Make<UILabel>("DriverCost", t);
			s.upgradeAnimSpt = UpgradeAnim(t);
			TankPages(s);
			PurifyPage(s);
		});
	}

	// The equipment refine (purify) page: the tier picker, the arm that works on the icon, stat bars.
	static void PurifyPage(StrengthenManager s)
	{
		Transform t = s.transform;
		s.SophisticatedType = new[] { "elementary", "intermediate", "advanced" };
		Scenes.Build<SophisticatedArms>("Tiers", a => {
			a.mylabel = Scenes.Make<UILabel>("Cost", a.transform);
			a.myTexture = Scenes.Many<UISprite>("Tier", 3, a.transform);
		}, t);
		GameObject arm = Scenes.Make("MechArm", t);
		arm.SetActive(false);
		s.myMechArm = arm.AddComponent<MechArm>();
		s.myMechArm.rightArmAnim = Scenes.Make<Animation>("RightArm", arm.transform);
		s.myMechArm.leftArmAnim = Scenes.Make<Animation>("LeftArm", arm.transform);
		s.myMechArm.myPat = Scenes.Make<ParticleEmitter>("Sparks", arm.transform);
		s.equipName = Scenes.Make<UILabel>("EquipName", t);
		s.equipIconPicture = Scenes.Make<UITexture>("EquipIcon", t);
		s.equipIconPicture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		s.equipInfo1Bar = Scenes.Many<UIFilledSprite>("PurifyBar", 4, t);
		s.equipInfo1 = Scenes.Many<UILabel>("PurifyInfo", 4, t);
		s.equipUpdateInfo = Scenes.Many<UILabel>("PurifyChange", 4, t);
		s.equipUpdate = Scenes.Make("PurifyChanges", t);
		s.equipBtn = Scenes.Many("PurifyButtons", 2, t);
	}

	static UILabel[][] LabelRows(string name, int rows, int count, Transform parent)
	{
		return Enumerable.Range(0, rows).Select(r => Scenes.Many<UILabel>(name + r + "_", count, parent)).ToArray();
	}

	// The tank pages (level-up with parts, evolution, stars): a blank unit model (no part models),
	// and the star, flag and rarity icons the screens clone.
	static void TankPages(StrengthenManager s)
	{
		Transform t = s.transform;
		Scenes.IconTemplate();
		Scenes.Build<UnitStarIcon>("UnitStarIcon", i => i.stars = Scenes.Many<UISprite>("Star", 5, i.transform));
		Scenes.Build<UnitFlagIcon>("UnitFlagIcon", i => i.flag = Scenes.Make<UISprite>("Flag", i.transform));
		Scenes.Build<UnitMeshBG>("UnitMeshBG", i => i.meshBGName = Scenes.Make<UISprite>("Bg", i.transform));
		GameObject unit = Scenes.Make("UnitBase", t);
		unit.SetActive(false);
		s.unitBasePrefab = unit.AddComponent<Unit>();
		s.StrengthenGroup = Scenes.Make("StrengthenGroup", t);
		s.StrengthenDownGroup = Scenes.Many("DownGroup", 2, t);
		s.equipSelectGroup = Scenes.Make("EquipSelect", t);
		s.itemUpgradeGroup = Scenes.Make("ItemUpgrade", t);
		s.jiaHaoBtn = Scenes.Make("Plus", t);
		s.infoGroups = Scenes.Many("InfoGroup", 2, t);
		s.QiangHuaBtn = Scenes.Many("QiangHua", 2, t);
		s.unitPos = Scenes.Make("UnitPos", t).transform;
		s.starAnchor = Scenes.Make("StarAnchor", t).transform;
		s.flagAnchor = Scenes.Make("FlagAnchor", t).transform;
		s.meshBGAnchor = Scenes.Make("MeshBGAnchor", t).transform;
		s.levelBar = Scenes.Many<UIFilledSprite>("LevelBar", 2, t);
		s.starBar = Scenes.Many<UIFilledSprite>("StarBar", 2, t);
		s.equipInfos = Scenes.Many<UILabel>("EquipInfo", 8, t);
		s.equipUpgradeInfos = Scenes.Many<UILabel>("EquipUpgradeInfo", 15, t);
		s.tankUpgradeJiantou = Scenes.Many("TankArrow", 5, t);
		s.upgradeResultTable = Scenes.Make<UITable>("ResultTable", s.upgradeResultPanel.transform);
		s.upgradeResultRoot = s.upgradeResultTable.transform;
		GameObject row = Scenes.Make("ResultRow", t);
		row.SetActive(false);
		StrengthenResultDisplayer r = row.AddComponent<StrengthenResultDisplayer>();
		r.myTF = row.transform;
		r.myHideWidgets = new UIWidget[0];
		r.myIconAnchor = Scenes.Make("IconAnchor", row.transform).transform;
		r.nameLabel = Scenes.Make<UILabel>("Name", row.transform);
		r.infoLabel1 = Scenes.Make<UILabel>("Info1", row.transform);
		r.infoLabel2 = Scenes.Make<UILabel>("Info2", row.transform);
		r.infoLabel3 = Scenes.Make<UILabel>("Info3", row.transform);
		r.evolutionIcon = Scenes.Make<UISprite>("Evolution", row.transform);
		s.upgradeResultPrefab = r;
		// evolution page
		s.upgradeGroups = Scenes.Many("EvolveGroup", 2, t);
		s.upgradeUnitPos = Scenes.Make("EvolveUnitPos", t).transform;
		s.upgradeResultUnitPos = Scenes.Make("EvolveResultUnitPos", t).transform;
		s.upgradeLevelBar = Scenes.Many<UIFilledSprite>("EvolveLevelBar", 3, t);
		s.upgradeStarsBar = Scenes.Many<UIFilledSprite>("EvolveStarBar", 3, t);
		s.upgradeTankName = Scenes.Many<UILabel>("EvolveName", 3, t);
		UILabel[][] evolve = LabelRows("EvolveInfo", 3, 12, t);
		s.upgradeInfo1 = evolve[0];
		s.upgradeInfo2 = evolve[1];
		s.upgradeInfo3 = evolve[2];
		s.upgradeJiantou1 = Scenes.Many("EvolveArrowA", 8, t);
		s.upgradeJiantou2 = Scenes.Many("EvolveArrowB", 8, t);
		s.upgradeNeedMoney = Scenes.Make<UILabel>("EvolveCost", t);
		s.upgradeMaterialTF = Scenes.Anchors("Material", 4, t);
		s.upgradestarAnchor = Scenes.Anchors("EvolveStarAnchor", 3, t);
		s.upgradeFlagAnchor = Scenes.Anchors("EvolveFlagAnchor", 2, t);
		s.upgradeMeshBGAnchor = Scenes.Anchors("EvolveMeshAnchor", 2, t);
		// star page
		s.upstarGroups = Scenes.Many("StarGroup", 2, t);
		s.upstarUnitPos = Scenes.Make("StarUnitPos", t).transform;
		s.upstarResultUnitPos = Scenes.Make("StarResultUnitPos", t).transform;
		s.upstarLevelBar = Scenes.Many<UIFilledSprite>("StarLevelBar", 3, t);
		s.upstarBar = Scenes.Many<UIFilledSprite>("StarStarBar", 3, t);
		s.upstarTankName = Scenes.Many<UILabel>("StarName", 3, t);
		UILabel[][] star = LabelRows("StarInfo", 3, 12, t);
		s.upstarInfo1 = star[0];
		s.upstarInfo2 = star[1];
		s.upstarInfo3 = star[2];
		s.upstarJiantou1 = Scenes.Many("StarArrowA", 8, t);
		s.upstarJiantou2 = Scenes.Many("StarArrowB", 8, t);
		s.upstarNeedMoney = Scenes.Make<UILabel>("StarCost", t);
		s.upstarAnchor = Scenes.Anchors("StarStarAnchor", 3, t);
		s.upstarFlagAnchor = Scenes.Anchors("StarFlagAnchor", 2, t);
		s.upstarMeshBGAnchor = Scenes.Anchors("StarMeshAnchor", 2, t);
	}

	// A part the player gets: made by the server, imported by the game as its replies are.
	EquipInstance GivePart(string type, int level = 1)
	{
		GameServer.Part part = ServerPlayer().AddPart(type);
		part.Level = level;
		Hashtable web = new Hashtable();
		foreach (var kv in part.ToWeb()) web[kv.Key] = kv.Value;
		var parts = RandomEquipManager.ImportEquips(new Hashtable { { part.Id, web } });
		PlayerData.singleTon.AddEquipList(parts);
		return parts[0];
	}

	EquipInstance UnitChassis()
	{
		return PlayerData.singleTon.playerUnits[0].myParts[0];
	}

	[Fact]
	public void FeedingAPartPreviewsThenRaisesTheTankLevel()
	{
		LoginToMenu();
		ServerPlayer().Level = 5;
		PlayerData.singleTon.playerLevel = 5;
		EquipInstance target = UnitChassis(), fed = GivePart("TANK-T02", 3);
		StrengthenManager screen = StrengthenScreen();
		Engine.Step();

		screen.UpgradeTank(target);
		Assert.True(RunUntil(() => screen.equipInfos[1].text.EndsWith("1")), Sent());
		Assert.True(screen.DisPart(fed));
		screen.RefleshUpgradeInfo();
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/preview/") != null && screen.equipUpgradeInfos[2].text != ""), Sent());
		Assert.Equal(fed.webId, server.LastRequest("equip/upgrade/preview/").Form["dis_part_list"]);
		Assert.Equal(1, ServerPlayer().Parts[target.webId].Level);
		string gain = screen.equipUpgradeInfos[2].text;

		screen.gameObject.SendMessage("ConfirmDis");
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/") != null && screen.disassembleParts.Count == 0 && !UICamera.noFuckingControl), Sent());
		int level = ServerPlayer().Parts[target.webId].Level;
		Assert.Equal("+" + (level - 1), gain);
		Assert.False(ServerPlayer().Parts.ContainsKey(fed.webId));
		Assert.Equal(level, target.myLevel);
		Assert.Null(ClientPart(fed.webId));
		Assert.EndsWith("" + level, screen.equipInfos[1].text);
	}

	[Fact]
	public void FeedingASameKindPartFillsTheStarsAndTheStarGoesUp()
	{
		LoginToMenu();
		ServerPlayer().Level = 10;
		PlayerData.singleTon.playerLevel = 10;
		EquipInstance target = UnitChassis(), fed = GivePart("TANK-T01", 5);
		int money = ServerPlayer().Money;
		StrengthenManager screen = StrengthenScreen();
		Engine.Step();
		screen.UpgradeTank(target);
		Assert.True(RunUntil(() => screen.equipInfos[1].text != ""));
		Assert.False(target.CouldStarUp());
		Assert.True(screen.DisPart(fed));
		screen.gameObject.SendMessage("ConfirmDis");
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/") != null && screen.disassembleParts.Count == 0 && !UICamera.noFuckingControl), Sent());
		Assert.True(target.CouldStarUp());
		Assert.Equal("100%", screen.equipInfos[3].text);

		screen.StarUP();
		Assert.True(RunUntil(() => screen.upstarNeedMoney.text.EndsWith(" 2000")), Sent());
		Assert.True(screen.RootGroups[4].activeSelf);
		screen.gameObject.SendMessage("ConfirmStarUpTank");
		Assert.True(RunUntil(() => server.LastRequest("equip/upstar/") != null && !UICamera.noFuckingControl && screen.upstarGroups[1].activeSelf), Sent());

		Assert.Equal(1, ServerPlayer().Parts[target.webId].Star);
		Assert.Equal(1, target.starLevel);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		// 100 for the fed part's exp, 2000 for the first star
		Assert.Equal(money - 100 - 2000, ServerPlayer().Money);
		Assert.False(target.CouldStarUp());
	}

	[Fact]
	public void PurifyingADriverShowsTheRolledStatsAndKeepsThemWhenSaved()
	{
		LoginToMenu();
		ServerPlayer().Props["EPART"] = 5;
		ItemManager.singleTon.SetItemsCount(new Hashtable { { "EPART", "5" } }, false);
		EquipInstance driver = ClientPart(ServerPartId("DRV-D01"));
		int money = ServerPlayer().Money;
		StrengthenManager screen = StrengthenScreen();
		Engine.Step();

		screen.UpgradeEquip(driver);
		Assert.True(RunUntil(() => screen.RootGroups[1].activeSelf && screen.equipInfo1[2].text == "20/40"), screen.equipInfo1[2].text);
		Assert.EndsWith("500", SophisticatedArms.singleTon.mylabel.text);
		screen.gameObject.SendMessage("ConfirmUpgradeEquip1");
		Assert.True(RunUntil(() => screen.equipBtn[1].activeSelf && !screen.myMechArm.gameObject.activeSelf), Sent());

		Assert.Equal("elementary", server.LastRequest("equip/teqp/purify_preview/").Form["lv_type"]);
		Assert.Equal(money - 500, ServerPlayer().Money);
		Assert.Equal(money - 500, PlayerData.singleTon.playerMoney);
		Assert.Equal(4, ServerPlayer().Props["EPART"]);
		Assert.Equal(4, ItemManager.singleTon.myItemDic["EPART"].count);
		float armor = float.Parse(ServerPlayer().PurifyPending["amr"], System.Globalization.CultureInfo.InvariantCulture);
		Assert.Equal(armor == 20 ? "" : (armor - 20).ToString("+0.00;-0.00"), screen.equipUpdateInfo[2].text);
		Assert.Equal(20, driver.GetPropStandard("Armor_add"));

		screen.gameObject.SendMessage("SaveEquipInfo");
		Assert.True(RunUntil(() => server.LastRequest("equip/teqp/purify_confirm/") != null && screen.equipBtn[0].activeSelf), Sent());
		Assert.Equal(armor, (float)ServerPlayer().Parts[driver.webId].Purified[2]);
		Assert.Equal(armor, driver.GetPropStandard("Armor_add"));
		Assert.Equal(armor + "/40", screen.equipInfo1[2].text);
		Assert.False(screen.equipUpdate.activeSelf);
	}

	[Fact]
	public void EvolvingATankUsesASpareOfTheSameKind()
	{
		LoginToMenu();
		EquipInstance target = UnitChassis(), spare = GivePart("TANK-T01");
		int money = ServerPlayer().Money;
		StrengthenManager screen = StrengthenScreen();
		Engine.Step();

		screen.EvolveTank(target);
		Assert.True(RunUntil(() => screen.upgradeNeedMoney.text.EndsWith(" 1000")), Sent());
		Assert.True(screen.RootGroups[3].activeSelf);
		screen.gameObject.SendMessage("ConfirmEvolveTank");
		Assert.True(RunUntil(() => server.LastRequest("equip/evolution/") != null && !UICamera.noFuckingControl && screen.upgradeGroups[1].activeSelf), Sent());

		Assert.Equal(1, ServerPlayer().Parts[target.webId].Elv);
		Assert.False(ServerPlayer().Parts.ContainsKey(spare.webId));
		Assert.Equal(money - 1000, ServerPlayer().Money);
		Assert.Equal(money - 1000, PlayerData.singleTon.playerMoney);
		Assert.Equal(1, target.evolutionLevel);
		Assert.Null(ClientPart(spare.webId));
	}

	[Fact]
	public void DriverUpgradeUsesBooksAndRaisesTheDriverLevelAsTheServerComputed()
	{
		LoginToMenu();
		ServerPlayer().Level = 5;
		ServerPlayer().Props["UDRV_1"] = 3;
		PlayerData.singleTon.playerLevel = 5;
		ItemManager.singleTon.SetItemsCount(new Hashtable { { "UDRV_1", "3" } }, false);
		EquipInstance driver = ClientPart(ServerPartId("DRV-D01"));
		StrengthenManager screen = StrengthenScreen();
		Engine.Step();

		screen.UpgradeDriver(driver);
		Assert.True(RunUntil(() => screen.driverSurBookNum.text == "3" && screen.driverCurBookNum.text == "1"));
		Assert.True(screen.RootGroups[2].activeSelf);
		screen.gameObject.SendMessage("ConfirmUpgradeDriver");
		Assert.True(RunUntil(() => screen.driverSurBookNum.text == "2" && !UICamera.noFuckingControl), Sent());

		Assert.Equal("UDRV_1:1", server.LastRequest("equip/teqp/upgrade_driver/").Form["prop_use"]);
		Assert.Equal(2, ServerPlayer().Parts[driver.webId].Level);
		Assert.Equal(2, driver.myLevel);
		Assert.EndsWith("2", screen.driverInfo1[0].text);
		Assert.Equal(2, ItemManager.singleTon.myItemDic["UDRV_1"].count);
	}

	// ---- J12: parts warehouse (sell, extend storage) ----

	static PartManagementManager WarehouseSellScreen(int stroageType, int order = 1)
	{
		Scenes.IconTemplate();
		PartManagementManager.spOrder = order;
		PartManagementManager.stroageType = stroageType;
		return Scenes.Build<PartManagementManager>("PartManagementManager", m => {
			Transform t = m.transform;
			m.titleLabel1 = Scenes.Make<UILabel>("Title1", t);
			m.titleLabel2 = Scenes.Make<UILabel>("Title2", t);
			m.titleLabel3 = Scenes.Make<UILabel>("Title3", t);
			m.stroageDisplayer = Scenes.Build<WarehouseCountDisplayer>("Count", d => d.myTextMesh = Scenes.Make<UILabel>("Label", d.transform), t);
			m.stroageDisplayer2 = Scenes.Build<WarehouseCountDisplayer>("Count2", d => d.myTextMesh = Scenes.Make<UILabel>("Label", d.transform), t);
			m.shardIcon = Scenes.Many("ShardIcon", 3, t);
			m.sellRoot = Scenes.Make("SellRoot", t);
			m.upgradeTargetRootGO = Scenes.Make("UpgradeTargetRoot", t);
			m.exchangeRootGO = Scenes.Make("ExchangeRoot", t);
			m.labelGroup = Scenes.Make("LabelGroup", t);
			m.sellTipGroup = Scenes.Make("SellTip", m.sellRoot.transform);
			m.SellConfirmGroup = Scenes.Make("SellConfirm", m.sellRoot.transform);
			m.SellConfirmButtonLabel = Scenes.Make<UILabel>("SellConfirmLabel", m.SellConfirmGroup.transform);
			m.sellConformInfo = Scenes.Make<TextMesh>("SellInfo", m.SellConfirmGroup.transform);
			m.SellRootPanel = Scenes.Make<UIPanel>("SellPanel", m.sellRoot.transform);
			m.upgradeTargetPanel = Scenes.Make<UIPanel>("UpgradeTargetPanel", t);
			m.exchangeRootPanel = Scenes.Make<UIPanel>("ExchangePanel", t);
			m.sellPartRootTable = Scenes.Make<UITable>("SellTable", m.SellRootPanel.transform);
			m.sellPartRoot = m.sellPartRootTable.transform;
			GameObject row = Scenes.Make("SellPart", t);
			row.SetActive(false);
			row.AddComponent<BoxCollider>();
			SellPartDisplayer d2 = row.AddComponent<SellPartDisplayer>();
			d2.myTF = row.transform;
			d2.myHideWidgets = new UIWidget[0];
			d2.myIconAnchor = Scenes.Make("IconAnchor", row.transform).transform;
			d2.nameLabel = Scenes.Make<UILabel>("Name", row.transform);
			d2.priceLabel = Scenes.Make<UILabel>("Price", row.transform);
			d2.levelLabel = Scenes.Make<UILabel>("Level", row.transform);
			d2.infoLabel = Scenes.Many<UILabel>("Info", 3, row.transform);
			d2.bg = Scenes.Make<UISprite>("Bg", row.transform);
			d2.bg.spriteName = "newButton_part";
			d2.btnBg = Scenes.Many("ButtonBg", 2, row.transform);
			m.SellPartPrefab = d2;
			UpgradePages(m);
		});
	}

	// The warehouse's upgrade pages: target, parts to take apart, result.
	static void UpgradePages(PartManagementManager m)
	{
		Transform t = m.transform;
		m.modeSelectRoot = Scenes.Make("ModeSelect", t);
		m.upgradeDisassembleRootGO = Scenes.Make("DisassembleRoot", t);
		m.upgradeResultRootGO = Scenes.Make("ResultRoot", t);
		m.haveUpgradeTargetGroup = Scenes.Make("HaveTarget", t);
		m.haveNoUpgradeTargetGroup = Scenes.Make("NoTarget", t);
		m.upgradeModeSelectGroup = Scenes.Make("UpgradeMode", t);
		m.partUpgradeGroup = Scenes.Make("PartUpgrade", t);
		m.itemUpgradeGroup = Scenes.Make("ItemUpgrade", t);
		m.upgradeDisassembleNoPartGroup = Scenes.Make("NoPart", t);
		m.upgradeDisassemblePartGroup = Scenes.Make("PartGroup", t);
		m.canUpgradeGroup = Scenes.Make("CanUpgrade", t);
		m.cantUpgradeGroup = Scenes.Make("CantUpgrade", t);
		m.disassembleConformInfo = Scenes.Make<TextMesh>("DisInfo", t);
		m.upgradeDisassembleTotalXpLabel = Scenes.Make<TextMesh>("DisXp", t);
		m.upgradeDisassembleTotalCostLabel = Scenes.Make<TextMesh>("DisCost", t);
		m.upgradeResultTotalXpLabel = Scenes.Make<TextMesh>("ResultXp", t);
		m.upgradeResultTotalCostLabel = Scenes.Make<TextMesh>("ResultCost", t);
		m.upgradeEmulatior = Scenes.Build<UpgradeEmulator>("Emulator", e => {
			e.myTF = e.transform;
			e.iconBG = Scenes.Make<UITexture>("IconBG", e.transform);
			e.icon = Scenes.Make<UITexture>("Icon", e.transform);
			e.nameLabel = Scenes.Make<UILabel>("Name", e.transform);
			e.infoLabel = Scenes.Make<UILabel>("Info", e.transform);
			e.myPanel = Scenes.Make("Panel", e.transform);
			e.part_yes_group = Scenes.Make("Yes", e.transform);
			e.part_no_group = Scenes.Make("No", e.transform);
		}, t);
		m.upgradeDisassemblePanel = Scenes.Make<UIPanel>("DisPanel", m.upgradeDisassembleRootGO.transform);
		m.upgradeDisassembleTable = Scenes.Make<UITable>("DisTable", m.upgradeDisassemblePanel.transform);
		m.upgradeDisassembleRoot = m.upgradeDisassembleTable.transform;
		m.upgradeResultPanel = Scenes.Make<UIPanel>("ResultPanel", m.upgradeResultRootGO.transform);
		m.upgradeResultTable = Scenes.Make<UITable>("ResultTable", m.upgradeResultPanel.transform);
		m.upgradeResultRoot = m.upgradeResultTable.transform;
		GameObject row = Scenes.Make("DisRow", t);
		row.SetActive(false);
		row.AddComponent<BoxCollider>();
		DisassemblyPartDisplayer d = row.AddComponent<DisassemblyPartDisplayer>();
		d.myTF = row.transform;
		d.myHideWidgets = new UIWidget[0];
		d.iconBG = Scenes.Make<UITexture>("IconBG", row.transform);
		d.icon = Scenes.Make<UITexture>("Icon", row.transform);
		d.nameLabel = Scenes.Make<UILabel>("Name", row.transform);
		d.infoLabel1 = Scenes.Make<UILabel>("Info1", row.transform);
		d.infoLabel2 = Scenes.Make<UILabel>("Info2", row.transform);
		d.infoLabel3 = Scenes.Make<UILabel>("Info3", row.transform);
		d.bg = Scenes.Make<UISprite>("Bg", row.transform);
		d.bg.spriteName = "newButton_part";
		d.evolutionIcon = Scenes.Make<UISprite>("Evolution", row.transform);
		m.upgradeDisassemblePrefab = d;
		GameObject result = Scenes.Make("ResultRow", t);
		result.SetActive(false);
		DisassemblyResultDisplayer r = result.AddComponent<DisassemblyResultDisplayer>();
		r.myTF = result.transform;
		r.myHideWidgets = new UIWidget[0];
		r.iconBG = Scenes.Make<UITexture>("IconBG", result.transform);
		r.icon = Scenes.Make<UITexture>("Icon", result.transform);
		r.nameLabel = Scenes.Make<UILabel>("Name", result.transform);
		r.infoLabel1 = Scenes.Make<UILabel>("Info1", result.transform);
		r.infoLabel2 = Scenes.Make<UILabel>("Info2", result.transform);
		r.infoLabel3 = Scenes.Make<UILabel>("Info3", result.transform);
		r.evolutionIcon = Scenes.Make<UISprite>("Evolution", result.transform);
		m.upgradeResultPrefab = r;
		m.upgradeAnimSpt = UpgradeAnim(t);
	}

	[Fact]
	public void SellingADriverFromTheBarracksRemovesItAndPaysItsPrice()
	{
		LoginToMenu();
		string driverId = ServerPartId("DRV-D01");
		int money = ServerPlayer().Money;
		PartManagementManager screen = WarehouseSellScreen(2);
		Assert.True(RunUntil(() => screen.sellPartRoot.childCount == 1 && screen.stroageDisplayer.myTextMesh.text.EndsWith("1/10")));
		SellPartDisplayer row = screen.sellPartRoot.GetChild(0).GetComponent<SellPartDisplayer>();
		Assert.Equal(driverId, row.myEquip.webId);

		Tap(row.gameObject);
		Assert.Equal(new[] { row.myEquip }, screen.sellParts);
		Assert.EndsWith("100", screen.sellConformInfo.text);
		screen.gameObject.SendMessage("ConfirmSell");
		Assert.True(RunUntil(() => SentAndShows("equip/teqp/sell/")), Sent());

		Assert.Equal(driverId, server.LastRequest("equip/teqp/sell/").Form["tpkg_id_list"]);
		Assert.False(ServerPlayer().Parts.ContainsKey(driverId));
		Assert.Equal(money + 100, ServerPlayer().Money);
		Assert.Equal(money + 100, PlayerData.singleTon.playerMoney);
		Assert.Null(ClientPart(driverId));
		Assert.True(RunUntil(() => screen.sellPartRoot.childCount == 0 && screen.stroageDisplayer.myTextMesh.text.EndsWith("0/10")));
	}

	[Fact]
	public void TakingAPartApartFeedsItsExpToTheTarget()
	{
		LoginToMenu();
		ServerPlayer().Level = 5;
		PlayerData.singleTon.playerLevel = 5;
		EquipInstance fed = GivePart("TANK-T02", 3);
		EquipInstance target = PlayerData.singleTon.playerUnits[0].myParts[0];
		// The chassis stats the scene's part library lists.
		RandomEquipManager.singleTon.baseDataDic["Chassic"].basicProps = new[] { new BaseProp { key = "HP", name = "HP {value}" } };
		PartManagementManager.spEquip = target;
		PartManagementManager screen = WarehouseSellScreen(0, 2);
		Assert.True(RunUntil(() => screen.upgradeResultRootGO.activeSelf && screen.upgradeEmulatior.nameLabel.text != ""));

		screen.StartCoroutine(screen.StartUpgradDisassemble());
		Assert.True(RunUntil(() => screen.upgradeDisassembleRoot.childCount > 0 && screen.upgradeDisassembleRoot.GetChild(0).GetComponent<DisassemblyPartDisplayer>().intied));
		DisassemblyPartDisplayer row = screen.upgradeDisassembleRoot.GetComponentsInChildren<DisassemblyPartDisplayer>().Single(r => r.myEquip == fed);
		Assert.Equal(1, screen.upgradeDisassembleRoot.childCount);
		Tap(row.gameObject);
		Assert.Equal(new[] { fed }, screen.disassembleParts);
		Assert.EndsWith("60", screen.upgradeDisassembleTotalXpLabel.text);
		screen.StartUpgradeResult(false);
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/preview/") != null && screen.upgradeResultRoot.childCount == 1), Sent());
		Assert.Contains("→ 2/", screen.upgradeEmulatior.infoLabel.text);

		screen.gameObject.SendMessage("ConfirmDis");
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/") != null && screen.disassembleParts.Count == 0 && !UICamera.noFuckingControl), Sent());
		Assert.Equal(fed.webId, server.LastRequest("equip/upgrade/").Form["dis_part_list"]);
		Assert.False(ServerPlayer().Parts.ContainsKey(fed.webId));
		Assert.Equal(2, ServerPlayer().Parts[target.webId].Level);
		Assert.Equal(2, target.myLevel);
		Assert.Null(ClientPart(fed.webId));
		Assert.Equal(0, screen.upgradeResultRoot.childCount);
	}

	[Fact]
	public void ExtendingTheGarageTakesTheShownGemsAndAddsPlaces()
	{
		LoginToMenu();
		int gem = ServerPlayer().Gem, max = PlayerData.singleTon.GetPlayerPartsMax(0), price = PlayerData.extendPrice[0];
		Tap(Scenes.Make<ExtendStroage>("ExtendButton").gameObject);
		Assert.True(RunUntil(() => Scenes.PopupText() != null));
		TapPopupButton(LocLang.GetLocString("_Yes"));
		Assert.True(RunUntil(() => PlayerData.singleTon.GetPlayerPartsMax(0) > max), Sent());

		Assert.Equal("epkg", server.LastRequest("equip/extpkg/").Form["p_type"]);
		Assert.Equal(gem - price, ServerPlayer().Gem);
		Assert.Equal(gem - price, PlayerData.singleTon.playerGem);
		Assert.Equal(max + PlayerData.extendSize[0], PlayerData.singleTon.GetPlayerPartsMax(0));
		Assert.Equal(ServerPlayer().PackageSize[0], PlayerData.singleTon.GetPlayerPartsMax(0));
		Assert.True(PlayerData.extendPrice[0] > price);
	}

	[Fact]
	public void ExtendingWithoutEnoughGemsSendsNothing()
	{
		LoginToMenu();
		ServerPlayer().Gem = 0;
		PlayerData.singleTon.playerGem = 0;
		int max = PlayerData.singleTon.GetPlayerPartsMax(0);
		Tap(Scenes.Make<ExtendStroage>("ExtendButton").gameObject);
		Assert.True(RunUntil(() => Scenes.PopupText() != null));
		TapPopupButton(LocLang.GetLocString("_Yes"));
		// The game's gem-low popup, which offers the top-up.
		Assert.True(RunUntil(() => PopupManager.singleTon.curCall != null && PopupManager.singleTon.curCall.callBackMethod == "TestAddGem"));
		Engine.RunFor(1f);

		Assert.Null(server.LastRequest("equip/extpkg/"));
		Assert.Equal(max, PlayerData.singleTon.GetPlayerPartsMax(0));
		Assert.Equal(30, ServerPlayer().PackageSize[0]);
	}

	// ---- J13: assemble a unit (one-key equip) ----

	static UnityAssemblyManager AssemblyScreen()
	{
		Scenes.IconTemplate();
		return Scenes.Build<UnityAssemblyManager>("UnityAssemblyManager", a => {
			Transform t = a.transform;
			a.unitSelectRoot = Scenes.Make("UnitSelectRoot", t);
			a.unitAssemblyRoot = Scenes.Make("UnitAssemblyRoot", t);
			a.unitChangePartRoot = Scenes.Make("UnitChangePartRoot", t);
			a.unitChangePartRoot.SetActive(false);
			a.SelectablePartRootPanel = Scenes.Make<UIPanel>("SelectablePanel", a.unitChangePartRoot.transform);
			a.selectablePartRootTable = Scenes.Make<UITable>("SelectableTable", a.SelectablePartRootPanel.transform);
			a.selectablePartRoot = a.selectablePartRootTable.transform;
			GameObject unit = Scenes.Make("UnitBase", t);
			unit.SetActive(false);
			a.unitBasePrefab = unit.AddComponent<Unit>();
			a.displayPosition = Scenes.Make("DisplayPosition", t).transform;
			a.unitCreatPosition = Scenes.Make("UnitCreatPosition", t).transform;
			a.myTagDisplayer = Scenes.Make<UnitTagDisplayer>("Tags", t);
			a.starAnchor = Scenes.Make("StarAnchor", t).transform;
			a.flagAnchor = Scenes.Make("FlagAnchor", t).transform;
			a.meshBGAnchor = Scenes.Make("MeshBGAnchor", t).transform;
			a.equipingPartDisplayers = Enumerable.Range(0, 6).Select(i => Scenes.Build<EquipingPartDisplayer>("Slot" + i, d => {
				d.myIndex = i;
				d.lockSprite = Scenes.Make("Lock", d.transform);
				d.nameLabel = Scenes.Make<UILabel>("Name", d.transform);
				d.levelLabel = Scenes.Make<UILabel>("Level", d.transform);
				d.infoLabels = Scenes.Many<UILabel>("Info", 3, d.transform);
				d.namelabelFixer = Scenes.Make<AutoSinkFixer>("NameFixer", d.transform);
				d.namelabelFixer.myLabel = d.nameLabel;
				d.unEquipButton = Scenes.Make("UnEquip", d.transform);
				d.myIcon = Scenes.Make<GenricIcon>("Icon", d.transform);
				d.myNullIcon = Scenes.Make("NullIcon", d.transform);
			}, a.unitAssemblyRoot.transform)).ToArray();
			a.uitPropDisplayer = Scenes.Many<UILabel>("Prop", 8, a.unitAssemblyRoot.transform);
			a.uitEBuffDisplayer = Scenes.Many<UILabel>("EBuff", 3, a.unitAssemblyRoot.transform);
		});
	}

	[Fact]
	public void OneKeyEquipPutsTheLooseDriverOnTheUnit()
	{
		LoginToMenu();
		string driverId = ServerPartId("DRV-D01");
		UnityAssemblyManager screen = AssemblyScreen();
		screen.curUnitEditing = PlayerData.singleTon.playerUnits[0];
		screen.curUnitIndex = 0;
		Engine.Step();

		screen.gameObject.SendMessage("OneClickEquip");
		Assert.True(RunUntil(() => screen.curUnitEditing.myParts.Count > 5 && screen.curUnitEditing.myParts[5]), "one key: " + Scenes.PopupText());

		Assert.Equal(driverId, ServerPlayer().Tanks["0"]["5"]);
		Assert.Equal(driverId, screen.curUnitEditing.myParts[5].webId);
		Assert.Empty(PlayerData.singleTon.GetAllParts(false, "Driver"));
		Assert.Equal(screen.curUnitEditing.myParts[5].RefleshNguiColorName(false), screen.equipingPartDisplayers[5].nameLabel.text);
	}

	UnityAssemblyManager EditFirstUnit()
	{
		UnityAssemblyManager screen = AssemblyScreen();
		screen.menu = Scenes.Many("Menu", 2, screen.transform);
		screen.btn = Scenes.Many("MenuButton", 2, screen.transform);
		screen.back = Scenes.Make("Back", screen.transform);
		screen.curUnitEditing = PlayerData.singleTon.playerUnits[0];
		screen.curUnitIndex = 0;
		Engine.Step();
		screen.ResetData();
		return screen;
	}

	[Fact]
	public void PuttingOnAndTakingOffADriverIsSentForThatUnit()
	{
		LoginToMenu();
		EquipInstance driver = ClientPart(ServerPartId("DRV-D01"));
		UnityAssemblyManager screen = EditFirstUnit();

		// The part picker of the driver slot, the driver tapped in it.
		screen.selectingPartIndex = 5;
		screen.StartCoroutine(screen.ChangePart(driver));
		Assert.True(RunUntil(() => server.LastRequest("equip/teqp/setup/") != null && ServerPlayer().Tanks["0"].ContainsKey("5")), Sent());
		Assert.Equal("0", server.LastRequest("equip/teqp/setup/").Form["tank_id"]);
		Assert.Equal(driver.webId, ServerPlayer().Tanks["0"]["5"]);
		Assert.Same(driver, screen.curUnitEditing.myParts[5]);
		Assert.Empty(PlayerData.singleTon.GetAllParts(false, "Driver"));
		Assert.Equal(driver.RefleshNguiColorName(false), screen.equipingPartDisplayers[5].nameLabel.text);

		UnequipPart off = Scenes.Make<UnequipPart>("UnEquip5", screen.equipingPartDisplayers[5].transform);
		off.gameObject.AddComponent<BoxCollider>();
		off.myIndex = 5;
		Tap(off.gameObject);
		Assert.True(RunUntil(() => server.LastRequest("equip/teqp/unsetup/") != null && !ServerPlayer().Tanks["0"].ContainsKey("5")), Sent());
		Assert.Equal(driver.webId, server.LastRequest("equip/teqp/unsetup/").Form["tpkg_id"]);
		Assert.Null(screen.curUnitEditing.myParts[5]);
		Assert.Equal(new[] { driver }, PlayerData.singleTon.GetAllParts(false, "Driver"));
	}

	[Fact]
	public void PaintingTheUnitSendsTheChosenCoatAndPaysForIt()
	{
		LoginToMenu();
		int money = ServerPlayer().Money;
		EquipInstance chassis = UnitChassis();
		UnityAssemblyManager screen = EditFirstUnit();

		screen.StartCoroutine(screen.MoveToObj());
		Engine.RunFor(0.5f);
		// The colour menu it slid in.
		Scenes.Make<ChooseColor>("ColorMenu", screen.menu[1].transform);
		ColorBtn red = Scenes.Make<ColorBtn>("Red", screen.menu[1].transform);
		red.gameObject.AddComponent<BoxCollider>();
		red.myKey = "c2";
		Assert.Equal("c1", ChooseColor.singleTon.myKey);
		Tap(red.gameObject);
		Assert.Equal("c2", screen.newColor.key);
		screen.SaveColor();
		Assert.True(RunUntil(() => server.LastRequest("equip/set_coat/") != null && screen.back.activeSelf), Sent());

		Assert.Equal(chassis.webId, server.LastRequest("equip/set_coat/").Form["des_id"]);
		Assert.Equal("c2", server.LastRequest("equip/set_coat/").Form["coat_id"]);
		Assert.Equal("c2", ServerPlayer().Parts[chassis.webId].Coat);
		Assert.Equal(money - PlayerData.singleTon.ColorDic["c2"].cost, ServerPlayer().Money);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
	}

	[Fact]
	public void PuttingAnotherChassisOnTheUnitKeepsItsOtherParts()
	{
		LoginToMenu();
		EquipInstance old = UnitChassis(), chassis = GivePart("TANK-T02");
		string turret = ServerPlayer().Tanks["0"]["1"];
		UnityAssemblyManager screen = EditFirstUnit();
		screen.SelectColor(PlayerData.singleTon.ColorDic["c1"]);

		screen.selectingPartIndex = 0;
		screen.StartCoroutine(screen.ChangePart(chassis));
		Assert.True(RunUntil(() => server.LastRequest("equip/assemble/") != null && ServerPlayer().Tanks["0"]["c"] == chassis.webId), Sent());

		Assert.Equal("0", server.LastRequest("equip/assemble/").Form["tank_id"]);
		Assert.Equal("c1", server.LastRequest("equip/assemble/").Form["coat_id"]);
		Assert.Equal(turret, ServerPlayer().Tanks["0"]["1"]);
		Assert.Same(chassis, screen.curUnitEditing.myParts[0]);
		Assert.Equal(turret, screen.curUnitEditing.myParts[1].webId);
		Assert.Contains(old, PlayerData.singleTon.GetAllParts(false, "Chassic"));
		Assert.DoesNotContain(chassis, PlayerData.singleTon.GetAllParts(false, "Chassic"));
		Assert.Equal(chassis.RefleshNguiColorName(false), screen.equipingPartDisplayers[0].nameLabel.text);
	}

	// ---- J33: shard snatch (combine shards into a part) ----

	static DuoBaoManager ShardSnatchScreen(string path)
	{
		Scenes.IconTemplate();
		DuoBaoManager.in_ToDuoBaoPath = path;
		DuoBaoManager.attackScreenReturn = false;
		return Scenes.Build<DuoBaoManager>("DuoBaoManager", m => {
			Transform t = m.transform;
			m.shardShowRoot = Scenes.Make("ShardShow", t);
			m.qiangDuoRoot = Scenes.Make("QiangDuo", t);
			m.shardDisplayRootTable = Scenes.Make<UITable>("ShardTable", m.shardShowRoot.transform);
			m.shardDisplayRoot = m.shardDisplayRootTable.transform;
			GameObject card = Scenes.Make("ShardCard", t);
			card.SetActive(false);
			DuoBaoShardDisplayer d = card.AddComponent<DuoBaoShardDisplayer>();
			d.myTF = card.transform;
			d.iconBG = Scenes.Make<UITexture>("IconBG", card.transform);
			d.icon = Scenes.Make<UITexture>("Icon", card.transform);
			d.nameLabel = Scenes.Make<UILabel>("Name", card.transform);
			d.infoLabel1 = Scenes.Make<UILabel>("Owned", card.transform);
			d.infoLabel2 = Scenes.Make<UILabel>("Need", card.transform);
			GameObject combine = Scenes.Make("Combine", card.transform);
			combine.AddComponent<BoxCollider>();
			d.heChengButtonLabel = Scenes.Make<UILabel>("Label", combine.transform);
			d.qingDuoButtonLabel = Scenes.Make<UILabel>("SnatchLabel", Scenes.Make("Snatch", card.transform).transform);
			d.bg = Scenes.Make<UISprite>("Bg", card.transform);
			m.shardDisplayPrefab = d;
		});
	}

	[Fact]
	public void CombiningEnoughShardsBuildsThePart()
	{
		LoginToMenu();
		ServerPlayer().Chips["TANK-G01"] = 12;
		PlayerData.singleTon.SetShardsCount(new Hashtable { { "TANK-G01", "12" } });
		int parts = ServerPlayer().Parts.Count;
		// The turret stats the scene's part library lists.
		RandomEquipManager.singleTon.baseDataDic["Turret"].basicProps = new[] { new BaseProp { key = "damage1" } };
		DuoBaoManager screen = ShardSnatchScreen("Turret");
		Engine.Run(2);
		DuoBaoShardDisplayer card = screen.shardDisplayRoot.GetComponentsInChildren<DuoBaoShardDisplayer>().First(c => c.myShard.myShardIndex == "TANK-G01");
		Assert.True(card.heChengButtonLabel.transform.parent.collider.enabled);
		Assert.EndsWith("12", card.infoLabel1.text);

		card.gameObject.SendMessage("OnClickButHeCheng");
		Assert.True(RunUntil(() => SentAndShows("equip/synth_tchip/")), Sent());

		Assert.Equal("TANK-G01", server.LastRequest("equip/synth_tchip/").Form["tchip_id"]);
		Assert.Equal(2, ServerPlayer().Chips["TANK-G01"]);
		Assert.Equal(parts + 1, ServerPlayer().Parts.Count);
		string newId = ServerPlayer().Parts.Keys.Last();
		Assert.Single(PlayerData.singleTon.playerParts, e => e.webId == newId);
		Assert.Contains(ClientPart(newId).RefleshName(), Scenes.PopupText());
		Assert.Equal(2, PlayerData.singleTon.partShardsDic["TANK-G01"].myShardCount);
		Engine.Run(2);
		card = screen.shardDisplayRoot.GetComponentsInChildren<DuoBaoShardDisplayer>().First(c => c.myShard.myShardIndex == "TANK-G01");
		Assert.False(card.heChengButtonLabel.transform.parent.collider.enabled);
	}
}
