/*
 * Forwards an NGUI click to the dailyTaskManager action chosen by the inspector-set type.
 * "receive" and "go" run as coroutines on this component, and a type that matches none of the
 * strings does nothing.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class DailyMissionRefershOnClick : MonoBehaviour
{
    public string type;

    public virtual void OnClick()
    {
        if (type == "more") {
            dailyTaskManager.singleTon.OnClickGetMore();
        }
        if (type == "free") {
            dailyTaskManager.singleTon.OnClickFree();
        }
        if (type == "gemRefersh") {
            dailyTaskManager.singleTon.OnClickCostGemRefersh();
        }
        if (type == "receive") {
            StartCoroutine(dailyTaskManager.singleTon.OnClickReceive());
        }
        if (type == "go") {
            StartCoroutine(dailyTaskManager.singleTon.OnClickGotoScence());
        }
    }

    public virtual void Main()
    {
    }
}
