//singleTon

using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton screen controller for strengthening a selected EquipInstance. RootGroups picks one of
/// five screens: [0] upgrade by feeding parts, [1] the teqp purify screen, [2] driver books, [3]
/// evolution, [4] star-up. Each Reflesh coroutine checks selectedUpgradeTarget, plays a loading or
/// upgrade animation, switches groups, rebuilds a display model and fills labels. Each Confirm
/// coroutine charges locally, posts to the server, reloads the target from the reply and then calls
/// the matching Reflesh with its animation flag on.
/// </summary>
[System.Serializable]
public class StrengthenManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance whose Start runs. Any later instance destroys itself and its
    /// myRoot, so every static access goes through this one object.
    /// </summary>
    [System.NonSerialized]
    public static StrengthenManager singleTon;

    /// <summary>
    /// Set to true by the part-upgrade, driver, star-up and evolution refresh coroutines, and set
    /// back to false by BackFromStrengthen. RefleshEquipUpgradeInfo leaves it unchanged.
    /// </summary>
    [System.NonSerialized]
    public static bool needCloseCamera=false;

    //basic
    public GameObject myRoot;
    /// <summary>
    /// Its clear flags depend on the screen: SolidColor on the part-upgrade, driver, star-up and
    /// evolution screens, and Depth on the purify screen.
    /// </summary>
    public Camera myCamera;
    /// <summary>
    /// Index 1 is shown on the screens that draw a tank model (part upgrade, evolution, star-up).
    /// Index 0 is shown on the purify and driver screens.
    /// </summary>
    public GameObject[] background;
    /// <summary>
    /// Every refresh activates exactly one of these five entries and deactivates the other four.
    /// The array must therefore hold at least five objects.
    /// </summary>
    public GameObject[] RootGroups;
    public GameObject StrengthenGroup;
    /// <summary>
    /// Entry [0] is shown when no parts are selected for feeding, and entry [1] when at least one
    /// is.
    /// </summary>
    public GameObject[] StrengthenDownGroup;
    /// <summary>
    /// A fresh copy is instantiated on every screen refresh. The previous copy is removed by
    /// destroying all children of the target anchor first.
    /// </summary>
    public Unit unitBasePrefab;
    public Transform unitPos;
    public GameObject[] infoGroups;
    /// <summary>
    /// Entry [0] shows the current level progress and entry [1] shows the server preview after
    /// feeding the selected parts. starBar follows the same split.
    /// </summary>
    public UIFilledSprite[] levelBar;
    public UIFilledSprite[] starBar;
    /// <summary>
    /// Filled in the no-parts branch through indices 0–7. equipUpgradeInfos is filled in the parts
    /// branch through indices 0–14, so it needs fifteen labels.
    /// </summary>
    public UILabel[] equipInfos;
    public UILabel[] equipUpgradeInfos;
    public GameObject jiaHaoBtn;
    /// <summary>
    /// Entries 0–4 are turned on when the preview raises level, damage1, HP, Armor or prc1, in that
    /// order.
    /// </summary>
    public GameObject[] tankUpgradeJiantou;
    /// <summary>
    /// Entry [0] is shown only while parts are selected. Both entries are hidden in the no-parts
    /// branch.
    /// </summary>
    public GameObject[] QiangHuaBtn;
    public GameObject equipSelectGroup;
    public GameObject itemUpgradeGroup;
    public Animation itemUpgradeGroupAnim;

    public Transform starAnchor;
    /// <summary>
    /// Created lazily under its anchor the first time a screen needs it, then reused on every later
    /// refresh. flagIcon and meshBG are handled the same way.
    /// </summary>
    private UnitStarIcon starIcon;
    public Transform flagAnchor;
    private UnitFlagIcon flagIcon;
    public Transform meshBGAnchor;
    private UnitMeshBG meshBG;



    [System.NonSerialized]
    public static EquipInstance spEquip;



    /// <summary>
    /// Rebuilt by RefleshEquipSelectInfo from PlayerData, with the current target taken out so it
    /// cannot be fed to itself.
    /// </summary>
    public List<EquipInstance> allParts = new List<EquipInstance>();
    /// <summary>
    /// Set by each public entry method (UpgradeTank, UpgradeEquip, UpgradeDriver, EvolveTank,
    /// StarUpTank). All refresh and confirm methods read it.
    /// </summary>
    public EquipInstance selectedUpgradeTarget;
    /// <summary>
    /// Recomputed from GetExpToMax each time a screen opens. DisPart and ForceSelectUpgrade use it
    /// as the cap on total exp from the selected parts.
    /// </summary>
    public float equipMaxExp;



    
    //upgrade
    public Transform upgradeUnitPos;
    public TurtPosReporter myTurtReporterTankBack;
    /// <summary>
    /// Parts chosen to be fed to the target. tempDisassembleParts holds a snapshot taken when the
    /// selection list opens, so CancelUpgradDisassemble can restore it.
    /// </summary>
    public List<EquipInstance> disassembleParts=new List<EquipInstance>();
    public List<EquipInstance> tempDisassembleParts=new List<EquipInstance>();
    public Transform upgradeDisassembleRoot;
    public UITable upgradeDisassembleTable;
    public UIPanel upgradeDisassemblePanel;
    /// <summary>
    /// Captured in Start. Both scroll panels are moved back to their start positions before their
    /// tables are rebuilt.
    /// </summary>
    public Vector3 upgradeDisassemblePosition;
    public StrengthenPartDisplayer upgradeDisassemblePrefab;
    public Camera _camera;
    
    public Transform upgradeResultUnitPos;
    public Transform upgradeResultRoot;
    public UITable upgradeResultTable;
    public UIPanel upgradeResultPanel;
    public Vector3 upgradeResultPosition;
    public StrengthenResultDisplayer upgradeResultPrefab;
    public UpgradeAnimListener upgradeAnimSpt;

    
    public TurtPosReporter myTurtReporterEquipBack;                                              //装备强化返回坐标
    public UILabel equipName;             
    public UITexture equipIconPicture;
    public GameObject[] equipStars;
    /// <summary>
    /// Derived in Start from the first two star objects. SetEquipStars uses it to re-centre
    /// whatever number of stars is visible.
    /// </summary>
    private float equipStarsPosX;
    private float equipStarsSpacing;
    public GameObject[] equipBtn;
    public UILabel[] equipInfo1;
    public UILabel[] equipUpdateInfo;
    public GameObject equipUpdate;
    public UIFilledSprite[] equipInfo1Bar;
    /// <summary>
    /// Indexed by SophisticatedArms.singleTon.myindex. The chosen string is both the key into
    /// equipEnhanceData and the lv_type sent to the server.
    /// </summary>
    public string[] SophisticatedType;             //装备洗练
    public GameObject[] equipUpgradeJiantou;      //装备升级箭头
    public UILabel equipNeedMoney;
    public MechArm myMechArm;
    
    
    public UILabel driverName;                                                    //司机升级
    public UITexture driverIconPicture;
    public GameObject[] driverStars;
    private float driverStarsPosX;
    private float driverStarsSpacing;
    public UILabel[] driverInfo1;
    public UILabel[] driverInfo2;
    public GameObject[] driverUpgradeJiantou;     //司机升级箭头
    public UILabel driverSurBookNum;
    public UILabel driverCurBookNum;
    public UILabel driverXHJQ;
    /// <summary>
    /// Owned count of UDRV_1 items recorded at the last driver refresh. In polling mode 3, Update
    /// compares the live count against this value.
    /// </summary>
    private int driverBookCount = 0;
    /// <summary>
    /// Upper bound for driverBookCurCount, which is the number of books currently chosen. Both are
    /// set by RefleshDriverUpgradeInfo and changed by the DriverUpgrade buttons.
    /// </summary>
    private int driverBookMaxCount;
    private int driverBookCurCount;
    
    
    public GameObject[] upgradeGroups;                                            //坦克整备
    public UILabel[] upgradeTankName;
    public UITexture[] upgradeIconPicture;
    public UILabel[] upgradeInfo1;
    public UILabel[] upgradeInfo2;
    public UILabel[] upgradeInfo3;
    public GameObject[] upgradeJiantou1;
    public GameObject[] upgradeJiantou2;
    public UIFilledSprite[] upgradeLevelBar;
    public UIFilledSprite[] upgradeStarsBar;
    public UILabel upgradeNeedMoney;
    public Transform[] upgradeMaterialTF;
    public Transform[] upgradestarAnchor;
    /// <summary>
    /// Index 0 is the current-state view and index 1 the preview star icon on the evolution
    /// preview. Index 2 is the result screen. The flag and mesh arrays only use indices 0 and 1.
    /// </summary>
    private UnitStarIcon[] upgradestarIcon = new UnitStarIcon[3];
    public Transform[] upgradeFlagAnchor;
    private UnitFlagIcon[] upgradeFlagIcon = new UnitFlagIcon[2];
    public Transform[] upgradeMeshBGAnchor;
    private UnitMeshBG[] upgradeMeshBG = new UnitMeshBG[2];
    /// <summary>
    /// Cost parsed from the last evolution preview and charged by ConfirmEvolveTank. The preview
    /// must therefore run before confirming.
    /// </summary>
    private int upgradeNeedMoneyValue;
    /// <summary>
    /// The stuff table from the last evolution preview: item key mapped to the required count,
    /// stored as a string. ConfirmEvolveTank checks each entry.
    /// </summary>
    private Hashtable upgradeMaterialHash;
    /// <summary>
    /// Set from the preview's p_need pair, or set to true when the preview has no such requirement.
    /// ConfirmEvolveTank refuses to send while it is false.
    /// </summary>
    private bool upgradeHaveTank=false;
    
    /// <summary>
    /// Polling mode read by Update. 3 means waiting for the driver book count to change, 4 means
    /// waiting for an evolution material count to change, and -1 means idle. Every refresh and
    /// confirm resets it to -1.
    /// </summary>
    private int countAutoCheckType;
    /// <summary>
    /// Item key and owned count recorded when ConfirmEvolveTank stops on a missing material. Mode 4
    /// watches this key for a change.
    /// </summary>
    private string upgradeCurrMaterialKey;
    private int upgradeCurrMaterialCount=0;
    
    /// <summary>
    /// The most recently built display model and its data. Each refresh overwrites them without
    /// reference to earlier values.
    /// </summary>
    private Unit displayUnit;
    private UnitData newUnit;
    public Transform upstarUnitPos;
    public Transform upstarResultUnitPos;
    public GameObject[] upstarGroups;                                      //星级升级
    
    public UILabel[] upstarTankName;
    public UITexture[] upstarIconPicture;
    public UILabel[] upstarInfo1;
    public UILabel[] upstarInfo2;
    public UILabel[] upstarInfo3;
    public GameObject[] upstarJiantou1;
    public GameObject[] upstarJiantou2;
    public UIFilledSprite[] upstarLevelBar;
    public UIFilledSprite[] upstarBar;
    public UILabel upstarNeedMoney;
    public Transform[] upstarAnchor;
    private UnitStarIcon[] upstarIcon = new UnitStarIcon[3];
    public Transform[] upstarFlagAnchor;
    private UnitFlagIcon[] upstarFlagIcon = new UnitFlagIcon[2];
    public Transform[] upstarMeshBGAnchor;
    private UnitMeshBG[] upstarMeshBG = new UnitMeshBG[2];
    /// <summary>
    /// Cost parsed from the star-up preview and charged by ConfirmStarUpTank.
    /// </summary>
    private int upstareNeedMoneyValue;
    
    
    //loop flags
    private int i=0;
    private int j=0;
    private int k=0;
    /// <summary>
    /// Fill ratios of the level and star bars computed in RefleshUpgradeInfo. starNum decides
    /// whether jiaHaoBtn stays visible.
    /// </summary>
    private float tmpNum;
    private float starNum;

    #region 装备历练列表

    /// <summary>
    /// Singleton setup. The first instance persists across scene loads together with its UI root.
    /// Any later instance destroys both its root and itself.
    /// </summary>
    public virtual  void Start()
    {
        // Uses Unity's overloaded bool conversion, so a destroyed earlier instance also counts as
        // absent.
        if (!singleTon)
        {
            singleTon = this;
            // myRoot is marked separately because it may sit outside this object's hierarchy.
            // Otherwise the UI would be lost on a scene change.
            DontDestroyOnLoad(myRoot);
            DontDestroyOnLoad(gameObject);
            // The UI stays hidden until one of the refresh coroutines activates it.
            myRoot.SetActive(false);
            upgradeDisassemblePosition = upgradeDisassemblePanel.transform.localPosition;
            upgradeResultPosition = upgradeResultPanel.transform.localPosition;
            // Midpoint and gap of the first two stars. For example, x = -20 and x = 20 give PosX 0
            // and spacing 40. SetEquipStars later places star i at PosX - ((n-1)/2 - i)*spacing.
            equipStarsPosX = (equipStars[0].transform.localPosition.x+equipStars[1].transform.localPosition.x)/2;
            equipStarsSpacing = equipStars[1].transform.localPosition.x-equipStars[0].transform.localPosition.x;
            driverStarsPosX = (driverStars[0].transform.localPosition.x+driverStars[1].transform.localPosition.x)/2;
            driverStarsSpacing = driverStars[1].transform.localPosition.x-driverStars[0].transform.localPosition.x;
        }
        else
        {
            // Duplicate instance: both its root and itself are removed so only the singleton's UI
            // remains.
            Destroy(myRoot);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Polls every frame while a confirm is waiting on a missing item. As soon as the owned count
    /// differs from the recorded one, it rebuilds that screen. The refresh sets the mode back to -1
    /// before its first yield, so only one refresh starts.
    /// </summary>
    public virtual  void Update()
    {
        if (countAutoCheckType == 3)
        {
            // Mode 3, set by ConfirmUpgradeDriver when the book check fails.
            if (driverBookCount != ItemManager.singleTon.myItemDic["UDRV_1"].count)
            {
                StartCoroutine(RefleshDriverUpgradeInfo(false));
            }
        }
        else if (countAutoCheckType == 4)
        {
            // Mode 4, set by ConfirmEvolveTank for the first material that fails its check.
            if (upgradeCurrMaterialCount != ItemManager.singleTon.myItemDic[upgradeCurrMaterialKey].count)
            {
                RefleshEvolveTankInfo();
            }
        }
    }

    //按钮触发
    public virtual  void UpgradeTank(EquipInstance equip) 
    {
        // A new target starts with an empty feed list, so parts chosen for a previous target are
        // not carried over.
        if(equip)
        {
            disassembleParts.Clear();
            selectedUpgradeTarget = equip;
            RefleshUpgradeInfo();
        }
    }

    /// <summary>
    /// Opens the purify screen for equip without animation and without a pending preview result.
    /// </summary>
    public virtual  void UpgradeEquip(EquipInstance equip) 
    {
        if(equip)
        {
            selectedUpgradeTarget = equip;
            StartCoroutine(RefleshEquipUpgradeInfo(false,null));
        }
    }

    /// <summary>
    /// Opens the driver screen for equip and starts the book count at its minimum.
    /// </summary>
    public virtual  void UpgradeDriver(EquipInstance equip) 
    {
        if(equip)
        {
            selectedUpgradeTarget = equip;
            StartCoroutine(RefleshDriverUpgradeInfo(false));
        }
    }

    /// <summary>
    /// Opens the evolution screen in preview mode (index 0), which requests the evolution preview
    /// from the server.
    /// </summary>
    public virtual  void EvolveTank(EquipInstance equip)
    {
        if (equip)
        {
            selectedUpgradeTarget = equip;
            RefleshEvolveTankInfo();
        }
    }

    /// <summary>
    /// Opens the star-up screen in preview mode (index 0).
    /// </summary>
    public virtual  void StarUpTank(EquipInstance equip)
    {
        if (equip)
        {
            selectedUpgradeTarget = equip;
            RefleshTankStarUpInfo();
        }
    }

    /// <summary>
    /// Re-enters the star-up preview for the current target, for example to return from the result
    /// view.
    /// </summary>
    public virtual  void StarUP()
    {
        StarUpTank(selectedUpgradeTarget);
    }

    /// <summary>
    /// Wrapper for UI callbacks that cannot start a coroutine. It refreshes the part-upgrade screen
    /// without the upgrade animation.
    /// </summary>
    public virtual  void RefleshUpgradeInfo()
    {
        StartCoroutine(RefleshUpgradeInfo(false));
    }

    /// <summary>
    /// Builds the part-upgrade screen. With no parts selected, it shows the target's current stats.
    /// With parts selected, it asks equip/upgrade/preview/ for the resulting equip and shows
    /// deltas, cost and the selected parts. needAnim picks the upgrade animation (after a real
    /// upgrade) or the plain loading animation.
    /// </summary>
    public virtual  IEnumerator RefleshUpgradeInfo(bool needAnim)
    {
        // Does nothing when there is no target or it is not valid. In that case neither animation
        // is started, so no matching finish call is needed.
        if (selectedUpgradeTarget != null && selectedUpgradeTarget.isValid)
        {
            // Hides the item-use popup in case it was open over this screen.
            CloseUsingItemUI();
            if (needAnim)
            {
                // The start animation is awaited, so the screen is rebuilt behind it.
                yield return StartCoroutine(upgradeAnimSpt.StartAnim());                
            }
            else
            {
                yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
            }
            // Disabled while rebuilding and turned back on only after an animated refresh
            // finishes.
            if (myTurtReporterTankBack)
            {
                myTurtReporterTankBack.enabled = false;
            }
            //deal with camera
            needCloseCamera = true;

            // Part-upgrade layout: RootGroups[0] with the strengthen group shown and the
            // part-selection list hidden.
            myRoot.SetActive(true);
            myCamera.clearFlags = CameraClearFlags.SolidColor;
            background[0].SetActive(false);
            background[1].SetActive(true);
            RootGroups[0].SetActive(true);
            RootGroups[1].SetActive(false);
            RootGroups[2].SetActive(false);
            RootGroups[3].SetActive(false);
            RootGroups[4].SetActive(false);
            StrengthenGroup.SetActive(true);
            equipSelectGroup.SetActive(false);
            
            //预览用的指标
            equipMaxExp= selectedUpgradeTarget.GetExpToMax();
            
            
            //分支， 没有选零件 OR 选了零件
            if (disassembleParts.Count>0)//选了零件
            {
                // Parts selected: switch to the preview layout and show QiangHuaBtn[0] so the feed
                // can be confirmed.
                StrengthenDownGroup[0].SetActive(false);
                StrengthenDownGroup[1].SetActive(true);
                jiaHaoBtn.SetActive(false);
                infoGroups[0].SetActive(false);
                infoGroups[1].SetActive(true);
                QiangHuaBtn[0].SetActive(true);
                QiangHuaBtn[1].SetActive(false);
 
                //make tank
                foreach (Transform child in unitPos)
                {
                    // Clearing the anchor first keeps only one display model under it.
                    Destroy(child.gameObject);
                }
                // The model is built from a UnitData copy of the target with the player's faction.
                // It is placed only when AssamblySelfForDisplay succeeds.
                displayUnit = (Unit)Instantiate(unitBasePrefab);
                newUnit = new UnitData();
                newUnit.ImportUnitData(selectedUpgradeTarget);

                if(displayUnit.AssamblySelfForDisplay(newUnit,GlobalOption.playerFaction,true))
                {
                    displayUnit.myTF.position = unitPos.position;
                    displayUnit.myTF.parent = unitPos;
                    displayUnit.myTF.localEulerAngles = Vector3.zero;
                    // The assembled model is shrunk to 6% of its own scale to fit the UI anchor.
                    displayUnit.myTF.localScale = displayUnit.myTF.localScale * 0.06f;
                }

                // Moves the whole anchor hierarchy to the chat layer so the UI camera renders the
                // model.
                MeowTool.SetLayer(unitPos, LayerMask.NameToLayer("chat"));
                
                
                // Lazy creation: the icon is made once under its anchor and only updated
                // afterwards.
                if (!starIcon)
                {
                    starIcon = UnitStarIcon.CreatStarIcon(starAnchor);
                }
                starIcon.SetStars(selectedUpgradeTarget.starLevel);
                if (!flagIcon)
                {
                    flagIcon = UnitFlagIcon.CreateFlagIcon(flagAnchor);
                }
                flagIcon.SetFlag(selectedUpgradeTarget.flag);
                if (!meshBG)
                {
                    meshBG = UnitMeshBG.CreateMeshBg(meshBGAnchor);
                }
                meshBG.SetMeshBG(selectedUpgradeTarget.myRarity);
                
                
                
                
                // Clears the old result rows before the preview request so they are not left next
                // to the new ones.
                StrengthenResultDisplayer newResult=null;
                foreach (Transform child in upgradeResultRoot)
                {
                    Destroy(child.gameObject);
                }

                // The preview sends the target's webId and the selected parts encoded by
                // RandomEquipManager. The reply's part hash describes the equip as it would be
                // after feeding.
                WWWForm form = new WWWForm();
                NetDataHash resultHash = new NetDataHash();
                form.AddField("des_id",selectedUpgradeTarget.webId);
                form.AddField("dis_part_list",RandomEquipManager.ExportEquipsToIndexString(disassembleParts));
                yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/upgrade/preview/",form,resultHash));
                // An invalid reply skips the preview labels but still builds the part rows and
                // finishes the animation below.
                if (resultHash.isValid)
                {
                    EquipInstance newEquip=new EquipInstance();
                    // Any exception while parsing or filling labels is caught and logged, so a
                    // malformed reply leaves labels partly filled without breaking the coroutine.
                    try
                    {
                        newEquip.IntiDataFromWeb(null,(resultHash.hash["part"] as Hashtable));

                        // Progress ratio with a guard: a non-positive next-exp counts as full. For
                        // example, exp 30 and next 120 give 0.25, shown as 25%.
                        tmpNum = newEquip.myNextExp<=0?1:(newEquip.myExp*1.0f / newEquip.myNextExp);
                        levelBar[1].fillAmount = tmpNum;

                        starNum = newEquip.starExpToNext<=0?1:(newEquip.starExp*1.0f / newEquip.starExpToNext);
                        starBar[1].fillAmount = starNum;

                        equipUpgradeInfos[0].text = selectedUpgradeTarget.RefleshNguiColorName();
                        equipUpgradeInfos[1].text = LocLang.GetLocString("yao_level") + "    " + (selectedUpgradeTarget.myLevel);
                        // Each stat arrow appears only for a strict increase. Its delta label is
                        // empty for zero or negative changes and otherwise prefixed with +, e.g.
                        // HP 500 to 540 gives +40.
                        tankUpgradeJiantou[0].SetActive((newEquip.myLevel - selectedUpgradeTarget.myLevel)>0);
                        equipUpgradeInfos[2].text = (newEquip.myLevel - selectedUpgradeTarget.myLevel)<=0?string.Empty:("+" + (newEquip.myLevel - selectedUpgradeTarget.myLevel));
                        // The percentage comes from the preview ratio, but "--" is shown when the
                        // current target's next-exp is not positive.
                        equipUpgradeInfos[3].text = (selectedUpgradeTarget.myNextExp<=0? "--":Mathf.Floor(tmpNum*100).ToString()) + "%";
                        equipUpgradeInfos[4].text = (selectedUpgradeTarget.starExpToNext<=0? "--":Mathf.Floor(starNum*100).ToString()) + "%";

                        equipUpgradeInfos[5].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("damage1");
                        tankUpgradeJiantou[1].SetActive((newEquip.GetProp("damage1") - selectedUpgradeTarget.GetProp("damage1"))>0);
                        // damage1 and HP deltas are formatted with no decimals (f0). Armor and
                        // prc1 below use one decimal (f1).
                        equipUpgradeInfos[6].text = (newEquip.GetProp("damage1") - selectedUpgradeTarget.GetProp("damage1"))<=0?string.Empty:("+"+(newEquip.GetProp("damage1") - selectedUpgradeTarget.GetProp("damage1")).ToString("f0"));
                        
                        equipUpgradeInfos[7].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("HP");
                        tankUpgradeJiantou[2].SetActive((newEquip.GetProp("HP") - selectedUpgradeTarget.GetProp("HP"))>0);
                        equipUpgradeInfos[8].text = (newEquip.GetProp("HP") - selectedUpgradeTarget.GetProp("HP"))<=0?string.Empty:("+"+(newEquip.GetProp("HP") - selectedUpgradeTarget.GetProp("HP")).ToString("f0"));
                        
                        equipUpgradeInfos[9].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("Armor");
                        tankUpgradeJiantou[3].SetActive((newEquip.GetProp("Armor") - selectedUpgradeTarget.GetProp("Armor"))>0);
                        equipUpgradeInfos[10].text = (newEquip.GetProp("Armor") - selectedUpgradeTarget.GetProp("Armor"))<=0?string.Empty:("+"+(newEquip.GetProp("Armor") - selectedUpgradeTarget.GetProp("Armor")).ToString("f1"));
                        
                        equipUpgradeInfos[11].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("prc1");
                        tankUpgradeJiantou[4].SetActive((newEquip.GetProp("prc1") - selectedUpgradeTarget.GetProp("prc1"))>0);
                        equipUpgradeInfos[12].text = (newEquip.GetProp("prc1") - selectedUpgradeTarget.GetProp("prc1"))<=0?string.Empty:("+"+(newEquip.GetProp("prc1") - selectedUpgradeTarget.GetProp("prc1")).ToString("f1"));
                        
                        // The cost is the sum of each part's GetMoneyForExp, each truncated to int
                        // before it is added. This is the same sum RealConfirmDis charges.
                        k = 0;
                        for (i = 0; i < disassembleParts.Count; i++)
                        {
                            k += (int)disassembleParts[i].GetMoneyForExp();
                        }
                        equipUpgradeInfos[13].text = LocLang.GetLocString("PartManagement_Strengthenspending")+k;
                        equipUpgradeInfos[14].text = LocLang.GetLocString("Add_Dou_ExistingMoney") + " "+PlayerData.singleTon.playerMoney;
                    }
                    catch (Exception)
                    {
                        Debug.Log("upgrade preview failed");
                    }
                }
                
                
                // One result row per selected part. The second argument says whether that part can
                // add star exp to the target.
                for (i = 0; i < disassembleParts.Count; i++)
                {
                    newResult = (StrengthenResultDisplayer)Instantiate(upgradeResultPrefab);
                    newResult.myTF.parent = upgradeResultRoot;
                    StartCoroutine(newResult.Inti(disassembleParts[i], selectedUpgradeTarget.CouldAddStarExp(disassembleParts[i])));
                    newResult.gameObject.SetActive(true);
                }
                // Resets the scroll panel to its start position and clip offset to 0,0 before the
                // table repositions, so the list opens at its top.
                upgradeResultPanel.transform.localPosition=upgradeResultPosition;
                Vector4 resultClip = upgradeResultPanel.clipRange;
                resultClip.y = 0;
                upgradeResultPanel.clipRange = resultClip;
                resultClip = upgradeResultPanel.clipRange;
                resultClip.x = 0;
                upgradeResultPanel.clipRange = resultClip;
                upgradeResultTable.Reposition();
            }
            else//没有选零件
            {
                // No parts selected: show the add button and the current-state layout, and hide
                // both QiangHuaBtn entries.
                StrengthenDownGroup[0].SetActive(true);
                StrengthenDownGroup[1].SetActive(false);
                jiaHaoBtn.SetActive(true);
                infoGroups[0].SetActive(true);
                infoGroups[1].SetActive(false);
                QiangHuaBtn[0].SetActive(false);
                QiangHuaBtn[1].SetActive(false);

                //make tank
                foreach (Transform child in unitPos)
                {
                    Destroy(child.gameObject);
                }
                displayUnit = (Unit)Instantiate(unitBasePrefab);
                newUnit = new UnitData();
                newUnit.ImportUnitData(selectedUpgradeTarget);

                if (displayUnit.AssamblySelfForDisplay(newUnit, GlobalOption.playerFaction, true))
                {
                    displayUnit.myTF.position = unitPos.position;
                    displayUnit.myTF.parent = unitPos;
                    displayUnit.myTF.localEulerAngles = Vector3.zero;
                    displayUnit.myTF.localScale = displayUnit.myTF.localScale * 0.06f;
                }

                MeowTool.SetLayer(unitPos, LayerMask.NameToLayer("chat"));
                
                if (!starIcon)
                {
                    starIcon = UnitStarIcon.CreatStarIcon(starAnchor);
                }
                starIcon.SetStars(selectedUpgradeTarget.starLevel);
                if (!flagIcon)
                {
                    flagIcon = UnitFlagIcon.CreateFlagIcon(flagAnchor);
                }
                flagIcon.SetFlag(selectedUpgradeTarget.flag);
                if (!meshBG)
                {
                    meshBG = UnitMeshBG.CreateMeshBg(meshBGAnchor);
                }
                meshBG.SetMeshBG(selectedUpgradeTarget.myRarity);
                
                
                
                // Current level progress with the same guard: next-exp of 0 or less fills the bar
                // completely.
                tmpNum = selectedUpgradeTarget.myNextExp<=0?1:(selectedUpgradeTarget.myExp*1.0f / selectedUpgradeTarget.myNextExp);
                levelBar[0].fillAmount=tmpNum;
                
                
                starNum = selectedUpgradeTarget.starExpToNext<=0?1:(selectedUpgradeTarget.starExp*1.0f / selectedUpgradeTarget.starExpToNext);
                starBar[0].fillAmount=starNum;
                
                
                equipInfos[0].text=selectedUpgradeTarget.RefleshNguiColorName();
                
                equipInfos[1].text=LocLang.GetLocString("yao_level")+"    "+(selectedUpgradeTarget.myLevel);
                // Unlike the preview labels, these have no "--" case. A full bar reads 100%.
                equipInfos[2].text=""+Mathf.Floor(tmpNum*100)+"%";
                equipInfos[3].text=""+Mathf.Floor(starNum*100)+"%";
                
                equipInfos[4].text=selectedUpgradeTarget.GetAPorpStrForPopupDisplay("damage1");
                equipInfos[5].text=selectedUpgradeTarget.GetAPorpStrForPopupDisplay("HP");
                equipInfos[6].text=selectedUpgradeTarget.GetAPorpStrForPopupDisplay("Armor");
                equipInfos[7].text=selectedUpgradeTarget.GetAPorpStrForPopupDisplay("prc1");
                
                // Waits one frame, then decides on jiaHaoBtn. It stays visible only when the star
                // bar is full (starNum*100 >= 100) and starLevel is below
                // EquipInstance.starLevelMax.
                yield return null;
                if (starNum * 100 >= 100 && selectedUpgradeTarget.starLevel < EquipInstance.starLevelMax)
                {
                    jiaHaoBtn.SetActive(true);
                }
                else
                {
                    jiaHaoBtn.SetActive(false);
                }
            }
            // After an animated refresh, the finish animation is awaited before the turret
            // reporter is re-enabled. Otherwise the loading animation is closed without waiting.
            if (needAnim)
            {
                yield return StartCoroutine(upgradeAnimSpt.FinishAnim());
                if (myTurtReporterTankBack)
                {
                    myTurtReporterTankBack.enabled = true;
                }
            }
            else
            {
                StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
            }
        }
    }
    
    /// <summary>
    /// Builds the purify screen. Each stat bar is current/limit. When resultHash holds a purify
    /// preview, signed coloured deltas and the second button set are shown; a null resultHash shows
    /// the plain state. With needAnim, the mech arm moves to the icon first.
    /// </summary>
    public virtual  IEnumerator RefleshEquipUpgradeInfo(bool needAnim,NetDataHash resultHash)
    {
        // Nothing happens for a missing or invalid target.
        if (selectedUpgradeTarget != null && selectedUpgradeTarget.isValid)
        {
            if(needAnim)
            {
                myMechArm.gameObject.SetActive(true);
                // The arm target is 5 units in front of the icon on z, and the move is awaited
                // before the UI changes.
                yield return StartCoroutine(myMechArm.Goto(equipIconPicture.transform.position+new Vector3(0,0,-5)));
            }
            else
            {
                yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
            }
            
            if (myTurtReporterEquipBack)
            {
                myTurtReporterEquipBack.enabled = false;
            }

            myRoot.SetActive(true);
            // Depth clear lets what is behind this camera show through, unlike the tank screens
            // that clear to a solid colour.
            myCamera.clearFlags = CameraClearFlags.Depth;
            background[0].SetActive(true);
            background[1].SetActive(false);
            RootGroups[0].SetActive(false);
            RootGroups[1].SetActive(true);
            RootGroups[2].SetActive(false);
            RootGroups[3].SetActive(false);
            RootGroups[4].SetActive(false);
            
            equipMaxExp= selectedUpgradeTarget.GetExpToMax();
            
            
            // Name wrapped in an NGUI colour tag built from myColor and closed with [-].
            equipName.text=GlobalFormulaForEquipSystem.ColorToHexForNgui(selectedUpgradeTarget.myColor)+selectedUpgradeTarget.RefleshName()+"[-]";
            equipIconPicture.material.mainTexture = selectedUpgradeTarget.GetBigIcon();
            // Deactivating and reactivating the widget makes Unity run its disable and enable
            // callbacks after the texture swap.
            equipIconPicture.gameObject.SetActive(false);
            equipIconPicture.gameObject.SetActive(true);
            
            // The star row shows myRarity stars, centred by SetEquipStars.
            SetEquipStars(selectedUpgradeTarget.myRarity);
            
            
            // damage1 and HP are multipliers, scaled by 100 for display as percentages. For
            // example, mul 0.35 and lim 0.5 show 35%/50% with the bar at 0.7.
            float currentdamage = selectedUpgradeTarget.GetPropStandard("damage1_mul")*100;
            float maxdamage = selectedUpgradeTarget.GetPropStandard("damage1_lim")*100;
            // A non-positive limit shows a full bar instead of dividing by zero.
            float damageNum = maxdamage<=0?1:(currentdamage*1.0f / maxdamage);
                    
            equipInfo1Bar[0].fillAmount=damageNum;
            
            float currenthp = selectedUpgradeTarget.GetPropStandard("HP_mul")*100;
            float maxhp = selectedUpgradeTarget.GetPropStandard("HP_lim")*100;
            float hpNum = maxhp<=0?1:(currenthp*1.0f / maxhp);
                    
            equipInfo1Bar[1].fillAmount=hpNum;
            
            float currentArmor = selectedUpgradeTarget.GetPropStandard("Armor_add");
            float maxArmor = selectedUpgradeTarget.GetPropStandard("Armor_lim");
            float armorNum = maxArmor<=0?1:(currentArmor*1.0f / maxArmor);
                    
            equipInfo1Bar[2].fillAmount=armorNum;
            
            float currentprc = selectedUpgradeTarget.GetPropStandard("prc1_add");
            float maxprc = selectedUpgradeTarget.GetPropStandard("prc1_lim");
            float prcNum = maxprc<=0?1:(currentprc*1.0f / maxprc);
                    
            equipInfo1Bar[3].fillAmount=prcNum;
            
            // Armor and prc1 are additive values, shown without a percent sign.
            equipInfo1[0].text = currentdamage + "%" + "/" + maxdamage + "%";
            equipInfo1[1].text = currenthp + "%" + "/" + maxhp + "%";
            equipInfo1[2].text = currentArmor + "/" + maxArmor;
            equipInfo1[3].text = currentprc + "/" + maxprc;
            
            // With no preview, the delta column is hidden and equipBtn[0] is shown. With a
            // preview, equipBtn[1] is shown instead.
            if (resultHash==null)
            {
                equipUpdate.SetActive(false);
                equipBtn[0].SetActive(true);
                equipBtn[1].SetActive(false);
            }
            else
            {
                equipUpdate.SetActive(true);
                equipBtn[0].SetActive(false);
                equipBtn[1].SetActive(true);
                // The preview's teqp hash holds new values as strings. dmg and hp are multipliers
                // scaled by 100 like the current values, so each delta is new minus current in
                // display units.
                Hashtable hash = resultHash.hash["teqp"] as Hashtable;
                // float.Parse throws on a missing or non-numeric value, and there is no catch
                // around this block.
                float update_Amr = float.Parse(hash["amr"] as string)-currentArmor;
                float update_dmg = float.Parse(hash["dmg"] as string)*100-currentdamage;
                float update_hp = float.Parse(hash["hp"] as string)*100-currenthp;
                float update_prc = float.Parse(hash["prc"] as string)-currentprc;
                
                
                
                // Deltas under 1e-5 in size count as no change and clear the label. Any other
                // delta is green with + when positive and red when negative, with two decimals and
                // a percent sign.
                if (Mathf.Abs(update_dmg) < 1e-05f)
                {
                    equipUpdateInfo[0].text = string.Empty;
                }
                else 
                {
                    if (update_dmg > 0)
	                {
		                equipUpdateInfo[0].color = Color.green;
		                equipUpdateInfo[0].text =  "+" + update_dmg.ToString("f2")+"%";
	                }
	                else
	                {
		                equipUpdateInfo[0].color = Color.red;
		                equipUpdateInfo[0].text = update_dmg.ToString("f2")+"%";
	                }
                }
                    
                if (Mathf.Abs(update_hp) < 1e-05f)
                {
                    equipUpdateInfo[1].text = string.Empty;
                }
                else 
                {
                    if (update_hp > 0)
	                {
		                equipUpdateInfo[1].color = Color.green;
		                equipUpdateInfo[1].text =  "+" + update_hp.ToString("f2")+"%";
	                }
	                else
	                {
		                equipUpdateInfo[1].color = Color.red;
		                equipUpdateInfo[1].text = update_hp.ToString("f2")+"%";
	                }
                }

                // Armor and prc1 use exact equality for no change. When a label is cleared its
                // colour is left as it was.
                if (update_Amr > 0)
                {
                    equipUpdateInfo[2].color = Color.green;
                    equipUpdateInfo[2].text =  "+" + update_Amr.ToString("f2");
                }
                else if (update_Amr == 0)
                {
                    equipUpdateInfo[2].text = string.Empty;
                }
                else
                {
                    equipUpdateInfo[2].color = Color.red;
                    equipUpdateInfo[2].text = update_Amr.ToString("f2");
                }

                if (update_prc > 0)
                {
                    equipUpdateInfo[3].color = Color.green;
                    equipUpdateInfo[3].text =  "+" + update_prc.ToString("f2");
                }
                else if (update_prc == 0)
                {
                    equipUpdateInfo[3].text = string.Empty;
                }
                else
                {
                    equipUpdateInfo[3].color = Color.red;
                    equipUpdateInfo[3].text = update_prc.ToString("f2");
                }
            }

            // Only the animated path re-enables the turret reporter. The non-animated path just
            // closes the loading animation.
            if (needAnim)
            {
                if (myTurtReporterEquipBack)
                {
                    myTurtReporterEquipBack.enabled = true;
                }
            }
            else
            {
                // Not awaited: the coroutine ends while the loading animation finishes.
                StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
            }
        }
    }

    /// <summary>
    /// Purify request for ten rolls, which may be discounted in EquipDataCom.
    /// </summary>
    public virtual  void ConfirmUpgradeEquip10()
    {
        StartCoroutine(EquipDataCom(10));
    }

    /// <summary>
    /// Purify request for a single roll.
    /// </summary>
    public virtual  void ConfirmUpgradeEquip1()
    {
        StartCoroutine(EquipDataCom(1));
    }

    /// <summary>
    /// Requests a purify preview for the target. It reads gem, money and item costs for the
    /// selected type, charges them scaled by times, and on a valid reply redraws the purify screen
    /// with the preview and animation. The preview is stored only by the server until SaveEquipInfo
    /// confirms it.
    /// </summary>
    public virtual  IEnumerator EquipDataCom(int times)
    {
        // Every cost entry is a string in equipEnhanceData under this type. A missing key makes
        // the casts yield null and the later parse throw.
        string xilianType = SophisticatedType[SophisticatedArms.singleTon.myindex];          //洗练类型
        string gem    = ((PlayerData.singleTon.equipEnhanceData[xilianType] as Hashtable)["gem"] as string);   //消耗的钻石
        string money  = ((PlayerData.singleTon.equipEnhanceData[xilianType] as Hashtable)["money"] as string);    //消耗的銭
        string props  = ((PlayerData.singleTon.equipEnhanceData[xilianType] as Hashtable)["props"] as string);
	    string large_num_sale  = ((PlayerData.singleTon.equipEnhanceData[xilianType] as Hashtable)["large_num_sale"] as string);
	    
        // Only the text after the last comma is kept as the item count. With no comma, LastIndexOf
        // returns -1, so the whole string is used.
        props = props.Substring(props.LastIndexOf(",")+1);
        
        // For one roll the rate is 1. For several rolls it is times * large_num_sale; for example
        // 10 rolls at 0.9 gives 9, so a money cost of 100 charges 900.
        float costRate = times;
        if (times > 1)
            costRate = times * float.Parse(large_num_sale);
        
        #region 钻石，金币，道具
        // The three checks run left to right and stop at the first false, so gem and item checks
        // run only after the money call returned true. Amounts are negative for consumption and
        // truncated to int.
        if (PlayerData.singleTon.AddOrConsumeMoney((int)(-int.Parse(money)*costRate)) && 
            PlayerData.singleTon.AddOrConsumeGem((int)(-int.Parse(gem)*costRate)) && 
            ItemManager.singleTon.CheckItem("EPART", (int)(int.Parse(props)*costRate), askBuy:true))        //消耗品的验证
        {
            // The request carries the target webId, the type string and the roll count.
            WWWForm form=new WWWForm();
            NetDataHash resultHash=new NetDataHash();
            form.AddField("tpkg_id",this.selectedUpgradeTarget.webId);
            form.AddField("lv_type",xilianType);
            form.AddField("times",times);
    
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/purify_preview/",form,resultHash));
            
            if(resultHash.isValid)
            {
    
                // Redraws the screen with the preview deltas. The animated path moves the mech arm
                // first.
                yield return StartCoroutine(RefleshEquipUpgradeInfo(true,resultHash));
                Debug.Log("open the door you motherfucker!");
                // Recounts the battle rank after every valid purify preview reply.
                PlayerData.singleTon.CountBattleRank();
            }
        }
        #endregion

    }

    /// <summary>
    /// Builds the driver screen: name, icon, current level, exp and stats, and the books the player
    /// owns. It sets the book range and draws the predicted result through RefleshDriverResultInfo.
    /// </summary>
    public virtual  IEnumerator RefleshDriverUpgradeInfo(bool needAnim)
    {
        // Stops any Update polling before the first yield, so a refresh started from Update is not
        // started again on the next frame.
        countAutoCheckType=-1;
        if (selectedUpgradeTarget != null && selectedUpgradeTarget.isValid)
        {
            if (needAnim)
            {
                yield return StartCoroutine(upgradeAnimSpt.StartAnim());
            }
            else
            {
                yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
            }
            //deal with camera
            needCloseCamera = true;

            myRoot.SetActive(true);
            myCamera.clearFlags = CameraClearFlags.SolidColor;
            background[0].SetActive(true);
            background[1].SetActive(false);
            RootGroups[0].SetActive(false);
            RootGroups[1].SetActive(false);
            RootGroups[2].SetActive(true);
            RootGroups[3].SetActive(false);
            RootGroups[4].SetActive(false);
            
            // The total exp the target can still take. It limits how many books can be chosen.
            equipMaxExp = selectedUpgradeTarget.GetExpToMax();
            
            driverName.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(selectedUpgradeTarget.myColor) + selectedUpgradeTarget.RefleshName() + "[-]";
            driverIconPicture.material.mainTexture = selectedUpgradeTarget.GetBigIcon();
            driverIconPicture.gameObject.SetActive(false);
            driverIconPicture.gameObject.SetActive(true);
            
            SetDriverStars(selectedUpgradeTarget.myRarity);

            driverInfo1[0].text = LocLang.GetLocString("yao_level") + "  " + (selectedUpgradeTarget.myLevel);
            driverInfo1[1].text = LocLang.GetLocString("_Exp") + "  " + (selectedUpgradeTarget.myNextExp<=0?"--":Mathf.Floor(selectedUpgradeTarget.myExp * 1.0f / selectedUpgradeTarget.myNextExp * 100).ToString()) + "%";
            
            // Labels after the first two show the target's props in GetPropKeyList order. Labels
            // beyond the list length are cleared.
            List<string> mylist = selectedUpgradeTarget.GetPropKeyList();
            
            for (i = 0; i < driverInfo1.Length - 2; ++i)
            {
                driverInfo1[i + 2].text = i >= mylist.Count ? string.Empty : selectedUpgradeTarget.GetAPorpStrForPopupDisplay(mylist[i]);
            }
            
            // Records the owned book count so Update can detect a change in polling mode 3.
            driverBookCount = ItemManager.singleTon.myItemDic["UDRV_1"].count;
            driverSurBookNum.text = "" + driverBookCount;
            float tmpExp = equipMaxExp;
            // Books needed to reach the cap are exp-to-max over one book's effect, rounded up,
            // then limited by the books owned. For example, 2500 exp at 1000 per book needs 3;
            // owning 2 gives a max of 2.
            float intervalExp = tmpExp / ItemManager.singleTon.myItemDic["UDRV_1"].effect;
            driverBookMaxCount = (int)Mathf.Min(Mathf.Ceil(intervalExp),driverBookCount);
            // The chosen count starts at 1, or at 0 when no book can be used.
            driverBookCurCount =Mathf.Min(1,driverBookMaxCount);
            // Draws the predicted level and stats for the starting book count.
            RefleshDriverResultInfo();
            if (needAnim)
            {
                yield return StartCoroutine(upgradeAnimSpt.FinishAnim());
            }
            else
            {
                StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
            }
        }
    }

    /// <summary>
    /// Predicts the driver's level after using driverBookCurCount books. It adds their exp to the
    /// current exp and walks level thresholds, then shows the new level, the remaining exp
    /// percentage, stat previews at the new level, arrows for changed stats, and the money cost.
    /// </summary>
    public virtual  void RefleshDriverResultInfo()
    {
        countAutoCheckType=-1;
        // Exp gained is the book count times the effect of one UDRV_1 item.
        float bookExp=driverBookCurCount*ItemManager.singleTon.myItemDic["UDRV_1"].effect;

        // A local tmpNum, separate from the field of the same name, holds the exp still to be
        // spent.
        float tmpNum = selectedUpgradeTarget.myExp + bookExp;
        int addLevel=0;
		// The threshold for level L is (rarity+1)*10*(L-1)^2 + (rarity+1)*200. For rarity 2, level
		// 5 and 1500 exp: the threshold is 1080, leaving 420 and +1 level. The next threshold, for
		// level 6, is 1350, so the loop stops.
		while(tmpNum>=(selectedUpgradeTarget.myRarity+1) * 10 * Mathf.Pow((selectedUpgradeTarget.myLevel + addLevel-1),2) + (selectedUpgradeTarget.myRarity+1) * 200)
		{
			tmpNum-=(selectedUpgradeTarget.myRarity+1) * 10 * Mathf.Pow((selectedUpgradeTarget.myLevel + addLevel-1),2) + (selectedUpgradeTarget.myRarity+1) * 200;
			addLevel+=1;
		}
        driverInfo2[0].text = LocLang.GetLocString("yao_level") + "  " + (selectedUpgradeTarget.myLevel + addLevel);
        driverUpgradeJiantou[0].SetActive(addLevel>0);
        // Remainder over the next threshold. In the example above, 420/1350 gives 31%.
        driverInfo2[1].text = LocLang.GetLocString("_Exp") + "  " + Mathf.Floor(tmpNum/((selectedUpgradeTarget.myRarity+1) * 10 * Mathf.Pow((selectedUpgradeTarget.myLevel + addLevel-1),2) + (selectedUpgradeTarget.myRarity+1) * 200)*100) +"%";
        driverUpgradeJiantou[1].SetActive(true);
        
        List<string> mylist = selectedUpgradeTarget.GetPropKeyList();
        
        // For each prop label, the text is the value at the predicted level. The arrow shows only
        // when that text differs from the current-level text, so no arrow appears when addLevel is
        // 0.
        for (i = 0; i < driverInfo2.Length - 2; ++i)
        {
            driverInfo2[i + 2].text = i >= mylist.Count ? string.Empty : selectedUpgradeTarget.GetAPorpStrForPopupDisplay(mylist[i],addLevel);
            // driverUpgradeJiantou needs at least as many entries as driverInfo2, because both are
            // indexed i+2.
            driverUpgradeJiantou[i+2].SetActive(i < mylist.Count&&(selectedUpgradeTarget.GetAPorpStrForPopupDisplay(mylist[i])!=selectedUpgradeTarget.GetAPorpStrForPopupDisplay(mylist[i],addLevel)));
        }
        
        driverCurBookNum.text = string.Empty + driverBookCurCount;
        // The displayed cost is books * effect * 15, the same amount ConfirmUpgradeDriver charges.
        driverXHJQ.text = LocLang.GetLocString("Add_Dou_Spendingmoney")+" 銭 "+(driverBookCurCount * ItemManager.singleTon.myItemDic["UDRV_1"].effect * 15)+" "+LocLang.GetLocString("Add_Dou_ExistingMoney")+" 銭 "+PlayerData.singleTon.playerMoney;
    }

    /// <summary>
    /// Sends the chosen books for the driver upgrade. It refuses when the driver's level is already
    /// at or above the player's level. After charging money and checking the books, it posts,
    /// reloads the target from the reply and shows the animated driver screen.
    /// </summary>
    public virtual  IEnumerator ConfirmUpgradeDriver()
    {
        countAutoCheckType=-1;
        // Level cap: a driver may not exceed the player's level, so a one-button popup is shown
        // and nothing is charged.
        if (selectedUpgradeTarget && selectedUpgradeTarget.myLevel >= PlayerData.singleTon.playerLevel)
        {
            PopupManager.SetCallBack(null,string.Empty);
            PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Add_Dou_themostadvanced"),"OK");
            yield break;
        }
        // Money is charged first with the same formula as the displayed cost. The book check
        // follows only when the charge returned true.
        if (PlayerData.singleTon.AddOrConsumeMoney((int)-(driverBookCurCount * ItemManager.singleTon.myItemDic["UDRV_1"].effect * 15)))
        {
            // At least one book is checked even when the chosen count is 0.
            if (!ItemManager.singleTon.CheckItem("UDRV_1", Mathf.Max(1,driverBookCurCount), askBuy: true))//升级，司机的经验
            {
                // The book check failed, so polling mode 3 is entered: Update redraws the screen
                // once the owned book count changes.
                countAutoCheckType=3;
                yield break;
            }
            WWWForm form = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
            form.AddField("tpkg_id", selectedUpgradeTarget.webId);
            // Items are sent as key:count, e.g. UDRV_1:3 for three books.
            form.AddField("prop_use","UDRV_1:" + driverBookCurCount);//消耗的道具
    
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/upgrade_driver/", form, resultHash));
    
            if(resultHash.isValid)
            {
                try
                {
                    // A malformed teqp reply is logged, and the screen is still refreshed with
                    // whatever data the target holds.
                    selectedUpgradeTarget.IntiDataFromWeb(null,(resultHash.hash["teqp"] as Hashtable));
                }
                catch (Exception)
                {
                    Debug.Log("upgrade failed");
                }
                // Started without waiting, so the battle-rank recount runs at once.
                StartCoroutine(RefleshDriverUpgradeInfo(true));
                Debug.Log("open the door you motherfucker!");
                PlayerData.singleTon.CountBattleRank();
            }
        }
    }

    /// <summary>
    /// Adds one book, never exceeding driverBookMaxCount.
    /// </summary>
    public virtual  void DriverUpgradeAdd()
    {
        driverBookCurCount = Mathf.Min(driverBookMaxCount,driverBookCurCount+1);
        RefleshDriverResultInfo();
    }

    /// <summary>
    /// Removes one book, down to a floor of 1, or 0 when no books are usable.
    /// </summary>
    public virtual  void DriverUpgradeDec()
    {
        driverBookCurCount = Mathf.Max(Mathf.Min(1,driverBookMaxCount),driverBookCurCount-1);
        RefleshDriverResultInfo();
    }

    /// <summary>
    /// Selects as many books as reach the exp cap or as are owned, whichever is smaller.
    /// </summary>
    public virtual  void DriverUpgradeToMax()
    {
        driverBookCurCount = driverBookMaxCount;
        RefleshDriverResultInfo();
    }

    /// <summary>
    /// Resets to the same starting count RefleshDriverUpgradeInfo uses.
    /// </summary>
    public virtual  void DriverUpgradeToMin()
    {
        driverBookCurCount = Mathf.Min(1,driverBookMaxCount);
        RefleshDriverResultInfo();
    }

    /// <summary>
    /// UI-callable wrapper that opens the star-up preview (index 0).
    /// </summary>
    public virtual  void RefleshTankStarUpInfo()
    {
        StartCoroutine(RefleshTankStarUpInfo(0));
    }

    /// <summary>
    /// index 0 shows the current tank, the star-up preview from the server with arrows and cost,
    /// and a fresh model. index 1, used after a real star-up, shows the updated tank with the
    /// upgrade animation. It copies the arrow states left by the last preview into the result view.
    /// </summary>
    public virtual  IEnumerator RefleshTankStarUpInfo(int index)
    {
        countAutoCheckType=-1;
        if (selectedUpgradeTarget != null && selectedUpgradeTarget.isValid)
        {
            // Only the result view (index 1) uses the upgrade animation. Other index values use
            // the loading animation.
            if (index == 1)
            {
                yield return StartCoroutine(upgradeAnimSpt.StartAnim());
            }
            else
            {
                yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
            }
            //deal with camera
            needCloseCamera = true;

            myRoot.SetActive(true);
            myCamera.clearFlags = CameraClearFlags.SolidColor;
            background[0].SetActive(false);
            background[1].SetActive(true);
            RootGroups[0].SetActive(false);
            RootGroups[1].SetActive(false);
            RootGroups[2].SetActive(false);
            RootGroups[3].SetActive(false);
            RootGroups[4].SetActive(true);
            // Only the sub-group matching index is shown. Any other index hides both.
            upstarGroups[0].SetActive(index == 0);
            upstarGroups[1].SetActive(index == 1);
            
            equipMaxExp = selectedUpgradeTarget.GetExpToMax();

            if (index == 0)
            {
                // Current stats go into the left column. The image argument is null, so no icon is
                // drawn there.
                RefleshEquInfo(selectedUpgradeTarget, null, upstarLevelBar[0],upstarBar[0], 
                    upstarTankName[0], upstarInfo1[0],upstarInfo1[1],upstarInfo1[2],upstarInfo1[3], upstarInfo1[4],upstarInfo1[5],upstarInfo1[6],upstarInfo1[7], upstarInfo1[8],upstarInfo1[9],upstarInfo1[10],upstarInfo1[11]);
                
                
                
                foreach (Transform child in upstarUnitPos)
                {
                    Destroy(child.gameObject);
                }
                displayUnit = (Unit)Instantiate(unitBasePrefab);
                newUnit = new UnitData();
                newUnit.ImportUnitData(selectedUpgradeTarget);

                if (displayUnit.AssamblySelfForDisplay(newUnit, GlobalOption.playerFaction, true))
                {
                    displayUnit.myTF.position = upstarUnitPos.position;
                    displayUnit.myTF.parent = upstarUnitPos;
                    displayUnit.myTF.localEulerAngles = Vector3.zero;
                    displayUnit.myTF.localScale = displayUnit.myTF.localScale * 0.06f;
                }

                MeowTool.SetLayer(upstarUnitPos, LayerMask.NameToLayer("chat"));
                
                if (!upstarIcon[0])
                {
                    upstarIcon[0] = UnitStarIcon.CreatStarIcon(upstarAnchor[0]);
                }
                upstarIcon[0].SetStars(selectedUpgradeTarget.starLevel);
                if (!upstarFlagIcon[0])
                {
                    upstarFlagIcon[0] = UnitFlagIcon.CreateFlagIcon(upstarFlagAnchor[0]);
                }
                upstarFlagIcon[0].SetFlag(selectedUpgradeTarget.flag);
                if (!upstarMeshBG[0])
                {
                    upstarMeshBG[0] = UnitMeshBG.CreateMeshBg(upstarMeshBGAnchor[0]);
                }
                upstarMeshBG[0].SetMeshBG(selectedUpgradeTarget.myRarity);

                // The preview reply carries the equip after star-up and the cost. The cost must be
                // read here before ConfirmStarUpTank can charge it.
                WWWForm form = new WWWForm();
                NetDataHash resultHash = new NetDataHash();
                form.AddField("des_id",selectedUpgradeTarget.webId);
                yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/upstar/preview/",form,resultHash));
                if (resultHash.isValid)
                {
                    EquipInstance newEquip=new EquipInstance();
                    try
                    {
                        newEquip.IntiDataFromWeb(null,(resultHash.hash["part"] as Hashtable));
                        // Passing the current target and upstarJiantou1 makes RefleshEquInfo light
                        // an arrow for each stat that the preview raises.
                        RefleshEquInfo(newEquip, null, upstarLevelBar[1],upstarBar[1], 
                            upstarTankName[1], upstarInfo2[0],upstarInfo2[1],upstarInfo2[2],upstarInfo2[3], upstarInfo2[4],upstarInfo2[5],upstarInfo2[6],upstarInfo2[7], upstarInfo2[8],upstarInfo2[9],upstarInfo2[10],upstarInfo2[11],selectedUpgradeTarget,upstarJiantou1);
                        // int.Parse throws if cost is missing. The catch below then logs the
                        // failure and leaves the earlier cost value in place.
                        upstareNeedMoneyValue = int.Parse(resultHash.hash["cost"] as string);
                        upstarNeedMoney.text=LocLang.GetLocString("Add_Dou_upStarspending")+" 銭 "+upstareNeedMoneyValue;
                        
                        if (!upstarIcon[1])
                        {
                            upstarIcon[1] = UnitStarIcon.CreatStarIcon(upstarAnchor[1]);
                        }
                        upstarIcon[1].SetStars(newEquip.starLevel);
                    }
                    catch (Exception)
                    {
                        Debug.Log("upstar preview failed");
                    }
                }
            }
            else if (index == 1)
            {
                // Result view: the updated target's stats go into the third column, with no arrows
                // computed.
                RefleshEquInfo(selectedUpgradeTarget, null, upstarLevelBar[2],upstarBar[2], 
                    upstarTankName[2], upstarInfo3[0],upstarInfo3[1],upstarInfo3[2],upstarInfo3[3], upstarInfo3[4],upstarInfo3[5],upstarInfo3[6],upstarInfo3[7], upstarInfo3[8],upstarInfo3[9],upstarInfo3[10],upstarInfo3[11]);
                
                foreach (Transform child in upstarResultUnitPos)
                {
                    Destroy(child.gameObject);
                }
                displayUnit = (Unit)Instantiate(unitBasePrefab);
                newUnit = new UnitData();
                newUnit.ImportUnitData(selectedUpgradeTarget);

                if (displayUnit.AssamblySelfForDisplay(newUnit, GlobalOption.playerFaction, true))
                {
                    displayUnit.myTF.position = upstarResultUnitPos.position;
                    displayUnit.myTF.parent = upstarResultUnitPos;
                    displayUnit.myTF.localEulerAngles = Vector3.zero;
                    displayUnit.myTF.localScale = displayUnit.myTF.localScale * 0.06f;
                }

                MeowTool.SetLayer(upstarResultUnitPos, LayerMask.NameToLayer("chat"));
                
                if (!upstarIcon[2])
                {
                    upstarIcon[2] = UnitStarIcon.CreatStarIcon(upstarAnchor[2]);
                }
                upstarIcon[2].SetStars(selectedUpgradeTarget.starLevel);
                if (!upstarFlagIcon[1])
                {
                    upstarFlagIcon[1] = UnitFlagIcon.CreateFlagIcon(upstarFlagAnchor[1]);
                }
                upstarFlagIcon[1].SetFlag(selectedUpgradeTarget.flag);
                if (!upstarMeshBG[1])
                {
                    upstarMeshBG[1] = UnitMeshBG.CreateMeshBg(upstarMeshBGAnchor[1]);
                }
                upstarMeshBG[1].SetMeshBG(selectedUpgradeTarget.myRarity);
                
                // The result arrows repeat the ones set by the last preview. upstarJiantou2 must
                // be at least as long as upstarJiantou1.
                for (i = 0; i < upstarJiantou1.Length; i++)
                {
                    upstarJiantou2[i].SetActive(upstarJiantou1[i].activeSelf);
                }
            }
            
            if (index == 1)
            {
                yield return StartCoroutine(upgradeAnimSpt.FinishAnim());
            }
            else
            {
                StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
            }
        }
    }

    /// <summary>
    /// UI-callable wrapper that opens the evolution preview (index 0).
    /// </summary>
    public virtual  void RefleshEvolveTankInfo()
    {
        StartCoroutine(RefleshEvolveTankInfo(0));
    }

    /// <summary>
    /// Same two-mode layout as RefleshTankStarUpInfo. The evolution preview also lists the required
    /// materials, with owned/needed counts, and an optional tank requirement whose result is stored
    /// in upgradeHaveTank. ConfirmEvolveTank depends on the values recorded here.
    /// </summary>
    public virtual  IEnumerator RefleshEvolveTankInfo(int index)
    {
        countAutoCheckType=-1;
        if (selectedUpgradeTarget != null && selectedUpgradeTarget.isValid)
        {
            if (index == 1)
            {
                yield return StartCoroutine(upgradeAnimSpt.StartAnim());
            }
            else
            {
                yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
            }
            //deal with camera
            needCloseCamera = true;

            myRoot.SetActive(true);
            myCamera.clearFlags = CameraClearFlags.SolidColor;
            background[0].SetActive(false);
            background[1].SetActive(true);
            RootGroups[0].SetActive(false);
            RootGroups[1].SetActive(false);
            RootGroups[2].SetActive(false);
            RootGroups[3].SetActive(true);
            RootGroups[4].SetActive(false);
            // Only the sub-group for the chosen index is visible.
            upgradeGroups[0].SetActive(index == 0);
            upgradeGroups[1].SetActive(index == 1);
            
            equipMaxExp = selectedUpgradeTarget.GetExpToMax();

            if (index == 0)
            {
                RefleshEquInfo(selectedUpgradeTarget, null, upgradeLevelBar[0],upgradeStarsBar[0], 
                    upgradeTankName[0], upgradeInfo1[0],upgradeInfo1[1],upgradeInfo1[2],upgradeInfo1[3], upgradeInfo1[4],upgradeInfo1[5],upgradeInfo1[6],upgradeInfo1[7], upgradeInfo1[8],upgradeInfo1[9],upgradeInfo1[10],upgradeInfo1[11]);
                
                foreach (Transform child in upgradeUnitPos)
                {
                    Destroy(child.gameObject);
                }
                displayUnit = (Unit)Instantiate(unitBasePrefab);
                newUnit = new UnitData();
                newUnit.ImportUnitData(selectedUpgradeTarget);

                if (displayUnit.AssamblySelfForDisplay(newUnit, GlobalOption.playerFaction, true))
                {
                    displayUnit.myTF.position = upgradeUnitPos.position;
                    displayUnit.myTF.parent = upgradeUnitPos;
                    displayUnit.myTF.localEulerAngles = Vector3.zero;
                    displayUnit.myTF.localScale = displayUnit.myTF.localScale * 0.06f;
                }

                MeowTool.SetLayer(upgradeUnitPos, LayerMask.NameToLayer("chat"));
                
                if (!upgradestarIcon[0])
                {
                    upgradestarIcon[0] = UnitStarIcon.CreatStarIcon(upgradestarAnchor[0]);
                }
                upgradestarIcon[0].SetStars(selectedUpgradeTarget.starLevel);
                if (!upgradeFlagIcon[0])
                {
                    upgradeFlagIcon[0] = UnitFlagIcon.CreateFlagIcon(upgradeFlagAnchor[0]);
                }
                upgradeFlagIcon[0].SetFlag(selectedUpgradeTarget.flag);
                if (!upgradeMeshBG[0])
                {
                    upgradeMeshBG[0] = UnitMeshBG.CreateMeshBg(upgradeMeshBGAnchor[0]);
                }
                upgradeMeshBG[0].SetMeshBG(selectedUpgradeTarget.myRarity);
                
                
                
                
                
                
                
                WWWForm form = new WWWForm();
                NetDataHash resultHash = new NetDataHash();
                form.AddField("des_id",selectedUpgradeTarget.webId);
                yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/evolution/preview/",form,resultHash));
                if (resultHash.isValid)
                {
                    EquipInstance newEquip=new EquipInstance();
                    try
                    {
                        newEquip.IntiDataFromWeb(null,(resultHash.hash["part"] as Hashtable));
                        RefleshEquInfo(newEquip, null, upgradeLevelBar[1],upgradeStarsBar[1], 
                            upgradeTankName[1], upgradeInfo2[0],upgradeInfo2[1],upgradeInfo2[2],upgradeInfo2[3], upgradeInfo2[4],upgradeInfo2[5],upgradeInfo2[6],upgradeInfo2[7], upgradeInfo2[8],upgradeInfo2[9],upgradeInfo2[10],upgradeInfo2[11],selectedUpgradeTarget,upgradeJiantou1);
                        upgradeNeedMoneyValue = int.Parse(resultHash.hash["cost"] as string);
                        upgradeNeedMoney.text=LocLang.GetLocString("Add_Dou_Advancedspending")+" 銭 "+upgradeNeedMoneyValue;
                        
                        // All material slots are cleared first so icons from an earlier preview do
                        // not remain.
                        for (i = 0; i < upgradeMaterialTF.Length; i++)
                        {
                            foreach (Transform child in upgradeMaterialTF[i])
                            {
                                Destroy(child.gameObject);
                            }
                        }
                        
                        int materialIndex=0;
                        GenricIcon newIcon=null;
                        
                        // Kept in a field, because ConfirmEvolveTank checks the same table later.
                        upgradeMaterialHash=resultHash.hash["stuff"] as Hashtable;
                        
                        List<string> mylist = new List<string>();
                        foreach (DictionaryEntry de in upgradeMaterialHash)
                        {
                            mylist.Add(de.Key as string);
                        }
                        
                        // Keys are sorted so materials always appear in the same slot order. They
                        // fill slots from 0 upward.
                        mylist.Sort();
                        
                        // Each icon shows owned/needed for its item key. The needed count is the
                        // string value from the stuff table.
                        foreach (string key in mylist)
                        {
                            newIcon = GenricIcon.IntiAnIcon(upgradeMaterialTF[materialIndex]);
                            newIcon.IntiFromWebFormat("props",key+","+upgradeMaterialHash[key],false);
                            newIcon.info.gameObject.transform.localScale=new Vector3(12f,12f,1);
                            newIcon.info.text=ItemManager.singleTon.myItemDic[key].count+"/"+upgradeMaterialHash[key];
                            // The count turns red when the player owns fewer than needed. For
                            // example, needing 5 while owning 3 shows 3/5 in red.
                            newIcon.info.color=int.Parse((upgradeMaterialHash[key] as string)) > ItemManager.singleTon.myItemDic[key].count ? Color.red : Color.white;
                            materialIndex++;
                        }


                        // The tank requirement appears only when the reply has both p_need and
                        // dis_ids, and it always uses slot 3.
                        if (resultHash.hash.ContainsKey("p_need") && resultHash.hash.ContainsKey("dis_ids"))
                        {
                            newIcon = GenricIcon.IntiAnIcon(upgradeMaterialTF[3]);
                            newIcon.IntiFromWebFormat(selectedUpgradeTarget.myAdvanceTypeKey,false);
                            newIcon.info.gameObject.SetActive(true);
                            newIcon.info.gameObject.transform.localScale=new Vector3(12f,12f,1);
                            // p_need is read as a pair: element 0 is shown first and element 1
                            // second. The requirement is met when element 1 <= element 0.
                            newIcon.info.text=(resultHash.hash["p_need"] as UnityScript.Lang.Array)[0]+"/"+(resultHash.hash["p_need"] as UnityScript.Lang.Array)[1];
                            upgradeHaveTank = int.Parse((resultHash.hash["p_need"] as UnityScript.Lang.Array)[1] as string) <= int.Parse((resultHash.hash["p_need"] as UnityScript.Lang.Array)[0] as string);
                            newIcon.info.color=upgradeHaveTank?Color.white:Color.red;
                        }
                        else
                        {
                            // No tank requirement in the reply, so that part of the check passes.
                            upgradeHaveTank=true;
                        }
                        
                        
                        if (!upgradestarIcon[1])
                        {
                            upgradestarIcon[1] = UnitStarIcon.CreatStarIcon(upgradestarAnchor[1]);
                        }
                        upgradestarIcon[1].SetStars(newEquip.starLevel);
                    }
                    catch (Exception)
                    {
                        Debug.Log("upgrade preview failed");
                    }
                }
            }
            else if (index == 1)
            {
                RefleshEquInfo(selectedUpgradeTarget, null, upgradeLevelBar[2],upgradeStarsBar[2], 
                    upgradeTankName[2], upgradeInfo3[0],upgradeInfo3[1],upgradeInfo3[2],upgradeInfo3[3], upgradeInfo3[4],upgradeInfo3[5],upgradeInfo3[6],upgradeInfo3[7], upgradeInfo3[8],upgradeInfo3[9],upgradeInfo3[10],upgradeInfo3[11]);
                
                foreach (Transform child in upgradeResultUnitPos)
                {
                    Destroy(child.gameObject);
                }
                displayUnit = (Unit)Instantiate(unitBasePrefab);
                newUnit = new UnitData();
                newUnit.ImportUnitData(selectedUpgradeTarget);

                if (displayUnit.AssamblySelfForDisplay(newUnit, GlobalOption.playerFaction, true))
                {
                    displayUnit.myTF.position = upgradeResultUnitPos.position;
                    displayUnit.myTF.parent = upgradeResultUnitPos;
                    displayUnit.myTF.localEulerAngles = Vector3.zero;
                    displayUnit.myTF.localScale = displayUnit.myTF.localScale * 0.06f;
                }

                MeowTool.SetLayer(upgradeResultUnitPos, LayerMask.NameToLayer("chat"));
                
                if (!upgradestarIcon[2])
                {
                    upgradestarIcon[2] = UnitStarIcon.CreatStarIcon(upgradestarAnchor[2]);
                }
                upgradestarIcon[2].SetStars(selectedUpgradeTarget.starLevel);
                if (!upgradeFlagIcon[1])
                {
                    upgradeFlagIcon[1] = UnitFlagIcon.CreateFlagIcon(upgradeFlagAnchor[1]);
                }
                upgradeFlagIcon[1].SetFlag(selectedUpgradeTarget.flag);
                if (!upgradeMeshBG[1])
                {
                    upgradeMeshBG[1] = UnitMeshBG.CreateMeshBg(upgradeMeshBGAnchor[1]);
                }
                upgradeMeshBG[1].SetMeshBG(selectedUpgradeTarget.myRarity);
                
                // The result arrows copy the state left by the last preview. upgradeJiantou2 must
                // be at least as long as upgradeJiantou1.
                for (i = 0; i < upgradeJiantou1.Length; i++)
                {
                    upgradeJiantou2[i].SetActive(upgradeJiantou1[i].activeSelf);
                }
            }
            
            if (index == 1)
            {
                yield return StartCoroutine(upgradeAnimSpt.FinishAnim());
            }
            else
            {
                StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
            }
        }
    }

    /// <summary>
    /// Performs a star-up. It shows a popup when CouldStarUp is false. Otherwise it charges the
    /// cost from the last preview, posts equip/upstar/, reloads the target and waits for the
    /// animated result view before recounting the battle rank.
    /// </summary>
    public virtual  IEnumerator ConfirmStarUpTank()
    {
        countAutoCheckType=-1;
        // The guard runs only when there is a target. Without one, execution continues to the
        // money call.
        if (selectedUpgradeTarget && !selectedUpgradeTarget.CouldStarUp())
        {
            PopupManager.SetCallBack(null,string.Empty);
            PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Dou_StarUp_LevelMaxedOut"),"OK");
            yield break;
        }
        // Uses the cost saved by the preview. If no preview ran, the stored value is whatever was
        // set last.
        if (PlayerData.singleTon.AddOrConsumeMoney(-upstareNeedMoneyValue))
        {
            WWWForm form = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
            form.AddField("des_id",selectedUpgradeTarget.webId);

            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/upstar/",form,resultHash));
            if (resultHash.isValid)
            {
                try
                {
                    // Parse failures are logged, and the result view is still shown.
                    selectedUpgradeTarget.IntiDataFromWeb(null,(resultHash.hash["part"] as Hashtable));
                }
                catch (Exception)
                {
                    Debug.Log("starUp failed");
                }
                // Awaited, so the battle rank is recounted only after the result animation ends.
                yield return StartCoroutine(RefleshTankStarUpInfo(1));
                PlayerData.singleTon.CountBattleRank();
            }
        }
    }

    /// <summary>
    /// Performs an evolution. After the level-cap check it charges money, then checks each material
    /// from the last preview and the tank requirement. It posts equip/evolution/, reloads the
    /// target, removes the equips named in dis_ids and shows the animated result.
    /// </summary>
    public virtual  IEnumerator ConfirmEvolveTank()
    {
        countAutoCheckType=-1;
        // At the evolution cap, a popup is shown and nothing is charged.
        if (selectedUpgradeTarget && selectedUpgradeTarget.evolutionLevel >= selectedUpgradeTarget.evolutionLevelMax)
        {
            PopupManager.SetCallBack(null,string.Empty);
            PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Upgrade_LevelMaxedOut"),"OK");
            yield break;
        }
        // Money is charged before the material and tank checks. Any later yield break returns
        // without a server call.
        if (PlayerData.singleTon.AddOrConsumeMoney(-upgradeNeedMoneyValue))
        {
            // Each material is checked in hash order, with the askBuy argument set. The first one
            // that fails stops the loop.
            foreach (DictionaryEntry de in upgradeMaterialHash)
            {
                if (!ItemManager.singleTon.CheckItem(de.Key as string, int.Parse((de.Value as string)),true))
                {
                    // Enters polling mode 4 for this material, so Update redraws the preview once
                    // its owned count changes.
                    countAutoCheckType=4;
                    upgradeCurrMaterialKey = (de.Key as string);
                    upgradeCurrMaterialCount = ItemManager.singleTon.myItemDic[de.Key as string].count;
                    yield break;
                }
            }

            // The tank requirement from the preview is not met, so a popup is shown and no request
            // is sent.
            if (upgradeHaveTank == false)
            {
                PopupManager.SetCallBack(null,string.Empty);
                PopupManager.CallPopupOneButton(LocLang.GetLocString("Add_Dou_Advancedspending"),LocLang.GetLocString("Add_Dou_Nobattle"),"OK");
                yield break;
            }
            
            WWWForm form = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
            form.AddField("des_id",selectedUpgradeTarget.webId);

            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/evolution/",form,resultHash));
            if (resultHash.isValid)
            {
                try
                {
                    selectedUpgradeTarget.IntiDataFromWeb(null,(resultHash.hash["part"] as Hashtable));
                    // Equips listed in dis_ids are removed from local data. A parse error here
                    // stops the remaining removals, and the catch logs it.
                    foreach (string arrayKey in (resultHash.hash["dis_ids"] as UnityScript.Lang.Array))
                    {
                        PlayerData.singleTon.RemoveAEquip(arrayKey);
                    }
                }
                catch (Exception)
                {
                    Debug.Log("upgrade failed");
                }
                StartCoroutine(RefleshEvolveTankInfo(1));
                Debug.Log("open the door you motherfucker!");
                PlayerData.singleTon.CountBattleRank();
                
                
            }
        }
    }

    /// <summary>
    /// Overload without comparison: no old equip and no arrows.
    /// </summary>
    public virtual  void RefleshEquInfo(EquipInstance myEquip,UITexture equipPic,UIFilledSprite lvBar,UIFilledSprite starBar,UILabel name,UILabel level,UILabel exper,UILabel starexper,UILabel damage1,UILabel hp,UILabel armor,
                                UILabel prc1,UILabel speed,UILabel firerate1,UILabel range1,UILabel dps,UILabel equipType)
    {
        RefleshEquInfo(myEquip,equipPic,lvBar,starBar,name,level,exper,starexper,damage1,hp,armor,
                        prc1,speed,firerate1,range1,dps,equipType,null,null);
    }

    /// <summary>
    /// Fills any subset of widgets from myEquip. Each widget is null-checked, so callers pass null
    /// for the ones they lack. When oldEquip is valid and arrow is given, arrows 0–7 light for
    /// strict increases in damage1, HP, Armor, prc1, Speed, firerate1, range1 and Dps, so arrow
    /// needs at least eight entries.
    /// </summary>
    public virtual  void RefleshEquInfo(EquipInstance myEquip,UITexture equipPic,UIFilledSprite lvBar,UIFilledSprite starBar,UILabel name,UILabel level,UILabel exper,UILabel starexper,UILabel damage1,UILabel hp,UILabel armor,
        UILabel prc1,UILabel speed,UILabel firerate1,UILabel range1,UILabel dps,UILabel equipType,EquipInstance oldEquip,GameObject[] arrow)
    {
        if (myEquip != null && myEquip.isValid)
        {
            // The deactivate/activate cycle after the texture swap matches the other icon updates
            // in this class.
            if(equipPic)
            {
                equipPic.material.mainTexture = myEquip.GetBigIcon();
                equipPic.gameObject.SetActive(false);
                equipPic.gameObject.SetActive(true);
            }
            
            // Bars use the same guard as elsewhere: a non-positive next value shows them full.
            if(lvBar)
                lvBar.fillAmount = myEquip.myNextExp <= 0 ? 1 : (myEquip.myExp * 1.0f / myEquip.myNextExp);
            if(starBar)
                starBar.fillAmount = myEquip.starExpToNext <= 0 ? 1 : (myEquip.starExp * 1.0f / myEquip.starExpToNext);
            if(name)
                name.text = myEquip.RefleshNguiColorName();

            if(level)
                level.text = LocLang.GetLocString("yao_level") + "    " + (myEquip.myLevel);

            if(exper)
                exper.text = (myEquip.myNextExp <= 0 ? "--" : Mathf.Floor(myEquip.myExp * 1.0f / myEquip.myNextExp * 100).ToString()) + "%";
            
            if(starexper)
                starexper.text = (myEquip.starExpToNext <= 0 ? "--" : Mathf.Floor(myEquip.starExp * 1.0f / myEquip.starExpToNext * 100).ToString()) + "%";

            if (damage1)
                damage1.text = myEquip.GetAPorpStrForPopupDisplay("damage1");
            if (hp)
                hp.text = myEquip.GetAPorpStrForPopupDisplay("HP");
            if(armor)
                armor.text = myEquip.GetAPorpStrForPopupDisplay("Armor");
            if(prc1)
                prc1.text = myEquip.GetAPorpStrForPopupDisplay("prc1");
            if (speed)
                speed.text = myEquip.GetAPorpStrForPopupDisplay("Speed");
            if (firerate1)
                firerate1.text = myEquip.GetAPorpStrForPopupDisplay("firerate1");
            if (range1)
                range1.text = myEquip.GetAPorpStrForPopupDisplay("range1");
            if (dps)
                dps.text = myEquip.GetAPorpStrForPopupDisplay("Dps");
            if (equipType)
                equipType.text=LocLang.GetLocString("VehicleType_"+myEquip.GetPropStr("VehicleType"));
            // Arrows are left untouched unless both a valid old equip and the arrow array are
            // supplied.
            if (oldEquip != null && oldEquip.isValid && arrow!=null)
            {
                arrow[0].SetActive(myEquip.GetProp("damage1") > oldEquip.GetProp("damage1"));
                arrow[1].SetActive(myEquip.GetProp("HP") > oldEquip.GetProp("HP"));
                arrow[2].SetActive(myEquip.GetProp("Armor") > oldEquip.GetProp("Armor"));
                arrow[3].SetActive(myEquip.GetProp("prc1") > oldEquip.GetProp("prc1"));
                arrow[4].SetActive(myEquip.GetProp("Speed") > oldEquip.GetProp("Speed"));
                arrow[5].SetActive(myEquip.GetProp("firerate1") > oldEquip.GetProp("firerate1"));
                arrow[6].SetActive(myEquip.GetProp("range1") > oldEquip.GetProp("range1"));
                arrow[7].SetActive(myEquip.GetProp("Dps") > oldEquip.GetProp("Dps"));
            }
        }
    }

    #endregion

    //key function

    public virtual  IEnumerator RefleshEquipSelectInfo()
    {
        // Opens the part-selection list. It snapshots the current selection for cancelling,
        // gathers every part except the target, and builds one row per part. Rows already in
        // disassembleParts are shown checked, and the scroll panel is reset to its start.
        yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
        
        myRoot.SetActive(true);

        StrengthenGroup.SetActive(false);
        equipSelectGroup.SetActive(true);

        // Snapshot used by CancelUpgradDisassemble to undo changes made in the list.
        tempDisassembleParts.Clear();
        tempDisassembleParts.AddRange(disassembleParts);

        allParts.Clear();
        // The list returned by GetAllParts replaces the field, so the earlier Clear only empties
        // the old list object.
        allParts = PlayerData.singleTon.GetAllParts(false,"Chassic");
        // The target must not be offered as food for itself.
        if (allParts.Contains(selectedUpgradeTarget))
        {
            allParts.Remove(selectedUpgradeTarget);
        }

        StrengthenPartDisplayer newDisPart=null;
        
        foreach (Transform child in upgradeDisassembleRoot)
        {
            Destroy(child.gameObject);
        }
        
        // Waits one frame after the destroy calls, because Unity destroys objects at the end of
        // the frame.
        yield return null;
        for (i = 0; i < allParts.Count; i++)
        {
            
            newDisPart = (StrengthenPartDisplayer)Instantiate(upgradeDisassemblePrefab);
            newDisPart.myTF.parent = upgradeDisassembleRoot;
            StartCoroutine(newDisPart.Inti(allParts[i],selectedUpgradeTarget.CouldAddStarExp(allParts[i])));
            newDisPart.gameObject.SetActive(true);
            // Marks rows that were chosen earlier, so reopening the list keeps the selection
            // visible.
            if (disassembleParts.Contains(allParts[i]))
            {
                newDisPart.DisplayCheck();
            }
        }
        // Position and clip offset are reset before the table repositions, so the list opens at
        // its top.
        upgradeDisassemblePanel.transform.localPosition=upgradeDisassemblePosition;
        Vector4 disassembleClip = upgradeDisassemblePanel.clipRange;
        disassembleClip.y = 0;
        upgradeDisassemblePanel.clipRange = disassembleClip;
        disassembleClip = upgradeDisassemblePanel.clipRange;
        disassembleClip.x = 0;
        upgradeDisassemblePanel.clipRange = disassembleClip;
        upgradeDisassembleTable.Reposition();

        StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
    }

    /// <summary>
    /// Shows the first starNum stars and centres them on the midpoint from Start. Star i sits at
    /// PosX - ((starNum-1)/2 - i)*spacing, so 3 stars land at -spacing, 0 and +spacing from the
    /// midpoint.
    /// </summary>
    public virtual  void SetEquipStars(int starNum)
    {
        for (i = 0; i < equipStars.Length; i++)
        {
            equipStars[i].SetActive(i < starNum);
            // Hidden stars are moved as well. Only their x changes; y and z stay as they are.
            equipStars[i].transform.localPosition = new Vector3(equipStarsPosX - ((starNum-1)/2.0f - i)*equipStarsSpacing, equipStars[i].transform.localPosition.y, equipStars[i].transform.localPosition.z);
        }
    }

    /// <summary>
    /// Same centring as SetEquipStars, using the driver stars' midpoint and spacing.
    /// </summary>
    public virtual  void SetDriverStars(int starNum)
    {
        for (i = 0; i < driverStars.Length; i++)
        {
            driverStars[i].SetActive(i < starNum);
            driverStars[i].transform.localPosition = new Vector3(driverStarsPosX - ((starNum-1)/2.0f - i)*driverStarsSpacing, driverStars[i].transform.localPosition.y, driverStars[i].transform.localPosition.z);
        }
    }

    #region Utilies



    /// <summary>
    /// Opens the item-upgrade popup and plays its animation, unless the target's level has already
    /// reached the player's level.
    /// </summary>
    public virtual  void OpenUsingItemUI()
    {
        // The check applies only when a target exists. Without one, the popup opens.
        if (selectedUpgradeTarget && selectedUpgradeTarget.myLevel >= PlayerData.singleTon.playerLevel)
        {
            PopupManager.SetCallBack(null,string.Empty);
            PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Upgrade_LevelMaxedOut"),"OK");
            return;
        }

        itemUpgradeGroup.SetActive(true);
        itemUpgradeGroupAnim.Play();
    }

    /// <summary>
    /// UI entry point for the part-selection list.
    /// </summary>
    public virtual  void StartUpgradDisassemble()
    {
        StartCoroutine(RefleshEquipSelectInfo());
    }

    /// <summary>
    /// Leaves every strengthen screen. It clears the camera flag, stops Update polling and hides
    /// the root. The selected target and parts stay as they are.
    /// </summary>
    public virtual  void BackFromStrengthen()
    {
        //deal with camera
        needCloseCamera = false;
        countAutoCheckType=-1;
        this.myRoot.SetActive(false);
    }

    /// <summary>
    /// Hides the item-upgrade popup. RefleshUpgradeInfo calls this on every refresh.
    /// </summary>
    public virtual  void CloseUsingItemUI()
    {
        itemUpgradeGroup.SetActive(false);
    }

    /// <summary>
    /// Upgrades the target with count items of the kind selected in UpgradePartManager. On a valid
    /// reply it reloads the target, waits for the animated upgrade screen and then recounts the
    /// battle rank.
    /// </summary>
    public virtual  IEnumerator ConfirmUsingItemUpgrade(int count)
    {
        WWWForm form = new WWWForm();
        form.AddField("des_id", selectedUpgradeTarget.webId);
        // The item key comes from UpgradePartManager's singleton, so that manager must already
        // hold the chosen item.
        form.AddField("prop_id",UpgradePartManager.singleTon.mykey);
        form.AddField("num", count);
        NetDataHash resultHash=new NetDataHash();
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/upgrade/",form,resultHash));
        if(resultHash.isValid)
        {
            try
            {
                selectedUpgradeTarget.IntiDataFromWeb(null,(resultHash.hash["part"] as Hashtable));
            }
            catch (Exception)
            {
                Debug.Log("upgrade failed");
            }
            // Awaited, so the rank recount follows the finished animation.
            yield return StartCoroutine(RefleshUpgradeInfo(true));
            Debug.Log("open the door you motherfucker!");
            PlayerData.singleTon.CountBattleRank();
        }
    }

    /// <summary>
    /// Adds equip to the feed list if allowed and returns whether it was accepted. The rejection
    /// path shows a popup and returns false.
    /// </summary>
    public virtual  bool DisPart(EquipInstance equip)
    {
        //加上新的选中装备之后会不会超了
        j = 0;
        // The sum covers only parts already selected, so a part is accepted whenever that total is
        // still under equipMaxExp.
        for (i = 0; i < disassembleParts.Count; i++)
        {
            j += (int)disassembleParts[i].GetExpProvide();
        }
        // Even at the exp cap, a part is accepted when the target can take star exp from it.
        if (j < equipMaxExp || selectedUpgradeTarget.CouldAddStarExp(equip))
        {
            // Adding a part that is already listed leaves the list unchanged and still returns
            // true.
            if (!disassembleParts.Contains(equip))
            {
                disassembleParts.Add(equip);
            }
            return true;
        }
        else
        {
            //弹力窗：装备升级经验超过上限
            PopupManager.SetCallBack(null,string.Empty);
            PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Dou_StrengthenTank_NotAdd"),"OK");
            return false;
        }
    }

    /// <summary>
    /// Removing a part that is not listed has no effect.
    /// </summary>
    public virtual  void UnDisPart(EquipInstance equip)
    {
        disassembleParts.Remove(equip);
    }

    /// <summary>
    /// Restores the selection saved when the list opened, then redraws the upgrade screen.
    /// </summary>
    public virtual  void CancelUpgradDisassemble()
    {
        disassembleParts.Clear();
        disassembleParts.AddRange(tempDisassembleParts);
        RefleshUpgradeInfo();
    }

    /// <summary>
    /// Keeps the changes made in the list and redraws the upgrade screen with them.
    /// </summary>
    public virtual  void BackFromUpgradeDissamblySelect()
    {
        RefleshUpgradeInfo();
    }

    /// <summary>
    /// Commits the pending purify preview with equip/teqp/purify_confirm/. It reloads the target
    /// from the teqp reply and redraws the purify screen without a preview.
    /// </summary>
    public virtual  IEnumerator SaveEquipInfo()
    {
        WWWForm form = new WWWForm();
        form.AddField("tpkg_id", selectedUpgradeTarget.webId);
        NetDataHash resultHash = new NetDataHash();
        
        
        // Only the target id is sent; the server decides which preview it applies.
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/purify_confirm/",form,resultHash));
        
        if(resultHash.isValid)
        {
            try
            {
                selectedUpgradeTarget.IntiDataFromWeb(null,resultHash.hash["teqp"] as Hashtable);
            }
            catch (Exception)
            {
                Debug.Log("upgrade failed");
            }
            // Passing null hides the delta column and restores the first button set.
            yield return StartCoroutine(RefleshEquipUpgradeInfo(false,null));
            PlayerData.singleTon.CountBattleRank();
            
        }
    }

    /// <summary>
    /// Asks for confirmation when any selected part is valuable by CheckEquipListValue. Otherwise
    /// it feeds the parts at once.
    /// </summary>
    public virtual  void ConfirmDis()
    {
        if (CheckEquipListValue(disassembleParts))
        {
            // The popup reports the pressed button's text to ConfirmDisListener on this object by
            // name, so that method's name and signature must stay as they are.
            PopupManager.SetCallBack(gameObject, "ConfirmDisListener");
            PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("Add_Dou_Info"), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_Cancel"));
        }
        else
        {
            StartCoroutine(RealConfirmDis());
        }
    }

    /// <summary>
    /// Compares the returned button text with the localized Yes string, so both must come from the
    /// same LocLang entry.
    /// </summary>
    public virtual  void ConfirmDisListener(string str)
    {
        if (str == LocLang.GetLocString("_Yes"))
        {
            StartCoroutine(RealConfirmDis());
        }
    }

    /// <summary>
    /// Feeds the selected parts to the target. It charges the summed money cost and posts
    /// equip/upgrade/. On a valid reply it removes the parts locally, clears the selection, reloads
    /// the target and waits for the animated upgrade screen.
    /// </summary>
    public virtual  IEnumerator RealConfirmDis()
    {
        WWWForm form = new WWWForm();

        j = 0;
        k = 0;
        for (i = 0; i < disassembleParts.Count; i++)
        {
            j += (int)disassembleParts[i].GetExpProvide();
            k += (int)disassembleParts[i].GetMoneyForExp();
        }
        // Charges the same sum shown as the cost in the preview. When that call returns false,
        // nothing is sent.
        if (PlayerData.singleTon.AddOrConsumeMoney(-k))
        {
            form.AddField("des_id", selectedUpgradeTarget.webId);
            form.AddField("dis_part_list", RandomEquipManager.ExportEquipsToIndexString(disassembleParts));
            NetDataHash resultHash=new NetDataHash();
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/upgrade/",form,resultHash));
            if(resultHash.isValid)
            {
                // Local removal and clearing happen only after a valid reply. They must come
                // before the refresh so it takes the no-parts branch.
                PlayerData.singleTon.RemoveEquipList(disassembleParts);
                disassembleParts.Clear();
                try
                {
                    selectedUpgradeTarget.IntiDataFromWeb(null,(resultHash.hash["part"] as Hashtable));
                }
                catch (Exception)
                {
                    Debug.Log("upgrade failed");
                }

                yield return StartCoroutine(RefleshUpgradeInfo(true));
                PlayerData.singleTon.CountBattleRank();
            }
        }
    }

    #endregion


    /// <summary>
    /// Comparison for List.Sort that orders higher y first. The difference is truncated to int, so
    /// positions less than 1 apart count as equal; for example 10.7 and 10.2 give 0.
    /// </summary>
    public virtual  int SortByPosY(Transform a, Transform b)
    {
        return (int)(b.localPosition.y - a.localPosition.y);
    }

    /// <summary>
    /// Applies ForceCheck to every row from top to bottom. When checking, the exp total is
    /// recomputed before each row while it stays under the cap. At the first row where it has
    /// reached the cap, a popup appears once and the remaining rows are skipped. When unchecking,
    /// every row is processed.
    /// </summary>
    public virtual  void ForceSelectUpgrade(int rarityLevel,bool isCheck)
    {
        StrengthenPartDisplayer _part = null;
        bool _keepCheck = true;

        List<Transform> lstTs = new List<Transform>();
        
        foreach(Transform child in upgradeDisassembleRoot)
        {
            lstTs.Add(child);
        }

        // Children are sorted by screen height so rows are processed in the order the player sees
        // them.
        lstTs.Sort(SortByPosY);
        
        foreach(Transform child in lstTs)
        {
            _part = child.GetComponent(typeof(StrengthenPartDisplayer)) as StrengthenPartDisplayer;
           
            if(_part)
            {
                // _keepCheck starts true and is reset from the current total, so the total is
                // recomputed before each row until it first reaches equipMaxExp.
                if (isCheck && _keepCheck)
                {
                    _keepCheck = false;
                    j = 0;
                    for (i = 0; i < disassembleParts.Count; i++)
                    {
                        j += (int)disassembleParts[i].GetExpProvide();
                    }

                    // A strict comparison: a total equal to equipMaxExp already stops further
                    // selection.
                    _keepCheck = j < equipMaxExp;
                    if (!_keepCheck)
                    {
                        PopupManager.SetCallBack(null,string.Empty);
                        PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Dou_StrengthenTank_NotAdd"),"OK");
                    }
                }
                // Unchecking (isCheck false) skips the cap check and always calls ForceCheck.
                if (!isCheck || _keepCheck)
                {
                    _part.ForceCheck(rarityLevel,isCheck);
                }
            }
        }
    }

    /// <summary>
    /// Asks the server to combine the shard with id shardId. When the reply lists new parts, it
    /// shows the first one in the equip display popup.
    /// </summary>
    public virtual  IEnumerator ShardExchange(string shardId)
    {
        WWWForm form=new WWWForm();
        form.AddField("chip_id",shardId);//碎片id
        NetDataHash resultHash=new NetDataHash();
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/synth_chip/",form,resultHash));
        if (resultHash.isValid)
        {
            var newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
            // Only the first imported equip is shown, and nothing is shown when the list is empty.
            if(newEqArray.Count>0)
            {
                PopupManager.SetCallBack(null,string.Empty);
                PopupManager.CallEquipDisplayer(newEqArray[0],"OK");
            }
        }
    }

    /// <summary>
    /// Returns true on the first valid equip with rarity 4 or more or level 20 or more. Returns
    /// false for an empty list or when none qualify. ConfirmDis uses the result to decide whether
    /// to ask first.
    /// </summary>
    public virtual  bool CheckEquipListValue(List<EquipInstance> equipList)
    {
        for (i = 0; i < equipList.Count; i++)
        {
            // Invalid entries are ignored, whatever their rarity or level.
            if (equipList[i].isValid && (equipList[i].myRarity >= 4 || equipList[i].myLevel >= 20))
            {
                return true;
            }
        }

        return false;
    }
}
