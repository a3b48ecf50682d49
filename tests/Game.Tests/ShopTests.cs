/*
 * Covers buying from the item box, topping up gems through an order and the two refusals of an
 * item purchase. Purchases go through popups that tests read with Popup<T> and answer with
 * TapPopupButton. AskToBuyUpart opens the box, waits for the day's bought info and taps Buy until
 * the server's can_buy answer brings up a popup. Checks compare the server's player record with
 * PlayerData and with the item's count and day allowance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	public ShopTests(ServerFixture f) : base(f) { }

	// Opens the item box from the lobby; its first box, the part upgrade item, reports itself.
	static ItemUIManager OpenItemBox()
	{
		Tap("ItemBoxButton");
		return ItemUIManager.singleTon;
	}

	static T Popup<T>() where T : Component
	{
		// The result is null when no popup is displaying or when the displayed popup lacks the
		// component.
		return PopupManager.IsDisplaying() ? PopupManager.singleTon.curDisPlayObj.GetComponent<T>() : null;
	}

	[Fact]
	public void ItemBoxBuysItemsForTheGemsOfTheConfigPriceWithinTheDayLimit()
	{
		LoginToMenu();
		ConsumeItem item = ItemManager.singleTon.myItemDic["UPART_1"];
		int owned = item.count, gems = PlayerData.singleTon.playerGem;
		ItemUIManager box = OpenItemBox();
		Assert.Same(item, box.myCurItem);
		Assert.True(box.purchaseButton.activeSelf);
		// Buying waits until the server's bought info has given the item a positive day allowance.
		Assert.True(RunUntil(() => server.LastRequest("storage/bought_info/") != null && item.todayCanbuy > 0));

		Tap("BuyButton");
		Assert.True(RunUntil(() => Popup<PopupBuyItem>() != null), "buy window: " + Scenes.PopupText());
		// Two taps raise the quantity from 1 to 3, and the total of 15 means 5 gems each.
		TapPopupButton("+");
		TapPopupButton("+");
		PopupBuyItem window = Popup<PopupBuyItem>();
		Assert.EndsWith(" 15", window.totalPriceLabel.text);
		// The allowance is read before confirming so that the drop of 3 can be checked afterwards.
		int limit = item.todayCanbuy;
		TapPopupButton(LocLang.GetLocString("_Confirm"));
		Assert.True(RunUntil(() => item.count == owned + 3), "bought: " + Scenes.PopupText());

		Assert.Equal("3", server.LastRequest("storage/buy/").Form["num"]);
		Assert.Equal(gems - 15, ServerPlayer().Gem);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Assert.Equal(limit - 3, item.todayCanbuy);
	}

	[Fact]
	public void TopUpGeneratesAnUnpaidOrderAndCreditsGemsOnlyOncePaid()
	{
		LoginToMenu();
		int gems = PlayerData.singleTon.playerGem;
		IapManager store = IapManager.singleTon;
		// The package button's label starting with "30 " shows the store config has loaded.
		Assert.True(RunUntil(() => NewPackage.singleTon.btnLabel.text.StartsWith("30 ")), "package: " + Scenes.PopupText());

		Tap("TopUpButton");
		Assert.True(RunUntil(() => store.myRoot.activeSelf), "store: " + Scenes.PopupText());
		IapButton[] buttons = store.iapRoot.GetComponentsInChildren<IapButton>().Where(b => b.gameObject.activeSelf).ToArray();
		// Only active buttons are counted, in the order of the store's list.
		Assert.Equal(new[] { "GEM_60", "GEM_300", "MONTHCARD" }, buttons.Select(b => b.myItem.myKey));
		Assert.Equal("x60", buttons[0].gemAmountLabel.text);

		Tap("IapTable/" + buttons[0].name);
		Assert.True(RunUntil(() => UCGameSDKStandIn.payRequests.Count == 1), "order: " + Scenes.PopupText());
		// Single fails unless the server holds exactly one order for this player.
		GameServer.Order order = server.Orders.Single(o => o.Uid == PlayerData.singleTon.playerId);
		Assert.Equal("GEM_60", order.GoodsId);
		// The payment call records the order id at index 4 and the amount of 6 at index 0.
		Assert.Equal(order.Id, UCGameSDKStandIn.payRequests[0][4]);
		Assert.Equal(6f, UCGameSDKStandIn.payRequests[0][0]);
		// Ten seconds with the order unpaid leave the gems unchanged on both sides.
		Engine.RunFor(10);
		Assert.False(order.Paid);
		Assert.Equal(gems, ServerPlayer().Gem);
		Assert.Equal(gems, PlayerData.singleTon.playerGem);

		// The server marks the order paid first, and then the payment completes on the client
		// side, which adds the 60 gems.
		Assert.True(server.ConfirmPayment(order.Id));
		UCGameSDKStandIn.CompletePayment(order.Id);
		Assert.True(RunUntil(() => PlayerData.singleTon.playerGem == gems + 60), "paid: " + Scenes.PopupText());
		// After the payment the package offer is hidden.
		Assert.False(NewPackage.singleTon.gameObject.activeSelf);
	}

	// Opens the buy window of the item box for UPART_1 (or whatever the day's allowance gives).
	ItemUIManager AskToBuyUpart()
	{
		ItemUIManager box = OpenItemBox();
		Assert.True(RunUntil(() => server.LastRequest("storage/bought_info/") != null));
		Engine.Step();
		Tap("BuyButton");
		// The wait skips the waiting popup and stops at the server's answer, which is either the
		// buy window or a refusal.
		Assert.True(RunUntil(() => server.LastRequest("storage/can_buy/") != null && PopupManager.IsDisplaying() && PopupManager.singleTon.curCall.kind != "Asshole"), "ask: " + Scenes.PopupText());
		return box;
	}

	[Fact]
	public void ItemBuyBeyondTheGemsOffersTopUpAndBuysNothing()
	{
		LoginToMenu();
		// With 12 gems, the maximum quantity costs more than the balance, so confirming offers a
		// top-up instead.
		ServerPlayer().Gem = 12;
		LogInAgain();
		ConsumeItem item = ItemManager.singleTon.myItemDic["UPART_1"];
		int owned = item.count;
		AskToBuyUpart();
		TapPopupButton("Max");
		TapPopupButton(LocLang.GetLocString("_Confirm"));
		Assert.True(RunUntil(() => PopupManager.IsDisplaying() && PopupManager.singleTon.curCall.kind == "Buttons"));
		// The offer's callback is TestAddGem, and no buy request reaches the server.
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
		// 20 bought today uses up the day's allowance, so the server's answer leaves todayCanbuy
		// at 0 and the VIP offer shows instead of the buy window.
		ServerPlayer().BoughtToday["UPART_1"] = 20;
		AskToBuyUpart();
		Assert.Equal(0, ItemManager.singleTon.myItemDic["UPART_1"].todayCanbuy);
		Assert.Null(Popup<PopupBuyItem>());
		Assert.Equal("ConfirmGetVIP", PopupManager.singleTon.curCall.callBackMethod);
	}
}
