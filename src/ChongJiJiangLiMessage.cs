/*
 * Runs the level-up reward window and its warning badge through one instance that persists across
 * scene loads. The static award table, keyed by level, and the static received list feed both the
 * window and the badge. initButtonAndIcon rebuilds the reward data and level list from award, then
 * starts a coroutine that clears the old rows, waits one frame, creates one displayer per entry
 * and resets the scroll panel. RedPoidShow counts the listed levels the player has reached and
 * compares that with the server-received levels plus the levels claimed in this session
 * (myTempShowLevelInt) to add or remove the "levelupgift" warning. Displayers add to
 * myTempShowLevelInt after a successful claim and then call RedPoidShow, and ClearTemp empties
 * that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ChongJiJiangLiMessage : MonoBehaviour
{
    [NonSerialized]
    public static ChongJiJiangLiMessage singleTon = null;

    [NonSerialized]
    public static Hashtable award;

    [NonSerialized]
    public static UnityScript.Lang.Array received = null;

    public GameObject myCamera;

    public UILabel topLabel;

    public List<LevelAward> levelAwardDatas = new List<LevelAward>();

    public List<int> showLevelInt = new List<int>();

    public List<int> myTempShowLevelInt = new List<int>();

    public UnityScript.Lang.Array AlreadyReceiveLevel = new UnityScript.Lang.Array();

    public bool levelAwardPicDisappear = false;

    public Vector3 levelAwardPanelPosition;

    public Transform levelAwardRoot;

    public UITable levelAwardTable;

    public UIPanel levelAwardPanel;

    public LevelAwardDisplayer levelAwardPrefab;

    public virtual void Awake()
    {
        // The first instance is kept across scene loads, and any later copy destroys its own
        // GameObject so singleTon stays unique.
        if (!singleTon) {
            singleTon = this;
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        }
        else {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public virtual void openLevelAwardWindow()
    {
        initButtonAndIcon();
        myCamera.SetActive(true);
    }

    public virtual void closeLevelAwardWindow()
    {
        myCamera.SetActive(false);
    }

    public virtual void updataLevelValue()
    {
        RedPoidShow();
    }

    public static void ClearTemp()
    {
        if (singleTon)
        {
            singleTon.myTempShowLevelInt.Clear();
        }
    }

    public virtual void RedPoidShow()
    {
        // A null received list means the claim data is not loaded yet, so the badge state is left
        // unchanged.
        if (received == null) {
            return;
        }
        int reachedCount = 0;
        RedPoidInit();
        for (int i = 0; i < showLevelInt.Count; i++) {
            if (showLevelInt[i] <= PlayerData.singleTon.playerLevel) {
                reachedCount++;
            }
        }
        // Example: award levels 10, 20 and 30 with player level 25 give reachedCount 2. With one
        // received level and no temp claims, 2 > 1 adds the warning; after one more claim in this
        // session, 2 > 2 is false and the warning is removed.
        if (reachedCount > received.length + myTempShowLevelInt.Count) {
            WarningManager.AddWarning("levelupgift", string.Empty, 0, 0, string.Empty);
        }
        else {
            WarningManager.RemoveWarning("levelupgift");
        }
        // This flag is set once every listed level is received or claimed, and it is never set
        // back to false here.
        if (showLevelInt.Count == received.length + myTempShowLevelInt.Count) {
            levelAwardPicDisappear = true;
        }
    }

    public virtual void RedPoidInit()
    {
        // Only showLevelInt is rebuilt here. Each key is coerced to a string and parsed as an int,
        // so a non-numeric key throws a FormatException.
        showLevelInt.Clear();
        if (award != null) {
            foreach (DictionaryEntry data in award) {
                LevelAward levelAward = new LevelAward();
                object key = data.Key;
                if (!(key is string))
                {
                    key = RuntimeServices.Coerce(key, typeof(string));
                }
                showLevelInt.Add(int.Parse((string)key));
            }
        }
    }

    public virtual void initButtonAndIcon()
    {
        topLabel.text = LocLang.GetLocString("yao_chongJiLiBao");
        levelAwardDatas.Clear();
        // Both lists are cleared and refilled in one loop, so levelAwardDatas and showLevelInt
        // share the award enumeration order.
        showLevelInt.Clear();
        if (award != null) {
            foreach (DictionaryEntry data in award) {
                LevelAward levelAward = new LevelAward();
                levelAward.LevelAwardNew(data.Key as string, data.Value as UnityScript.Lang.Array);
                levelAwardDatas.Add(levelAward);
                object key = data.Key;
                if (!(key is string))
                {
                    key = RuntimeServices.Coerce(key, typeof(string));
                }
                showLevelInt.Add(int.Parse((string)key));
            }
        }
        StartCoroutine(LevelAwardList());
    }

    public virtual IEnumerator LevelAwardList()
    {
        LevelAwardDisplayer newDisplay = null;
        foreach (Transform item in levelAwardRoot) {
            UnityEngine.Object.Destroy(item.gameObject);
        }
        // Destroy takes effect at the end of the frame, so waiting one frame keeps the old rows
        // out of the children that the table repositions.
        yield return null;
        foreach (LevelAward levelAwardData in levelAwardDatas) {
            newDisplay = (LevelAwardDisplayer)UnityEngine.Object.Instantiate(levelAwardPrefab);
            newDisplay.transform.parent = levelAwardRoot;
            newDisplay.Inti(levelAwardData);
            newDisplay.gameObject.SetActive(true);
        }
        // The panel position and clip offset are reset so the rebuilt list shows from its start.
        // Only x and y are zeroed, and the clip size in z and w is kept.
        levelAwardPanel.transform.localPosition = levelAwardPanelPosition;
        Vector4 clipYReset = levelAwardPanel.clipRange;
        clipYReset.y = 0;
        levelAwardPanel.clipRange = clipYReset;
        Vector4 clipXReset = levelAwardPanel.clipRange;
        clipXReset.x = 0;
        levelAwardPanel.clipRange = clipXReset;
        levelAwardTable.Reposition();
    }

    public virtual void Main()
    {
    }
}
