/*
 * Drives the mission screen. On startup it fetches either the task list (type 0) or the daily
 * missions (type 1), passes the reply to MissionManager, then rebuilds one MissionDisplayer row
 * for each mission in state 1 or 2. Claiming a reward posts to the award endpoint for the current
 * type, may show returned equipment, removes the mission and redraws the list. The type field set
 * by Inti decides which endpoints later requests use.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using Boo.Lang;

[System.Serializable]
///“任务界面”管理器，控制总的；其父物体“MissionPanel”从属于GUI根容器之下，用于控制父容器相关的一切。
public class  MissionUIManager : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static  MissionUIManager singleTon;
    public UnityEngine.Transform missionRoot;
    //新添加出来的任务；
    public UnityEngine.Transform missionRootTemp;
    public UITable missionRootTable;
    public UIPanel missionPanel;
    /// <summary>
    /// Captured in Awake so that Reflesh can put the scrolled panel back at its starting position.
    /// </summary>
    public UnityEngine.Vector3 missionPanelPosition;
    public MissionDisplayer missionPrefab;
    public UIDraggablePanel missionDragPanel;
    public SplitPages pageLabel;
    public UnityEngine.GameObject missionlRoot;
    public UnityEngine.GameObject randomRoot;
    public dailyTaskManager sbTaskManager;
    /// <summary>
    /// 0 selects tasks and 1 selects daily missions. Inti sets it and FinsihAMission reads it.
    /// </summary>
    public int type = 0;
    MissionData tempMissionData;

    // Use this for initialization
    public virtual void Awake()
    {
        singleTon = this;
        missionPanelPosition = missionPanel.transform.localPosition;
        // The screen always opens on the type 0 task page.
        StartCoroutine(Inti(0));
    }

    public virtual IEnumerator Inti(int _type)
    {
        pageLabel.SetPage(_type);
        missionlRoot.SetActive(true);
        randomRoot.SetActive(false);

        type = _type;
        var form = new UnityEngine.WWWForm();
        NetDataHash resultHash = new NetDataHash();
        // Any other _type sends no request.
        if(type == 0)
        {
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("task/task_list/",form,resultHash,true));            
        }
        else if(type == 1)
        {
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("mission/get_daily_mission/",form,resultHash,true));
        }
        if(resultHash.isValid)
        {
            // The task reply holds separate doing and finished tables. The daily reply is passed
            // whole, with null for finished.
            if(type == 0)
             MissionManager.singleTon.IntiDataFromWeb(resultHash.hash["doing"] as Hashtable,resultHash.hash["finished"] as Hashtable);
            else if(type==1)
             MissionManager.singleTon.IntiDataFromWeb(resultHash.hash,null);
        }
        // Started without being awaited, so Inti ends before the list is rebuilt.
        StartCoroutine(Reflesh());
    }

    public virtual IEnumerator Reflesh()
    {
        missionDragPanel.forceStop = true;
        MissionManager.singleTon.RefleshMissionStat();
        MissionDisplayer newMissionDisplayer = null;
        foreach (UnityEngine.Transform child in missionRoot)
        {
            child.name = "999";
            // The destroy is delayed, so old rows stay under missionRoot for now. The yield below
            // lets a frame pass before new rows are added.
            UnityEngine.Object.Destroy(child.gameObject, 0.01f);
        }
        yield return null;
        foreach (var meow in MissionManager.singleTon.missionDic)
        {
            tempMissionData = meow.Value;
            // Only missions in state 1 or 2 get a row. Missions in any other state are skipped.
            if (tempMissionData.missionStat == 1
                || tempMissionData.missionStat == 2)
            {
                newMissionDisplayer = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(missionPrefab.gameObject))).GetComponent<MissionDisplayer>();
                newMissionDisplayer.myTF.parent = missionRoot;
                newMissionDisplayer.Inti(tempMissionData);
                newMissionDisplayer.gameObject.SetActive(true);
            }
        }
        missionDragPanel.forceStop = false;
        missionPanel.transform.localPosition = missionPanelPosition;
        // clipRange is read as a copy, edited and written back. Its offset is zeroed here to match
        // the position reset above.
        var clipRange = missionPanel.clipRange;
        clipRange.y = 0;
        missionPanel.clipRange = clipRange;

        clipRange = missionPanel.clipRange;
        clipRange.x = 0;
        missionPanel.clipRange = clipRange;

        // Lays out the rows created above inside the table.
        missionRootTable.Reposition();
    }

    /// <summary>
    /// 完成任务
    /// </summary>
    public virtual IEnumerator FinsihAMission(MissionData data)
    {
        var form = new UnityEngine.WWWForm();
        NetDataHash resultHash = new NetDataHash();
        if (type == 0)
        {
            form.AddField("task_id", data.missionIndex);
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("task/award/",form,resultHash,true));
        }
        else if (type == 1)
        {
            form.AddField("mission_id", data.missionIndex);
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("mission/daily_mission_award/",form,resultHash,true));
        }
        if(resultHash.isValid)
        {
            // Equipment is shown only when the reply has parts and the player level is at least 3.
            if(resultHash.hash.ContainsKey("parts") && PlayerData.singleTon.playerLevel > 2)
            {
                var newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
            if(newEqArray.Count>0)
            {
                PopupManager.SetCallBack(null,string.Empty);
                // Only the first imported item is displayed, even if several arrive.
                PopupManager.CallEquipDisplayer(newEqArray[0], "OK");
            }
            }

        // The removal and redraw happen only for a valid reply. On failure the mission stays
        // listed.
        MissionManager.singleTon.RemoveAMission(data);
        StartCoroutine(Reflesh());
        }

    }

    /// <summary>
    /// 打开随机任务
    /// </summary>
    public virtual void RandomTask()
    {
        // Page 2 swaps the mission list for the random-task view. No server request is made here.
        pageLabel.SetPage(2);
        missionlRoot.SetActive(false);
        randomRoot.SetActive(true);
        sbTaskManager.Open();
    }
}
