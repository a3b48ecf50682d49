// The campaign scenes: level map, elite levels, sweep and raid, arena, boss event; their lobby buttons.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The lobby's campaign buttons, each loading its scene, and the sweep window they open in place.
	static void CampaignButtons()
	{
		IconTemplate();
		GoToButton("CampaignButton", "LevelSelect");
		GoToButton("EliteButton", "Elite");
		GoToButton("RaidButton", "Event");
		// The boss button is made inside the next statement: GoToButton's returned object gives
		// the transform that Build takes as its last argument, so the NewBoss marker sits under
		// the boss button, and its filler adds a MeshRenderer to the marker's own object and keeps
		// it in myRenderer.
		GoToButton("ArenaButton", "Pvp");
		// The boss button's marker shows while a found boss waits.
		Build<NewBoss>("NewBoss", n => n.myRenderer = n.gameObject.AddComponent<MeshRenderer>(), GoToButton("BossButton", "PveEventLevelSelect").transform);
		// The sweep window is made with a null parent. Its component is kept in sweep because
		// OpenButton below needs its object, and every button inside sends its message to that
		// same SearchManager object.
		SearchManager sweep = Prefab<SearchManager>("SearchManager", null, s => {
			Transform t = s.transform;
			s.searchLabel = Make<UILabel>("Times", t);
			s.searchLeftLabel = Make<UILabel>("Left", t);
			s.searchIncomeLabel_1 = Make<UILabel>("Oil", t);
			s.searchIncomeLabel_2 = Make<UILabel>("Money", t);
			s.searchIncomeLabel_3 = Make<UILabel>("Exp", t);
			s.searchResultPanel = Make<UIPanel>("ResultPanel", t);
			// The result table goes under the result panel, so searchResultPanel has to be
			// assigned first. searchResultGo is then the panel's own object, not a separate child.
			s.searchResultTable = Make<UITable>("ResultTable", s.searchResultPanel.transform);
			s.searchResultGo = s.searchResultPanel.gameObject;
			MessageButton("SweepAddButton", t, s.gameObject, "SearchTimeAdd");
			MessageButton("SweepSubButton", t, s.gameObject, "SearchTimeSub");
			MessageButton("SweepMaxButton", t, s.gameObject, "SearchTimeMax");
			MessageButton("SweepStartButton", t, s.gameObject, "StartSearch");
			MessageButton("SweepBuyButton", t, s.gameObject, "ClickBuySearchTime");
			// The close button targets the window's own object, which is the same object the
			// lobby's SweepButton opens below.
			CloseButton("SweepCloseButton", t, s.gameObject);
		});
		OpenButton("SweepButton", null, sweep.gameObject);
	}

	// A level row of the map: its fight button opens it.
	static LevelDisplayer LevelRow(string name, Transform parent)
	{
		// LevelSelect shares this row layout under "LevelDisplayer", and Elite under
		// "EliteDisplayer" and "EliteNullDisplayer". A change here changes all three prefabs.
		return Prefab<LevelDisplayer>(name, parent, d => {
			d.myTF = d.transform;
			d.nameLabel = Make<UILabel>("Name", d.myTF);
			d.attackCostLabel = Make<UILabel>("Cost", d.myTF);
			d.incomeLabel = Make<UILabel>("Income", d.myTF);
			d.myProgressLabel = Make<UILabel>("Progress", d.myTF);
			d.halfStar = Make<UIFilledSprite>("HalfStar", d.myTF);
			// eIcons gets an empty array rather than null, so the row is built with no entries
			// there.
			d.eIcons = new Transform[0];
			// The battle button sends OnClickToBattle to the row's own object. Only its transform
			// is kept in battleButton.
			d.battleButton = MessageButton("BattleButton", d.myTF, d.gameObject, "OnClickToBattle").transform;
		});
	}

	// An ally row: its select button starts the battle with that ally.
	static BattleAllieDisplayer AllieRow(Transform parent)
	{
		// LevelSelect, Elite, the raid scene and the boss event all build this same
		// "AllieDisplayer" prefab, each under its own manager's transform.
		return Prefab<BattleAllieDisplayer>("AllieDisplayer", parent, d => {
			d.myTF = d.transform;
			d.avatarSprite = Make<UISprite>("Avatar", d.myTF);
			d.nameLabel = Make<UILabel>("Name", d.myTF);
			d.infoLabel1 = Make<UILabel>("Info1", d.myTF);
			d.infoLabel2 = Make<UILabel>("Info2", d.myTF);
			d.infoLabel3 = Make<UILabel>("Info3", d.myTF);
			// The position reporter is created disabled, and nothing in this builder turns it back
			// on.
			d.myReporter = Make<TurtPosReporter>("Reporter", d.myTF);
			d.myReporter.enabled = false;
			// OnClickBut1 goes to the row itself. The arena's challenge button and the boss row's
			// fight button send the same message name to their own rows.
			MessageButton("SelectButton", d.myTF, d.gameObject, "OnClickBut1");
		});
	}

	// The campaign map: camps, the chosen camp's levels and chest awards (a chest's tap shows what it
	// holds, its claim button takes it), the ally list.
	static void LevelSelect()
	{
		IconTemplate();
		// Several later steps hang under roots made earlier in this filler: CampTable under
		// CampSelect, the award block under LevelSelect, the detail under AllieSelect. Those roots
		// have to be assigned before the steps that use them.
		Build<LevelSelectManager>("LevelSelectManager", m => {
			Transform t = m.transform;
			m.maskCamera = Make<Camera>("MaskCamera", t);
			m.campSelectRoot = Make("CampSelect", t);
			m.campDisplayRootTable = Make<UITable>("CampTable", m.campSelectRoot.transform);
			m.campDisplayRoot = m.campDisplayRootTable.transform;
			m.campDisplayPrefab = Prefab<CampDisplayer>("CampDisplayer", t, d => {
				d.myTF = d.transform;
				// The collider gives the camp row something NGUI's touch raycast can hit. The raid
				// camp and raid level rows add one the same way.
				d.gameObject.AddComponent<BoxCollider>();
				d.nameLabel = Make<UILabel>("Name", d.myTF);
				d.occupyLabel = Make<UILabel>("Occupy", d.myTF);
				d.attackCostLabel = Make<UILabel>("Tax", d.myTF);
				d.incomeLabel = Make<UILabel>("Oil", d.myTF);
				d.myReporter = Make<TurtPosReporter>("Reporter", d.myTF);
				d.myReporter.enabled = false;
			});
			m.levelSelectRoot = Make("LevelSelect", t);
			m.levelDisplayRootTable = Make<UITable>("LevelTable", m.levelSelectRoot.transform);
			m.levelDisplayRoot = m.levelDisplayRootTable.transform;
			// Here the drag panel is a separate LevelPanel child beside LevelTable, both under
			// levelSelectRoot. Elite instead adds its drag panel to the panel that holds its
			// table.
			m.levelDisplayDragPanel = Make<UIDraggablePanel>("LevelPanel", m.levelSelectRoot.transform);
			m.levelDisplayPrefab = LevelRow("LevelDisplayer", t);
			// The award block is built under levelSelectRoot, the last argument of this Build, so
			// it sits with the level list rather than with the camps.
			m.campAwardDisplayer = Build<CampAwardDisplayer>("CampAward", a => {
				// There are three icons, three bars and three requirement labels, one of each per
				// chest. The loop below wires chests 0 to 2 to CheckAward with their index, so
				// Chest2 sends CheckAward with 2.
				a.awardIcons = Many<UISprite>("Box", 3, a.transform);
				a.awardProgressBar = Many<UISprite>("Bar", 3, a.transform);
				a.statRequirLabel = Many<UILabel>("Need", 3, a.transform);
				a.statLabel = Make<UILabel>("Stat", a.transform);
				for (int i = 0; i < 3; i++) SendButton("Chest" + i, a.transform, a.gameObject, "CheckAward", i);
				a.awardWindowGroup = Off("ChestWindow", a.transform);
				a.awardWindowStatLabel = Make<UILabel>("ChestStat", a.awardWindowGroup.transform);
				// Only the claim button's Collider is kept, not its object. The claim message goes
				// to the award displayer, not to the window group.
				a.awardWindowConfirmCollider = MessageButton("ClaimButton", a.awardWindowGroup.transform, a.gameObject, "Claim").GetComponent<Collider>();
				a.awardWindowConfirmLabel = Make<UILabel>("ClaimText", a.awardWindowGroup.transform);
				a.awardAnchors = Anchors("ChestItem", 3, a.awardWindowGroup.transform);
				// The close button's target is the chest window group itself, not the displayer
				// that holds the chests.
				CloseButton("ChestCloseButton", a.awardWindowGroup.transform, a.awardWindowGroup);
			}, m.levelSelectRoot.transform);
			m.allieSelectRoot = Make("AllieSelect", t);
			m.allieDisplayRootTable = Make<UITable>("AllieTable", m.allieSelectRoot.transform);
			m.allieDisplayRoot = m.allieDisplayRootTable.transform;
			m.allieDisplayPrefab = AllieRow(t);
			// The chosen level's detail beside its allies: per difficulty won, the sweep button and,
			// while the sweep cools down, the button that clears it for gems, each shown in turn.
			Build<LevelDetailManager>("LevelDetail", d => {
				// For each difficulty 0 to 2 a pair of buttons is built. With diff 2 that gives
				// "SwipeButton2" and "SwipeCleanButton2", both with myDiff 2. Each label is placed
				// in a "Shown" container under its button rather than on the button itself.
				for (int diff = 0; diff < 3; diff++) {
					DetailSwipeButton swipe = Button<DetailSwipeButton>("SwipeButton" + diff, d.transform);
					swipe.myDiff = diff;
					swipe.myContainer = Make("Shown", swipe.transform);
					swipe.myLabel = Make<UILabel>("Label", swipe.myContainer.transform);
					DetailSwipeCleanButton clean = Button<DetailSwipeCleanButton>("SwipeCleanButton" + diff, d.transform);
					clean.myDiff = diff;
					clean.myContainer = Make("Shown", clean.transform);
					clean.myLabel = Make<UILabel>("Label", clean.myContainer.transform);
				}
			}, m.allieSelectRoot.transform);
		});
		GoToButton("BackButton", "Menu");
	}

	// The elite levels in one list, the day's battle counter and its purchase button.
	static void Elite()
	{
		Build<EliteLevelManager>("EliteLevelManager", m => {
			Transform t = m.transform;
			m.campSelectRoot = Make("CampSelect", t);
			m.campDisplayPanel = Make<UIPanel>("CampPanel", m.campSelectRoot.transform);
			// The draggable panel is added to the camp panel's own object, and the camp table sits
			// inside that panel. LevelSelect makes its drag panel as a separate child instead.
			m.campDisplayDragPanel = m.campDisplayPanel.gameObject.AddComponent<UIDraggablePanel>();
			m.campDisplayRootTable = Make<UITable>("CampTable", m.campDisplayPanel.transform);
			m.campDisplayRoot = m.campDisplayRootTable.transform;
			m.levelSelectRoot = Make("LevelSelect", t);
			m.levelDisplayPanel = Make<UIPanel>("LevelPanel", m.levelSelectRoot.transform);
			m.allieSelectRoot = Make("AllieSelect", t);
			m.allieDisplayPanel = Make<UIPanel>("AlliePanel", m.allieSelectRoot.transform);
			m.allieDisplayRootTable = Make<UITable>("AllieTable", m.allieDisplayPanel.transform);
			m.allieDisplayRoot = m.allieDisplayRootTable.transform;
			// Both elite level prefabs come from LevelRow. The null row differs only by isNull,
			// which is set after LevelRow returns.
			m.levelDisplayPrefab = LevelRow("EliteDisplayer", t);
			m.levelNullDisplayPrefab = LevelRow("EliteNullDisplayer", t);
			m.levelNullDisplayPrefab.isNull = true;
			m.allieDisplayPrefab = AllieRow(t);
		});
		// The counter is built at top level beside the manager, not inside it. Its purchase button
		// sends Purchase to the counter's own object.
		Build<EliteCounter>("EliteCounter", c => {
			c.counterLabel = Make<UILabel>("Counter", c.transform);
			c.purchaseButton = MessageButton("PurchaseButton", c.transform, c.gameObject, "Purchase");
		});
		GoToButton("BackButton", "Menu");
	}

	// The raid camps, a camp's levels (a tap on a row opens it) and the ally list.
	static void RaidScene()
	{
		// The roots follow LevelSelect's camp, level and ally layout, but with raid row types and
		// without the mask camera, award block or level detail.
		Build<RaidManager>("RaidManager", m => {
			Transform t = m.transform;
			m.campSelectRoot = Make("CampSelect", t);
			m.campDisplayRootTable = Make<UITable>("CampTable", m.campSelectRoot.transform);
			m.campDisplayRoot = m.campDisplayRootTable.transform;
			m.campDisplayPrefab = Prefab<RaidCampDisplayer>("RaidCampDisplayer", t, d => {
				d.myTF = d.transform;
				d.gameObject.AddComponent<BoxCollider>();
				d.nameLabel = Make<UILabel>("Name", d.myTF);
				d.timeLabel = Make<UILabel>("Time", d.myTF);
				d.statLabel = Make<UILabel>("Stat", d.myTF);
				d.infoLabel = Make<UILabel>("Info", d.myTF);
				d.bg = Make<UISprite>("Bg", d.myTF);
			});
			m.levelSelectRoot = Make("LevelSelect", t);
			m.levelDisplayRootTable = Make<UITable>("LevelTable", m.levelSelectRoot.transform);
			m.levelDisplayRoot = m.levelDisplayRootTable.transform;
			m.levelDisplayPrefab = Prefab<RaidLevelDisplayer>("RaidLevelDisplayer", t, d => {
				d.myTF = d.transform;
				d.gameObject.AddComponent<BoxCollider>();
				d.nameLabel = Make<UILabel>("Name", d.myTF);
				d.leftLabel = Make<UILabel>("Left", d.myTF);
				d.costLabel = Make<UILabel>("Cost", d.myTF);
				d.diffLabel = Make<UILabel>("Diff", d.myTF);
			});
			m.allieSelectRoot = Make("AllieSelect", t);
			m.allieDisplayRootTable = Make<UITable>("AllieTable", m.allieSelectRoot.transform);
			m.allieDisplayRoot = m.allieDisplayRootTable.transform;
			m.allieDisplayPrefab = AllieRow(t);
		});
		GoToButton("BackButton", "Menu");
	}

	// The arena: the ranking's table, the row prefab of an opponent with its challenge button, the
	// player's own row, and the cooldown's mask with its countdown.
	static void Pvp()
	{
		Build<PvpManager>("PvpManager", m => {
			m.pvpDisplayRootTable = Make<UITable>("PvpTable", m.transform);
			m.pvpDisplayRoot = m.pvpDisplayRootTable.transform;
			m.pvpDisplayPrefab = PvpRow("PvpDisplayer", m.transform);
			// The challenge button is added to the opponent row prefab after PvpRow returns. The
			// player's own row, built by the same PvpRow below, therefore gets no challenge
			// button.
			MessageButton("ChallengeButton", m.pvpDisplayPrefab.transform, m.pvpDisplayPrefab.gameObject, "OnClickBut1");
			m.selfDisplayPrefab = PvpRow("PvpSelfDisplayer", m.transform);
		});
		// The cooldown mask keeps its own object as myMaskRoot, with the countdown label as its
		// child.
		Build<PvpLeftDisplayer>("PvpCdMask", d => {
			d.myMaskRoot = d.gameObject;
			d.myTextLabel = Make<UILabel>("PvpCountDown", d.transform);
		});
		GoToButton("BackButton", "Menu");
	}

	/// <summary>
	/// Builds the arena's row layout of avatar, name, three info labels, cost and rank, with no
	/// buttons. The caller adds any button a row needs.
	/// </summary>
	static PvpDisplayer PvpRow(string name, Transform parent)
	{
		return Prefab<PvpDisplayer>(name, parent, d => {
			Transform t = d.transform;
			d.avatarSprite = Make<UISprite>("Avatar", t);
			d.nameLabel = Make<UILabel>("Name", t);
			d.infoLabel1 = Make<UILabel>("Info1", t);
			d.infoLabel2 = Make<UILabel>("Info2", t);
			d.infoLabel3 = Make<UILabel>("Info3", t);
			d.costLabel = Make<UILabel>("Cost", t);
			d.rankLabel = Make<UILabel>("Rank", t);
		});
	}

	// The window of the arena's random award, opened by the award window's close after a won
	// arena battle (a prefab of the AwardDisplayer); a tap on a box opens it.
	static RandomAwardWindow RandomAwardPrefab(Transform parent)
	{
		return Prefab<RandomAwardWindow>("RandomAwardWindow", parent, w => {
			Transform t = w.transform;
			w.previewGroup = Make("Preview", t);
			w.selectGroup = Make("Select", t);
			w.animGroup = Make("Anim", t);
			w.previewButtonsGroup = Make("PreviewButtons", t);
			w.selectButtonsGroup = Make("SelectButtons", t);
			// Both arrays are sized for three before the loop fills index i in each, so the loop
			// bound and these sizes have to change together.
			w.awardIconAnchors = new Transform[3];
			w.boxIcons = new Transform[3];
			for (int i = 0; i < 3; i++) {
				w.awardIconAnchors[i] = Make("Anchor" + i, w.previewGroup.transform).transform;
				// Each box sends GetRandomAward with its index to the window, so Box1 sends 1. The
				// box also takes a UITexture, and its transform is kept in boxIcons.
				GameObject box = SendButton("Box" + i, w.selectGroup.transform, w.gameObject, "GetRandomAward", i);
				box.AddComponent<UITexture>();
				w.boxIcons[i] = box.transform;
			}
			w.stupidBoxIcon = Make("BigBox", w.animGroup.transform).transform;
			w.anim = Make<Animator>("Animator", w.animGroup.transform);
			w.allCostLabel = Make<UILabel>("AllCost", t);
			w.onceCostLabel = Make<UILabel>("OnceCost", t);
			// OpenBoxesButton sits in the preview buttons and sends GotoSelect. TakeAllButton sits
			// in the select buttons and sends GetAllRandomAward. Both messages go to the window.
			MessageButton("OpenBoxesButton", w.previewButtonsGroup.transform, w.gameObject, "GotoSelect");
			MessageButton("TakeAllButton", w.selectButtonsGroup.transform, w.gameObject, "GetAllRandomAward");
		});
	}

	// The boss event: the boss rows (an inactive prefab), the ally list, the inviters (each opens the
	// inviter's army, kept from the lobby) and the score windows.
	static void PveEventLevelSelect()
	{
		Make<StaticUIManager>("StaticUIManager");
		PveEventManager manager = Build<PveEventManager>("PveEventManager", m => {
			m.eventSelectRoot = Make("EventSelect", m.transform);
			m.eventDisplayRootTable = Make<UITable>("EventTable", m.eventSelectRoot.transform);
			m.eventDisplayRoot = m.eventDisplayRootTable.transform;
			m.allieSelectRoot = Make("AllieSelect", m.transform);
			m.allieDisplayRootTable = Make<UITable>("AllieTable", m.allieSelectRoot.transform);
			m.allieDisplayRoot = m.allieDisplayRootTable.transform;
			m.allieDisplayPrefab = AllieRow(m.transform);
		});
		// The row prefab and both windows are assigned to the manager after its Build returns. The
		// row prefab goes under the manager's transform, while the invite and score windows are
		// built with no parent given.
		manager.eventDisplayPrefab = Prefab<PveEventDisplayer>("PveEventDisplayer", manager.transform, d => {
			Transform t = d.transform;
			d.myTF = t;
			d.nameLabel = Make<UILabel>("Name", t);
			d.finderLabel = Make<UILabel>("Finder", t);
			d.damageLabel = Make<UILabel>("Damage", t);
			d.leftLabel = Make<UILabel>("Left", t);
			d.costLabel = Make<UILabel>("Cost", t);
			d.battleButtonSprite = Make<UISprite>("Button", t);
			d.battleTypeLabel = Make<UILabel>("Type", t);
			d.addScoreLabel = Make<UILabel>("Score", t);
			MessageButton("FightButton", t, d.gameObject, "OnClickBut1");
		});
		manager.inviteWindow = Build<BossInviteWindow>("BossInviteWindow", w => {
			w.myRoot = Off("Root", w.transform);
			w.countLabel = Make<UILabel>("Count", w.myRoot.transform);
			// Exactly two inviter rows are made, each deactivated after its widgets are added. The
			// array size and the loop bound have to match.
			w.myInviterDisplayer = new BossInviter[2];
			for (int i = 0; i < 2; i++) {
				BossInviter row = Make<BossInviter>("Inviter" + i, w.myRoot.transform);
				row.avatarSprite = Make<UISprite>("Avatar", row.transform);
				row.nameMesh = Make<UILabel>("Name", row.transform);
				// Each row's army button sends LookDetail to that row, not to the invite window.
				MessageButton("ArmyButton", row.transform, row.gameObject, "LookDetail");
				row.gameObject.SetActive(false);
				w.myInviterDisplayer[i] = row;
			}
			MessageButton("InviteCloseButton", w.myRoot.transform, w.gameObject, "Close");
		});
		manager.scoreWindow = Build<BossScoreWindow>("BossScoreWindow", w => {
			w.myRoot = Off("Root", w.transform);
			w.standardScoreLabel = Make<UILabel>("Standard", w.myRoot.transform);
			w.finalScoreLabel = Make<UILabel>("Final", w.myRoot.transform);
			// There are three bonus titles, paired by index with three bonus rates.
			w.bonusTitleLabel = Many<UILabel>("Title", 3, w.myRoot.transform);
			w.bonusRateLabel = Many<UILabel>("Rate", 3, w.myRoot.transform);
			MessageButton("ScoreCloseButton", w.myRoot.transform, w.gameObject, "Close");
		});
		GoToButton("BackButton", "Menu");
	}
}
