// The world screens: dart delivery, tax and city map, grab slave, guild hall; their lobby buttons.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The lobby's world windows, each inactive until its lobby button opens it, and the button to
	// the guild hall scene.
	static void WorldButtons()
	{
		// Each window builder runs before OpenButton adds its button, so the window exists
		// (inactive, at scene root because the parent is null) when the button's target is set;
		// the window OpenButton hands back is not kept here.
		OpenButton("DartDeliveryButton", null, DartDeliveryWindow().gameObject);
		OpenButton("TaxButton", null, TaxWindow().gameObject);
		OpenButton("CityHallButton", null, CityHallWindow().gameObject);
		OpenButton("LabourButton", null, LabourWindow().gameObject);
		GoToButton("GuildHallButton", "DaTing");
	}

	// The dart delivery window: the escort panels (prepare with the go button, the convoy run,
	// the ambush with fight and flee), the rob panels with the car details, the two tabs, the
	// convoy track, car models and the car button prefab.
	static DartDeliveryManager DartDeliveryWindow()
	{
		// Prefab leaves this root inactive and never activates it, so the manager's Awake and
		// those of its children wait until the window is first shown.
		return Prefab<DartDeliveryManager>("DartDeliveryManager", null, m => {
			Transform t = m.transform;
			// Build activates this object itself, but it sits under the inactive manager, so it
			// stays inactive in the hierarchy until the window opens.
			Build<UnitMeshBG>("UnitMeshBG", bg => bg.meshBGName = Make<UISprite>("Sprite", bg.transform), t);
			// Transport0, Transport1 and Transport2; only indexes 0 (the go button) and 2 (fight
			// and flee) get children below, and Assault0 is the only assault group filled.
			m.transportGroups = Many("Transport", 3, t);
			m.assaultGroups = Many("Assault", 2, t);
			m.transportAnimGroup = Make("TransportAnim", t);
			m.transportAnimGroup.AddComponent<Animation>();
			m.battleRank = Make<UILabel>("BattleRank", t);
			m.transportReward = Make<UILabel>("Reward", t);
			m.transportReward2 = Make<UILabel>("Reward2", t);
			m.surplusTransportTimes = Make<UILabel>("TransportTimes", t);
			m.surplusAssaultTimes = Make<UILabel>("AssaultTimes", t);
			m.tiShi = Make<UILabel>("Hint", t);
			// Slot 0 is the button that sends StartTransport to the manager, slot 1 an inactive
			// NoConvoyLeft object beside it under the same Transport0 group.
			m.goBtns = new[] { MessageButton("GoButton", m.transportGroups[0].transform, m.gameObject, "StartTransport"), Off("NoConvoyLeft", m.transportGroups[0].transform) };
			MessageButton("FightButton", m.transportGroups[2].transform, m.gameObject, "Battle");
			MessageButton("FleeButton", m.transportGroups[2].transform, m.gameObject, "Flee");
			m.meshBGAnchor = Make("MeshBG", t).transform;
			m.carPics = Anchors("CarPic", 2, t);
			m.carmodel = Anchors("CarModel", 2, t);
			m.carPic2 = Make("CarPic2", t).transform;
			m.carAnchor = Make("CarAnchor", t).transform;
			m.transportTF = Make("TransportTF", t).transform;
			m.transportGrps = Make("TransportGrps", t).transform;
			m.tankPic = Make("Tank", t).transform;
			m.tankStartPoint = Make("TankStart", t).transform;
			m.tankEndPoint = Make("TankEnd", t).transform;
			// The window root is made at the origin, so world x 400 is also the end point's offset
			// from the start point, which stays at zero.
			m.tankEndPoint.position = new Vector3(400, 0, 0);
			m.progressBarPic = Make<UISprite>("Progress", t);
			m.snowFieldPic = Make<MeshRenderer>("SnowField", t);
			// A fresh material per window, so textures set on it do not touch any shared asset.
			m.snowFieldPic.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
			// Avatar0..Avatar2 and UserInfo0..UserInfo8 under the window root.
			m.touxiangPics = Many<UISprite>("Avatar", 3, t);
			m.userInfos = Many<UILabel>("UserInfo", 9, t);
			m.cheLiangInfo = new[] { Make("CarInfo", m.assaultGroups[0].transform) };
			MessageButton("RobButton", m.cheLiangInfo[0].transform, m.gameObject, "Jiebiao");
			m.jieBiaoBtnGray = new[] { Make("RobGray", m.assaultGroups[0].transform) };
			string[] tabs = { "EscortTab", "RobTab" };
			for (int i = 0; i < tabs.Length; i++) {
				DartDeliveryItemPage tab = Button<DartDeliveryItemPage>(tabs[i], t);
				// Index 0 is the escort tab and 1 the rob tab, following the order of the names.
				tab.myIndex = i;
				tab.myBg = Make<UISprite>("Bg", tab.transform);
				tab.myLabel = Make<UILabel>("Label", tab.transform);
			}
			CloseButton("CloseDartDelivery", t, m.gameObject);
			m.carRoot = Make("CarRoot", t).transform;
			// The car button prefab: built with its collider, filled, then switched off below; it
			// shares the manager's carPics array rather than a copy, while its
			// CarStart0..CarStart2 anchors and end point hang off the window root, not off the
			// button.
			CarBtnPrefab car = Button<CarBtnPrefab>("CarButton", t);
			car.carPic = Make("Pic", car.transform).transform;
			car.carPics = m.carPics;
			car.zhunXing = Make("Aim", car.transform);
			car.startPoint = Anchors("CarStart", 3, t);
			car.endPoint = Make("CarEnd", t).transform;
			car.endPoint.position = new Vector3(0, 0, 50);
			car.gameObject.SetActive(false);
			m.carData = car;
		});
	}

	// The tax window: the panel (shown once the tax is fetched) with its collect and levy buttons,
	// the button that fetches it again, and the close buttons.
	static TaxManager TaxWindow()
	{
		return Prefab<TaxManager>("TaxManager", null, m => {
			Transform t = m.transform;
			// Everything that depends on fetched tax data lives under this inactive group,
			// including its own close button that sends Close to the manager.
			m.taxGroup = Off("TaxGroup", t);
			m.canNolmalGroup = Make("CanTax", m.taxGroup.transform);
			m.cantNormalGroup = Make("CantTax", m.taxGroup.transform);
			m.canWarGroup = Make("CanWarTax", m.taxGroup.transform);
			m.cantWarGroup = Make("CantWarTax", m.taxGroup.transform);
			m.taxMaxLabel1 = Make<UILabel>("MaxMoney", m.taxGroup.transform);
			m.taxMaxLabel2 = Make<UILabel>("MaxFuel", m.taxGroup.transform);
			m.taxCurLabel1 = Make<UILabel>("CurMoney", m.taxGroup.transform);
			m.taxCurLabel2 = Make<UILabel>("CurFuel", m.taxGroup.transform);
			m.warTaxLabel = Make<UILabel>("WarTax", m.taxGroup.transform);
			m.warTaxTimeLabel = Make<UILabel>("WarTaxTimes", m.taxGroup.transform);
			m.warTaxInfoLabel = Make<UILabel>("WarTaxInfo", m.taxGroup.transform);
			// Collect sits under the can-tax group and levy under the can-war-tax group, so hiding
			// a group hides its button with it.
			m.taxButton = MessageButton("CollectButton", m.canNolmalGroup.transform, m.gameObject, "GetTax");
			m.warTaxButton = MessageButton("LevyButton", m.canWarGroup.transform, m.gameObject, "GetWarTax");
			m.taxAnim = Make("TaxAnim", t);
			MessageButton("CloseTax", m.taxGroup.transform, m.gameObject, "Close");
			// BackFromTax hides the whole manager object through SimpleClose, unlike CloseTax
			// above, which only sends a message.
			Button<OpenTax>("OpenTaxButton", t);
			CloseButton("BackFromTax", t, m.gameObject);
		});
	}

	// The city hall window: the three cities with their holders and pictures, and the entries to
	// the city map, in info mode and in war mode.
	static initialCityMes CityHallWindow()
	{
		// The map is built first so the entry buttons can point at it; it is a separate inactive
		// root object, not a child of the hall.
		contralMap map = CityMapWindow();
		return Prefab<initialCityMes>("CityHall", null, h => {
			h.cityStr = new[] { "c1", "c2", "c3" };
			h.cityLabel = Many<UILabel>("CityName", 3, h.transform);
			h.cityGongHui = Many<UILabel>("CityHolder", 3, h.transform);
			h.cityPicObj = Many<UITexture>("CityPic", 3, h.transform);
			// Each city picture gets its own material instance.
			foreach (UITexture pic in h.cityPicObj) pic.material = new Material(Shader.Find("Unlit/Texture"));
			h.cityPic = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
			string[] entries = { "CityMapButton", "CityWarButton" };
			// Style runs 1 to 2, so CityMapButton gets style 1 (info) and CityWarButton style 2
			// (war).
			for (int style = 1; style <= 2; style++) {
				CityMapEntry entry = Button<CityMapEntry>(entries[style - 1], h.transform);
				entry.map = map.gameObject;
				entry.style = style;
			}
			CloseButton("CloseCityHall", h.transform, h.gameObject);
		});
	}

	// The city map: three cities, the info and war windows with refresh and attack, the ranking
	// labels and the three style tabs.
	static contralMap CityMapWindow()
	{
		return Prefab<contralMap>("ContralMap", null, m => {
			Transform t = m.transform;
			m.enemyData = new FriendData();
			m.camera1 = Make<Camera>("MapCamera", t);
			m.screenTargetObj = Make("Target", t).transform;
			// Each city button sends CitySelect with its id string as the value; ToArray makes all
			// three buttons now, in order c1, c2, c3, instead of leaving the query deferred.
			m.cityObjs = new[] { "c1", "c2", "c3" }.Select(id => SendButton(id, t, m.gameObject, "CitySelect", id)).ToArray();
			m.cityMessageObj = Make("CityMessage", t).transform;
			m.cityMesWindow = Make("CityMesWindow", t);
			m.cityWarWindow = Make("CityWarWindow", t);
			MessageButton("RefreshButton", m.cityWarWindow.transform, m.gameObject, "refershOnClick");
			m.drawObj = Make("Draw", t);
			m.citySummary = Make("Summary", t).transform;
			// Every public field typed exactly UILabel, inherited ones included, gets a label
			// named after the field; arrays of labels do not match and are filled just below.
			foreach (System.Reflection.FieldInfo f in typeof(contralMap).GetFields())
				if (f.FieldType == typeof(UILabel)) f.SetValue(m, Make<UILabel>(f.Name, t));
			m.citysLab = Many<UILabel>("Guild", 5, t);
			m.citysLabValue = Many<UILabel>("GuildScore", 5, t);
			m.usersLab = Many<UILabel>("User", 5, t);
			m.usersLabValue = Many<UILabel>("UserScore", 5, t);
			m.AninMess = Many<UILabel>("AnimLabel", 6, t);
			m.aniObj = Make("Ani", t);
			m.aniObj.AddComponent<Animation>();
			m.animBj = Make("AniBg", t);
			m.zuo_avatarSprite = Make<UISprite>("LeftAvatar", t);
			m.you_avatarSprite = Make<UISprite>("RightAvatar", t);
			// TabOff, TabOn and StyleWindow each come as three objects, matching
			// StyleTab0..StyleTab2, whose style numbers run from 0 here, not from 1 as in the city
			// hall.
			m.styleTexureL = Many("TabOff", 3, t);
			m.styleTexure = Many("TabOn", 3, t);
			m.styleWindow = Many("StyleWindow", 3, t);
			for (int i = 0; i < 3; i++) Button<selectStyle>("StyleTab" + i, t).style = i;
			m.sttack = MessageButton("AttackButton", t, m.gameObject, "attackOnClick");
			m.minWindowBg = Make("MinWindowBg", t);
			CloseButton("CloseCityMap", t, m.gameObject);
		});
	}

	// The labour window: three factories with grab and operate buttons, the tabs of factories,
	// history and help, the list panel with its row prefabs, and the capture target window.
	static GrabSlaveManager LabourWindow()
	{
		return Prefab<GrabSlaveManager>("GrabSlaveManager", null, m => {
			Transform t = m.transform;
			// Build activates this object, but its inactive parent keeps it inactive in the
			// hierarchy until the labour window opens.
			Build<selectMessage>("SelectMessage", s => {
				s.qinLueWindow = Make("QinLue", s.transform);
				// The friend list starts hidden; its back button, panel and row prefab all live
				// inside it except the prefab, which hangs off the selector itself.
				s.friendListWindow = Off("FriendList", s.transform);
				Button<selectFriendListBackQinLue>("FriendListBack", s.friendListWindow.transform);
				s.PvpPanel = Make<UIPanel>("Panel", s.friendListWindow.transform);
				s.PvpRoot = Make("Root", s.PvpPanel.transform).transform;
				s.PvpRootTable = s.PvpRoot.gameObject.AddComponent<UITable>();
				s.PvpPrefab = SlaveRow(s.transform);
			}, t);
			// Group0..Group2, yet the labels and every grab and operate button go under Group0
			// only.
			m.groupRoots = Many("Group", 3, t);
			m.factoryLabels = Many<UILabel>("Factory", 3, m.groupRoots[0].transform);
			m.grabButtons = new GameObject[3];
			m.operateButtons = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				// For factory i the grab button and the blackmail button under Operate i both
				// carry factoryIndex i; the three blackmail buttons share one name and are told
				// apart only by their parent.
				GrabSlaveOperate grab = Button<GrabSlaveOperate>("Grab" + i, m.groupRoots[0].transform);
				grab.btnType = ButtonType.GrabSlave;
				grab.factoryIndex = i;
				m.grabButtons[i] = grab.gameObject;
				m.operateButtons[i] = Make("Operate" + i, m.groupRoots[0].transform);
				GrabSlaveOperate blackmail = Button<GrabSlaveOperate>("Blackmail", m.operateButtons[i].transform);
				blackmail.btnType = ButtonType.BlackmailSlave;
				blackmail.factoryIndex = i;
			}
			string[] tabs = { "FactoryTab", "HistoryTab", "HelpTab" };
			for (int i = 0; i < tabs.Length; i++) {
				GrabSaveItemPage tab = Button<GrabSaveItemPage>(tabs[i], t);
				tab.myIndex = i;
				tab.myBg = Make<UISprite>("Bg", tab.transform);
				tab.myLabel = Make<UILabel>("Label", tab.transform);
			}
			m.listRoot = Make("ListRoot", t).transform;
			m.listRootTable = m.listRoot.gameObject.AddComponent<UITable>();
			// The history row's go button starts inactive, so a filled copy shows it only once
			// something turns it on.
			m.historyPrefab = Prefab<HistoryDisplayer>("HistoryRow", t, row => {
				row.avatarSprite = Make<UISprite>("Avatar", row.transform);
				row.nameLabel = Make<UILabel>("Name", row.transform);
				row.infoLabel1 = Make<UILabel>("Info1", row.transform);
				row.costLabel = Make<UILabel>("Cost", row.transform);
				row.btnGo = MessageButton("Go", row.transform, row.gameObject, "OnClickBut1");
				row.btnGo.SetActive(false);
			});
			// A second, separate SlaveRow prefab under the window root, distinct from the one the
			// friend list holds.
			m.helpPrefab = SlaveRow(t);
			CloseButton("CloseLabour", t, m.gameObject);
		});
	}

	// A player row of the labour screens, a capture target or a friend to ask for help (a prefab:
	// inactive, filled); its go button sends OnClickBut1 to the row.
	public static SlaveDisplayer SlaveRow(Transform parent)
	{
		// Prefab leaves the row inactive; copies of it are what a list shows.
		return Prefab<SlaveDisplayer>("SlaveRow", parent, row => {
			row.avatarSprite = Make<UISprite>("Avatar", row.transform);
			row.nameLabel = Make<UILabel>("Name", row.transform);
			row.infoLabel1 = Make<UILabel>("Info1", row.transform);
			row.infoLabel2 = Make<UILabel>("Info2", row.transform);
			row.infoLabel3 = Make<UILabel>("Info3", row.transform);
			row.line2 = Make("Line2", row.transform);
			row.costLabel = Make<UILabel>("Cost", row.transform);
			row.attackLabel = Make<UILabel>("Attack", row.transform);
			// MessageButton always adds a BoxCollider, so this lookup finds the collider that
			// makes the go button tappable.
			row.btnGo = MessageButton("Go", row.transform, row.gameObject, "OnClickBut1").GetComponent<BoxCollider>();
		});
	}

	// The guild hall: the build (alms) and supply panels, with the two tab buttons and the way back.
	static void DaTing()
	{
		// The hall is built at scene root and activated once filled, so its Awake sees every field
		// set below.
		Build<daTing>("DaTing", d => {
			Transform t = d.transform;
			d.build = Make("Build", t);
			d.buJi = Make("Supply", t);
			// Same reflection pass as the city map: each public UILabel field gets a label of its
			// own name under the hall.
			foreach (System.Reflection.FieldInfo f in typeof(daTing).GetFields())
				if (f.FieldType == typeof(UILabel)) f.SetValue(d, Make<UILabel>(f.Name, t));
			// The arrays are indexed in place, not created, so bu_picture and bu_font must already
			// hold at least three slots when the component is added or this loop throws.
			for (int i = 0; i < 3; i++) {
				// Value i + 1 makes the three build buttons send 1, 2 and 3 with BuildValue.
				d.bu_picture[i] = SendButton("BuildButton" + i, d.build.transform, d.gameObject, "BuildValue", i + 1);
				d.bu_font[i] = Make<UILabel>("Label", d.bu_picture[i].transform);
			}
			d.bj_buttonLingt = MessageButton("SupplyButton", d.buJi.transform, d.gameObject, "BuJiButtonClick");
			d.bj_buttonHui = Make("SupplyButtonGray", d.buJi.transform);
			string[] tabs = { "BuildTab", "SupplyTab" };
			// Tab 1 is the build panel and tab 2 the supply panel, taken from tabs[tab - 1].
			for (int tab = 1; tab <= 2; tab++) {
				daTingSelectButtonClick b = Button<daTingSelectButtonClick>(tabs[tab - 1], t);
				b.button = tab;
				b.bgSelect = Make<UISprite>("Bg", b.transform);
				b.lable = Make<UILabel>("Label", b.transform);
			}
		});
		// Added after the hall, at scene root, so the way back to the lobby stays outside the
		// hall's own object.
		GoToButton("BackButton", "Menu");
	}
}
