/*
 * Covers the medal shop, black-market draws and the gacha against the server fixture, checking the
 * server's records, the client's PlayerData and the UI rows. OpenMedalShop and OpenBlackMarket tap
 * the lobby buttons and wait for their scenes to load; they return the row or the manager that the
 * tests assert on. Wait failures report the current popup text, so a refusal that blocks the flow
 * shows up in the message. Tests change server values before opening a shop, and the shop then
 * reads them back from the server.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Gacha, black market, medal exchange shop.

public class MarketTests : GameTest
{
	public MarketTests(ServerFixture f) : base(f) { }

	// Goes from the lobby to the medal shop and finds the row of goods key.
	AmmItemDisplayer OpenMedalShop(string key)
	{
		Tap("AmmShopButton");
		// The scene has to be loaded and ApplicationLoader.loading cleared before the rows exist.
		Assert.True(RunUntil(() => Application.loadedLevelName == "AmmShop" && !ApplicationLoader.loading), "medal shop: " + Scenes.PopupText());
		// One frame lets the shop build its rows, which are named by goods key, before the lookup.
		Engine.Step();
		return GameObject.Find(key).GetComponent<AmmItemDisplayer>();
	}

	[Fact]
	public void MedalShopExchangesMedalsForTheGoodsOfTheConfig()
	{
		LoginToMenu();
		// 25 medals cover one exchange at the price of 10 shown in the row, which leaves 15.
		ServerPlayer().Badge = 25;
		ConsumeItem item = ItemManager.singleTon.myItemDic["UPART_1"];
		int owned = item.count;
		AmmItemDisplayer row = OpenMedalShop("1");
		// The shop builds one row for each configured medal-shop item.
		Assert.Equal(ShopManager.singleTon.ammItems.Count, AmmShopUIManager.singleTon.itemRoot.childCount);
		Assert.Same(item, row.myIcon.myItem);
		Assert.EndsWith(" 10", row.infoLabel2.text);

		// Each row's GetButton sits under the row object, which is named by its key.
		Tap("1/GetButton");
		Assert.True(RunUntil(() => row.myAmmItem.todayBrought == 1), "exchange: " + Scenes.PopupText());
		Engine.Step();
		Assert.Equal("1", server.LastRequest("munitions/exchange/").Form["key"]);
		Assert.Equal(15, ServerPlayer().Badge);
		Assert.Equal(15, PlayerData.singleTon.playerBadge);
		Assert.Equal(owned + 1, item.count);
		// infoLabel1 ends with today's exchanges over the daily limit of 5.
		Assert.EndsWith("1/5", row.infoLabel1.text);

		// After a new login the shop shows the server's count of today's exchanges.
		LogInAgain();
		row = OpenMedalShop("1");
		// After the new login, todayBrought is refilled from the server's count for the day.
		Assert.True(RunUntil(() => row.myAmmItem.todayBrought == 1));
		Engine.Step();
		Assert.EndsWith("1/5", row.infoLabel1.text);
	}

	// Goes from the lobby to the black market and waits for its limited-draw list.
	BlackMarketManager OpenBlackMarket()
	{
		Tap("EquipMarketButton");
		// The limited-draw root becoming active marks the end of loading that list, not just of
		// the scene.
		Assert.True(RunUntil(() => Application.loadedLevelName == "EquipMarket" && !ApplicationLoader.loading
			&& BlackMarketManager.singleTon.buyItemRoot.gameObject.activeSelf), "limited draws: " + Scenes.PopupText());
		return BlackMarketManager.singleTon;
	}

	[Fact]
	public void BlackMarketBuildsAPartForMoneyAndRevealsItInTheCrate()
	{
		LoginToMenu();
		BlackMarketManager market = OpenBlackMarket();
		int money = PlayerData.singleTon.playerMoney, parts = PlayerData.singleTon.playerParts.Count;

		Tap("BuildMoney1");
		// The draw is complete when the reveal animation shows, youCanContinue is 0 and the return
		// button is active.
		Assert.True(RunUntil(() => market.animationStaff[0].activeSelf && market.youCanContinue == 0 && market.returnButton.activeSelf), "draw: " + Scenes.PopupText());
		Assert.Equal("money", server.LastRequest("equip/draw/").Form["type"]);
		Assert.Equal(money - BlackMarketManager.equipPrice[0], ServerPlayer().Money);
		Assert.Equal(ServerPlayer().Money, PlayerData.singleTon.playerMoney);
		Assert.Equal(parts + 1, PlayerData.singleTon.playerParts.Count);
		// The drawn part is added at the end of playerParts, at the old count.
		EquipInstance part = PlayerData.singleTon.playerParts[parts];
		Assert.Same(part, market.oneCreatDisplayer.myIcon.myItem);
		// The regular UI is hidden while the crate shows the part.
		Assert.False(market.UIStaff[0].activeSelf);

		Tap("ReturnButton");
		// Return brings back the regular UI and hides the single-draw group.
		Assert.True(RunUntil(() => market.UIStaff[0].activeSelf && !market.oneCreatGroup.activeSelf && !ApplicationLoader.loading));
	}

	[Fact]
	public void MedalExchangeWithTooFewMedalsIsRefusedAndChangesNothing()
	{
		LoginToMenu();
		// 5 medals are below the price of 10, so the server refuses.
		ServerPlayer().Badge = 5;
		ConsumeItem item = ItemManager.singleTon.myItemDic["UPART_1"];
		int owned = item.count;
		AmmItemDisplayer row = OpenMedalShop("1");
		Tap("1/GetButton");
		// The wait passes the waiting popup and stops at the refusal popup, after the request has
		// reached the server.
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
		ServerPlayer().Gem = 0;
		ServerPlayer().Level = 4;
		LogInAgain();
		Engine.Step();
		// A free-gacha timer of 0 means the free draw is ready, and the lobby badge shows it.
		Assert.Equal(0, Timer.singleTon.freegacha[0]);
		Assert.True(GameObject.Find("FreeGachaBadge").GetComponent<NewFreeGacha>().myRenderer.enabled);
		BlackMarketManager market = OpenBlackMarket();
		LimitTimeBuildEquipButton[] buttons = market.buyItemRoot.GetComponentsInChildren<LimitTimeBuildEquipButton>();
		Assert.Equal(new[] { "LIMIT1_1", "LIMIT2_1" }, buttons.Select(b => b.myItem.myItem.myID).OrderBy(id => id));
		Assert.All(buttons, b => Assert.Equal("30", b.myLabel.text));
		// Each icon must have a texture, and it must be that item's own picture.
		Assert.All(buttons, b => Assert.True(b.iconBG.material.mainTexture && b.iconBG.material.mainTexture == b.myItem.myPic));
		int parts = PlayerData.singleTon.playerParts.Count;

		Tap("BuildGem1");
		// The free draw completes even with 0 gems, and the gem balance stays at 0.
		Assert.True(RunUntil(() => PlayerData.singleTon.playerParts.Count == parts + 1), "free draw: " + Scenes.PopupText());
		Assert.Equal("gem", server.LastRequest("equip/draw/").Form["type"]);
		Assert.Equal(0, ServerPlayer().Gem);
		Assert.Equal(0, PlayerData.singleTon.playerGem);
		double left = Timer.singleTon.freegacha[0];
		// The next free draw is between 23 and 24 hours away, that is 82800 to 86400 seconds.
		Assert.InRange(left, 23 * 3600, 24 * 3600);
		Engine.RunFor(5f);
		// Five simulated seconds take roughly five off the timer.
		Assert.InRange(left - Timer.singleTon.freegacha[0], 4.5, 5.5);
	}
}
