using System.Linq;
using UnityEngine;
using Xunit;

// J14 gacha, J15 black market, J17 medal exchange shop.

public class MarketTests : GameTest
{
	public MarketTests(ServerFixture f) : base(f) { }

	// The medal shop screen: one row (a copy of the inactive row prefab) per goods of the config.
	static AmmShopUIManager OpenMedalShop()
	{
		Scenes.IconTemplate();
		AmmShopUIManager shop = Scenes.Build<AmmShopUIManager>("AmmShopUIManager", m => {
			m.itemRoot = Scenes.Make("Items", m.transform).transform;
			m.itemRootTable = m.itemRoot.gameObject.AddComponent<UITable>();
			m.itemPrefab = Scenes.Build<AmmItemDisplayer>("AmmItem", d => {
				d.myTF = d.transform;
				d.myIconAnchor = Scenes.Make("IconAnchor", d.transform).transform;
				d.nameLabel = Scenes.Make<UILabel>("Name", d.transform);
				d.infoLabel1 = Scenes.Make<UILabel>("Info1", d.transform);
				d.infoLabel2 = Scenes.Make<UILabel>("Info2", d.transform);
			}, m.transform);
			m.itemPrefab.gameObject.SetActive(false);
		});
		Engine.Step();
		return shop;
	}

	static AmmItemDisplayer MedalRow(AmmShopUIManager shop, string key)
	{
		return shop.itemRoot.Find(key).GetComponent<AmmItemDisplayer>();
	}

	[Fact]
	public void MedalShopExchangesMedalsForTheGoodsOfTheConfig()
	{
		LoginToMenu();
		ServerPlayer().Badge = 25;
		ConsumeItem item = ItemManager.singleTon.myItemDic["UPART_1"];
		int owned = item.count;
		AmmShopUIManager shop = OpenMedalShop();
		Assert.Equal(ShopManager.singleTon.ammItems.Count, shop.itemRoot.childCount);
		AmmItemDisplayer row = MedalRow(shop, "1");
		Assert.Same(item, row.myIcon.myItem);
		Assert.EndsWith(" 10", row.infoLabel2.text);

		row.gameObject.SendMessage("GoGet");
		Assert.True(RunUntil(() => row.myAmmItem.todayBrought == 1), "exchange: " + Scenes.PopupText());
		Engine.Step();
		Assert.Equal("1", server.LastRequest("munitions/exchange/").Form["key"]);
		Assert.Equal(15, ServerPlayer().Badge);
		Assert.Equal(15, PlayerData.singleTon.playerBadge);
		Assert.Equal(owned + 1, item.count);
		Assert.EndsWith("1/5", row.infoLabel1.text);
	}

	// The black market screen: its build buttons and views, and the limited-draw list with its
	// inactive button prefab.
	static BlackMarketManager OpenBlackMarket()
	{
		return Scenes.Build<BlackMarketManager>("BlackMarketManager", m => {
			m.UIStaff = new[] { Scenes.Make("UI", m.transform) };
			m.animationStaff = new[] { Scenes.Make("Anim", m.transform) };
			m.animationStaff[0].SetActive(false);
			m.buyMoreButton = Scenes.Make("BuyMore", m.animationStaff[0].transform);
			m.returnButton = Scenes.Make("Return", m.animationStaff[0].transform);
			m.openAllButton = Scenes.Make("OpenAll", m.animationStaff[0].transform);
			m.buyItemPanel = Scenes.Make<UIPanel>("LimitPanel", m.UIStaff[0].transform);
			m.buyItemRootTable = Scenes.Make<UITable>("LimitTable", m.buyItemPanel.transform);
			m.buyItemRoot = m.buyItemRootTable.transform;
			m.buyItemPrefab = Scenes.Make<LimitTimeBuildEquipButton>("LimitButton", m.transform);
			m.buyItemPrefab.myLabel = Scenes.Make<UILabel>("Cost", m.buyItemPrefab.transform);
			m.buyItemPrefab.iconBG = Scenes.Make<UITexture>("Picture", m.buyItemPrefab.transform);
			m.buyItemPrefab.gameObject.SetActive(false);
			m.oneCreatGroup = Scenes.Make("OneCreat", m.animationStaff[0].transform);
			m.oneCreatGroup.SetActive(false);
			m.mutiCreatGroup = Scenes.Make("MutiCreat", m.animationStaff[0].transform);
			m.sixCreatGroup = Scenes.Make("SixCreat", m.animationStaff[0].transform);
			m.mutiCreatDisplayer = new CreatDisplayer[0];
			m.sixCreatDisplayer = new CreatDisplayer[0];
			m.oneCreatDisplayer = Scenes.Build<CreatDisplayer>("Crate", c => {
				c.flyinAnimName = "FlyIn";
				c.stopAnimName = "Stop";
				c.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "FlyIn", length = 0.5f };
				c.iconGroup = Scenes.Make("IconGroup", c.transform);
				c.didogroup = Scenes.Make("Box", c.transform);
				c.iconAnchor = Scenes.Make("IconAnchor", c.iconGroup.transform).transform;
				c.nameLabel = Scenes.Make<UILabel>("Name", c.transform);
				c.flash = new GameObject[0];
			}, m.oneCreatGroup.transform);
		});
	}

	[Fact]
	public void BlackMarketBuildsAPartForMoneyAndRevealsItInTheCrate()
	{
		LoginToMenu();
		Scenes.IconTemplate();
		Scenes.Make<StaticUIManager>("StaticUIManager");
		BlackMarketManager market = OpenBlackMarket();
		Assert.True(RunUntil(() => market.buyItemRoot.gameObject.activeSelf), "limited draws: " + Scenes.PopupText());
		int money = PlayerData.singleTon.playerMoney, parts = PlayerData.singleTon.playerParts.Count;
		BuildEqButton build = Scenes.Make<BuildEqButton>("BuildMoney1", market.UIStaff[0].transform);

		Tap(build.gameObject);
		Assert.True(RunUntil(() => market.animationStaff[0].activeSelf && market.youCanContinue == 0 && market.returnButton.activeSelf), "draw: " + Scenes.PopupText());
		Assert.Equal("money", server.LastRequest("equip/draw/").Form["type"]);
		Assert.Equal(money - BlackMarketManager.equipPrice[0], ServerPlayer().Money);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		Assert.Equal(parts + 1, PlayerData.singleTon.playerParts.Count);
		EquipInstance part = PlayerData.singleTon.playerParts[parts];
		Assert.Same(part, market.oneCreatDisplayer.myIcon.myItem);
		Assert.False(market.UIStaff[0].activeSelf);

		market.gameObject.SendMessage("ReturnFromAnim");
		Assert.True(RunUntil(() => market.UIStaff[0].activeSelf && !market.oneCreatGroup.activeSelf && !ApplicationLoader.loading));
	}

	[Fact]
	public void MedalExchangeWithTooFewMedalsIsRefusedAndChangesNothing()
	{
		LoginToMenu();
		ServerPlayer().Badge = 5;
		ConsumeItem item = ItemManager.singleTon.myItemDic["UPART_1"];
		int owned = item.count;
		AmmShopUIManager shop = OpenMedalShop();
		AmmItemDisplayer row = MedalRow(shop, "1");
		row.gameObject.SendMessage("GoGet");
		Assert.True(RunUntil(() => server.LastRequest("munitions/exchange/") != null && PopupManager.IsDisplaying() && PopupManager.singleTon.curCall.kind != "Asshole"), "refused: " + Scenes.PopupText());
		Assert.Equal(LocLang.GetLocString("Badge_Low"), PopupManager.singleTon.curCall.text);
		Engine.RunFor(1);
		Assert.Equal(0, row.myAmmItem.todayBrought);
		Assert.Equal(5, ServerPlayer().Badge);
		Assert.Equal(owned, item.count);
	}

	[Fact]
	public void GachaListsTheLimitedDrawsWithTheirPicturesAndAFreeGemDrawCostsNoGems()
	{
		LoginToMenu();
		Scenes.IconTemplate();
		Scenes.Make<StaticUIManager>("StaticUIManager");
		ServerPlayer().Gem = 0;
		PlayerData.singleTon.playerGem = 0;
		ServerPlayer().Level = 4;
		PlayerData.singleTon.playerLevel = 4;
		BlackMarketManager market = OpenBlackMarket();
		NewFreeGacha badge = Scenes.Build<NewFreeGacha>("NewFreeGacha", g => g.myRenderer = g.gameObject.AddComponent<MeshRenderer>());
		Assert.True(RunUntil(() => market.buyItemRoot.gameObject.activeSelf), "limited draws: " + Scenes.PopupText());
		LimitTimeBuildEquipButton[] buttons = market.buyItemRoot.GetComponentsInChildren<LimitTimeBuildEquipButton>();
		Assert.Equal(new[] { "LIMIT1_1", "LIMIT2_1" }, buttons.Select(b => b.myItem.myItem.myID).OrderBy(id => id));
		Assert.All(buttons, b => Assert.Equal("30", b.myLabel.text));
		Assert.All(buttons, b => Assert.True(b.iconBG.material.mainTexture && b.iconBG.material.mainTexture == b.myItem.myPic));
		Assert.Equal(0, Timer.singleTon.freegacha[0]);
		Assert.True(badge.myRenderer.enabled);
		int parts = PlayerData.singleTon.playerParts.Count;

		Tap(Scenes.Build<BuildEqButton>("BuildGem1", b => b.myIndex = 2, market.UIStaff[0].transform).gameObject);
		Assert.True(RunUntil(() => PlayerData.singleTon.playerParts.Count == parts + 1), "free draw: " + Scenes.PopupText());
		Assert.Equal("gem", server.LastRequest("equip/draw/").Form["type"]);
		Assert.Equal(0, ServerPlayer().Gem);
		Assert.Equal(0, PlayerData.singleTon.playerGem);
		double left = Timer.singleTon.freegacha[0];
		Assert.InRange(left, 23 * 3600, 24 * 3600);
		Engine.RunFor(5f);
		Assert.InRange(left - Timer.singleTon.freegacha[0], 4.5, 5.5);
	}
}
