using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	public ShopTests(ServerFixture f) : base(f) { }

	// The item box screen with one box (the item of key) that reports itself when shown.
	static ItemUIManager OpenItemBox(string key)
	{
		ItemUIManager box = Scenes.Build<ItemUIManager>("ItemUIManager", m => {
			m.firstGroupOfType = new[] { Scenes.Make<ItemDisplayerGroup>("Group0", m.transform) };
			m.page = Scenes.Make<UILabel>("Page", m.transform);
			m.curCountLabel = Scenes.Make<UILabel>("Count", m.transform);
			m.myItemNameLabel = Scenes.Make<UILabel>("Name", m.transform);
			m.myItemInfoLabel = Scenes.Make<UILabel>("Info", m.transform);
			m.purchaseButton = Scenes.Make("BuyButton", m.transform);
			m.showInfoButton = Scenes.Make("InfoButton", m.transform);
			m.useButton = Scenes.Make("UseButton", m.transform);
			m.useSupplies = Scenes.Make("UseSupplies", m.transform);
			m.useSuppliesBGTexture = Scenes.Make<UITexture>("UseTexture", m.useSupplies.transform);
			m.useSuppliesLabel = Scenes.Make<UILabel>("UseLabel", m.useSupplies.transform);
			m.useSupplies.SetActive(false);
		});
		Scenes.Make<ItemSelectedForItemBox>("Selected", box.transform);
		Scenes.Build<ItemDisplayerForItemBox>("Box_" + key, b => {
			b.myKey = key;
			b.autoReport = true;
			b.myTexture = Scenes.Make<UITexture>("Texture", b.transform);
			b.myLabel = Scenes.Make<UILabel>("Label", b.transform);
		}, box.firstGroupOfType[0].transform);
		return box;
	}

	static T Popup<T>() where T : Component
	{
		return PopupManager.IsDisplaying() ? PopupManager.singleTon.curDisPlayObj.GetComponent<T>() : null;
	}

	[Fact]
	public void ItemBoxBuysItemsForTheGemsOfTheConfigPriceWithinTheDayLimit()
	{
		LoginToMenu();
		ConsumeItem item = ItemManager.singleTon.myItemDic["UPART_1"];
		int owned = item.count, gems = PlayerData.singleTon.playerGem;
		ItemUIManager box = OpenItemBox("UPART_1");
		Assert.Same(item, box.myCurItem);
		Assert.True(box.purchaseButton.activeSelf);
		Assert.True(RunUntil(() => server.LastRequest("storage/bought_info/") != null && item.todayCanbuy > 0));

		box.gameObject.SendMessage("BuyItem");
		Assert.True(RunUntil(() => Popup<PopupBuyItem>() != null), "buy window: " + Scenes.PopupText());
		TapPopupButton("+");
		TapPopupButton("+");
		PopupBuyItem window = Popup<PopupBuyItem>();
		Assert.EndsWith(" 15", window.totalPriceLabel.text);
		int limit = item.todayCanbuy;
		TapPopupButton(LocLang.GetLocString("_Confirm"));
		Assert.True(RunUntil(() => item.count == owned + 3), "bought: " + Scenes.PopupText());

		Assert.Equal("3", server.LastRequest("storage/buy/").Form["num"]);
		Assert.Equal(gems - 15, ServerPlayer().Gem);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Assert.Equal(limit - 3, item.todayCanbuy);
	}

	// The top-up screen: the first-charge offer, a package and the store with its inactive goods
	// button prefab.
	static IapManager OpenStoreScene()
	{
		Scenes.IconTemplate();
		Scenes.Build<ShouChongLibao>("ShouChongLibao", g => {
			g.titleLabel = Scenes.Make<UILabel>("Title", g.transform);
			g.chongzhi = Scenes.Make<UILabel>("Charge", g.transform);
			g.iconAnchor = new Transform[0];
			g.icon = new GenricIcon[0];
			g.myTF = Scenes.Make("Window", g.transform);
		});
		Scenes.Build<NewPackage>("NewPackage", g => {
			g.num = 1;
			g.myKey = "GEM_300";
			g.titleLabel = Scenes.Make<UILabel>("Title", g.transform);
			g.btnLabel = Scenes.Make<UILabel>("Price", g.transform);
			g.iconAnchor = new Transform[0];
			g.icon = new GenricIcon[0];
			g.iconinfoLabel = new UILabel[0];
		});
		return Scenes.Build<IapManager>("IapManager", m => {
			m.myRoot = Scenes.Make("Root", m.transform);
			m.iapPanel = Scenes.Make<UIPanel>("Panel", m.myRoot.transform);
			m.iapRootTable = Scenes.Make<UITable>("Table", m.iapPanel.transform);
			m.iapRoot = m.iapRootTable.transform;
			m.iapPrefab = Scenes.Build<IapButton>("IapButton", b => {
				b.myTF = b.transform;
				b.monthCardGroup = Scenes.Make("MonthCard", b.transform);
				b.nomalIapGroup = Scenes.Make("Normal", b.transform);
				b.gemAmountLabel = Scenes.Make<UILabel>("Amount", b.transform);
				b.gemPriceLabel = Scenes.Make<UILabel>("Price", b.transform);
				b.gemGiftInfoLabel = Scenes.Make<UILabel>("GiftInfo", b.transform);
				b.gemGiftLabel = Scenes.Make<UILabel>("Gift", b.transform);
				b.firstTimeLabel = Scenes.Make<UILabel>("First", b.transform);
				b.myIcon = Scenes.Make<UISprite>("Icon", b.transform);
				b.myJianLabel = Scenes.Make<UISprite>("Jian", b.transform);
				b.mymonth = Scenes.Make<UISprite>("Month", b.transform);
			}, m.iapRoot);
			m.iapPrefab.gameObject.SetActive(false);
			m.loserGroup = Scenes.Make("Loser", m.myRoot.transform);
			m.normalGroup = Scenes.Make("Normal", m.myRoot.transform);
			m.winnerGroup = Scenes.Make("Winner", m.myRoot.transform);
			m.normalIconAnchor = new Transform[0];
			m.normalIcon = new GenricIcon[0];
			m.myRoot.SetActive(false);
		});
	}

	[Fact]
	public void TopUpGeneratesAnUnpaidOrderAndCreditsGemsOnlyOncePaid()
	{
		LoginToMenu();
		int gems = PlayerData.singleTon.playerGem;
		IapManager store = OpenStoreScene();
		Assert.True(RunUntil(() => NewPackage.singleTon.btnLabel.text.StartsWith("30 ")), "package: " + Scenes.PopupText());

		Tap(Scenes.Make<IapOpenButton>("IapOpenButton").gameObject);
		Assert.True(RunUntil(() => store.myRoot.activeSelf), "store: " + Scenes.PopupText());
		IapButton[] buttons = store.iapRoot.GetComponentsInChildren<IapButton>().Where(b => b.gameObject.activeSelf).ToArray();
		Assert.Equal(new[] { "GEM_60", "GEM_300", "MONTHCARD" }, buttons.Select(b => b.myItem.myKey));
		Assert.Equal("x60", buttons[0].gemAmountLabel.text);

		Tap(buttons[0].gameObject);
		Assert.True(RunUntil(() => UCGameSDKStandIn.payRequests.Count == 1), "order: " + Scenes.PopupText());
		GameServer.Order order = server.Orders.Single(o => o.Uid == PlayerData.singleTon.playerId);
		Assert.Equal("GEM_60", order.GoodsId);
		Assert.Equal(order.Id, UCGameSDKStandIn.payRequests[0][4]);
		Assert.Equal(6f, UCGameSDKStandIn.payRequests[0][0]);
		Engine.RunFor(10);
		Assert.False(order.Paid);
		Assert.Equal(gems, ServerPlayer().Gem);
		Assert.Equal(gems, PlayerData.singleTon.playerGem);

		Assert.True(server.ConfirmPayment(order.Id));
		UCGameSDKStandIn.CompletePayment(order.Id);
		Assert.True(RunUntil(() => PlayerData.singleTon.playerGem == gems + 60), "paid: " + Scenes.PopupText());
		Assert.False(NewPackage.singleTon.gameObject.activeSelf);
	}

	// Opens the buy window of the item box for UPART_1 (or whatever the day's allowance gives).
	ItemUIManager AskToBuyUpart()
	{
		ItemUIManager box = OpenItemBox("UPART_1");
		Assert.True(RunUntil(() => server.LastRequest("storage/bought_info/") != null));
		Engine.Step();
		box.gameObject.SendMessage("BuyItem");
		Assert.True(RunUntil(() => server.LastRequest("storage/can_buy/") != null && PopupManager.IsDisplaying() && PopupManager.singleTon.curCall.kind != "Asshole"), "ask: " + Scenes.PopupText());
		return box;
	}

	[Fact]
	public void ItemBuyBeyondTheGemsOffersTopUpAndBuysNothing()
	{
		LoginToMenu();
		ServerPlayer().Gem = 12;
		PlayerData.singleTon.playerGem = 12;
		ConsumeItem item = ItemManager.singleTon.myItemDic["UPART_1"];
		int owned = item.count;
		AskToBuyUpart();
		TapPopupButton("Max");
		TapPopupButton(LocLang.GetLocString("_Confirm"));
		Assert.True(RunUntil(() => PopupManager.IsDisplaying() && PopupManager.singleTon.curCall.kind == "Buttons"));
		Assert.Equal("TestAddGem", PopupManager.singleTon.curCall.callBackMethod);
		Engine.RunFor(2);
		Assert.Null(server.LastRequest("storage/buy/"));
		Assert.Equal(owned, item.count);
		Assert.Equal(12, ServerPlayer().Gem);
	}

	[Fact]
	public void ItemBuyAtTheDayLimitOffersVipInsteadOfTheBuyWindow()
	{
		LoginToMenu();
		ServerPlayer().BoughtToday["UPART_1"] = 20;
		AskToBuyUpart();
		Assert.Equal(0, ItemManager.singleTon.myItemDic["UPART_1"].todayCanbuy);
		Assert.Null(Popup<PopupBuyItem>());
		Assert.Equal("ConfirmGetVIP", PopupManager.singleTon.curCall.callBackMethod);
	}
}
