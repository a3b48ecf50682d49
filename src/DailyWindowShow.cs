/*
 * On Start, shows either the daily task panel or the daily award panel, depending on the scene key
 * set before loading. Any other key leaves both objects as they were.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class DailyWindowShow : MonoBehaviour
{
    public GameObject DailyTask;

    public GameObject DailyAward;

    public virtual void Start()
    {
        if (NGUITapAndGoToAnotherScene.sceneKeyCode == "DailyTask") {
            DailyTask.SetActive(true);
            DailyAward.SetActive(false);
        }
        else if (NGUITapAndGoToAnotherScene.sceneKeyCode == "DailyAward") {
            DailyTask.SetActive(false);
            DailyAward.SetActive(true);
        }
    }

    public virtual void Main()
    {
    }
}
