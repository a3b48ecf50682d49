// The equipment scenes: parts warehouse, strengthen, unit assembly, shard snatch; their lobby buttons.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The garage and barracks buttons both load PartManagement and differ only in the trailing key
	/// passed with it, which ends in 0 for one and 2 for the other. The assembly and snatch buttons
	/// pass no key.
	/// </summary>
	static void EquipmentButtons()
	{
		GoToButton("GarageButton", "PartManagement", "Factory_UpgradeSelect{st}0");
		GoToButton("BarracksButton", "PartManagement", "Factory_UpgradeSelect{st}2");
		GoToButton("UnitAssemblyButton", "UnitAssembly");
		GoToButton("ShardSnatchButton", "DuoBao");
	}

	// The star, flag and rarity icons the unit screens clone.
	static void UnitIcons()
	{
		// These icons are top-level objects built once per scene. PartManagement and UnitAssembly
		// call this before building their managers.
		Build<UnitStarIcon>("UnitStarIcon", i => i.stars = Many<UISprite>("Star", 5, i.transform));
		Build<UnitFlagIcon>("UnitFlagIcon", i => i.flag = Make<UISprite>("Flag", i.transform));
		Build<UnitMeshBG>("UnitMeshBG", i => i.meshBGName = Make<UISprite>("Bg", i.transform));
	}

	// The upgrade animation the strengthen and warehouse screens play.
	static UpgradeAnimListener UpgradeAnim(Transform parent)
	{
		// The Animation and the listener sit on the same object made under the given parent, while
		// the light is a child with its own MeshRenderer.
		GameObject anim = Off("UpgradeAnim", parent);
		anim.AddComponent<Animation>();
		UpgradeAnimListener listener = anim.AddComponent<UpgradeAnimListener>();
		listener.lightObject = Make("Light", anim.transform);
		// Each call creates a new material for its light, so the warehouse's animation and the
		// strengthen screen's animation do not share one.
		listener.lightObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
		// The bloom component is added on the animation object too, and the listener keeps a
		// reference to it.
		listener.cameraBloom = anim.AddComponent<FastBloom>();
		return listener;
	}

	/// <summary>
	/// Builds one label array per row, each prefixed with the row number and an underscore.
	/// LabelRows("EvolveInfo", 3, 12, t) passes "EvolveInfo0_", "EvolveInfo1_" and "EvolveInfo2_"
	/// to Many with 12 each, giving a 3 by 12 jagged array.
	/// </summary>
	static UILabel[][] LabelRows(string name, int rows, int count, Transform parent)
	{
		return Enumerable.Range(0, rows).Select(r => Many<UILabel>(name + r + "_", count, parent)).ToArray();
	}

	// ---- PartManagement: the warehouse (targets, sell, parts to take apart) and the strengthen screen ----

	static void PartManagement()
	{
		IconTemplate();
		UnitIcons();
		Build<PartManagementManager>("PartManagementManager", m => {
			Transform t = m.transform;
			// the three tabs, each over its title: parts, second list or shards, shards or leave
			UILabel[] titles = Enumerable.Range(0, 3).Select(i => Build<PartManagementItemPage>("Tab" + i, p => {
				p.gameObject.AddComponent<BoxCollider>();
				p.myIndex = i;
				p.unlockLevel = 1;
				p.myBg = Make<UISprite>("Bg", p.transform);
				p.myBgSelect = "tab_selected";
				p.myBgNoSelect = "tab";
				p.myLabel = Make<UILabel>("Title" + (i + 1), p.transform);
			}, t).myLabel).ToArray();
			// titles holds the labels of Tab0, Tab1 and Tab2 in that order. The Select above,
			// forced by ToArray, builds each tab once, giving tab i the index i and the label
			// "Title" + (i + 1), so titles[2] is Tab2's Title3.
			m.titleLabel1 = titles[0];
			m.titleLabel2 = titles[1];
			m.titleLabel3 = titles[2];
			// There are two warehouse counters, each with its own label child.
			m.stroageDisplayer = Build<WarehouseCountDisplayer>("Count", d => d.myTextMesh = Make<UILabel>("Label", d.transform), t);
			m.stroageDisplayer2 = Build<WarehouseCountDisplayer>("Count2", d => d.myTextMesh = Make<UILabel>("Label", d.transform), t);
			Make<ExtendStroage>("ExtendButton", t).gameObject.AddComponent<BoxCollider>();
			m.shardIcon = Many("ShardIcon", 3, t);
			// the pages, each shown by the page the scene key opens
			m.sellRoot = Off("SellRoot", t);
			m.exchangeRootGO = Off("ExchangeRoot", t);
			m.labelGroup = Make("LabelGroup", t);
			m.sellTipGroup = Make("SellTip", m.sellRoot.transform);
			m.SellConfirmGroup = Make("SellConfirm", m.sellRoot.transform);
			m.SellConfirmButtonLabel = Make<UILabel>("SellConfirmLabel", m.SellConfirmGroup.transform);
			// The sell info is a TextMesh, not a UILabel, as are the info and total texts of the
			// disassemble pages.
			m.sellConformInfo = Make<TextMesh>("SellInfo", m.SellConfirmGroup.transform);
			MessageButton("ConfirmSell", m.SellConfirmGroup.transform, m.gameObject, "ConfirmSell");
			m.SellRootPanel = Make<UIPanel>("SellPanel", m.sellRoot.transform);
			m.sellPartRootTable = Make<UITable>("SellTable", m.SellRootPanel.transform);
			m.sellPartRoot = m.sellPartRootTable.transform;
			// The sell row prefab hangs under the manager, not under the sell table. myHideWidgets
			// gets an empty array rather than null, and each row has two button background
			// objects.
			m.SellPartPrefab = Prefab<SellPartDisplayer>("SellPart", t, d => {
				d.gameObject.AddComponent<BoxCollider>();
				d.myTF = d.transform;
				d.myHideWidgets = new UIWidget[0];
				d.myIconAnchor = Make("IconAnchor", d.transform).transform;
				d.nameLabel = Make<UILabel>("Name", d.transform);
				d.priceLabel = Make<UILabel>("Price", d.transform);
				d.levelLabel = Make<UILabel>("Level", d.transform);
				d.infoLabel = Many<UILabel>("Info", 3, d.transform);
				d.bg = Make<UISprite>("Bg", d.transform);
				d.bg.spriteName = "newButton_part";
				d.btnBg = Many("ButtonBg", 2, d.transform);
			});
			// One tick-all box is made per rarity, named by TickAll from that rarity. r values 0,
			// 1 and 2 give SellAll0, SellAll1 and SellAll2 under the sell root.
			for (int r = 0; r < 3; r++) TickAll<TotalSell>("SellAll", r, m.sellRoot.transform, (b, c) => { b.myRarity = r; b.myChecker = c; });
			// TargetPage and UpgradePages need only the manager's transform. ShardPage builds
			// inside exchangeRootGO, so it has to run after that root is assigned above.
			TargetPage(m);
			UpgradePages(m);
			ShardPage(m);
		});
		// This runs after the warehouse manager is built and adds a second top-level manager to
		// the scene. UnitAssembly calls it the same way.
		StrengthenScreen();
		GoToButton("BackToLobby", "Menu");
	}

	// A tick-all box: ticks every row of its rarity in the list it sits over.
	static void TickAll<T>(string name, int rarity, Transform parent, Action<T, UISprite> fill) where T : Component
	{
		// T is known only as a Component, so the caller's fill sets the type's own fields from the
		// object and the check sprite made under it. With the name "DisAll" and rarity 1, the box
		// is named DisAll1.
		Build<T>(name + rarity, b => {
			b.gameObject.AddComponent<BoxCollider>();
			fill(b, Make<UISprite>("Check", b.transform));
		}, parent);
	}

	// The warehouse's shard page: a row a kind of shard, with its combine, snatch and (chassis) universal chip buttons;
	// the universal chips held and their buy button.
	static void ShardPage(PartManagementManager m)
	{
		// Everything here goes under the exchange root except the shard row prefab, which hangs
		// under the manager.
		Transform t = m.exchangeRootGO.transform;
		m.exchangeRootPanel = Make<UIPanel>("ExchangePanel", t);
		m.exchangeRootTable = Make<UITable>("ExchangeTable", m.exchangeRootPanel.transform);
		m.exchangeRootRoot = m.exchangeRootTable.transform;
		m.exchangeRootPrefab = Prefab<ExchangeShardDisplayer>("ShardRow", m.transform, d => {
			Transform r = d.transform;
			d.myTF = r;
			d.myIconAnchor = Make("IconAnchor", r).transform;
			d.nameLabel = Make<UILabel>("Name", r);
			d.infoLabel1 = Make<UILabel>("Owned", r);
			d.infoLabel2 = Make<UILabel>("Need", r);
			// The combine label is made under the button that MessageButton returns, and that
			// button sends OnClickBut1 to the row.
			d.combineButtonLabel = Make<UILabel>("Label", MessageButton("Combine", r, d.gameObject, "OnClickBut1").transform);
			d.buyChipGroup = Off("BuyChipGroup", r);
			MessageButton("BuyChip", d.buyChipGroup.transform, d.gameObject, "OnClickBuyChip");
			d.buyChipLabel = Make<UILabel>("Chips", d.buyChipGroup.transform);
			// The snatch button's object is kept in robButton, and its label goes under it. It
			// sends OnClickBut2 to the row, while the chip button in the buy group sends
			// OnClickBuyChip.
			d.robButton = MessageButton("Snatch", r, d.gameObject, "OnClickBut2");
			d.btnLabel = Make<UILabel>("SnatchLabel", d.robButton.transform);
			d.bg = Make<UISprite>("Bg", r);
		});
		// The universal chip count and its buy button sit under the exchange root, and the buy
		// button sends Buy to this displayer.
		Build<SuperChipDisplayer>("SuperChip", c => {
			c.myTextMesh = Make<UILabel>("SuperChipCount", c.transform);
			MessageButton("SuperChipBuy", c.transform, c.gameObject, "Buy");
		}, t);
	}

	// An item upgrade panel, hidden until its button plays it in: the count of upgrade items to use (set by its
	// buttons), their price and exp, the confirm and the close.
	static GameObject ItemPanel(Transform parent, GameObject screen, Action<GameObject, UILabel, UILabel, UILabel> fill)
	{
		GameObject g = Off("ItemUpgrade", parent);
		// The Animation is added before fill runs, so both callers can fetch it from the returned
		// object with GetComponent.
		g.AddComponent<Animation>();
		// fill receives the panel and its three labels, in the order count, price, exp. Each
		// caller attaches its own component to the panel and binds the labels to it.
		fill(g, Make<UILabel>("ItemCount", g.transform), Make<UILabel>("ItemPrice", g.transform), Make<UILabel>("ItemExp", g.transform));
		// Each of the five buttons sends its own suffix to the panel object, where fill's
		// component sits. ItemAdd sends Add, and ItemConfirm sends Confirm.
		foreach (string b in new[] { "Add", "Dec", "ToMax", "ToMin", "Confirm" }) MessageButton("Item" + b, g.transform, g, b);
		// The close goes to the screen, not to the panel. CloseUsingItemUI pairs with the
		// OpenUsingItemUI that the screen's UseItems button sends.
		MessageButton("ItemClose", g.transform, screen, "CloseUsingItemUI");
		return g;
	}

	// The warehouse's list of parts to strengthen, with each row's upgrade and evolve buttons.
	static void TargetPage(PartManagementManager m)
	{
		Transform t = m.transform;
		m.upgradeTargetRootGO = Off("UpgradeTargetRoot", t);
		// The sell button sends StartSell to the manager, and its object is kept in sellBtnObj.
		m.sellBtnObj = MessageButton("SellButton", m.upgradeTargetRootGO.transform, m.gameObject, "StartSell");
		m.upgradeTargetPanel = Make<UIPanel>("UpgradeTargetPanel", m.upgradeTargetRootGO.transform);
		m.upgradeTargetRootTable = Make<UITable>("UpgradeTargetTable", m.upgradeTargetPanel.transform);
		m.upgradeTargetRoot = m.upgradeTargetRootTable.transform;
		m.upgradeTargetPrefab = Prefab<UpgradeTargetDisplayer>("TargetRow", t, d => {
			Transform r = d.transform;
			d.myTF = r;
			d.myHideWidgets = new UIWidget[0];
			d.myIconAnchor = Make("IconAnchor", r).transform;
			d.nameLabel = Make<UILabel>("Name", r);
			d.levelLabel = Make<UILabel>("Level", r);
			d.infoLabel = Many<UILabel>("Info", 3, r);
			d.upgradeButton = MessageButton("Upgrade", r, d.gameObject, "ToUpgrade");
			d.evolutionButton = MessageButton("Evolve", r, d.gameObject, "ToEvolution");
			d.equipingCheck = Make<UITexture>("Equiping", r);
			d.equipingCheck.gameObject.SetActive(false);
		});
	}

	// The warehouse's upgrade pages: target, parts to take apart, result.
	static void UpgradePages(PartManagementManager m)
	{
		Transform t = m.transform;
		m.modeSelectRoot = Off("ModeSelect", t);
		m.upgradeDisassembleRootGO = Off("DisassembleRoot", t);
		m.upgradeResultRootGO = Off("ResultRoot", t);
		Transform dis = m.upgradeDisassembleRootGO.transform, result = m.upgradeResultRootGO.transform;
		// The target, mode, part-upgrade, item and can/can't upgrade groups all hang under the
		// result root. The no-part and part groups go under the disassemble root.
		m.haveUpgradeTargetGroup = Make("HaveTarget", result);
		m.haveNoUpgradeTargetGroup = Make("NoTarget", result);
		m.upgradeModeSelectGroup = Make("UpgradeMode", result);
		m.partUpgradeGroup = Make("PartUpgrade", result);
		m.itemUpgradeGroup = ItemPanel(result, m.gameObject, (g, count, price, exp) => {
			ItemUpgradeWindow w = g.AddComponent<ItemUpgradeWindow>();
			// This item panel uses the key UPART_1, and TankPages binds the same key on its panel
			// manager and its item row.
			w.myKey = "UPART_1";
			w.curCountLabel = count;
			w.totalPriceLabel = price;
			w.totalExpLabel = exp;
		});
		m.itemUpgradeGroupAnim = m.itemUpgradeGroup.GetComponent<Animation>();
		MessageButton("UseItems", m.upgradeModeSelectGroup.transform, m.gameObject, "OpenUsingItemUI");
		m.upgradeDisassembleNoPartGroup = Make("NoPart", dis);
		m.upgradeDisassemblePartGroup = Make("PartGroup", dis);
		m.canUpgradeGroup = Make("CanUpgrade", result);
		m.cantUpgradeGroup = Make("CantUpgrade", result);
		// AddMaterials sends StartUpgradDisassemble and MaterialsDone sends
		// BackFromUpgradeDissamblySelect, opening and leaving the disassemble list. ConfirmDis,
		// inside canUpgradeGroup, sends ConfirmDis. All three go to the manager.
		MessageButton("AddMaterials", result, m.gameObject, "StartUpgradDisassemble");
		MessageButton("ConfirmDis", m.canUpgradeGroup.transform, m.gameObject, "ConfirmDis");
		MessageButton("MaterialsDone", dis, m.gameObject, "BackFromUpgradeDissamblySelect");
		for (int r = 0; r < 3; r++) TickAll<TotalDissambly>("DisAll", r, dis, (b, c) => { b.myRarity = r; b.myChecker = c; });
		// The disassemble totals are TextMesh children of the disassemble root, and the result
		// totals are TextMesh children of partUpgradeGroup.
		m.disassembleConformInfo = Make<TextMesh>("DisInfo", dis);
		m.upgradeDisassembleTotalXpLabel = Make<TextMesh>("DisXp", dis);
		m.upgradeDisassembleTotalCostLabel = Make<TextMesh>("DisCost", dis);
		m.upgradeResultTotalXpLabel = Make<TextMesh>("ResultXp", m.partUpgradeGroup.transform);
		m.upgradeResultTotalCostLabel = Make<TextMesh>("ResultCost", m.partUpgradeGroup.transform);
		// The emulator is built under the result root, and the manager keeps it in
		// upgradeEmulatior.
		m.upgradeEmulatior = Build<UpgradeEmulator>("Emulator", e => {
			e.myTF = e.transform;
			e.iconBG = Make<UITexture>("IconBG", e.transform);
			e.icon = Make<UITexture>("Icon", e.transform);
			e.nameLabel = Make<UILabel>("Name", e.transform);
			e.infoLabel = Make<UILabel>("Info", e.transform);
			e.myPanel = Make("Panel", e.transform);
			e.part_yes_group = Make("Yes", e.transform);
			e.part_no_group = Make("No", e.transform);
		}, result);
		m.upgradeDisassemblePanel = Make<UIPanel>("DisPanel", dis);
		m.upgradeDisassembleTable = Make<UITable>("DisTable", m.upgradeDisassemblePanel.transform);
		m.upgradeDisassembleRoot = m.upgradeDisassembleTable.transform;
		m.upgradeResultPanel = Make<UIPanel>("ResultPanel", result);
		m.upgradeResultTable = Make<UITable>("ResultTable", m.upgradeResultPanel.transform);
		m.upgradeResultRoot = m.upgradeResultTable.transform;
		// Both row prefabs hang under the manager's transform, not under their tables. The
		// disassemble row has a collider and a background sprite, and the result row has neither.
		m.upgradeDisassemblePrefab = Prefab<DisassemblyPartDisplayer>("DisRow", t, d => {
			Transform r = d.transform;
			d.gameObject.AddComponent<BoxCollider>();
			d.myTF = r;
			d.myHideWidgets = new UIWidget[0];
			d.iconBG = Make<UITexture>("IconBG", r);
			d.icon = Make<UITexture>("Icon", r);
			d.nameLabel = Make<UILabel>("Name", r);
			d.infoLabel1 = Make<UILabel>("Info1", r);
			d.infoLabel2 = Make<UILabel>("Info2", r);
			d.infoLabel3 = Make<UILabel>("Info3", r);
			d.bg = Make<UISprite>("Bg", r);
			d.bg.spriteName = "newButton_part";
			d.evolutionIcon = Make<UISprite>("Evolution", r);
		});
		m.upgradeResultPrefab = Prefab<DisassemblyResultDisplayer>("ResultRow", t, d => {
			Transform r = d.transform;
			d.myTF = r;
			d.myHideWidgets = new UIWidget[0];
			d.iconBG = Make<UITexture>("IconBG", r);
			d.icon = Make<UITexture>("Icon", r);
			d.nameLabel = Make<UILabel>("Name", r);
			d.infoLabel1 = Make<UILabel>("Info1", r);
			d.infoLabel2 = Make<UILabel>("Info2", r);
			d.infoLabel3 = Make<UILabel>("Info3", r);
			d.evolutionIcon = Make<UISprite>("Evolution", r);
		});
		// The warehouse gets its own upgrade animation under the manager. StrengthenScreen builds
		// a second one under the strengthen root.
		m.upgradeAnimSpt = UpgradeAnim(t);
	}

	// The strengthen screen: kept across scenes, its root hidden until a part is picked to strengthen.
	static void StrengthenScreen()
	{
		Build<StrengthenManager>("StrengthenManager", s => {
			// Make is called with no parent, so the strengthen root is a separate top-level object
			// rather than a child of the manager, and every page below is built under it.
			s.myRoot = Make("StrengthenRoot");
			Transform t = s.myRoot.transform;
			s.myCamera = Make<Camera>("StrengthenCamera", t);
			s.background = Many("Background", 2, t);
			// the pages: 0 tank level-up, 1 refine, 2 driver, 3 evolution, 4 stars
			s.RootGroups = Many("RootGroup", 5, t);
			// The pages are indexed by the order Many makes them. TankPages uses 0, 3 and 4, this
			// refine block and PurifyPage use 1, and the driver block uses 2, so reordering them
			// moves content between pages.
			s.equipStars = Many("EquipStar", 5, s.RootGroups[1].transform);
			Transform driver = s.RootGroups[2].transform;
			s.driverStars = Many("DriverStar", 5, driver);
			// Only the second driver star is moved, to local x 30 inside the driver page.
			s.driverStars[1].transform.localPosition = new Vector3(30, 0, 0);
			s.driverName = Make<UILabel>("DriverName", driver);
			s.driverIconPicture = Make<UITexture>("DriverIcon", driver);
			s.driverIconPicture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			// Each of the two info columns has six driver labels, matched by the six arrows below.
			s.driverInfo1 = Many<UILabel>("DriverInfo1_", 6, driver);
			s.driverInfo2 = Many<UILabel>("DriverInfo2_", 6, driver);
			s.driverUpgradeJiantou = Many("DriverArrow", 6, driver);
			s.driverSurBookNum = Make<UILabel>("BooksOwned", driver);
			s.driverCurBookNum = Make<UILabel>("BooksUsed", driver);
			s.driverXHJQ = Make<UILabel>("DriverCost", driver);
			MessageButton("DriverConfirm", driver, s.gameObject, "ConfirmUpgradeDriver");
			s.upgradeAnimSpt = UpgradeAnim(t);
			MessageButton("StrengthenBack", t, s.gameObject, "BackFromStrengthen");
			// Both page builders read RootGroups, and TankPages also reads myRoot, so they run
			// last, after those fields are assigned.
			TankPages(s);
			PurifyPage(s);
		});
	}

	// The equipment refine (purify) page: the tier picker, the arm that works on the icon, stat bars.
	static void PurifyPage(StrengthenManager s)
	{
		Transform t = s.RootGroups[1].transform;
		// There are three tier names, as many as the three tier sprites built below.
		s.SophisticatedType = new[] { "elementary", "intermediate", "advanced" };
		Build<SophisticatedArms>("Tiers", a => {
			a.mylabel = Make<UILabel>("Cost", a.transform);
			a.myTexture = Many<UISprite>("Tier", 3, a.transform);
		}, t);
		// MechArm sits on this object, with its two arm animations and the spark emitter made as
		// its children.
		GameObject arm = Off("MechArm", t);
		s.myMechArm = arm.AddComponent<MechArm>();
		s.myMechArm.rightArmAnim = Make<Animation>("RightArm", arm.transform);
		s.myMechArm.leftArmAnim = Make<Animation>("LeftArm", arm.transform);
		s.myMechArm.myPat = Make<ParticleEmitter>("Sparks", arm.transform);
		s.equipName = Make<UILabel>("EquipName", t);
		s.equipIconPicture = Make<UITexture>("EquipIcon", t);
		s.equipIconPicture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		// There are four bars, four value labels and four change labels, one of each per refine
		// stat.
		s.equipInfo1Bar = Many<UIFilledSprite>("PurifyBar", 4, t);
		s.equipInfo1 = Many<UILabel>("PurifyInfo", 4, t);
		s.equipUpdateInfo = Many<UILabel>("PurifyChange", 4, t);
		s.equipUpdate = Make("PurifyChanges", t);
		s.equipBtn = Many("PurifyButtons", 2, t);
		// The first button group holds Purify, which sends ConfirmUpgradeEquip1. The second holds
		// PurifySave, which sends SaveEquipInfo.
		MessageButton("Purify", s.equipBtn[0].transform, s.gameObject, "ConfirmUpgradeEquip1");
		MessageButton("PurifySave", s.equipBtn[1].transform, s.gameObject, "SaveEquipInfo");
	}

	// The tank pages (level-up with parts, evolution, stars): a blank unit model (no part models).
	static void TankPages(StrengthenManager s)
	{
		Transform t = s.RootGroups[0].transform;
		// The blank unit base goes under the strengthen root, not under page 0, and its Unit
		// component is kept as the prefab.
		s.unitBasePrefab = Off("UnitBase", s.myRoot.transform).AddComponent<Unit>();
		s.StrengthenGroup = Make("StrengthenGroup", t);
		s.StrengthenDownGroup = Many("DownGroup", 2, s.StrengthenGroup.transform);
		s.equipSelectGroup = Make("EquipSelect", t);
		s.itemUpgradeGroup = ItemPanel(t, s.gameObject, (g, count, price, exp) => {
			UpgradePartManager items = g.AddComponent<UpgradePartManager>();
			items.mykey = "UPART_1";
			items.curCountLabel = count;
			items.totalPriceLabel = price;
			items.totalExpLabel = exp;
			// the upgrade items, one a row; the frame marks the one picked
			Transform frame = Make("ItemFrame", g.transform).transform;
			// The frame made just above is handed to this row as biankuang, so it has to be
			// created first. The row is keyed UPART_1, like its manager.
			UpgradePartItem row = Button<UpgradePartItem>("Item_UPART_1", g.transform);
			row.myKey = "UPART_1";
			row.myTexture = Make<UITexture>("Icon", row.transform);
			row.myLabel = Make<UILabel>("Held", row.transform);
			row.biankuang = frame;
		});
		s.itemUpgradeGroupAnim = s.itemUpgradeGroup.GetComponent<Animation>();
		// UseItems and AddParts both sit in DownGroup[0]. The upgrade confirm sits in
		// QiangHuaBtn[0] under DownGroup[1].
		MessageButton("UseItems", s.StrengthenDownGroup[0].transform, s.gameObject, "OpenUsingItemUI");
		// the plus shows when the star bar is full
		s.jiaHaoBtn = MessageButton("StarUpButton", s.StrengthenGroup.transform, s.gameObject, "StarUP");
		MessageButton("AddParts", s.StrengthenDownGroup[0].transform, s.gameObject, "StartUpgradDisassemble");
		s.infoGroups = Many("InfoGroup", 2, t);
		s.QiangHuaBtn = Many("QiangHua", 2, s.StrengthenDownGroup[1].transform);
		MessageButton("UpgradeConfirm", s.QiangHuaBtn[0].transform, s.gameObject, "ConfirmDis");
		s.unitPos = Make("UnitPos", t).transform;
		s.starAnchor = Make("StarAnchor", t).transform;
		s.flagAnchor = Make("FlagAnchor", t).transform;
		s.meshBGAnchor = Make("MeshBGAnchor", t).transform;
		s.levelBar = Many<UIFilledSprite>("LevelBar", 2, t);
		s.starBar = Many<UIFilledSprite>("StarBar", 2, t);
		// The counts here are fixed: 8 equip info labels, 15 upgrade info labels and 5 arrows.
		s.equipInfos = Many<UILabel>("EquipInfo", 8, t);
		s.equipUpgradeInfos = Many<UILabel>("EquipUpgradeInfo", 15, t);
		s.tankUpgradeJiantou = Many("TankArrow", 5, t);
		// the parts to feed, picked from a list
		s.upgradeDisassemblePanel = Make<UIPanel>("DisassemblePanel", s.equipSelectGroup.transform);
		// PartsDone sends BackFromUpgradeDissamblySelect to this manager, as MaterialsDone does in
		// the warehouse.
		s.upgradeDisassembleTable = Make<UITable>("DisassembleTable", s.upgradeDisassemblePanel.transform);
		s.upgradeDisassembleRoot = s.upgradeDisassembleTable.transform;
		MessageButton("PartsDone", s.equipSelectGroup.transform, s.gameObject, "BackFromUpgradeDissamblySelect");
		// This builds FeedAll0, FeedAll1 and FeedAll2 under the feed picker.
		for (int r = 0; r < 3; r++) TickAll<StrengthenTotalDissambly>("FeedAll", r, s.equipSelectGroup.transform, (b, c) => { b.myRarity = r; b.myChecker = c; });
		s.upgradeDisassemblePrefab = Prefab<StrengthenPartDisplayer>("FeedRow", t, d => {
			Transform r = d.transform;
			d.gameObject.AddComponent<BoxCollider>();
			d.myTF = r;
			d.myHideWidgets = new UIWidget[0];
			d.myIconAnchor = Make("IconAnchor", r).transform;
			d.nameLabel = Make<UILabel>("Name", r);
			d.infoLabel1 = Make<UILabel>("Info1", r);
			d.infoLabel2 = Make<UILabel>("Info2", r);
			d.infoLabel3 = Make<UILabel>("Info3", r);
			d.btnBg = Many("ButtonBg", 2, r);
			// The second button background starts inactive, while the first stays active.
			d.btnBg[1].SetActive(false);
			d.evolutionIcon = Make<UISprite>("Evolution", r);
		});
		s.upgradeResultPanel = Make<UIPanel>("ResultPanel", t);
		s.upgradeResultTable = Make<UITable>("ResultTable", s.upgradeResultPanel.transform);
		s.upgradeResultRoot = s.upgradeResultTable.transform;
		s.upgradeResultPrefab = Prefab<StrengthenResultDisplayer>("ResultRow", t, r => {
			r.myTF = r.transform;
			r.myHideWidgets = new UIWidget[0];
			r.myIconAnchor = Make("IconAnchor", r.transform).transform;
			r.nameLabel = Make<UILabel>("Name", r.transform);
			r.infoLabel1 = Make<UILabel>("Info1", r.transform);
			r.infoLabel2 = Make<UILabel>("Info2", r.transform);
			r.infoLabel3 = Make<UILabel>("Info3", r.transform);
			r.evolutionIcon = Make<UISprite>("Evolution", r.transform);
		});
		// evolution page
		t = s.RootGroups[3].transform;
		// t now points at page 3, evolution, and page 4, stars, follows. The two mirror each
		// other: three level bars, three star bars, three names, 3 by 12 info labels, two rows of
		// eight arrows, and star, flag and mesh anchors of 3, 2 and 2. Only evolution adds four
		// material anchors.
		s.upgradeGroups = Many("EvolveGroup", 2, t);
		MessageButton("EvolveConfirm", s.upgradeGroups[0].transform, s.gameObject, "ConfirmEvolveTank");
		s.upgradeUnitPos = Make("EvolveUnitPos", t).transform;
		s.upgradeResultUnitPos = Make("EvolveResultUnitPos", t).transform;
		s.upgradeLevelBar = Many<UIFilledSprite>("EvolveLevelBar", 3, t);
		s.upgradeStarsBar = Many<UIFilledSprite>("EvolveStarBar", 3, t);
		s.upgradeTankName = Many<UILabel>("EvolveName", 3, t);
		UILabel[][] evolve = LabelRows("EvolveInfo", 3, 12, t);
		s.upgradeInfo1 = evolve[0];
		s.upgradeInfo2 = evolve[1];
		s.upgradeInfo3 = evolve[2];
		s.upgradeJiantou1 = Many("EvolveArrowA", 8, t);
		s.upgradeJiantou2 = Many("EvolveArrowB", 8, t);
		s.upgradeNeedMoney = Make<UILabel>("EvolveCost", t);
		s.upgradeMaterialTF = Anchors("Material", 4, t);
		s.upgradestarAnchor = Anchors("EvolveStarAnchor", 3, t);
		s.upgradeFlagAnchor = Anchors("EvolveFlagAnchor", 2, t);
		s.upgradeMeshBGAnchor = Anchors("EvolveMeshAnchor", 2, t);
		// star page
		t = s.RootGroups[4].transform;
		s.upstarGroups = Many("StarGroup", 2, t);
		MessageButton("StarUpConfirm", s.upstarGroups[0].transform, s.gameObject, "ConfirmStarUpTank");
		s.upstarUnitPos = Make("StarUnitPos", t).transform;
		s.upstarResultUnitPos = Make("StarResultUnitPos", t).transform;
		s.upstarLevelBar = Many<UIFilledSprite>("StarLevelBar", 3, t);
		s.upstarBar = Many<UIFilledSprite>("StarStarBar", 3, t);
		s.upstarTankName = Many<UILabel>("StarName", 3, t);
		UILabel[][] star = LabelRows("StarInfo", 3, 12, t);
		s.upstarInfo1 = star[0];
		s.upstarInfo2 = star[1];
		s.upstarInfo3 = star[2];
		s.upstarJiantou1 = Many("StarArrowA", 8, t);
		s.upstarJiantou2 = Many("StarArrowB", 8, t);
		s.upstarNeedMoney = Make<UILabel>("StarCost", t);
		s.upstarAnchor = Anchors("StarStarAnchor", 3, t);
		s.upstarFlagAnchor = Anchors("StarFlagAnchor", 2, t);
		s.upstarMeshBGAnchor = Anchors("StarMeshAnchor", 2, t);
	}

	// ---- UnitAssembly: the unit list, then a unit's part slots, part picker and colours ----

	static void UnitAssembly()
	{
		IconTemplate();
		UnitIcons();
		Build<UnityAssemblyManager>("UnityAssemblyManager", a => {
			Transform t = a.transform;
			a.unitSelectRoot = Make("UnitSelectRoot", t);
			a.unitAssemblyRoot = Off("UnitAssemblyRoot", t);
			a.unitChangePartRoot = Off("UnitChangePartRoot", t);
			// There are six entries, as many as the six slot displayers built below.
			a.equipCompatibleTypeArray = new[] { "Chassic", "Turret", "Accessories1", "Accessories2", "1Shell2Engine3Armor4Radio", "Driver" };
			a.SelectablePartRootPanel = Make<UIPanel>("SelectablePanel", a.unitChangePartRoot.transform);
			a.selectablePartRootTable = Make<UITable>("SelectableTable", a.SelectablePartRootPanel.transform);
			a.selectablePartRoot = a.selectablePartRootTable.transform;
			a.selectablePartPrefab = Prefab<NewSelectablePartDisplayer>("SelectablePart", t, d => {
				Transform r = d.transform;
				d.gameObject.AddComponent<BoxCollider>();
				d.myTF = r;
				d.myIconAchor = Make("IconAnchor", r).transform;
				d.nameLabel = Make<UILabel>("Name", r);
				d.levelLabel = Make<UILabel>("Level", r);
				d.infoLabel = Many<UILabel>("Info", 3, r);
				d.partSetTag = Make<UISprite>("SetTag", r);
				d.equipingCheck = Make<UITexture>("Equiping", r);
				d.equipingCheck.gameObject.SetActive(false);
			});
			// The unit base is built under the manager, and its Unit component is kept as the
			// prefab.
			a.unitBasePrefab = Off("UnitBase", t).AddComponent<Unit>();
			a.displayPosition = Make("DisplayPosition", t).transform;
			a.unitCreatPosition = Make("UnitCreatPosition", t).transform;
			a.myTagDisplayer = Make<UnitTagDisplayer>("Tags", t);
			a.starAnchor = Make("StarAnchor", t).transform;
			a.flagAnchor = Make("FlagAnchor", t).transform;
			a.meshBGAnchor = Make("MeshBGAnchor", t).transform;
			Transform edit = a.unitAssemblyRoot.transform;
			// Slot i gets myIndex i, and its UnEquip child gets an UnequipPart with the same i, so
			// slot 3's remove button carries 3. ToArray builds all six slots in order.
			a.equipingPartDisplayers = Enumerable.Range(0, 6).Select(i => Build<EquipingPartDisplayer>("Slot" + i, d => {
				d.gameObject.AddComponent<BoxCollider>();
				d.myIndex = i;
				d.UnlockLevel = 1;
				d.lockSprite = Make("Lock", d.transform);
				d.nameLabel = Make<UILabel>("Name", d.transform);
				d.levelLabel = Make<UILabel>("Level", d.transform);
				d.infoLabels = Many<UILabel>("Info", 3, d.transform);
				d.namelabelFixer = Make<AutoSinkFixer>("NameFixer", d.transform);
				// The fixer is handed the slot's name label made above, so that label has to exist
				// first.
				d.namelabelFixer.myLabel = d.nameLabel;
				d.unEquipButton = Make("UnEquip", d.transform);
				d.unEquipButton.AddComponent<BoxCollider>();
				d.unEquipButton.AddComponent<UnequipPart>().myIndex = i;
				d.myIcon = Make<GenricIcon>("Icon", d.transform);
				d.myNullIcon = Make("NullIcon", d.transform);
			}, edit)).ToArray();
			a.uitPropDisplayer = Many<UILabel>("Prop", 8, edit);
			a.uitEBuffDisplayer = Many<UILabel>("EBuff", 3, edit);
			MessageButton("OneKeyEquip", edit, a.gameObject, "OneClickEquip");
			MessageButton("BackToUnits", edit, a.gameObject, "PlayerWantToBack");
			MessageButton("PickerBack", a.unitChangePartRoot.transform, a.gameObject, "PlayerWantToBackFromPartSelect");
			// the colour menu: slid in by the paint button, its colours shown by the colours button
			a.menu = Many("Menu", 2, edit);
			// There are two menus and two button groups. The paint button sits in menu 0 and sends
			// MoveToObj, the colours button sits in menu 1 and sends ToColor, and save and cancel
			// both sit in button group 1.
			a.btn = Many("MenuButton", 2, edit);
			a.back = Make("Back", edit);
			a.asGroup = Make("AssemblyGroup", edit);
			a.propGroup = Make("PropGroup", edit);
			a.colorButton = MessageButton("PaintButton", a.menu[0].transform, a.gameObject, "MoveToObj");
			MessageButton("ColorsButton", a.menu[1].transform, a.gameObject, "ToColor");
			MessageButton("SaveColor", a.btn[1].transform, a.gameObject, "SaveColor");
			MessageButton("CancelColor", a.btn[1].transform, a.gameObject, "CancleColor");
			a.colorGroup = Off("ColorGroup", a.menu[1].transform);
			Make<ChooseColor>("ColorMenu", a.colorGroup.transform);
			// Colour buttons 1 to 4 are keyed by their number, so Color3 gets "c3".
			for (int c = 1; c <= 4; c++) {
				ColorBtn color = Make<ColorBtn>("Color" + c, a.colorGroup.transform);
				color.gameObject.AddComponent<BoxCollider>();
				color.myKey = "c" + c;
			}
			Build<ColorMaskInfo>("ColorInfo", c => {
				c.colorDisplayer = Make<UITexture>("ColorSwatch", c.transform);
				c.nameLabel = Make<UILabel>("ColorName", c.transform);
				c.costLabel = Make<UILabel>("ColorCost", c.transform);
				c.vipLabel = Make<UILabel>("ColorVip", c.transform);
			}, a.colorGroup.transform);
			// This cost display is built under the manager and set to show battle rank.
			Build<IpCostDisplayer>("IpCost", d => {
				d.myTextMesh = Make<TextMesh>("IpCostText", d.transform);
				d.displayBattleRank = true;
			}, t);
		});
		// Five unit buttons are made, and button i's take-apart child gets a UnitDisButton with
		// the same i. The parent comes from unitSelectRoot, which is assigned only in the assembly
		// manager's filler above, so this Build has to stay after it.
		Build<UnitSelectManager>("UnitSelectManager", u => {
			u.unitButtons = Enumerable.Range(0, 5).Select(i => Build<UnitSelectButton>("Unit" + i, b => {
				Transform r = b.transform;
				b.gameObject.AddComponent<BoxCollider>();
				b.myIndex = i;
				b.myPos = r;
				b.myNameLabel = Make<UILabel>("Name", r);
				b.backBg = Make<UITexture>("Bg", r);
				b.backBg.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				b.unlockLabel = Make<UILabel>("Unlock", r);
				b.addIcon = Make("Add", r);
				b.starAnchor = Make("StarAnchor", r).transform;
				b.meshBGAnchor = Make("MeshBGAnchor", r).transform;
				b.myCloseButton = Make("TakeApart", r);
				b.myCloseButton.AddComponent<BoxCollider>();
				b.myCloseButton.AddComponent<UnitDisButton>().myIndex = i;
			}, u.transform)).ToArray();
		}, UnityAssemblyManager.singleTon.unitSelectRoot.transform);
		StrengthenScreen();
		GoToButton("BackToLobby", "Menu");
	}

	// ---- DuoBao: shard snatch, combining shards into parts ----

	static void DuoBao()
	{
		IconTemplate();
		Build<DuoBaoManager>("DuoBaoManager", m => {
			Transform t = m.transform;
			m.shardShowRoot = Make("ShardShow", t);
			m.qiangDuoRoot = Make("QiangDuo", t);
			m.shardDisplayRootTable = Make<UITable>("ShardTable", m.shardShowRoot.transform);
			m.shardDisplayRoot = m.shardDisplayRootTable.transform;
			m.shardDisplayPrefab = Prefab<DuoBaoShardDisplayer>("ShardCard", t, d => {
				Transform r = d.transform;
				d.myTF = r;
				d.iconBG = Make<UITexture>("IconBG", r);
				d.icon = Make<UITexture>("Icon", r);
				d.nameLabel = Make<UILabel>("Name", r);
				d.infoLabel1 = Make<UILabel>("Owned", r);
				d.infoLabel2 = Make<UILabel>("Need", r);
				// The combine button sends OnClickButHeCheng to the card, and its label is made
				// under it.
				GameObject combine = MessageButton("Combine", r, d.gameObject, "OnClickButHeCheng");
				d.heChengButtonLabel = Make<UILabel>("Label", combine.transform);
				d.qingDuoButtonLabel = Make<UILabel>("SnatchLabel", Make("Snatch", r).transform);
				d.bg = Make<UISprite>("Bg", r);
			});
		});
		GoToButton("BackToLobby", "Menu");
	}
}
