/*
 * Writes the localized ID prefix and the upper-cased player id into the label once, at Start.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class IdDisplayer : MonoBehaviour
{

    public UILabel myTextMesh;

    public virtual void Start()
    {
        myTextMesh.text = LocLang.GetLocString("FriendsManager_myID") + PlayerData.singleTon.playerId.ToUpper();
    }

    public virtual void Main()
    {
    }
}
