/*
 * Runs a parts workshop screen with four views: selling parts, choosing an upgrade target, picking
 * parts to consume into that target with a server-computed preview, and turning shards into parts,
 * plus an item-based upgrade popup. Start reads the static entry fields (spOrder, spEquip, and a
 * "{st}" suffix on NGUITapAndGoToAnotherScene.sceneKeyCode) to pick the first view and the
 * category in stroageType, which later chooses the part-type filter string for every list. Each
 * view coroutine plays a loading animation, toggles the root objects, destroys the old rows, waits
 * one frame, spawns one displayer per entry, resets the scroll panel and repositions the table.
 * Row displayers call back into SellPart, DisPart and their opposites, which edit sellParts or
 * disassembleParts and refresh the totals before a confirm coroutine posts to the server. The
 * counters i, j and k are shared by several methods, and no loop that uses them yields partway
 * through.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class PartManagementManager : MonoBehaviour
{
	/// <summary>
	/// Set to the most recent instance in Start; other scripts reach this manager through it.
	/// </summary>
	[NonSerialized] public static PartManagementManager singleTon;
	/// <summary>
	/// Frame countdown read by Update: a positive value is decremented once per frame and the
	/// target list is rebuilt on the frame it reaches zero, so a value of 2 rebuilds two frames
	/// later. Start clears it.
	/// </summary>
	[NonSerialized] public static int needRefleshTargetList = 0;
	/// <summary>
	/// Entry request read once in Start: 1 opens the sell view, 2 opens the upgrade result view,
	/// and any other value falls through to the scene key code. Start sets it back to 0 after using
	/// it.
	/// </summary>
	[NonSerialized] public static int spOrder = 0;
	/// <summary>
	/// Only read when spOrder is 2; it becomes the selected upgrade target and is cleared, so it
	/// applies to a single entry.
	/// </summary>
	[NonSerialized] public static EquipInstance spEquip = null;
	/// <summary>
	/// Category 0, 1 or 2. It picks the filter string passed to GetAllParts ("Chassic",
	/// "1Shell2Engine3Armor4Radio" or "Driver"), the title texts, the shard icon index and the
	/// warning key. It is static, so it survives scene reloads unless the key code suffix sets it
	/// again.
	/// </summary>
	[NonSerialized] public static int stroageType = 0;
	/// <summary>
	/// Tab index kept by SelectGroup so that clicking the current tab does not rebuild the view;
	/// StartUpgradSelect also overwrites it.
	/// </summary>
	public int curGroupIndex = 0;
	public UILabel titleLabel1 = null;
	public UILabel titleLabel2 = null;
	public UILabel titleLabel3 = null;
	public WarehouseCountDisplayer stroageDisplayer = null;
	public WarehouseCountDisplayer stroageDisplayer2 = null;
	public GameObject modeSelectRoot = null;
	public int curMode;
	/// <summary>
	/// Replaced with the list returned by GetAllParts each time a list view is built, so it only
	/// ever holds the latest view's parts.
	/// </summary>
	public List<EquipInstance> allParts = new List<EquipInstance>();
	public GameObject[] shardIcon;
	public GameObject sellRoot = null;
	/// <summary>
	/// Parts marked for sale; SellPart keeps out duplicates and StartSell clears the list on every
	/// rebuild.
	/// </summary>
	public List<EquipInstance> sellParts = new List<EquipInstance>();
	public Transform sellPartRoot = null;
	public UITable sellPartRootTable = null;
	public UIPanel SellRootPanel = null;
	/// <summary>
	/// Captured in Start before anything scrolls, then written back on each rebuild so the list
	/// opens at its first row.
	/// </summary>
	public Vector3 SellRootPanelPosition = new Vector3();
	public SellPartDisplayer SellPartPrefab = null;
	public GameObject sellTipGroup = null;
	public GameObject SellConfirmGroup = null;
	public TextMesh sellConformInfo = null;
	public UILabel SellConfirmButtonLabel = null;
	public GameObject sellBtnObj = null;
	public GameObject labelGroup = null;
	public GameObject labelObj = null;
	public GameObject tmpGroup = null;
	public GameObject upgradeTargetRootGO = null;
	public Transform upgradeTargetRoot = null;
	public UITable upgradeTargetRootTable = null;
	public UIPanel upgradeTargetPanel = null;
	public Vector3 upgradeTargetPanelPosition = new Vector3();
	public UpgradeTargetDisplayer upgradeTargetPrefab = null;
	/// <summary>
	/// Part being upgraded. Several paths test it for null, but ConfirmUsingItemUpgrade and
	/// RealConfirmDis read its webId directly, so it must be set before either of them runs.
	/// </summary>
	public EquipInstance selectedUpgradeTarget = null;
	public GameObject upgradeDisassembleRootGO = null;
	/// <summary>
	/// Parts chosen to be consumed by the upgrade. The list is kept across view changes, left out
	/// of the target list, and shown checked again when the picker reopens.
	/// </summary>
	public List<EquipInstance> disassembleParts = new List<EquipInstance>();
	/// <summary>
	/// Snapshot of disassembleParts taken when the picker opens, so CancelUpgradDisassemble can
	/// restore the earlier choice.
	/// </summary>
	public List<EquipInstance> tempDisassembleParts = new List<EquipInstance>();
	public Transform upgradeDisassembleRoot = null;
	public UITable upgradeDisassembleTable = null;
	public UIPanel upgradeDisassemblePanel = null;
	/// <summary>
	/// Unlike the sell, target and exchange panels, this position is never captured in Start, so
	/// each rebuild returns the panel to the serialized field value.
	/// </summary>
	public Vector3 upgradeDisassemblePosition = new Vector3();
	public DisassemblyPartDisplayer upgradeDisassemblePrefab = null;
	public TextMesh upgradeDisassembleTotalXpLabel = null;
	public TextMesh upgradeDisassembleTotalCostLabel = null;
	public GameObject upgradeDisassembleNoPartGroup = null;
	public GameObject upgradeDisassemblePartGroup = null;
	public GameObject haveUpgradeTargetGroup = null;
	public GameObject haveNoUpgradeTargetGroup = null;
	public UpgradeEmulator upgradeEmulatior = null;
	public GameObject disassembleTipGroup = null;
	public GameObject disassembleConfirmGroup = null;
	public GameObject disassembleConfirmButton = null;
	public TextMesh disassembleConformInfo = null;
	public GameObject upgradeResultRootGO = null;
	public Transform upgradeResultRoot = null;
	public UITable upgradeResultTable = null;
	public UIPanel upgradeResultPanel = null;
	/// <summary>
	/// Like upgradeDisassemblePosition, this is not captured in Start and keeps its serialized
	/// value.
	/// </summary>
	public Vector3 upgradeResultPosition = new Vector3();
	public DisassemblyResultDisplayer upgradeResultPrefab = null;
	public TextMesh upgradeResultTotalXpLabel = null;
	public TextMesh upgradeResultTotalCostLabel = null;
	public GameObject canUpgradeGroup = null;
	public GameObject cantUpgradeGroup = null;
	public UpgradeAnimListener upgradeAnimSpt = null;
	public GameObject upgradeModeSelectGroup = null;
	public GameObject itemUpgradeGroup = null;
	public Animation itemUpgradeGroupAnim = null;
	public GameObject partUpgradeGroup = null;
	public GameObject exchangeRootGO = null;
	public Transform exchangeRootRoot = null;
	public UITable exchangeRootTable = null;
	public UIPanel exchangeRootPanel = null;
	public Vector3 exchangeRootPosition = new Vector3();
	public ExchangeShardDisplayer exchangeRootPrefab = null;
	public Texture iconBGTex = null;
	public Texture iconTex = null;
	/// <summary>
	/// When set, the third tab for categories 0 and 1 shows the title "PartManagement_produce" and
	/// opens ShowTempItem instead of the shard exchange.
	/// </summary>
	[NonSerialized] public static bool temporarydisplay = false;
	/// <summary>
	/// Shared loop counter used by nearly every list-building method and by CheckEquipListValue.
	/// </summary>
	private int i = 0;
	/// <summary>
	/// Running total reused for sell money in RefleshSellInfo and for experience in RefleshDisInfo
	/// and RealConfirmDis.
	/// </summary>
	private int j = 0;
	/// <summary>
	/// Running total of the money cost of the parts to be consumed.
	/// </summary>
	private int k = 0;
	public PartManagementManager()
	{
		// Sets the mode to -1, which no shown code reads.
		curMode = 0 - 1;
		allParts = new List<EquipInstance>();
		sellParts = new List<EquipInstance>();
		disassembleParts = new List<EquipInstance>();
		tempDisassembleParts = new List<EquipInstance>();
	}
	static PartManagementManager()
	{
	}
	/// <summary>
	/// Captures the three panel rest positions first, because the view coroutines started below
	/// write them back after their first yield.
	/// </summary>
	public virtual void Start()
	{
		singleTon = this;
		SellRootPanelPosition = SellRootPanel.transform.localPosition;
		upgradeTargetPanelPosition = upgradeTargetPanel.transform.localPosition;
		exchangeRootPosition = exchangeRootPanel.transform.localPosition;
		if (spOrder == 1)
		{
			StartCoroutine_Auto(StartSell());
			spOrder = 0;
			NGUITapAndGoToAnotherScene.sceneKeyCode = "Factory_Sell";
		}
		else if (spOrder == 2)
		{
			// An upgrade request with a preset part opens the result view with that part as target
			// and keeps the current consume list (needReset false); without a part it opens the
			// result view with the target and list cleared.
			if (spEquip)
			{
				selectedUpgradeTarget = spEquip;
				spEquip = null;
				StartUpgradeResult(false);
			}
			else
			{
				StartUpgradeResultWithReset();
			}
			spOrder = 0;
			NGUITapAndGoToAnotherScene.sceneKeyCode = "Factory_Upgrade";
		}
		else
		{
			// A key code such as "Factory_Shard{st}2" is split into "Factory_Shard" and "2", which
			// leaves the plain key code for the checks below and sets stroageType to 2. If the
			// suffix is not a number, TryParse sets stroageType to 0.
			if (NGUITapAndGoToAnotherScene.sceneKeyCode.Contains("{st}"))
			{
				string[] sceneKeyParts = System.Text.RegularExpressions.Regex.Split(NGUITapAndGoToAnotherScene.sceneKeyCode, "{st}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (sceneKeyParts.Length > 1)
				{
					NGUITapAndGoToAnotherScene.sceneKeyCode = sceneKeyParts[0];
					int.TryParse(sceneKeyParts[1], out stroageType);
				}
			}
			if (NGUITapAndGoToAnotherScene.sceneKeyCode == "Factory_Sell")
			{
				StartCoroutine_Auto(StartSell());
			}
			else if (NGUITapAndGoToAnotherScene.sceneKeyCode == "Factory_Upgrade")
			{
				StartUpgradeResultWithReset();
			}
			else if (NGUITapAndGoToAnotherScene.sceneKeyCode == "Factory_Shard")
			{
				StartCoroutine_Auto(GotoShardExchange());
			}
			else if (NGUITapAndGoToAnotherScene.sceneKeyCode == "Factory_UpgradeSelect")
			{
				StartUpgradSelect();
			}
		}
		// Categories 0 and 1 share one set of tab titles; category 2 uses its own.
		if (stroageType == 0 || stroageType == 1)
		{
			titleLabel1.text = LocLang.GetLocString("PartManagement_garage");
			titleLabel2.text = LocLang.GetLocString("PartManagement_arms");
			if (!temporarydisplay)
			{
				titleLabel3.text = LocLang.GetLocString("PartManagement_Fragment");
			}
			else
			{
				titleLabel3.text = LocLang.GetLocString("PartManagement_produce");
			}
		}
		else if (stroageType == 2)
		{
			titleLabel1.text = LocLang.GetLocString("PartManagement_General");
			titleLabel2.text = LocLang.GetLocString("PartManagement_Thesoul");
			titleLabel3.text = LocLang.GetLocString("PartManagement_culture");
		}
		// stroageType indexes the shard icon array directly, so it must stay within the array's
		// bounds. Only this icon is activated; the others are left as they are.
		shardIcon[stroageType].SetActive(true);
		stroageDisplayer.index = stroageType;
		stroageDisplayer2.index = stroageDisplayer.index;
		// Cleared so that a countdown left from an earlier scene does not trigger a rebuild after
		// startup.
		needRefleshTargetList = 0;
	}
	public virtual void Update()
	{
		// Rebuilds with needAnim false, so a delayed refresh does not play the loading overlay.
		if (needRefleshTargetList > 0)
		{
			needRefleshTargetList--;
			if (needRefleshTargetList == 0)
			{
				StartCoroutine_Auto(StartUpgradSelect(false));
			}
		}
	}
	public virtual void OnDestroy()
	{
	}
	/// <summary>
	/// Handles a tab click. Tab 0 sets category 0 unless the category is 2, then opens target
	/// selection. Tab 1 sets category 1 for categories 0 and 1, or opens shard exchange for
	/// category 2. Tab 2 opens the temporary item or shard view for categories 0 and 1, and
	/// otherwise leaves the scene.
	/// </summary>
	public virtual void SelectGroup(int groupIndex)
	{
		if (curGroupIndex != groupIndex)
		{
			if (groupIndex == 0)
			{
				if (stroageType == 0 || stroageType == 1)
				{
					stroageType = 0;
				}
				StartUpgradSelect();
			}
			else if (groupIndex == 1)
			{
				if (stroageType == 0 || stroageType == 1)
				{
					stroageType = 1;
					StartUpgradSelect();
				}
				else if (stroageType == 2)
				{
					StartCoroutine_Auto(GotoShardExchange());
				}
			}
			else if (groupIndex == 2)
			{
				if (stroageType == 0 || stroageType == 1)
				{
					if (temporarydisplay)
					{
						StartCoroutine_Auto(ShowTempItem());
					}
					else
					{
						StartCoroutine_Auto(GotoShardExchange());
					}
				}
				else
				{
					// For category 2 the third tab starts a scene change with levelRequire -1.
					// groupIndex is put back so the current tab stays selected.
					NGUITapAndGoToAnotherScene leaveSceneTap = new NGUITapAndGoToAnotherScene();
					leaveSceneTap.levelRequire = 0 - 1;
					leaveSceneTap.OnClick();
					groupIndex = curGroupIndex;
				}
			}
			curGroupIndex = groupIndex;
		}
		// Runs even when the same tab is clicked again, so both counters always follow
		// stroageType.
		stroageDisplayer.index = stroageType;
		stroageDisplayer2.index = stroageDisplayer.index;
	}
	/// <summary>
	/// Builds the sell list: hides the other views, loads the unfiltered parts (first argument
	/// false) for the current category, clears any earlier selection and greys the confirm button
	/// label.
	/// </summary>
	public virtual IEnumerator StartSell()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		upgradeTargetRootGO.SetActive(false);
		exchangeRootGO.SetActive(false);
		sellRoot.SetActive(true);
		labelGroup.SetActive(false);
		allParts.Clear();
		if (stroageType == 0)
		{
			allParts = PlayerData.singleTon.GetAllParts(false, "Chassic");
		}
		else if (stroageType == 1)
		{
			allParts = PlayerData.singleTon.GetAllParts(false, "1Shell2Engine3Armor4Radio");
		}
		else
		{
			allParts = PlayerData.singleTon.GetAllParts(false, "Driver");
		}
		sellParts.Clear();
		sellTipGroup.SetActive(true);
		SellConfirmGroup.SetActive(false);
		SellConfirmButtonLabel.color = Color.grey;
		SellPartDisplayer newSellPart = null;
		// Destroys every existing row. Unity carries out Destroy at the end of the frame, so the
		// yield after this loop lets the old rows go before the table repositions.
		IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(sellPartRoot);
		while (childEnumerator.MoveNext())
		{
			object current = childEnumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform child = (Transform)current;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(childEnumerator, child);
		}
		yield return null;
		i = 0;
		while (i < allParts.Count)
		{
			// Each row starts its own Inti coroutine without waiting for it, so rows can finish
			// filling in after the table has been laid out.
			newSellPart = UnityEngine.Object.Instantiate(SellPartPrefab) as SellPartDisplayer;
			newSellPart.myTF.parent = sellPartRoot;
			StartCoroutine_Auto(newSellPart.Inti(allParts[i]));
			newSellPart.gameObject.SetActive(true);
			i++;
		}
		// Resets the panel offset and the clip range's x and y to 0 so the list starts at its
		// origin. clipRange is a Vector4 struct, so each change is made on a copy and assigned
		// back.
		SellRootPanel.transform.localPosition = SellRootPanelPosition;
		Vector4 clipRange = SellRootPanel.clipRange;
		clipRange.y = 0f;
		SellRootPanel.clipRange = clipRange;
		clipRange = SellRootPanel.clipRange;
		clipRange.x = 0f;
		SellRootPanel.clipRange = clipRange;
		sellPartRootTable.Reposition();
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	/// <summary>
	/// Button entry point that always plays the loading animation.
	/// </summary>
	public virtual void StartUpgradSelect()
	{
		StartCoroutine(StartUpgradSelect(true));
	}
	/// <summary>
	/// needAnim false is used by the Update countdown to refresh without the overlay.
	/// </summary>
	public virtual IEnumerator StartUpgradSelect(bool needAnim)
	{
		if (needAnim)
		{
			yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		}
		upgradeTargetRootGO.SetActive(true);
		exchangeRootGO.SetActive(false);
		sellRoot.SetActive(false);
		labelGroup.SetActive(true);
		sellBtnObj.SetActive(true);
		allParts.Clear();
		// Also syncs the tab index: categories 0 and 2 map to tab 0 and category 1 to tab 1. The
		// first argument to GetAllParts here is true, unlike the sell view.
		if (stroageType == 0)
		{
			curGroupIndex = 0;
			allParts = PlayerData.singleTon.GetAllParts(true, "Chassic");
		}
		else if (stroageType == 1)
		{
			curGroupIndex = 1;
			allParts = PlayerData.singleTon.GetAllParts(true, "1Shell2Engine3Armor4Radio");
		}
		else
		{
			curGroupIndex = 0;
			allParts = PlayerData.singleTon.GetAllParts(true, "Driver");
		}
		// Parts already chosen for consumption cannot also be picked as the target, so they are
		// removed from the candidates.
		i = 0;
		while (i < disassembleParts.Count)
		{
			if (allParts.Contains(disassembleParts[i]))
			{
				allParts.Remove(disassembleParts[i]);
			}
			i++;
		}
		UpgradeTargetDisplayer newUpgradeTargetPart = null;
		IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(upgradeTargetRoot);
		while (childEnumerator.MoveNext())
		{
			object current = childEnumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform child = (Transform)current;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(childEnumerator, child);
		}
		yield return null;
		i = 0;
		while (i < allParts.Count)
		{
			// Entries whose advance type key is "PartsKit" get no target row.
			if (!(allParts[i].myAdvanceTypeKey == "PartsKit"))
			{
				newUpgradeTargetPart = UnityEngine.Object.Instantiate(upgradeTargetPrefab) as UpgradeTargetDisplayer;
				newUpgradeTargetPart.myTF.parent = upgradeTargetRoot;
				StartCoroutine_Auto(newUpgradeTargetPart.Inti(allParts[i]));
				newUpgradeTargetPart.gameObject.SetActive(true);
			}
			i++;
		}
		upgradeTargetPanel.transform.localPosition = upgradeTargetPanelPosition;
		Vector4 clipRange = upgradeTargetPanel.clipRange;
		clipRange.y = 0f;
		upgradeTargetPanel.clipRange = clipRange;
		clipRange = upgradeTargetPanel.clipRange;
		clipRange.x = 0f;
		upgradeTargetPanel.clipRange = clipRange;
		upgradeTargetRootTable.Reposition();
		if (needAnim)
		{
			StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
		}
	}
	/// <summary>
	/// Opens the consume picker. A target at or above its max level only gets a popup; a null
	/// target skips that check and opens the picker.
	/// </summary>
	public virtual IEnumerator StartUpgradDisassemble()
	{
		if (selectedUpgradeTarget && selectedUpgradeTarget.myLevel >= selectedUpgradeTarget.myMaxLevel)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Upgrade_LevelMaxedOut"), "OK");
		}
		else
		{
			yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
			// The finish animation starts right after the begin animation, before the list is
			// built, so the overlay is not held while the rows spawn.
			StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
			tempDisassembleParts.Clear();
			// Snapshot for CancelUpgradDisassemble.
			tempDisassembleParts.AddRange(disassembleParts);
			upgradeDisassembleRootGO.SetActive(true);
			allParts.Clear();
			if (stroageType == 0)
			{
				allParts = PlayerData.singleTon.GetAllParts(true, "Chassic");
			}
			else if (stroageType == 1)
			{
				allParts = PlayerData.singleTon.GetAllParts(true, "1Shell2Engine3Armor4Radio");
			}
			else
			{
				allParts = PlayerData.singleTon.GetAllParts(true, "Driver");
			}
			// The target cannot consume itself, so it is removed from the candidates.
			if (allParts.Contains(selectedUpgradeTarget))
			{
				allParts.Remove(selectedUpgradeTarget);
			}
			DisassemblyPartDisplayer newDisPart = null;
			IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(upgradeDisassembleRoot);
			while (childEnumerator.MoveNext())
			{
				object current = childEnumerator.Current;
				if (!(current is Transform))
				{
					current = RuntimeServices.Coerce(current, typeof(Transform));
				}
				Transform child = (Transform)current;
				UnityEngine.Object.Destroy(child.gameObject);
				UnityRuntimeServices.Update(childEnumerator, child);
			}
			yield return null;
			i = 0;
			while (i < allParts.Count)
			{
				newDisPart = UnityEngine.Object.Instantiate(upgradeDisassemblePrefab) as DisassemblyPartDisplayer;
				newDisPart.myTF.parent = upgradeDisassembleRoot;
				StartCoroutine_Auto(newDisPart.Inti(allParts[i]));
				newDisPart.gameObject.SetActive(true);
				// Rows for parts already in the consume list are shown checked, which keeps the
				// picker in step with disassembleParts.
				if (disassembleParts.Contains(allParts[i]))
				{
					newDisPart.DisplayCheck();
				}
				i++;
			}
			upgradeDisassemblePanel.transform.localPosition = upgradeDisassemblePosition;
			Vector4 clipRange = upgradeDisassemblePanel.clipRange;
			clipRange.y = 0f;
			upgradeDisassemblePanel.clipRange = clipRange;
			clipRange = upgradeDisassemblePanel.clipRange;
			clipRange.x = 0f;
			upgradeDisassemblePanel.clipRange = clipRange;
			upgradeDisassembleTable.Reposition();
			upgradeTargetRootGO.SetActive(false);
			upgradeResultRootGO.SetActive(false);
			// Refreshes totals, groups and the emulator for the current selection.
			RefleshDisInfo();
		}
	}
	public virtual void CancelUpgradDisassemble()
	{
		// Restores the selection saved when the picker opened and returns to the result view
		// without a reset.
		disassembleParts.Clear();
		disassembleParts.AddRange(tempDisassembleParts);
		StartUpgradeResult(false);
	}
	public virtual void StartUpgradeResultWithReset()
	{
		StartCoroutine_Auto(StartUpgradeResult(true, false));
	}
	public virtual void StartUpgradeResult(bool needReset)
	{
		StartCoroutine_Auto(StartUpgradeResult(needReset, false));
	}
	/// <summary>
	/// Shows the upgrade summary. needAnim picks the upgrade animation (after a real upgrade) or
	/// the loading overlay. needReset clears the target and consume list. The mode select group
	/// shows only with no parts chosen, and the part upgrade group only with at least one.
	/// </summary>
	public virtual IEnumerator StartUpgradeResult(bool needReset, bool needAnim)
	{
		if (needAnim)
		{
			yield return StartCoroutine_Auto(upgradeAnimSpt.StartAnim());
		}
		else
		{
			yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		}
		modeSelectRoot.SetActive(false);
		upgradeTargetRootGO.SetActive(false);
		upgradeDisassembleRootGO.SetActive(false);
		upgradeResultRootGO.SetActive(true);
		if (needReset)
		{
			disassembleParts.Clear();
			selectedUpgradeTarget = null;
		}
		haveUpgradeTargetGroup.SetActive(selectedUpgradeTarget != null);
		haveNoUpgradeTargetGroup.SetActive(selectedUpgradeTarget == null);
		upgradeModeSelectGroup.SetActive(disassembleParts.Count == 0);
		partUpgradeGroup.SetActive(disassembleParts.Count > 0);
		if (!selectedUpgradeTarget)
		{
			upgradeEmulatior.HaveDisplayPart(false);
		}
		// Runs before the preview request, so the emulator first gets the summed experience; a
		// successful preview below then replaces that with the server's result.
		RefleshDisInfo();
		DisassemblyResultDisplayer newResult = null;
		IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(upgradeResultRoot);
		while (childEnumerator.MoveNext())
		{
			object current = childEnumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform child = (Transform)current;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(childEnumerator, child);
		}
		// With both a target and parts, asks the server for a preview. The "part" table it returns
		// is loaded into a new EquipInstance, and the emulator gets the current and predicted
		// states. A bad reply is only logged, and the emulator keeps the values from
		// RefleshDisInfo.
		if (selectedUpgradeTarget && disassembleParts.Count > 0)
		{
			WWWForm form = new WWWForm();
			form.AddField("des_id", selectedUpgradeTarget.webId);
			form.AddField("dis_part_list", RandomEquipManager.ExportEquipsToIndexString(disassembleParts));
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/upgrade/preview/", form, resultHash, true));
			if (resultHash.isValid)
			{
				EquipInstance newEquip = new EquipInstance();
				try
				{
					newEquip.IntiDataFromWeb(null, resultHash.hash["part"] as Hashtable);
					upgradeEmulatior.Inti(selectedUpgradeTarget, newEquip);
				}
				catch (Exception)
				{
					Debug.Log("upgrade preview failed");
				}
			}
		}
		else
		{
			yield return null;
		}
		i = 0;
		// One result row per chosen part, built after the preview request returns.
		while (i < disassembleParts.Count)
		{
			newResult = UnityEngine.Object.Instantiate(upgradeResultPrefab) as DisassemblyResultDisplayer;
			newResult.myTF.parent = upgradeResultRoot;
			StartCoroutine_Auto(newResult.Inti(disassembleParts[i]));
			newResult.gameObject.SetActive(true);
			i++;
		}
		upgradeResultPanel.transform.localPosition = upgradeResultPosition;
		Vector4 clipRange = upgradeResultPanel.clipRange;
		clipRange.y = 0f;
		upgradeResultPanel.clipRange = clipRange;
		clipRange = upgradeResultPanel.clipRange;
		clipRange.x = 0f;
		upgradeResultPanel.clipRange = clipRange;
		upgradeResultTable.Reposition();
		// Always hides the item upgrade popup, so a finished item upgrade returns to the plain
		// summary.
		CloseUsingItemUI();
		if (needAnim)
		{
			yield return StartCoroutine_Auto(upgradeAnimSpt.FinishAnim());
			// At the "Upgrade_7.5" tutorial step, sets UICamera.noFuckingControl for one second
			// and then skips that step.
			if (TurtManager.singleTon.GetCurProgress() == "Upgrade_7.5")
			{
				UICamera.noFuckingControl = true;
				yield return new WaitForSeconds(1f);
				UICamera.noFuckingControl = false;
				TurtManager.singleTon.SkipTurt("Upgrade_7.5");
			}
		}
		else
		{
			StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
		}
	}
	/// <summary>
	/// Opens the item upgrade popup only when the target is below its max level and ItemManager
	/// reports at least one "UPART_1".
	/// </summary>
	public virtual void OpenUsingItemUI()
	{
		if (selectedUpgradeTarget && selectedUpgradeTarget.myLevel >= selectedUpgradeTarget.myMaxLevel)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Upgrade_LevelMaxedOut"), "OK");
		}
		else if (ItemManager.singleTon.CheckItem("UPART_1", 1, true))
		{
			itemUpgradeGroup.SetActive(true);
			itemUpgradeGroupAnim.Play();
		}
	}
	/// <summary>
	/// Sends the target id, the item id "UPART_1" and the count to "equip/upgrade/". On a valid
	/// reply it reloads the target from the "part" table, plays the upgrade result animation and
	/// recounts battle rank. An invalid reply does nothing visible.
	/// </summary>
	public virtual IEnumerator ConfirmUsingItemUpgrade(int count)
	{
		WWWForm form = new WWWForm();
		form.AddField("des_id", selectedUpgradeTarget.webId);
		form.AddField("prop_id", "UPART_1");
		form.AddField("num", count);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/upgrade/", form, resultHash, true));
		if (resultHash.isValid)
		{
			try
			{
				selectedUpgradeTarget.IntiDataFromWeb(null, resultHash.hash["part"] as Hashtable);
			}
			catch (Exception)
			{
				Debug.Log("upgrade failed");
			}
			yield return StartCoroutine_Auto(StartUpgradeResult(false, true));
			Debug.Log("open the door you motherfucker!");
			PlayerData.singleTon.CountBattleRank();
		}
	}
	public virtual void CloseUsingItemUI()
	{
		itemUpgradeGroup.SetActive(false);
	}
	/// <summary>
	/// Toggles the tip or confirm groups, then sums the sale money of the chosen parts. For
	/// example, parts worth 100 and 250 show the localized price label followed by 350.
	/// </summary>
	public virtual void RefleshSellInfo()
	{
		if (sellParts.Count > 0)
		{
			sellTipGroup.SetActive(false);
			SellConfirmGroup.SetActive(true);
			SellConfirmButtonLabel.color = Color.white;
		}
		else
		{
			sellTipGroup.SetActive(true);
			SellConfirmGroup.SetActive(false);
			SellConfirmButtonLabel.color = Color.grey;
		}
		j = 0;
		i = 0;
		while (i < sellParts.Count)
		{
			j += sellParts[i].GetMoneyForSell();
			i++;
		}
		sellConformInfo.text = (RuntimeServices.op_Addition(LocLang.GetLocString("PartManagement_sell_price"), j));
	}
	/// <summary>
	/// Adds the part once only, so toggling a row twice cannot count it twice.
	/// </summary>
	public virtual void SellPart(EquipInstance equip)
	{
		if (!sellParts.Contains(equip))
		{
			sellParts.Add(equip);
		}
		RefleshSellInfo();
	}
	public virtual void UnSellPart(EquipInstance equip)
	{
		sellParts.Remove(equip);
		RefleshSellInfo();
	}
	/// <summary>
	/// An empty selection does nothing. A selection with any part that CheckEquipListValue reports
	/// asks for confirmation first; otherwise the sale goes ahead at once.
	/// </summary>
	public virtual void ConfirmSell()
	{
		if (sellParts.Count <= 0)
		{
			return;
		}
		if (CheckEquipListValue(sellParts) || CheckEquipListValue(sellParts))
		{
			// The popup reports its answer by calling ConfirmSellListener on this object by name,
			// so that method name must stay in step with this string.
			PopupManager.SetCallBack(gameObject, "ConfirmSellListener");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("PartManagement_Confirm"), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_Cancel"));
		}
		else
		{
			StartCoroutine_Auto(RealConfirmSell());
		}
	}
	public virtual void ConfirmSellListener(string str)
	{
		// The answer is compared with the localized "_Yes" text, so it must match the label given
		// to the popup's first button.
		if (str == LocLang.GetLocString("_Yes"))
		{
			StartCoroutine_Auto(RealConfirmSell());
		}
	}
	/// <summary>
	/// Category 0 sends the ids as "part_id_list" to "equip/sell/"; categories 1 and 2 send them as
	/// "tpkg_id_list" to "equip/teqp/sell/".
	/// </summary>
	public virtual IEnumerator RealConfirmSell()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		if (stroageType == 0)
		{
			form.AddField("part_id_list", RandomEquipManager.ExportEquipsToIndexString(sellParts));
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/sell/", form, resultHash, true));
		}
		else
		{
			form.AddField("tpkg_id_list", RandomEquipManager.ExportEquipsToIndexString(sellParts));
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/teqp/sell/", form, resultHash, true));
		}
		if (resultHash.isValid)
		{
			// Local inventory is changed only after the server accepts the sale.
			PlayerData.singleTon.RemoveEquipList(sellParts);
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("PartManagement_sell_success"), "OK");
		}
		else
		{
			print(resultHash.error);
		}
		// Rebuilds the sell view whether or not the request succeeded, which also clears
		// sellParts.
		StartCoroutine_Auto(StartSell());
	}
	/// <summary>
	/// A null part is ignored. Otherwise the emulator starts with 0 added experience and the result
	/// view opens, keeping any chosen parts.
	/// </summary>
	public virtual void UpgradeTargetSelected(EquipInstance equip)
	{
		if (equip)
		{
			selectedUpgradeTarget = equip;
			upgradeEmulatior.Inti(equip, 0);
			StartUpgradeResult(false);
		}
	}
	/// <summary>
	/// Shows the parts or no-parts group, then sums experience (j) and money cost (k) over the
	/// chosen parts, casting each running total back to int.
	/// </summary>
	public virtual void RefleshDisInfo()
	{
		if (disassembleParts.Count > 0)
		{
			upgradeDisassembleNoPartGroup.SetActive(false);
			upgradeDisassemblePartGroup.SetActive(true);
		}
		else
		{
			upgradeDisassembleNoPartGroup.SetActive(true);
			upgradeDisassemblePartGroup.SetActive(false);
		}
		j = 0;
		k = 0;
		i = 0;
		while (i < disassembleParts.Count)
		{
			j = (int)(j + disassembleParts[i].GetExpProvide());
			k = (int)(k + disassembleParts[i].GetMoneyForExp());
			i++;
		}
		disassembleConformInfo.text = string.Empty;
		// Upgrading is offered only with a valid target and at least one part.
		if (selectedUpgradeTarget != null && selectedUpgradeTarget.isValid && disassembleParts.Count > 0)
		{
			canUpgradeGroup.SetActive(true);
			cantUpgradeGroup.SetActive(false);
		}
		else
		{
			canUpgradeGroup.SetActive(false);
			cantUpgradeGroup.SetActive(true);
		}
		// A cost above the player's money is wrapped in red rich-text tags; for example, a cost of
		// 500 with 300 money shows in red. The result view labels copy the same text.
		if (k <= PlayerData.singleTon.playerMoney)
		{
			upgradeDisassembleTotalCostLabel.text = RuntimeServices.op_Addition(LocLang.GetLocString("PartManagement_Strengthenspending"), k);
		}
		else
		{
			upgradeDisassembleTotalCostLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.ColorToHexForRichTixe(Color.red), LocLang.GetLocString("PartManagement_Strengthenspending")), k), "</color>");
		}
		upgradeDisassembleTotalXpLabel.text = RuntimeServices.op_Addition(LocLang.GetLocString("PartManagement_GetExp"), j);
		upgradeResultTotalCostLabel.text = upgradeDisassembleTotalCostLabel.text;
		upgradeResultTotalXpLabel.text = upgradeDisassembleTotalXpLabel.text;
		// Passes the summed experience to the emulator so it can show the projected gain.
		upgradeEmulatior.Inti(selectedUpgradeTarget, j);
	}
	/// <summary>
	/// Adds the part once only, then refreshes totals.
	/// </summary>
	public virtual void DisPart(EquipInstance equip)
	{
		if (!disassembleParts.Contains(equip))
		{
			disassembleParts.Add(equip);
		}
		RefleshDisInfo();
	}
	public virtual void UnDisPart(EquipInstance equip)
	{
		disassembleParts.Remove(equip);
		RefleshDisInfo();
	}
	/// <summary>
	/// Parts flagged by CheckEquipListValue trigger a confirm popup that answers through
	/// ConfirmDisListener by name; otherwise the upgrade goes ahead.
	/// </summary>
	public virtual void ConfirmDis()
	{
		if (CheckEquipListValue(disassembleParts))
		{
			PopupManager.SetCallBack(gameObject, "ConfirmDisListener");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("PartManagement_ContainsValue"), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_Cancel"));
		}
		else
		{
			StartCoroutine_Auto(RealConfirmDis());
		}
	}
	/// <summary>
	/// Only the localized "_Yes" answer goes ahead.
	/// </summary>
	public virtual void ConfirmDisListener(string str)
	{
		if (str == LocLang.GetLocString("_Yes"))
		{
			StartCoroutine_Auto(RealConfirmDis());
		}
	}
	/// <summary>
	/// Recomputes the cost rather than trusting the label, then takes the money locally before the
	/// request. For example, three parts costing 200 each deduct 600 and, if the server reply is
	/// invalid, add 600 back.
	/// </summary>
	public virtual IEnumerator RealConfirmDis()
	{
		j = 0;
		k = 0;
		i = 0;
		while (i < disassembleParts.Count)
		{
			j = (int)(j + disassembleParts[i].GetExpProvide());
			k = (int)(k + disassembleParts[i].GetMoneyForExp());
			i++;
		}
		int cost = k;
		// Nothing is sent unless AddOrConsumeMoney returns true.
		if (PlayerData.singleTon.AddOrConsumeMoney(-cost))
		{
			WWWForm form = new WWWForm();
			form.AddField("des_id", selectedUpgradeTarget.webId);
			form.AddField("dis_part_list", RandomEquipManager.ExportEquipsToIndexString(disassembleParts));
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/upgrade/", form, resultHash, true));
			if (resultHash.isValid)
			{
				// On success the consumed parts leave the inventory and the selection is cleared
				// before the target is reloaded, so the summary that follows shows no parts.
				PlayerData.singleTon.RemoveEquipList(disassembleParts);
				disassembleParts.Clear();
				try
				{
					selectedUpgradeTarget.IntiDataFromWeb(null, resultHash.hash["part"] as Hashtable);
				}
				catch (Exception)
				{
					Debug.Log("upgrade failed");
				}
				// Plays the upgrade animation path of the summary view, then recounts battle rank.
				yield return StartCoroutine_Auto(StartUpgradeResult(false, true));
				PlayerData.singleTon.CountBattleRank();
			}
			else
			{
				PlayerData.singleTon.AddOrConsumeMoney(cost);
			}
		}
	}
	/// <summary>
	/// Returns from the sell view to the mode select root behind the loading overlay.
	/// </summary>
	public virtual IEnumerator BackFromSell()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		modeSelectRoot.SetActive(true);
		sellRoot.SetActive(false);
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	/// <summary>
	/// Returns to the summary, keeping the target and the chosen parts.
	/// </summary>
	public virtual void BackFromUpgradeTargetSelect()
	{
		StartUpgradeResult(false);
	}
	public virtual void BackFromUpgradeDissamblySelect()
	{
		StartUpgradeResult(false);
	}
	/// <summary>
	/// Returns from the summary to the mode select root.
	/// </summary>
	public virtual IEnumerator BackFromUpgradeResultDisplay()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		modeSelectRoot.SetActive(true);
		upgradeResultRootGO.SetActive(false);
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	/// <summary>
	/// Passes a bulk check or uncheck for a rarity to every consume row; children without a
	/// DisassemblyPartDisplayer are skipped.
	/// </summary>
	public virtual void ForceSelectUpgrade(int rarityLevel, bool isCheck)
	{
		DisassemblyPartDisplayer disPart = null;
		Transform child;
		IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(upgradeDisassembleRoot);
		while (childEnumerator.MoveNext())
		{
			object objectToCoerce = childEnumerator.Current;
			if (!(objectToCoerce is Transform))
			{
				objectToCoerce = RuntimeServices.Coerce(objectToCoerce, typeof(Transform));
			}
			child = (Transform)objectToCoerce;
			disPart = (DisassemblyPartDisplayer)child.GetComponent(typeof(DisassemblyPartDisplayer));
			UnityRuntimeServices.Update(childEnumerator, child);
			if (disPart)
			{
				disPart.ForceCheck(rarityLevel, isCheck);
			}
		}
	}
	/// <summary>
	/// Same bulk action for the sell rows.
	/// </summary>
	public virtual void ForceSelectSell(int rarityLevel, bool isCheck)
	{
		SellPartDisplayer sellPart = null;
		Transform child;
		IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(sellPartRoot);
		while (childEnumerator.MoveNext())
		{
			object objectToCoerce = childEnumerator.Current;
			if (!(objectToCoerce is Transform))
			{
				objectToCoerce = RuntimeServices.Coerce(objectToCoerce, typeof(Transform));
			}
			child = (Transform)objectToCoerce;
			sellPart = (SellPartDisplayer)child.GetComponent(typeof(SellPartDisplayer));
			UnityRuntimeServices.Update(childEnumerator, child);
			if (sellPart)
			{
				sellPart.ForceCheck(rarityLevel, isCheck);
			}
		}
	}
	/// <summary>
	/// Shows a fixed one-button message with no callback.
	/// </summary>
	public virtual void TempShengChan()
	{
		PopupManager.SetCallBack(null, string.Empty);
		PopupManager.CallPopupOneButton(string.Empty, "材料不足，无法生产。", "OK");
	}
	/// <summary>
	/// Button entry point that runs the non-isHeCheng branch.
	/// </summary>
	public virtual void JumpTempInterface()
	{
		StartCoroutine_Auto(JumpTempInterface(false));
	}
	/// <summary>
	/// isHeCheng true shows tmpGroup, hides the sell button and label and empties the exchange
	/// list. false hides tmpGroup and starts ShowTempItem, which runs its own loading animation
	/// alongside this one.
	/// </summary>
	public virtual IEnumerator JumpTempInterface(bool isHeCheng)
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		tmpGroup.SetActive(isHeCheng);
		sellBtnObj.SetActive(!isHeCheng);
		labelObj.SetActive(!isHeCheng);
		if (isHeCheng)
		{
			IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(exchangeRootRoot);
			while (childEnumerator.MoveNext())
			{
				object current = childEnumerator.Current;
				if (!(current is Transform))
				{
					current = RuntimeServices.Coerce(current, typeof(Transform));
				}
				Transform child = (Transform)current;
				UnityEngine.Object.Destroy(child.gameObject);
				UnityRuntimeServices.Update(childEnumerator, child);
			}
		}
		else
		{
			StartCoroutine_Auto(ShowTempItem());
		}
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	/// <summary>
	/// Opens the exchange view with exactly one displayer built from iconBGTex and iconTex, and
	/// clears the warning named "shard" plus the category, for example "shard1".
	/// </summary>
	public virtual IEnumerator ShowTempItem()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		WarningManager.RemoveWarning(RuntimeServices.op_Addition("shard", stroageType));
		upgradeTargetRootGO.SetActive(false);
		exchangeRootGO.SetActive(true);
		sellRoot.SetActive(false);
		ExchangeShardDisplayer newShardDisplayer = null;
		IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(exchangeRootRoot);
		while (childEnumerator.MoveNext())
		{
			object current = childEnumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform child = (Transform)current;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(childEnumerator, child);
		}
		yield return null;
		i = 0;
		while (i < 1)
		{
			newShardDisplayer = UnityEngine.Object.Instantiate(exchangeRootPrefab) as ExchangeShardDisplayer;
			newShardDisplayer.myTF.parent = exchangeRootRoot;
			newShardDisplayer.Inti_tmp(iconBGTex, iconTex);
			newShardDisplayer.gameObject.SetActive(true);
			i++;
		}
		exchangeRootPanel.transform.localPosition = exchangeRootPosition;
		Vector4 clipRange = exchangeRootPanel.clipRange;
		clipRange.y = 0f;
		exchangeRootPanel.clipRange = clipRange;
		clipRange = exchangeRootPanel.clipRange;
		clipRange.x = 0f;
		exchangeRootPanel.clipRange = clipRange;
		exchangeRootTable.Reposition();
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	/// <summary>
	/// Lists every shard with a positive count that fits the category. For categories 0 and 1 a
	/// shard passes if its base type is "Chassic" or appears inside "1Shell2Engine3Armor4Radio" (a
	/// substring check); for category 2 only "Driver" passes.
	/// </summary>
	public virtual IEnumerator GotoShardExchange()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		WarningManager.RemoveWarning(RuntimeServices.op_Addition("shard", stroageType));
		upgradeTargetRootGO.SetActive(false);
		exchangeRootGO.SetActive(true);
		sellRoot.SetActive(false);
		labelGroup.SetActive(true);
		sellBtnObj.SetActive(false);
		ExchangeShardDisplayer newShardDisplayer = null;
		IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(exchangeRootRoot);
		while (childEnumerator.MoveNext())
		{
			object current = childEnumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform child = (Transform)current;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(childEnumerator, child);
		}
		yield return null;
		i = 0;
		while (i < PlayerData.singleTon.partShards.Count)
		{
			if (PlayerData.singleTon.partShards[i].myShardCount > 0)
			{
				if ((stroageType == 0 || stroageType == 1) && (PlayerData.singleTon.partShards[i].myShardType.myBaseEquipType != "Chassic" && !"1Shell2Engine3Armor4Radio".Contains(PlayerData.singleTon.partShards[i].myShardType.myBaseEquipType)))
				{
					// Each skip increments i itself, because continue jumps past the increment at
					// the end of the loop body.
					i++;
					continue;
				}
				if (stroageType == 2 && PlayerData.singleTon.partShards[i].myShardType.myBaseEquipType != "Driver")
				{
					i++;
					continue;
				}
				newShardDisplayer = UnityEngine.Object.Instantiate(exchangeRootPrefab) as ExchangeShardDisplayer;
				newShardDisplayer.myTF.parent = exchangeRootRoot;
				newShardDisplayer.Inti(PlayerData.singleTon.partShards[i]);
				newShardDisplayer.gameObject.SetActive(true);
				if (stroageType == 0 || stroageType == 1)
				{
					// Prefixing "000" to the object name puts Chassic shards first in any ordering
					// by name.
					if (PlayerData.singleTon.partShards[i].myShardType.myBaseEquipType == "Chassic")
					{
						newShardDisplayer.gameObject.name = (RuntimeServices.op_Addition("000", newShardDisplayer.gameObject.name));
					}
				}
			}
			i++;
		}
		exchangeRootPanel.transform.localPosition = exchangeRootPosition;
		Vector4 clipRange = exchangeRootPanel.clipRange;
		clipRange.y = 0f;
		exchangeRootPanel.clipRange = clipRange;
		clipRange = exchangeRootPanel.clipRange;
		clipRange.x = 0f;
		exchangeRootPanel.clipRange = clipRange;
		exchangeRootTable.Reposition();
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	/// <summary>
	/// Chassic shards send "chip_id" to "equip/synth_chip/"; all other shards send "tchip_id" to
	/// "equip/synth_tchip/".
	/// </summary>
	public virtual IEnumerator ShardExchange(ShardSlot shard)
	{
		string shardId = shard.myShardIndex;
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		if (shard.myShardType.myBaseEquipType == "Chassic")
		{
			form.AddField("chip_id", shardId);
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/synth_chip/", form, resultHash, true));
		}
		else
		{
			form.AddField("tchip_id", shardId);
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/synth_tchip/", form, resultHash, true));
		}
		if (resultHash.isValid)
		{
			// Reads the new parts from the "parts" table, shows only the first one in a popup,
			// then rebuilds the shard list so the counts update. An invalid reply does nothing.
			List<EquipInstance> newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
			if (newEqArray.Count > 0)
			{
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallEquipDisplayer(newEqArray[0], "OK");
			}
			StartCoroutine_Auto(GotoShardExchange());
		}
	}
	/// <summary>
	/// Returns from the exchange view to the mode select root.
	/// </summary>
	public virtual IEnumerator BackFromShardExchange()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		modeSelectRoot.SetActive(true);
		exchangeRootGO.SetActive(false);
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	/// <summary>
	/// Returns true as soon as one valid part has rarity 4 or more, or level 20 or more. A rarity
	/// 3, level 20 part returns true; rarity 3, level 19 returns false. An empty list returns
	/// false.
	/// </summary>
	public virtual bool CheckEquipListValue(List<EquipInstance> equipList)
	{
		i = 0;
		while (i < equipList.Count)
		{
			if (equipList[i].isValid && (equipList[i].myRarity >= 4 || equipList[i].myLevel >= 20))
			{
				return true;
			}
			i++;
		}
		return false;
	}
	public virtual void Main()
	{
	}
}
