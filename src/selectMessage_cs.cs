/*
 * A back button forwards its click to the static selectMessage instance. That instance swaps from
 * qinLueWindow to friendListWindow, requests the list from the server and rebuilds one
 * SlaveDisplayer row per returned FriendData under PvpRoot. After rebuilding, the scroll panel
 * returns to the position recorded in Start and the table is laid out again.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class selectFriendListBackQinLue : UnityEngine.MonoBehaviour
{
    public void OnClick()
    {
        // Needs a selectMessage to have run Awake first; otherwise mySelectMessage is null.
        selectMessage.mySelectMessage.friendListBackToQinLue();
    }
}

[Serializable]
public class selectMessage : UnityEngine.MonoBehaviour
{
    public static selectMessage mySelectMessage;
    public UnityEngine.GameObject qinLueWindow;
    public UnityEngine.GameObject friendListWindow;
    public int selectid;
    public System.Collections.Generic.List<FriendData> Datas;
    public UnityEngine.Vector3 PvpPanelPosition;
    public UnityEngine.Transform PvpRoot;
    public UITable PvpRootTable;
    public UIPanel PvpPanel;
    public SlaveDisplayer PvpPrefab;
    public FriendData myFd;

    public void Awake()
    {
        // Each Awake overwrites the static reference, so the most recently awakened instance
        // receives back-button clicks.
        selectMessage.mySelectMessage = this;
    }

    public void Start()
    {
        // Recorded once so every rebuild can undo any scrolling done since.
        this.PvpPanelPosition = this.PvpPanel.transform.localPosition;
    }

    public void Update()
    {
    }

    public System.Collections.IEnumerator seizeFriend()
    {
        UnityEngine.WWWForm form = new UnityEngine.WWWForm();
        NetDataHash resultHash = new NetDataHash();
        yield return this.StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/get_slave_list/", form, resultHash, true));
        if (resultHash.isValid)
        {
            UnityEngine.Debug.Log(resultHash.rawData);
            this.Datas = FriendManager.singleTon.HashToFriendsNew(resultHash.hash);
            this.StartCoroutine(this.DealSlaveList());
            UnityEngine.Debug.Log(resultHash.rawData);
        }
    }

    public System.Collections.IEnumerator DealSlaveList()
    {
        // Waits one frame before tearing down and rebuilding the rows.
        yield return null;
        SlaveDisplayer newingPvpDisplayer = null;
        // Iterates from the last child down, because detaching a child shifts the indices of those
        // after it.
        for (int i = this.PvpRoot.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Transform child = this.PvpRoot.GetChild(i);
            // Destroy is deferred, so the old rows are detached first to keep them out of
            // Reposition later in this frame.
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }
        foreach (FriendData Data in this.Datas)
        {
            newingPvpDisplayer = (SlaveDisplayer)UnityEngine.Object.Instantiate(this.PvpPrefab);
            newingPvpDisplayer.transform.parent = this.PvpRoot;
            newingPvpDisplayer.Inti(Data);
            newingPvpDisplayer.gameObject.SetActive(true);
        }
        // Restores the saved panel position and zeroes the clip centre, so the new list is shown
        // from its start.
        this.PvpPanel.transform.localPosition = this.PvpPanelPosition;
        UnityEngine.Vector4 clipRange = this.PvpPanel.clipRange;
        clipRange.y = 0;
        this.PvpPanel.clipRange = clipRange;
        clipRange = this.PvpPanel.clipRange;
        clipRange.x = 0;
        this.PvpPanel.clipRange = clipRange;
        this.PvpRootTable.Reposition();
    }

    public void mySelection(int id)
    {
        this.qinLueWindow.SetActive(false);
        this.friendListWindow.SetActive(true);
        this.selectid = id;
        this.StartCoroutine(this.seizeFriend());
    }

    public void friendListBackToQinLue()
    {
        this.qinLueWindow.SetActive(true);
        this.friendListWindow.SetActive(false);
    }
}
