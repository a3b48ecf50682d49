// The shop scenes: black market with its limited draws, mystery shop, medal shop; their lobby buttons.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The lobby's buttons to the shop scenes; the market's button wears the free-draw badge.
	static void MarketButtons()
	{
		NGUITapAndGoToAnotherScene market = GoToButton("EquipMarketButton", "EquipMarket");
		NewFreeGacha badge = Make<NewFreeGacha>("FreeGachaBadge", market.transform);
		badge.myRenderer = badge.gameObject.AddComponent<MeshRenderer>();
		GoToButton("AmmShopButton", "AmmShop");
		GoToButton("MysShopButton", "MysShop");
	}

	// The black market: the build buttons with their prices, the limited-draw list with its
	// inactive button prefab, and the crates that show what a build gave.
	static void EquipMarket()
	{
		IconTemplate();
		GenricIcon.singleTon.needLongInfo = true;
		Make<StaticUIManager>("StaticUIManager");
		GoToButton("BackButton", "Menu");
		Build<BlackMarketManager>("BlackMarketManager", m => {
			m.UIStaff = new[] { Make("UI", m.transform) };
			m.animationStaff = new[] { Off("Anim", m.transform) };
			Transform ui = m.UIStaff[0].transform, anim = m.animationStaff[0].transform;
			string[] builds = { "BuildMoney1", "BuildMoney9", "BuildGem1", "BuildGem9", "BuildVoucher" };
			for (int i = 0; i < builds.Length; i++) {
				BuildEqButton build = Button<BuildEqButton>(builds[i], ui);
				build.myIndex = i;
				EqupipPriceDisplayer price = Make<EqupipPriceDisplayer>(builds[i] + "Price", build.transform);
				price.myIndex = i;
				price.myLabel = price.gameObject.AddComponent<UILabel>();
				price.myFreeGachaIndex = i == 2 ? 0 : i == 4 ? 1 : -1;
				if (price.myFreeGachaIndex >= 0) price.myFreeGachaLabel = Make<UILabel>(builds[i] + "NextFree", price.transform);
			}
			UIButtonMessage more = Button<UIButtonMessage>("BuyMoreButton", anim);
			more.target = m.gameObject;
			more.functionName = "BuyAgain";
			m.buyMoreButton = more.gameObject;
			UIButtonMessage back = Button<UIButtonMessage>("ReturnButton", anim);
			back.target = m.gameObject;
			back.functionName = "ReturnFromAnim";
			m.returnButton = back.gameObject;
			m.openAllButton = Make("OpenAllButton", anim);
			m.buyItemPanel = Make<UIPanel>("LimitPanel", ui);
			m.buyItemRootTable = Make<UITable>("LimitTable", m.buyItemPanel.transform);
			m.buyItemRoot = m.buyItemRootTable.transform;
			m.buyItemPrefab = Button<LimitTimeBuildEquipButton>("LimitButton", m.transform);
			m.buyItemPrefab.myLabel = Make<UILabel>("Cost", m.buyItemPrefab.transform);
			m.buyItemPrefab.iconBG = Make<UITexture>("Picture", m.buyItemPrefab.transform);
			m.buyItemPrefab.gameObject.SetActive(false);
			m.oneCreatGroup = Off("OneCreat", anim);
			m.mutiCreatGroup = Off("MutiCreat", anim);
			m.sixCreatGroup = Off("SixCreat", anim);
			m.oneCreatDisplayer = Crate("Crate", m.oneCreatGroup.transform);
			m.mutiCreatDisplayer = new CreatDisplayer[9];
			for (int i = 0; i < 9; i++) m.mutiCreatDisplayer[i] = Crate("Crate" + i, m.mutiCreatGroup.transform);
			m.sixCreatDisplayer = new CreatDisplayer[6];
			for (int i = 0; i < 6; i++) m.sixCreatDisplayer[i] = Crate("Crate" + i, m.sixCreatGroup.transform);
		});
	}

	// A crate of the market: flies in, then shows the icon and name of what the build gave.
	static CreatDisplayer Crate(string name, Transform parent)
	{
		return Build<CreatDisplayer>(name, c => {
			c.flyinAnimName = "FlyIn";
			c.stopAnimName = "Stop";
			c.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "FlyIn", length = 0.5f };
			c.iconGroup = Make("IconGroup", c.transform);
			c.didogroup = Make("Box", c.transform);
			c.iconAnchor = Make("IconAnchor", c.iconGroup.transform).transform;
			c.nameLabel = Make<UILabel>("Name", c.transform);
			c.flash = new GameObject[0];
			c.gameObject.AddComponent<BoxCollider>();
		}, parent);
	}

	static void MysShop()
	{
		Make<MysShopUIManager>("MysShopUIManager");
		GoToButton("BackButton", "Menu");
	}

	// The medal shop: one row (a copy of the inactive row prefab) per goods of the config, each
	// with its exchange button.
	static void AmmShop()
	{
		IconTemplate();
		GenricIcon.singleTon.needLongInfo = true;
		GoToButton("BackButton", "Menu");
		Build<AmmShopUIManager>("AmmShopUIManager", m => {
			m.itemRoot = Make("Items", m.transform).transform;
			m.itemRootTable = m.itemRoot.gameObject.AddComponent<UITable>();
			m.itemPrefab = Prefab<AmmItemDisplayer>("AmmItem", m.transform, d => {
				d.myTF = d.transform;
				d.myIconAnchor = Make("IconAnchor", d.transform).transform;
				d.nameLabel = Make<UILabel>("Name", d.transform);
				d.infoLabel1 = Make<UILabel>("Info1", d.transform);
				d.infoLabel2 = Make<UILabel>("Info2", d.transform);
				UIButtonMessage get = Button<UIButtonMessage>("GetButton", d.transform);
				get.target = d.gameObject;
				get.functionName = "GoGet";
			});
		});
	}
}
