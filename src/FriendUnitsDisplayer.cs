/*
 * Shows another player's units in a 3D view and lets the viewer inspect them, practise against
 * them or send them a friend request. A single persistent instance clears the previous unit
 * objects and fetches the friend's units and formation from the server when they are missing. It
 * then creates one display unit and power bar per filled formation slot. SetDisplay wraps Inti in
 * loading animations and hides the static UI while the view is open, if it was showing. Clicking a
 * slot moves it onto the sub-camera's layer and fills the detail labels; CloseDetail undoes this
 * and also runs on every level load.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System.Text.RegularExpressions;

[System.Serializable]
public class FriendUnitsDisplayer : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Start; later instances destroy themselves, so other components
    /// reach the display through this field.
    /// </summary>
    public static FriendUnitsDisplayer singleTon;
    public FriendData curData;
    public GameObject container;
    public List<Unit> unitList = new List<Unit>();
    public Transform[] unitPos;
    public BattlePowerMetor[] unitPowerBar;
    public FriendUnitPos[] unitPoses;
    public Unit unitBasePrefab;
    public bool haveStaticUI;
    public TextMesh nameDisplayer;
    public GameObject actionButton;
    public UILabel actionButtonLabel;

    /// <summary>
    /// Slot whose details are open, or -1 for none; CloseDetail restores layers only when it is not
    /// -1.
    /// </summary>
    int curUnitIndex = -1;
    public GameObject subCamera;
    public FriendUnitDetailRing detailRing;
    public UILabel[] uitPropDisplayer;
    public UILabel[] uitEBuffDisplayer;
    public Transform PropGpTf;
    public Transform EBuffGpTf;
	
	public void Start()
    {
        if (!singleTon)
        {
            singleTon = this;
            // Keeps the instance across scenes, so OnLevelWasLoaded can tear down its units.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (singleTon != this)
                Destroy(gameObject);
        }
    }

    /// <summary>
    /// Rebuilds the view for data: it destroys the old units, hides every power bar, fills the name
    /// and power text, then places units by formation and sets up the action button.
    /// </summary>
    public IEnumerator Inti(FriendData data)
    {
        curData = data;
        actionButton.SetActive(false);
        nameDisplayer.text = string.Empty;
        if (unitList.Count > 0)
        {
            for (int i = 0; i < unitList.Count; i++)
                if (unitList[i])
                    Destroy(unitList[i].gameObject);
        }
        unitList.Clear();
        for (int i = 0; i < unitPowerBar.Length; i++)
            unitPowerBar[i].gameObject.SetActive(false);

        // The server is asked only when the units are not already on data; the response's power,
        // tanks and formation are written back onto data. If the request fails, the view is built
        // from data as it was.
        if (data.unitData == null)
        {
            WWWForm form = new WWWForm();
            form.AddField("fid", data.userID);
            NetDataHash resultHash = new NetDataHash();
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/", form, resultHash, true));
            if (resultHash.isValid)
            {
                int.TryParse(resultHash.hash["all_power"] as string, out data.bp);
                data.SetBattleData(resultHash.hash["tanks"] as Hashtable, resultHash.hash["formation"] as string, resultHash.hash);
            }
        }
        nameDisplayer.text = LocLang.GetLocString("donghua_myarmy").Replace("{0}", data.nickName) + "\n";
        nameDisplayer.text = nameDisplayer.text + LocLang.GetLocString("yao_zdl") + data.bp;

        UnitData[] myUnits = PlayerData.ImportUnits(data.unitData, null, 12).ToArray();
        int[] unitPosArray = new int[12];
        // The 12-element array is discarded; the result's length is the number of formation
        // entries.
        unitPosArray = ImportUnitPos(data.battleFormation);
        for (int i = 0; i < unitPoses.Length; i++)
        {
            unitPoses[i].myUnit = null;
            // Slot i shows unit unitPosArray[i]; for example, formation "3{n}0{n}…" puts
            // myUnits[3] in slot 0. A slot stays empty, with myUnit null, when the formation is
            // too short, the index is out of range or the unit is invalid.
            if (unitPosArray.Length > i && myUnits.Length > unitPosArray[i] && myUnits[unitPosArray[i]] != null && myUnits[unitPosArray[i]].isValid)
            {
                Unit newUnit = (Instantiate(unitBasePrefab) as Unit);
                if (newUnit.AssamblySelfForDisplay(myUnits[unitPosArray[i]], data.faction, true))
                {
                    unitList.Add(newUnit);
                    newUnit.myTF.position = unitPos[i].position;
                    newUnit.myTF.parent = unitPos[i];
                    unitPoses[i].myUnit = myUnits[unitPosArray[i]];
                    newUnit.myTF.localEulerAngles = Vector3.zero;
                    // Shrinks the unit to 4% of the prefab's scale to fit the slot.
                    newUnit.myTF.localScale = newUnit.myTF.localScale * 0.04f;
                    unitPowerBar[i].gameObject.SetActive(true);
                    unitPowerBar[i].Inti(myUnits[unitPosArray[i]], null);
                    // Puts the slot on the display's own layer, the same layer CloseDetail
                    // restores.
                    NGUITools.SetLayer(unitPoses[i].gameObject, gameObject.layer);
                }
            }
        }
        // The own profile gets no button; ActionButtonClick uses the same scene and ally test to
        // choose between practice and invite.
        if (data.userID == PlayerData.singleTon.playerId)
            actionButton.SetActive(false);
        else
        {
            actionButton.SetActive(true);
            if (Application.loadedLevelName == "FriendsManager" || curData.isAllie)
                actionButtonLabel.text = LocLang.GetLocString("FriendUnitsDisplayer_MilitaryExercise");
            else
                actionButtonLabel.text = LocLang.GetLocString("FriendUnitsDisplayer_Friends");
        }

    }
    public IEnumerator SetDisplay(bool display,FriendData fd)
    {
        yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());

        container.SetActive(display);
        if (display)
        {
            yield return StartCoroutine(Inti(fd));
            // Records whether the static UI was visible before opening, so closing restores it
            // only in that case.
            haveStaticUI = StaticUIManager.singleTon.uiDisplaying;
            if (haveStaticUI)
                StartCoroutine(StaticUIManager.singleTon.StaticUiDisplay(false));
        }
        else
        {
            if (haveStaticUI)
                StartCoroutine(StaticUIManager.singleTon.StaticUiDisplay(true));
            if (unitList.Count > 0)
            {
                for (int i = 0; i < unitList.Count; i++)
                    if (unitList[i])
                        Destroy(unitList[i].gameObject);
            }
            unitList.Clear();
        }
        // Forces a collection after units are built or destroyed, before the loading animation
        // finishes.
        System.GC.Collect();
        StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
    }
    public void OnLevelWasLoaded(int loadedLevel)
    {
        CloseDetail();
        if (unitList.Count > 0)
        {
            for (int i = 0; i < unitList.Count; i++)
                if (unitList[i])
                    Destroy(unitList[i].gameObject);
            unitList.Clear();
        }
        container.SetActive(false);
    }
    /// <summary>
    /// Turns a "{n}"-separated formation string into slot-to-unit indices. If any digit 0–7 is
    /// missing, the string is replaced by the order 0 to 11. Contains checks substrings, so "10"
    /// counts for both 1 and 0. Entries that do not parse become 0.
    /// </summary>
    public int[] ImportUnitPos(string data)
    {

        for (int i = 0; i < 8; i++)
            if (!data.Contains(i.ToString()))
            {
                Debug.Log(data);
                data = "0{n}1{n}2{n}3{n}4{n}5{n}6{n}7{n}8{n}9{n}10{n}11";
                break;
            }
        string[] s = Regex.Split(data, "{n}", RegexOptions.IgnoreCase);
        int[] temp = new int[s.Length];
        for (int i = 0; i < s.Length; i++)
            int.TryParse(s[i], out temp[i]);
        return temp;
    }

    /// <summary>
    /// Practice needs the FriendsManager scene or an ally: it stores the mode, the return scene and
    /// the friend in GlobalOption, closes the view and loads MainGame. Otherwise it sends an invite
    /// and then hides the button.
    /// </summary>
    public IEnumerator ActionButtonClick()
    {
        if (Application.loadedLevelName == "FriendsManager" || curData.isAllie)
        {
            GlobalOption.gameMode = 98;
            GlobalOption.pacticeReturn = Application.loadedLevelName;
            GlobalOption.selectedFriend = curData;
            StartCoroutine(SetDisplay(false, null));
            StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
        }
        else
        {
            yield return StartCoroutine(FriendManager.singleTon.SendInvite(curData));
            actionButton.SetActive(false);
        }
    }
    /// <summary>
    /// updateMode is 1 for slots 0 and 5, 2 for slots 2 and 7, and 0 otherwise, and it is passed to
    /// the detail ring. The labels are refilled on both the first and the second click.
    /// </summary>
    public void ClickUnit(int index, UnitData unit)
    {
        int updateMode = 0;
        if (index == 0 || index == 5)
            updateMode = 1;
        else if (index == 2 || index == 7)
            updateMode = 2;
        if (index != curUnitIndex)
        {
            curUnitIndex = index;
            subCamera.SetActive(true);
            detailRing.Inti(unitPoses[index].transform, unit, updateMode);
            NGUITools.SetLayer(unitPoses[index].gameObject, subCamera.layer);
        }
        else
        {
            PopupManager.SetCallBack(null, string.Empty);
            // A second click on the open slot shows the equipment popup for the unit's first part.
            PopupManager.CallEquipDisplayer(unit.myParts[0], "OK");
        }
        uitPropDisplayer[0].text = unit.GetAPorpStrForPopupDisplay("damage1");
        uitPropDisplayer[1].text = unit.GetAPorpStrForPopupDisplay("HP");
        uitPropDisplayer[2].text = unit.GetAPorpStrForPopupDisplay("Armor");
        uitPropDisplayer[3].text = unit.GetAPorpStrForPopupDisplay("prc1");
        uitPropDisplayer[4].text = unit.GetAPorpStrForPopupDisplay("Speed");
        uitPropDisplayer[5].text = unit.GetAPorpStrForPopupDisplay("firerate1");
        uitPropDisplayer[6].text = unit.GetAPorpStrForPopupDisplay("range1");
        uitPropDisplayer[7].text = unit.GetAPorpStrForPopupDisplay("Dps");
        for (int i = 0; i < uitEBuffDisplayer.Length; i++)
            uitEBuffDisplayer[i].text = string.Empty;
        // Only as many buff labels as both lists allow are filled; the rest stay blank from the
        // clearing loop.
        List<string> eBuffDisplayer = unit.GetEBuffForDisplay(false);
        if (eBuffDisplayer != null)
        {
            for (int i = 0; i < Mathf.Min(uitEBuffDisplayer.Length, eBuffDisplayer.Count); i++)
                uitEBuffDisplayer[i].text = eBuffDisplayer[i];
        }
        // The detail panels sit at y 0 for slots 0–5 and at y 400 for later slots.
        float groupY = index < 6 ? 0 : 400;
        Vector3 propPos = PropGpTf.localPosition;
        propPos.y = groupY;
        PropGpTf.localPosition = propPos;
        Vector3 eBuffPos = EBuffGpTf.localPosition;
        eBuffPos.y = groupY;
        EBuffGpTf.localPosition = eBuffPos;
    }
    /// <summary>
    /// Moves the open slot back to the display's layer and turns off the sub-camera.
    /// </summary>
    public void CloseDetail()
    {
        if (curUnitIndex != -1)
        {
            NGUITools.SetLayer(unitPoses[curUnitIndex].gameObject, gameObject.layer);
            curUnitIndex = -1;
            subCamera.SetActive(false);
        }
    }

    public void Main() {}
}
