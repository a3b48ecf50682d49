/*
 * Rewrites the label every frame with the pending inviter count followed by the localized
 * added-you text.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class InviterDisplayer : MonoBehaviour
{

    public UILabel myTextMesh;

    public virtual void Update()
    {
        myTextMesh.text = string.Empty + FriendManager.singleTon.inviterList.Count + LocLang.GetLocString("FriendsManager_Addyouasafirend");
    }

    public virtual void Main()
    {
    }
}
