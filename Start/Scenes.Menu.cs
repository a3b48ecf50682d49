// The lobby (Menu): the player's status and the lobby's windows, each inactive until its button opens it.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The order matters: LobbyStatus runs first because its StaticUI group becomes the parent of
	/// the option, item box, top-up, chat and friends buttons, and LobbyWarnings runs last because
	/// it finds each badge's button by name, so every button it names must already be made by the
	/// calls above it.
	/// </summary>
	static void Menu()
	{
		// The chat listener is kept across scenes once the lobby has made it.
		if (!GameObject.Find("SFSLobbyEventListener")) Make<SFSLobbyEventListener>("SFSLobbyEventListener");
		IconTemplate();
		// Only the StaticUI group of the returned manager is used here; the head bar and the
		// account windows stay inside LobbyStatus.
		StaticUIManager ui = LobbyStatus();
		Transform buttons = ui.staticUiGroup.transform;
		LobbyOptions(buttons);
		LobbyItemBox(buttons);
		LobbyTopUp(buttons);
		LobbyChat(buttons);
		LobbyFriends(buttons);
		ActivityScreens();
		CampaignButtons();
		WorldButtons();
		EquipmentButtons();
		MarketButtons();
		LobbyWarnings();
	}

	// The red badge (WarningTexture) on each lobby button whose screen sets or clears its warning.
	static void LobbyWarnings()
	{
		// Each pair is a button prefix and a warning key: the badge is named prefix + "Warning"
		// and hung under the object named prefix + "Button". For example, { "Tax", "tax" } gives a
		// TaxWarning under TaxButton that watches the key "tax".
		string[][] badges = {
			new[] { "DailyGift", "qiandao" },
			new[] { "Missions", "MissionManager" },
			new[] { "LevelAward", "levelupgift" },
			new[] { "SevenDay", "7daygift" },
			new[] { "Report", "new_msg" },
			new[] { "DartDelivery", "escort" },
			new[] { "Tax", "tax" },
		};
		// GameObject.Find searches the whole scene by name, so a button name used twice would put
		// the badge under whichever object Find returns.
		foreach (string[] b in badges)
			Build<WarningTexture>(b[0] + "Warning", w => {
				w.myWarningTexture = w.gameObject.AddComponent<UITexture>();
				// The warning index is an array, but each badge here gets exactly one key.
				w.myWarningIndex = new[] { b[1] };
			}, GameObject.Find(b[0] + "Button").transform);
	}

	// An option button of the options window: the component and its caption mesh.
	static T LobbyOption<T>(string name, Transform parent, Action<T, TextMesh> join) where T : Component
	{
		// The caption TextMesh is made as a child of the option and handed to join, which stores
		// it on the option's own field. Each call in LobbyOptions stores it in myMesh.
		T option = Button<T>(name, parent);
		join(option, Make<TextMesh>(name + "Caption", option.transform));
		return option;
	}

	// The fixed UI: the head bar with the player's status, the buy-energy and buy-PvP-try
	// buttons, the account windows; the background, the notice and the marquee.
	static StaticUIManager LobbyStatus()
	{
		// The account windows hang under the manager itself, beside StaticUI rather than in it,
		// and each close button is given its own window to close.
		StaticUIManager ui = Build<StaticUIManager>("StaticUIManager", s => {
			s.staticUiGroup = Make("StaticUI", s.transform);
			s.headGroup = Make("Head", s.staticUiGroup.transform);
			s.fuelLabel = Make<UILabel>("Energy", s.headGroup.transform);
			s.changePsdWindow = Off("ChangePsdWindow", s.transform);
			s.registerWindow = Off("RegisterWindow", s.transform);
			s.emailWindow = Off("EmailWindow", s.transform);
			CloseButton("ChangePsdClose", s.changePsdWindow.transform, s.changePsdWindow);
			CloseButton("RegisterClose", s.registerWindow.transform, s.registerWindow);
			CloseButton("EmailClose", s.emailWindow.transform, s.emailWindow);
		});
		// The name, id, badge, portrait and VIP tag displayers all go under the head bar, next to
		// the energy label made above.
		Transform head = ui.headGroup.transform;
		Build<PlayerNameDisplayer>("PlayerName", d => d.myLabel = Make<UILabel>("Name", d.transform), head);
		Build<PlayerIdDisplayer>("PlayerId", d => d.myLabel = Make<UILabel>("Id", d.transform), head);
		Build<BadgeDisplayer>("Badge", b => b.myTextMesh = Make<UILabel>("Badges", b.transform), head);
		Build<BigPortaitDisplayer>("Portrait", p => p.myProtait = Make<UISprite>("Sprite", p.transform), head);
		Build<VipLevelTag>("VipTag", v => v.mySprite = Make<UISprite>("Sprite", v.transform), head);
		// One sprite name a VIP level, as many as the levels the game holds.
		Build<VipLevelTagWithName>("VipNameTag", v => {
			v.mySprite = Make<UISprite>("Sprite", v.transform);
			// The array is sized from PlayerData.singleTon.playerVipExpArray, so that array must
			// already be filled when the lobby is built. With 5 entries, the names run from
			// vip_name_0 to vip_name_4.
			v.mySpriteNames = new string[PlayerData.singleTon.playerVipExpArray.Length];
			for (int i = 0; i < v.mySpriteNames.Length; i++) v.mySpriteNames[i] = "vip_name_" + i;
		}, head);
		Button<StaticUIRefillButton>("BuyEnergyButton", head);
		// The buy-PvP button sends TryBuyingPvpCount to the Timer singleton's object, so Timer
		// must already exist when Menu runs.
		MessageButton("BuyPvpButton", head, Timer.singleTon.gameObject, "TryBuyingPvpCount");
		Make<MenuBg>("MenuBg");
		Make<NewsDisplayer>("NewsDisplayer");
		Build<HeadTextManager>("HeadTextManager", m => {
			m.birthPos = Make("Birth", m.transform).transform;
			// The birth point sits 400 units to the right of the manager and the death point 400
			// to the left, 800 apart, which gives the marquee its right-to-left path.
			m.birthPos.localPosition = new Vector3(400, 0, 0);
			m.deathPos = Make("Death", m.transform).transform;
			m.deathPos.localPosition = new Vector3(-400, 0, 0);
			m.itemPrefab = Prefab<HeadTextItem>("HeadTextItem", m.transform, i => {
				i.myTF = i.transform;
				i.myLabel = Make<UILabel>("Marquee", i.transform);
				i.myCol = i.gameObject.AddComponent<BoxCollider>();
				i.myFlySpeed = 300;
			});
		});
		return ui;
	}

	// The options window: language, sound, music, graphics, damage numbers, pad side, account.
	static void LobbyOptions(Transform buttons)
	{
		// OpenButton returns the window it opens, and every option, the logout button and the
		// close button go under that window's transform.
		Transform w = OpenButton("OptionsButton", buttons, Off("OptionsWindow")).transform;
		LobbyOption<LangOption>("LangOption", w, (o, m) => o.myMesh = m);
		LobbyOption<SoundOption>("SoundOption", w, (o, m) => o.myMesh = m);
		LobbyOption<MusicOption>("MusicOption", w, (o, m) => o.myMesh = m);
		LobbyOption<GraphicOption>("GraphicOption", w, (o, m) => o.myMesh = m);
		LobbyOption<DamageNumOption>("DamageNumOption", w, (o, m) => o.myMesh = m);
		LobbyOption<PadPosOption>("PadPosOption", w, (o, m) => o.myMesh = m);
		LobbyOption<AccountOption>("AccountOption", w, (o, m) => o.myMesh = m);
		LobbyOption<ChangePsdButton>("ChangePsdButton", w, (o, m) => o.myMesh = m);
		LobbyOption<BindEmailButton>("BindEmailButton", w, (o, m) => o.myMesh = m);
		Button<LogoutButton>("LogoutButton", w);
		CloseButton("OptionsClose", w, w.gameObject);
		// The close caption follows the language.
		UILabel caption = Make<UILabel>("CloseCaption", w.Find("OptionsClose"));
		NGUILang lang = caption.gameObject.AddComponent<NGUILang>();
		lang.myTextMesh = caption;
		lang.myText = "_Close";
		lang.newType = true;
		lang.alwaysRefleshing = true;
	}

	// The item box: one page of the player's items, the selected item's name and info, buy, use
	// (with the count picker) and info buttons.
	static void LobbyItemBox(Transform buttons)
	{
		GameObject window = Off("ItemBoxWindow");
		OpenButton("ItemBoxButton", buttons, window);
		// ItemUIManager sits on the window object itself. That way the buttons that target window
		// (BuyItem, ShowItemInfo, UseCurItem and the picker's Add, Dec, ToMax, ToMin, UseItem)
		// deliver their messages to this manager.
		ItemUIManager box = window.AddComponent<ItemUIManager>();
		Transform t = window.transform;
		box.firstGroupOfType = new[] { Make<ItemDisplayerGroup>("Group0", t) };
		box.page = Make<UILabel>("ItemPage", t);
		box.curCountLabel = Make<UILabel>("UseCount", t);
		box.myItemNameLabel = Make<UILabel>("ItemName", t);
		box.myItemInfoLabel = Make<UILabel>("ItemInfo", t);
		box.purchaseButton = MessageButton("BuyButton", t, window, "BuyItem");
		box.showInfoButton = MessageButton("InfoButton", t, window, "ShowItemInfo");
		box.useButton = MessageButton("UseButton", t, window, "UseCurItem");
		// The count picker starts hidden. Its cancel button closes only the picker, while the item
		// box window stays open.
		box.useSupplies = Off("UseSupplies", t);
		box.useSuppliesBGTexture = Make<UITexture>("UseTexture", box.useSupplies.transform);
		box.useSuppliesLabel = Make<UILabel>("UseLabel", box.useSupplies.transform);
		MessageButton("UseAdd", box.useSupplies.transform, window, "Add");
		MessageButton("UseDec", box.useSupplies.transform, window, "Dec");
		MessageButton("UseMax", box.useSupplies.transform, window, "ToMax");
		MessageButton("UseMin", box.useSupplies.transform, window, "ToMin");
		MessageButton("UseConfirm", box.useSupplies.transform, window, "UseItem");
		CloseButton("UseCancel", box.useSupplies.transform, box.useSupplies);
		Make<ItemSelectedForItemBox>("Selected", t);
		// Buttons follow the order of ItemManager.singleTon.myItems, all inside Group0. Only the
		// first button gets autoReport true, and an empty item list makes no buttons. An item with
		// key GEM, for instance, gives Box_GEM with a label named GEM.
		bool first = true;
		foreach (ConsumeItem item in ItemManager.singleTon.myItems) {
			ItemDisplayerForItemBox b = Button<ItemDisplayerForItemBox>("Box_" + item.key, box.firstGroupOfType[0].transform);
			b.myKey = item.key;
			b.autoReport = first;
			b.myTexture = Make<UITexture>("Texture", b.transform);
			b.myLabel = Make<UILabel>(item.key, b.transform);
			first = false;
		}
		CloseButton("ItemBoxClose", window.transform, window);
	}

	// Top-up: the store with its inactive goods button prefab and VIP labels, the first-charge
	// offer and the package; the store keeps itself through scenes.
	static void LobbyTopUp(Transform buttons)
	{
		Button<IapOpenButton>("TopUpButton", buttons);
		Build<ShouChongLibao>("ShouChongLibao", g => {
			g.myTF = Off("FirstChargeWindow", g.transform);
			g.titleLabel = Make<UILabel>("FirstChargeTitle", g.myTF.transform);
			g.chongzhi = Make<UILabel>("FirstChargeText", g.myTF.transform);
			// Four anchors are made for the first-charge rewards. The icon array starts as four
			// null slots, one per anchor.
			g.iconAnchor = Anchors("Anchor", 4, g.myTF.transform);
			g.icon = new GenricIcon[4];
			MessageButton("FirstChargeTopUp", g.myTF.transform, g.gameObject, "ShouChong");
			MessageButton("FirstChargeClose", g.myTF.transform, g.gameObject, "CloseShouChongLibao");
		});
		Button<OpenPacks>("FirstChargeButton", buttons);
		Build<NewPackage>("NewPackage", g => {
			// The package is fixed to the key GEM_300 with a count of 1. Its icon, anchor and
			// label arrays are zero-length, so it has no reward slots to fill.
			g.num = 1;
			g.myKey = "GEM_300";
			g.titleLabel = Make<UILabel>("PackageTitle", g.transform);
			g.btnLabel = Make<UILabel>("PackagePrice", g.transform);
			g.iconAnchor = new Transform[0];
			g.icon = new GenricIcon[0];
			g.iconinfoLabel = new UILabel[0];
			MessageButton("PackageBuy", g.transform, g.gameObject, "Buy");
			MessageButton("PackageClose", g.transform, g.gameObject, "ClosePackage");
		});
		Build<IapManager>("IapManager", m => {
			m.myRoot = Make("IapRoot", m.transform);
			m.iapPanel = Make<UIPanel>("IapPanel", m.myRoot.transform);
			m.iapRootTable = Make<UITable>("IapTable", m.iapPanel.transform);
			m.iapRoot = m.iapRootTable.transform;
			// The goods button is built under iapRoot, which is the UITable's transform inside the
			// IAP panel.
			m.iapPrefab = Prefab<IapButton>("IapButton", m.iapRoot, b => {
				b.myTF = b.transform;
				b.gameObject.AddComponent<BoxCollider>();
				b.monthCardGroup = Make("MonthCard", b.transform);
				b.nomalIapGroup = Make("Normal", b.transform);
				b.gemAmountLabel = Make<UILabel>("Amount", b.transform);
				b.gemPriceLabel = Make<UILabel>("Price", b.transform);
				b.gemGiftInfoLabel = Make<UILabel>("GiftInfo", b.transform);
				b.gemGiftLabel = Make<UILabel>("Gift", b.transform);
				b.firstTimeLabel = Make<UILabel>("First", b.transform);
				b.myIcon = Make<UISprite>("Icon", b.transform);
				b.myJianLabel = Make<UISprite>("Jian", b.transform);
				b.mymonth = Make<UISprite>("Month", b.transform);
			});
			// The loser, normal and winner groups are siblings under the IAP root, and only the
			// normal group gets the four VIP gift anchors with their four null icon slots.
			m.loserGroup = Make("Loser", m.myRoot.transform);
			m.normalGroup = Make("Normal", m.myRoot.transform);
			m.winnerGroup = Make("Winner", m.myRoot.transform);
			m.normalIconAnchor = Anchors("VipGiftAnchor", 4, m.normalGroup.transform);
			m.normalIcon = new GenricIcon[4];
			Build<VipLevelTitle>("VipTitle", v => v.myLabel = Make<UILabel>("VipTitleText", v.transform), m.myRoot.transform);
			Build<VipLevelCountDown>("VipNext", v => v.myLabel = Make<UILabel>("VipNextText", v.transform), m.myRoot.transform);
			Build<VipLevelBar>("VipBar", v => v.mySprite = Make<UISprite>("VipBarSprite", v.transform), m.myRoot.transform);
			MessageButton("IapClose", m.myRoot.transform, m.gameObject, "CloseIapMenu");
			// The whole store root is switched off once it is built. CloseIapMenu is sent to the
			// manager's object, not to this root.
			m.myRoot.SetActive(false);
		});
	}

	// The chat window, kept through scenes and hidden by its own Awake until a chat button opens it.
	static void LobbyChat(Transform buttons)
	{
		// The lobby's chat button uses chatType 0, the same as the WorldTab.
		Button<ChatButton>("ChatButton", buttons).chatType = 0;
		Build<ChatManager>("ChatManager", c => {
			// ChatRoot is made without a parent, so it is not a child of ChatManager, and the
			// camera, panel, inputs and tabs all hang under it.
			c.myRoot = Make("ChatRoot");
			c.myCamera = Make<Camera>("ChatCamera", c.myRoot.transform);
			c.myLabelPanel = Make<UIPanel>("ChatPanel", c.myRoot.transform);
			c.myLabel = Make<UILabel>("ChatLabel", c.myLabelPanel.transform);
			c.myInput = Make<UIInput>("ChatInput", c.myRoot.transform);
			c.nickNameObj = Make("NickName", c.myRoot.transform);
			c.nickNameInput = Make<UIInput>("NickNameInput", c.nickNameObj.transform);
			// The dirty-word filter reads its words from this inline comma-separated text rather
			// than from an asset file.
			c.dirtyWordTextAsset = new TextAsset("badword,worse");
			// The tabs differ only in chatType: 0 for WorldTab, 1 for GuildTab and 2 for
			// PrivateTab.
			Button<ChatButton>("WorldTab", c.myRoot.transform).chatType = 0;
			Button<ChatButton>("GuildTab", c.myRoot.transform).chatType = 1;
			Button<ChatButton>("PrivateTab", c.myRoot.transform).chatType = 2;
			MessageButton("SendButton", c.myRoot.transform, c.gameObject, "Send");
			MessageButton("ChatClose", c.myRoot.transform, c.gameObject, "CloseChat");
		});
	}

	// The friends window: the player's id, the inviters, the friend rows (an inactive prefab) with
	// their army and remove buttons; and the army panel, kept through scenes.
	static void LobbyFriends(Transform buttons)
	{
		GameObject window = OpenButton("FriendsButton", buttons, Off("FriendsWindow"));
		// Two markers sit on FriendsButton: the new-invite marker, with alwaysTest set, and a
		// warning indicator on the key "friend". Each builds its own material from the
		// Unlit/Transparent Colored shader.
		NewFriendWarning invite = Build<NewFriendWarning>("NewFriend", n => {
			n.myRenderer = n.gameObject.AddComponent<MeshRenderer>();
			n.myRenderer.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			n.alwaysTest = true;
		}, buttons.Find("FriendsButton"));
		// The new-invite marker flashes while an invite waits.
		invite.gameObject.AddComponent<NewFriendFlash>().mySprite = invite.myRenderer;
		WarningIndicator warning = Build<WarningIndicator>("FriendWarning", w => {
			w.myWarningTexture = w.gameObject.AddComponent<MeshRenderer>();
			w.myWarningTexture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			w.myWarningIndex = new[] { "friend" };
		}, buttons.Find("FriendsButton"));
		// The flash object is a child of the warning indicator and drives that indicator's own
		// renderer.
		Build<WarningFlash>("FriendWarningFlash", f => {
			f.myWarningTag = warning;
			f.mySprite = warning.myWarningTexture;
		}, warning.transform);
		Transform t = window.transform;
		// Each displayer is made under t and then found again by name through t.Find, so Inviters
		// and IdDisplayer must be unique names among the window's children.
		Make<InviterDisplayer>("Inviters", t).myTextMesh = Make<UILabel>("InvitersText", t.Find("Inviters"));
		Make<IdDisplayer>("IdDisplayer", t).myTextMesh = Make<UILabel>("FriendId", t.Find("IdDisplayer"));
		FriendUIManager list = Make<FriendUIManager>("FriendUIManager", t);
		list.friendRoot = Make("FriendRoot", list.transform).transform;
		list.friendRootTable = list.friendRoot.gameObject.AddComponent<UITable>();
		// Rows are copies of this prefab. ArmyButton sends OnClickBut1 and RemoveButton sends
		// OnClickBut2 to the row's own object, so whichever row is tapped is the one that acts.
		list.friendPrefab = Prefab<FriendRemoveDisplayer>("FriendRow", list.transform, row => {
			row.avatarSprite = Make<UISprite>("Avatar", row.transform);
			row.nameLabel = Make<UILabel>("Name", row.transform);
			row.infoLabel1 = Make<UILabel>("Info1", row.transform);
			row.infoLabel2 = Make<UILabel>("Info2", row.transform);
			row.infoLabel3 = Make<UILabel>("Info3", row.transform);
			row.lastLogicLabel = Make<UILabel>("LastLogin", row.transform);
			MessageButton("ArmyButton", row.transform, row.gameObject, "OnClickBut1");
			MessageButton("RemoveButton", row.transform, row.gameObject, "OnClickBut2");
		});
		CloseButton("FriendsClose", window.transform, window);
		Build<FriendUnitsDisplayer>("FriendUnitsDisplayer", d => {
			// The army view's content starts hidden inside the displayer. Its unit positions,
			// power bars and unit slots begin as zero-length arrays, and ArmyClose is a button of
			// its own type inside that container.
			d.container = Off("Army", d.transform);
			d.nameDisplayer = Make<TextMesh>("ArmyName", d.container.transform);
			d.actionButton = MessageButton("ActionButton", d.container.transform, d.gameObject, "ActionButtonClick");
			d.actionButtonLabel = Make<UILabel>("ActionText", d.actionButton.transform);
			d.unitPos = new Transform[0];
			d.unitPowerBar = new BattlePowerMetor[0];
			d.unitPoses = new FriendUnitPos[0];
			Button<FriendUnitsDisplayerClose>("ArmyClose", d.container.transform);
		});
	}
}
