/*
 * Plays the equipment screens end to end against the test server. Each test edits the server's
 * player record and logs in again so the client reloads it. It then taps from the lobby into the
 * warehouse, strengthen, unit assembly, sweep or shard snatch screens. Finally it checks the form
 * the game sent and that server state and client state agree. The helpers navigate between
 * screens, wait until the game is idle (Settle), and find the same part on either side by its web
 * id. Sent builds the failure message used by the waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Strengthen a part, parts warehouse, assemble a unit, shard snatch.
public class EquipmentTests : GameTest
{
	public EquipmentTests(ServerFixture f) : base(f) { }

	// True once the game sent this address and shows a popup other than the waiting spinner.
	bool SentAndShows(string path)
	{
		// The PopupManager check comes before curCall, so a scene without the manager yields false
		// rather than throwing.
		return server.LastRequest(path) != null && PopupManager.singleTon && PopupManager.singleTon.curCall != null && PopupManager.singleTon.curCall.kind != "Asshole";
	}

	string Sent()
	{
		// Takes the paths of the last three requests, or all of them when fewer were made (Skip
		// with a negative count skips nothing), and adds the current popup text.
		return string.Join(",", server.RequestLog.Skip(server.RequestLog.Count - 3).Select(r => r.Path)) + " popup: " + Scenes.PopupText();
	}

	static EquipInstance ClientPart(string id)
	{
		// Returns null when the client holds no part with this web id; the tests rely on that to
		// check that a consumed or sold part is gone.
		return PlayerData.singleTon.GetAllParts(true, null).FirstOrDefault(e => e.webId == id);
	}

	string ServerPartId(string type)
	{
		// First throws if the server player owns no part of this type; with several, the first in
		// the dictionary's order wins.
		return ServerPlayer().Parts.Values.First(p => p.Type == type).Id;
	}

	// ---- Strengthen a part ----

	// A part the player gets on the server, as the game has it after the next login.
	EquipInstance GivePart(string type, int level = 1)
	{
		GameServer.Part part = ServerPlayer().AddPart(type);
		// The level is set before LogInAgain, so the client's copy, which is read at login,
		// already carries it.
		part.Level = level;
		LogInAgain();
		return ClientPart(part.Id);
	}

	EquipInstance UnitChassis()
	{
		// The first part of the first unit; the tests treat it as the unit's chassis and as the
		// default strengthen target.
		return PlayerData.singleTon.playerUnits[0].myParts[0];
	}

	// Runs until the loader is idle and the game's requests are answered.
	static void Settle()
	{
		// One step comes first so that a tap's effects can start before the idle check; otherwise
		// the wait could pass at once on the state from before the tap.
		Engine.Step();
		Assert.True(RunUntil(() => !ApplicationLoader.loading && !Engine.Busy));
	}

	static PartManagementManager Warehouse(string lobbyButton)
	{
		Tap(lobbyButton);
		// Waits for the level name, the screen's singleton and the loader flag together, then
		// settles so the list's requests are answered before the caller reads the screen.
		Assert.True(RunUntil(() => Application.loadedLevelName == "PartManagement" && PartManagementManager.singleTon && !ApplicationLoader.loading));
		Settle();
		return PartManagementManager.singleTon;
	}

	// From the lobby to the warehouse's list (or the list of another tab), then a row's upgrade or evolve button.
	static StrengthenManager Strengthen(string lobbyButton, EquipInstance part, string rowButton, string tab = null)
	{
		PartManagementManager warehouse = Warehouse(lobbyButton);
		// The tab is optional; null keeps the tab the warehouse opens on.
		if (tab != null) {
			Tap(tab);
			Settle();
		}
		UpgradeTargetDisplayer row = null;
		// Rows are matched by reference to the client's EquipInstance. The assignment inside the
		// predicate keeps the match for the tap below, and the wait covers rows that appear only
		// after the list fills.
		Assert.True(RunUntil(() => (row = warehouse.upgradeTargetRoot.GetComponentsInChildren<UpgradeTargetDisplayer>().FirstOrDefault(r => r.myEquip == part)) != null));
		Tap(row.transform.Find(rowButton).gameObject);
		Settle();
		return StrengthenManager.singleTon;
	}

	// The add-parts button's list of parts to feed: the part (the list's only one, rarity 1) ticked by the
	// tick-all box of its rarity, then back to the tank.
	static void Feed(StrengthenManager screen, EquipInstance part)
	{
		Tap("AddParts");
		Assert.True(RunUntil(() => screen.upgradeDisassembleRoot.GetComponentsInChildren<StrengthenPartDisplayer>().Any(r => r.myEquip == part)));
		Tap("FeedAll0");
		// Comparing against a one-element array checks that the tick-all box selected exactly this
		// part and nothing else.
		Assert.Equal(new[] { part }, screen.disassembleParts);
		Tap("PartsDone");
		Settle();
	}

	[Fact]
	public void FeedingAPartPreviewsThenRaisesTheTankLevel()
	{
		LoginToMenu();
		// The player level goes up before GivePart, whose re-login carries it to the client along
		// with the new part.
		ServerPlayer().Level = 5;
		EquipInstance fed = GivePart("TANK-T02", 3), target = UnitChassis();
		StrengthenManager screen = Strengthen("GarageButton", target, "Upgrade");
		// Before feeding, the screen's level field ends in 1, the target's starting level.
		Assert.True(RunUntil(() => screen.equipInfos[1].text.EndsWith("1")), Sent());
		Feed(screen, fed);
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/preview/") != null && screen.equipUpgradeInfos[2].text != ""), Sent());
		Assert.Equal(fed.webId, server.LastRequest("equip/upgrade/preview/").Form["dis_part_list"]);
		// The preview has been shown, yet the server level is still 1: previewing changes nothing.
		Assert.Equal(1, ServerPlayer().Parts[target.webId].Level);
		string gain = screen.equipUpgradeInfos[2].text;

		Tap("UpgradeConfirm");
		// The wait ends only once the request is logged, the fed list is emptied and input control
		// is back, so the asserts run after the screen has applied the answer.
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/") != null && screen.disassembleParts.Count == 0 && !UICamera.noFuckingControl), Sent());
		int level = ServerPlayer().Parts[target.webId].Level;
		// The previewed gain must equal the levels actually gained; for example, a new level of 3
		// must have been previewed as +2.
		Assert.Equal("+" + (level - 1), gain);
		Assert.False(ServerPlayer().Parts.ContainsKey(fed.webId));
		Assert.Equal(level, target.myLevel);
		Assert.Null(ClientPart(fed.webId));
		// Concatenating with an empty string turns the level into text for the suffix check.
		Assert.EndsWith("" + level, screen.equipInfos[1].text);
	}

	[Fact]
	public void FeedingASameKindPartFillsTheStarsAndTheStarGoesUp()
	{
		LoginToMenu();
		ServerPlayer().Level = 10;
		EquipInstance fed = GivePart("TANK-T01", 5), target = UnitChassis();
		int money = ServerPlayer().Money;
		StrengthenManager screen = Strengthen("GarageButton", target, "Upgrade");
		Assert.True(RunUntil(() => screen.equipInfos[1].text != ""));
		// Before feeding, the target cannot star up; after one same-kind part the star bar reads
		// 100% and it can.
		Assert.False(target.CouldStarUp());
		Feed(screen, fed);
		Tap("UpgradeConfirm");
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/") != null && screen.disassembleParts.Count == 0 && !UICamera.noFuckingControl), Sent());
		Assert.True(target.CouldStarUp());
		Assert.Equal("100%", screen.equipInfos[3].text);

		Tap("StarUpButton");
		// The shown star-up cost must end in 2000, the same figure the money check below
		// subtracts.
		Assert.True(RunUntil(() => screen.upstarNeedMoney.text.EndsWith(" 2000")), Sent());
		Assert.True(screen.RootGroups[4].activeSelf);
		Tap("StarUpConfirm");
		Assert.True(RunUntil(() => server.LastRequest("equip/upstar/") != null && !UICamera.noFuckingControl && screen.upstarGroups[1].activeSelf), Sent());

		Assert.Equal(1, ServerPlayer().Parts[target.webId].Star);
		Assert.Equal(1, target.starLevel);
		// After the answer, client money must match the server.
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		// 100 for the fed part's exp, 2000 for the first star
		Assert.Equal(money - 100 - 2000, ServerPlayer().Money);
		Assert.False(target.CouldStarUp());
	}

	[Fact]
	public void PurifyingAnArmShowsTheRolledStatsAndKeepsThemWhenSaved()
	{
		LoginToMenu();
		// Five EPART items are placed on the server; one purify uses one, so 4 are expected on
		// both sides.
		ServerPlayer().Props["EPART"] = 5;
		ServerPlayer().Level = 2;
		LogInAgain();
		EquipInstance arm = ClientPart(ServerPartId("TANK-S01"));
		int money = ServerPlayer().Money;
		// The garage's Arms tab lists the arms; an arm's upgrade opens its refine page.
		StrengthenManager screen = Strengthen("GarageButton", arm, "Upgrade", "Tab1");
		// The armor stat shows as value over 20, here 10/20, and the purify price label ends in
		// 500, the amount the money check subtracts.
		Assert.True(RunUntil(() => screen.RootGroups[1].activeSelf && screen.equipInfo1[2].text == "10/20" && SophisticatedArms.singleTon.mylabel.text != ""), screen.equipInfo1[2].text);
		Assert.EndsWith("500", SophisticatedArms.singleTon.mylabel.text);
		Tap("Purify");
		// The purify answer shows the save button and hides the arm view; the rolled values stay
		// pending in the server's PurifyPending until saved.
		Assert.True(RunUntil(() => screen.equipBtn[1].activeSelf && !screen.myMechArm.gameObject.activeSelf), Sent());

		Assert.Equal("elementary", server.LastRequest("equip/teqp/purify_preview/").Form["lv_type"]);
		Assert.Equal(money - 500, ServerPlayer().Money);
		Assert.Equal(money - 500, PlayerData.singleTon.playerMoney);
		Assert.Equal(4, ServerPlayer().Props["EPART"]);
		Assert.Equal(4, ItemManager.singleTon.myItemDic["EPART"].count);
		// The pending armor arrives as text and is parsed with the invariant culture, so a decimal
		// point reads the same under any locale.
		float armor = float.Parse(ServerPlayer().PurifyPending["amr"], System.Globalization.CultureInfo.InvariantCulture);
		// The difference field is empty when the roll equals the current 10, and otherwise signed
		// with two decimals: a roll of 12.5 must show +2.50, and a roll of 8 must show -2.00.
		Assert.Equal(armor == 10 ? "" : (armor - 10).ToString("+0.00;-0.00"), screen.equipUpdateInfo[2].text);
		// Until saved, the part's armor stays 10.
		Assert.Equal(10, arm.GetPropStandard("Armor_add"));

		Tap("PurifySave");
		Assert.True(RunUntil(() => server.LastRequest("equip/teqp/purify_confirm/") != null && screen.equipBtn[0].activeSelf), Sent());
		// After saving, the third purified value on the server and the client's Armor_add both
		// equal the pending roll, and the label shows it over 20.
		Assert.Equal(armor, (float)ServerPlayer().Parts[arm.webId].Purified[2]);
		Assert.Equal(armor, arm.GetPropStandard("Armor_add"));
		Assert.Equal(armor + "/20", screen.equipInfo1[2].text);
		Assert.False(screen.equipUpdate.activeSelf);
	}

	[Fact]
	public void UpgradeItemsFedThroughTheItemPanelRaiseTheTankExp()
	{
		LoginToMenu();
		ServerPlayer().Level = 5;
		LogInAgain();
		EquipInstance target = UnitChassis();
		int money = ServerPlayer().Money, held = ServerPlayer().Props["UPART_1"];
		StrengthenManager screen = Strengthen("GarageButton", target, "Upgrade");
		Tap("UseItems");
		Tap("Item_UPART_1");
		Tap("ItemAdd");
		// One ItemAdd tap after picking the item must show 2 in the count label; the step lets the
		// label refresh before it is read.
		Engine.Step();
		Assert.Equal("2", GameObject.Find("ItemCount").GetComponent<UILabel>().text);
		Tap("ItemConfirm");
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/") != null && !UICamera.noFuckingControl && !screen.itemUpgradeGroup.activeSelf), Sent());

		// The item upgrade goes to the same upgrade address as feeding parts, but its form carries
		// prop_id and num instead.
		Assert.Equal("UPART_1", server.LastRequest("equip/upgrade/").Form["prop_id"]);
		Assert.Equal("2", server.LastRequest("equip/upgrade/").Form["num"]);
		Assert.Equal(held - 2, ServerPlayer().Props["UPART_1"]);
		Assert.Equal(held - 2, ItemManager.singleTon.myItemDic["UPART_1"].count);
		// 2 × 50 exp: level 2 (50) and half of the next
		Assert.Equal(2, ServerPlayer().Parts[target.webId].Level);
		Assert.Equal(50, ServerPlayer().Parts[target.webId].Exp);
		Assert.Equal(2, target.myLevel);
		// The server charges 100 for this upgrade, and the client shows the same money.
		Assert.Equal(money - 100, ServerPlayer().Money);
		Assert.Equal(money - 100, PlayerData.singleTon.playerMoney);
	}

	[Fact]
	public void EvolvingATankUsesASpareOfTheSameKind()
	{
		LoginToMenu();
		// The spare has the same type as the chassis, and the evolve consumes it.
		EquipInstance spare = GivePart("TANK-T01"), target = UnitChassis();
		int money = ServerPlayer().Money;
		StrengthenManager screen = Strengthen("GarageButton", target, "Evolve");
		// The shown cost ending in 1000 is what the money checks below subtract.
		Assert.True(RunUntil(() => screen.upgradeNeedMoney.text.EndsWith(" 1000")), Sent());
		Assert.True(screen.RootGroups[3].activeSelf);
		Tap("EvolveConfirm");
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
		// Three UDRV_1 books are placed on the server. The screen shows 3 held and 1 to use, and
		// one confirm sends UDRV_1:1 and leaves 2.
		ServerPlayer().Props["UDRV_1"] = 3;
		LogInAgain();
		EquipInstance driver = ClientPart(ServerPartId("DRV-D01"));
		StrengthenManager screen = Strengthen("BarracksButton", driver, "Upgrade");
		Assert.True(RunUntil(() => screen.driverSurBookNum.text == "3" && screen.driverCurBookNum.text == "1"));
		Assert.True(screen.RootGroups[2].activeSelf);
		Tap("DriverConfirm");
		Assert.True(RunUntil(() => screen.driverSurBookNum.text == "2" && !UICamera.noFuckingControl), Sent());

		Assert.Equal("UDRV_1:1", server.LastRequest("equip/teqp/upgrade_driver/").Form["prop_use"]);
		Assert.Equal(2, ServerPlayer().Parts[driver.webId].Level);
		Assert.Equal(2, driver.myLevel);
		Assert.EndsWith("2", screen.driverInfo1[0].text);
		Assert.Equal(2, ItemManager.singleTon.myItemDic["UDRV_1"].count);
	}

	// ---- Parts warehouse (sell, extend storage) ----

	[Fact]
	public void SellingADriverFromTheBarracksRemovesItAndPaysItsPrice()
	{
		LoginToMenu();
		string driverId = ServerPartId("DRV-D01");
		int money = ServerPlayer().Money;
		PartManagementManager screen = Warehouse("BarracksButton");
		Tap("SellButton");
		// The storage label ends in 1/10 because the driver is the only part listed for sale;
		// after the sale it reads 0/10.
		Assert.True(RunUntil(() => screen.sellRoot.activeSelf && screen.sellPartRoot.childCount == 1 && screen.stroageDisplayer.myTextMesh.text.EndsWith("1/10")));
		SellPartDisplayer row = screen.sellPartRoot.GetChild(0).GetComponent<SellPartDisplayer>();
		Assert.Equal(driverId, row.myEquip.webId);

		// the tick-all box of the lowest rarity ticks the row
		Tap("SellAll0");
		Assert.Equal(new[] { row.myEquip }, screen.sellParts);
		Assert.EndsWith("100", screen.sellConformInfo.text);
		Tap("ConfirmSell");
		// SentAndShows waits for the result popup rather than the spinner, so the sale's answer
		// has been applied.
		Assert.True(RunUntil(() => SentAndShows("equip/teqp/sell/")), Sent());

		Assert.Equal(driverId, server.LastRequest("equip/teqp/sell/").Form["tpkg_id_list"]);
		Assert.False(ServerPlayer().Parts.ContainsKey(driverId));
		Assert.Equal(money + 100, ServerPlayer().Money);
		Assert.Equal(money + 100, PlayerData.singleTon.playerMoney);
		Assert.Null(ClientPart(driverId));
		// The list and storage count refresh after the answer, so they are waited on rather than
		// checked at once.
		Assert.True(RunUntil(() => screen.sellPartRoot.childCount == 0 && screen.stroageDisplayer.myTextMesh.text.EndsWith("0/10")));
	}

	[Fact]
	public void TakingAPartApartFeedsItsExpToTheTarget()
	{
		LoginToMenu();
		ServerPlayer().Level = 5;
		EquipInstance fed = GivePart("TANK-T02", 3), target = UnitChassis();
		// The part's popup asks the warehouse to open on its upgrade.
		PartManagementManager.spEquip = target;
		PartManagementManager.spOrder = 2;
		PartManagementManager.stroageType = 0;
		PartManagementManager screen = Warehouse("GarageButton");
		// Waiting for the emulator's name shows that the target has loaded into the upgrade view
		// before materials are added.
		Assert.True(RunUntil(() => screen.upgradeResultRootGO.activeSelf && screen.upgradeEmulatior.nameLabel.text != ""));

		Tap("AddMaterials");
		// The first row's intied flag is awaited so the list has finished filling; Single then
		// fails if the fed part is missing or appears twice.
		Assert.True(RunUntil(() => screen.upgradeDisassembleRoot.childCount > 0 && screen.upgradeDisassembleRoot.GetChild(0).GetComponent<DisassemblyPartDisplayer>().intied));
		DisassemblyPartDisplayer row = screen.upgradeDisassembleRoot.GetComponentsInChildren<DisassemblyPartDisplayer>().Single(r => r.myEquip == fed);
		Assert.Equal(1, screen.upgradeDisassembleRoot.childCount);
		// the tick-all box of rarity 1 ticks the row
		Tap("DisAll0");
		Assert.Equal("newButton_part_selected", row.bg.spriteName);
		Assert.Equal(new[] { fed }, screen.disassembleParts);
		// The level-3 TANK-T02 is worth 60 exp here, which takes the level-1 target to level 2, as
		// the preview and the server both show.
		Assert.EndsWith("60", screen.upgradeDisassembleTotalXpLabel.text);
		Tap("MaterialsDone");
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/preview/") != null && screen.upgradeResultRoot.childCount == 1), Sent());
		Assert.Contains("→ 2/", screen.upgradeEmulatior.infoLabel.text);

		Tap("ConfirmDis");
		Assert.True(RunUntil(() => server.LastRequest("equip/upgrade/") != null && screen.disassembleParts.Count == 0 && !UICamera.noFuckingControl), Sent());
		Assert.Equal(fed.webId, server.LastRequest("equip/upgrade/").Form["dis_part_list"]);
		Assert.False(ServerPlayer().Parts.ContainsKey(fed.webId));
		Assert.Equal(2, ServerPlayer().Parts[target.webId].Level);
		Assert.Equal(2, target.myLevel);
		Assert.Null(ClientPart(fed.webId));
		// After the answer, the preview row is cleared from the result root.
		Assert.Equal(0, screen.upgradeResultRoot.childCount);
	}

	[Fact]
	public void ExtendingTheGarageTakesTheShownGemsAndAddsPlaces()
	{
		LoginToMenu();
		// Price and step size are read from the client's static tables before buying, so they can
		// be compared with the values after.
		int gem = ServerPlayer().Gem, max = PlayerData.singleTon.GetPlayerPartsMax(0), price = PlayerData.extendPrice[0];
		Warehouse("GarageButton");
		Tap("ExtendButton");
		Assert.True(RunUntil(() => Scenes.PopupText() != null));
		TapPopupButton(LocLang.GetLocString("_Yes"));
		Assert.True(RunUntil(() => PlayerData.singleTon.GetPlayerPartsMax(0) > max), Sent());

		Assert.Equal("epkg", server.LastRequest("equip/extpkg/").Form["p_type"]);
		Assert.Equal(gem - price, ServerPlayer().Gem);
		Assert.Equal(gem - price, PlayerData.singleTon.playerGem);
		Assert.Equal(max + PlayerData.extendSize[0], PlayerData.singleTon.GetPlayerPartsMax(0));
		// The server's package size must match the client's new maximum.
		Assert.Equal(ServerPlayer().PackageSize[0], PlayerData.singleTon.GetPlayerPartsMax(0));
		// The price table has moved on, so the next extension costs more.
		Assert.True(PlayerData.extendPrice[0] > price);
	}

	[Fact]
	public void ExtendingWithoutEnoughGemsSendsNothing()
	{
		LoginToMenu();
		// Zero gems, carried to the client by the re-login, so the game must stop at its own
		// check.
		ServerPlayer().Gem = 0;
		LogInAgain();
		int max = PlayerData.singleTon.GetPlayerPartsMax(0);
		Warehouse("GarageButton");
		Tap("ExtendButton");
		Assert.True(RunUntil(() => Scenes.PopupText() != null));
		TapPopupButton(LocLang.GetLocString("_Yes"));
		// The game's gem-low popup, which offers the top-up.
		Assert.True(RunUntil(() => PopupManager.singleTon.curCall != null && PopupManager.singleTon.curCall.callBackMethod == "TestAddGem"));
		// One more second of running lets a late request reach the log before the test asserts
		// that none was sent.
		Engine.RunFor(1f);

		Assert.Null(server.LastRequest("equip/extpkg/"));
		Assert.Equal(max, PlayerData.singleTon.GetPlayerPartsMax(0));
		// The server's package size stays 30.
		Assert.Equal(30, ServerPlayer().PackageSize[0]);
	}

	// ---- Assemble a unit (one-key equip) ----

	// From the lobby to the unit list, the first unit tapped.
	UnityAssemblyManager EditFirstUnit()
	{
		Tap("UnitAssemblyButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "UnitAssembly" && !ApplicationLoader.loading));
		Tap("Unit0");
		UnityAssemblyManager screen = UnityAssemblyManager.singleTon;
		// The unit's edit root must be active before settling, so the screen has switched from the
		// unit list.
		Assert.True(RunUntil(() => screen.unitAssemblyRoot.activeSelf));
		Settle();
		return screen;
	}

	// A slot tapped, then the part in its picker.
	static void PickPart(UnityAssemblyManager screen, int slot, EquipInstance part)
	{
		Tap("Slot" + slot);
		NewSelectablePartDisplayer row = null;
		// The popup text is the failure message, so a popup that blocks the picker shows up in a
		// failed run.
		Assert.True(RunUntil(() => (row = screen.selectablePartRoot.GetComponentsInChildren<NewSelectablePartDisplayer>().FirstOrDefault(r => r.myEquip == part)) != null), Scenes.PopupText());
		Tap(row.gameObject);
	}

	[Fact]
	public void OneKeyEquipPutsTheLooseDriverOnTheUnit()
	{
		LoginToMenu();
		string driverId = ServerPartId("DRV-D01");
		UnityAssemblyManager screen = EditFirstUnit();

		Tap("OneKeyEquip");
		// myParts must reach index 5, the driver slot, and Unity's object truth check on that
		// entry fails while it is empty.
		Assert.True(RunUntil(() => screen.curUnitEditing.myParts.Count > 5 && screen.curUnitEditing.myParts[5]), "one key: " + Scenes.PopupText());

		Assert.Equal(driverId, ServerPlayer().Tanks["0"]["5"]);
		Assert.Equal(driverId, screen.curUnitEditing.myParts[5].webId);
		// No loose driver remains, so the only one went onto the unit.
		Assert.Empty(PlayerData.singleTon.GetAllParts(false, "Driver"));
		Assert.Equal(screen.curUnitEditing.myParts[5].RefleshNguiColorName(false), screen.equipingPartDisplayers[5].nameLabel.text);
	}

	[Fact]
	public void PuttingOnAndTakingOffADriverIsSentForThatUnit()
	{
		LoginToMenu();
		EquipInstance driver = ClientPart(ServerPartId("DRV-D01"));
		UnityAssemblyManager screen = EditFirstUnit();

		// The part picker of the driver slot, the driver tapped in it.
		PickPart(screen, 5, driver);
		// The server's Tanks maps unit id "0" to slot keys; slot "5" must hold the driver's id.
		Assert.True(RunUntil(() => server.LastRequest("equip/teqp/setup/") != null && ServerPlayer().Tanks["0"].ContainsKey("5")), Sent());
		Assert.Equal("0", server.LastRequest("equip/teqp/setup/").Form["tank_id"]);
		Assert.Equal(driver.webId, ServerPlayer().Tanks["0"]["5"]);
		Assert.Same(driver, screen.curUnitEditing.myParts[5]);
		Assert.Empty(PlayerData.singleTon.GetAllParts(false, "Driver"));
		Assert.Equal(driver.RefleshNguiColorName(false), screen.equipingPartDisplayers[5].nameLabel.text);

		Tap("Slot5/UnEquip");
		Assert.True(RunUntil(() => server.LastRequest("equip/teqp/unsetup/") != null && !ServerPlayer().Tanks["0"].ContainsKey("5")), Sent());
		Assert.Equal(driver.webId, server.LastRequest("equip/teqp/unsetup/").Form["tpkg_id"]);
		Assert.Null(screen.curUnitEditing.myParts[5]);
		// Taking the driver off returns the same instance to the loose drivers.
		Assert.Equal(new[] { driver }, PlayerData.singleTon.GetAllParts(false, "Driver"));

		// back in the unit list, the unit taken apart: empty after a new login
		Tap("BackToUnits");
		Assert.True(RunUntil(() => screen.unitSelectRoot.activeSelf && !ApplicationLoader.loading));
		Tap("Unit0/TakeApart");
		// Taking the unit apart deletes its server entry; after a re-login the first unit is no
		// longer valid for use.
		Assert.True(RunUntil(() => !ServerPlayer().Tanks.ContainsKey("0")), Sent());
		LogInAgain();
		Assert.False(PlayerData.singleTon.playerUnits[0].CheckValidForUse());
	}

	[Fact]
	public void PaintingTheUnitSendsTheChosenCoatAndPaysForIt()
	{
		LoginToMenu();
		int money = ServerPlayer().Money;
		EquipInstance chassis = UnitChassis();
		UnityAssemblyManager screen = EditFirstUnit();

		// The paint menu slid in, its colours shown.
		Tap("PaintButton");
		// The menu slides in over time, so the test runs half a second before the next tap and a
		// further second before reading the selected colour.
		Engine.RunFor(0.5f);
		Tap("ColorsButton");
		Engine.RunFor(1f);
		// c1 is selected when the colours open; tapping Color2 makes c2 the new colour.
		Assert.Equal("c1", ChooseColor.singleTon.myKey);
		Tap("Color2");
		Assert.Equal("c2", screen.newColor.key);
		Tap("SaveColor");
		Assert.True(RunUntil(() => server.LastRequest("equip/set_coat/") != null && screen.back.activeSelf), Sent());

		Assert.Equal(chassis.webId, server.LastRequest("equip/set_coat/").Form["des_id"]);
		Assert.Equal("c2", server.LastRequest("equip/set_coat/").Form["coat_id"]);
		Assert.Equal("c2", ServerPlayer().Parts[chassis.webId].Coat);
		// The money taken equals the cost listed for c2 in the client's colour table.
		Assert.Equal(money - PlayerData.singleTon.ColorDic["c2"].cost, ServerPlayer().Money);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
	}

	[Fact]
	public void PuttingAnotherChassisOnTheUnitKeepsItsOtherParts()
	{
		LoginToMenu();
		EquipInstance chassis = GivePart("TANK-T02"), old = UnitChassis();
		// Slot key "1" holds the turret's id, which must survive the swap; the chassis itself sits
		// under key "c".
		string turret = ServerPlayer().Tanks["0"]["1"];
		UnityAssemblyManager screen = EditFirstUnit();
		// Colour 1 is chosen first, so the assemble request carries coat c1.
		Tap("ColorsButton");
		Engine.RunFor(1f);
		Tap("Color1");

		PickPart(screen, 0, chassis);
		Assert.True(RunUntil(() => server.LastRequest("equip/assemble/") != null && ServerPlayer().Tanks["0"]["c"] == chassis.webId), Sent());

		Assert.Equal("0", server.LastRequest("equip/assemble/").Form["tank_id"]);
		Assert.Equal("c1", server.LastRequest("equip/assemble/").Form["coat_id"]);
		Assert.Equal(turret, ServerPlayer().Tanks["0"]["1"]);
		Assert.Same(chassis, screen.curUnitEditing.myParts[0]);
		Assert.Equal(turret, screen.curUnitEditing.myParts[1].webId);
		// The old chassis returns to the loose list and the new one leaves it.
		Assert.Contains(old, PlayerData.singleTon.GetAllParts(false, "Chassic"));
		Assert.DoesNotContain(chassis, PlayerData.singleTon.GetAllParts(false, "Chassic"));
		Assert.Equal(chassis.RefleshNguiColorName(false), screen.equipingPartDisplayers[0].nameLabel.text);
	}

	// ---- The warehouse's shard page; shard snatch (combine shards into a part) ----

	[Fact]
	public void UniversalChipsBoughtOnTheShardPageCompleteAChassis()
	{
		LoginToMenu();
		// With 19 TANK-T02 chips, combine stays disabled until one universal chip is bought; the
		// confirmation then names 1 universal chip.
		ServerPlayer().Chips["TANK-T02"] = 19;
		LogInAgain();
		int gem = ServerPlayer().Gem;
		PartManagementManager screen = Warehouse("GarageButton");
		Tap("Tab2");
		ExchangeShardDisplayer row = null;
		Assert.True(RunUntil(() => !ApplicationLoader.loading && (row = screen.exchangeRootRoot.GetComponentsInChildren<ExchangeShardDisplayer>().FirstOrDefault()) != null));
		Engine.Step();
		Assert.EndsWith("19", row.infoLabel1.text);
		Assert.False(row.combineButtonLabel.transform.parent.collider.enabled);

		Tap("BuyChip");
		Assert.True(RunUntil(() => PopupManager.IsDisplaying() && PopupManager.singleTon.curDisPlayObj.GetComponent<PopupBuyItem>()));
		TapPopupButton(LocLang.GetLocString("_Confirm"));
		// Both the item count and an idle engine are awaited, so the purchase answer has been
		// fully applied before the label is read.
		Assert.True(RunUntil(() => ItemManager.singleTon.myItemDic["SUPERCHIP"].count == 1 && !Engine.Busy), Sent());
		Engine.Step();
		Assert.Equal("1", GameObject.Find("SuperChipCount").GetComponent<UILabel>().text);
		Assert.True(row.combineButtonLabel.transform.parent.collider.enabled);
		Tap("Combine");
		Assert.Contains(LocLang.GetLocString("ChangeShard_Ask").Replace("{num}", "1"), Scenes.PopupText());
		TapPopupButton(LocLang.GetLocString("_Yes"));
		Assert.True(RunUntil(() => SentAndShows("equip/synth_chip/")), Sent());

		Assert.Equal("TANK-T02", server.LastRequest("equip/synth_chip/").Form["chip_id"]);
		// Over the whole run, 5 gems leave the server.
		Assert.Equal(gem - 5, ServerPlayer().Gem);
		Assert.Equal(0, ServerPlayer().Chips["TANK-T02"]);
		Assert.Equal(0, ServerPlayer().Props["SUPERCHIP"]);
		Assert.Equal(0, ItemManager.singleTon.myItemDic["SUPERCHIP"].count);
		// The newest part is taken as the last key of the server's Parts dictionary.
		string newId = ServerPlayer().Parts.Keys.Last();
		Assert.Equal("TANK-T02", ServerPlayer().Parts[newId].Type);
		Assert.Contains(ClientPart(newId), PlayerData.singleTon.GetAllParts(false, "Chassic"));
	}

	// The shards come from play: each sweep run of a won level gives two of each shard its drop list
	// names, shown in the sweep's result window; five runs give the ten a turret needs.
	[Fact]
	public void CombiningEnoughShardsBuildsThePart()
	{
		LoginToMenu();
		// Level 1_1 gets a record on the server before the sweep screen opens.
		ServerPlayer().Tollgate["1_1"] = 3;
		Tap("SweepButton");
		SearchManager search = GameObject.Find("SearchManager").GetComponent<SearchManager>();
		Assert.True(RunUntil(() => search.timesLeft > 0));
		// Four taps add runs on top of the preset count to reach the five the comment above relies
		// on.
		for (int i = 0; i < 4; i++) Tap("SweepAddButton");
		Tap("SweepStartButton");
		// An enabled confirm collider marks the result window as finished filling.
		Assert.True(RunUntil(() => AwardDisplayer.singleTon.curWindow && AwardDisplayer.singleTon.curWindow.confirmButtonCollider.enabled), Sent());
		ShardSlot shard = PlayerData.singleTon.partShardsDic["TANK-G01"];
		Assert.Equal(10, shard.myShardCount);
		Assert.Contains(AwardDisplayer.singleTon.curWindow.GetComponentsInChildren<GenricIcon>(), icon => icon.myItem == shard);
		Tap("ConfirmButton");
		int parts = ServerPlayer().Parts.Count;
		Tap("ShardSnatchButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "DuoBao" && !ApplicationLoader.loading));
		DuoBaoManager screen = DuoBaoManager.singleTon;
		// Two engine runs let the shard cards build before one is read.
		Engine.Run(2);
		DuoBaoShardDisplayer card = screen.shardDisplayRoot.GetComponentsInChildren<DuoBaoShardDisplayer>().First(c => c.myShard.myShardIndex == "TANK-G01");
		Assert.True(card.heChengButtonLabel.transform.parent.collider.enabled);
		Assert.EndsWith("10", card.infoLabel1.text);

		Tap(card.transform.Find("Combine").gameObject);
		Assert.True(RunUntil(() => SentAndShows("equip/synth_tchip/")), Sent());

		Assert.Equal("TANK-G01", server.LastRequest("equip/synth_tchip/").Form["tchip_id"]);
		Assert.Equal(0, ServerPlayer().Chips["TANK-G01"]);
		Assert.Equal(parts + 1, ServerPlayer().Parts.Count);
		string newId = ServerPlayer().Parts.Keys.Last();
		Assert.Single(PlayerData.singleTon.playerParts, e => e.webId == newId);
		// The result popup names the newly built part.
		Assert.Contains(ClientPart(newId).RefleshName(), Scenes.PopupText());
		Assert.Equal(0, shard.myShardCount);
		Engine.Run(2);
		card = screen.shardDisplayRoot.GetComponentsInChildren<DuoBaoShardDisplayer>().First(c => c.myShard.myShardIndex == "TANK-G01");
		// Once the cards rebuild, combine is disabled again because the shard count is zero.
		Assert.False(card.heChengButtonLabel.transform.parent.collider.enabled);
	}
}
