/*
 * Lets a player who has no inviter submit one. The group hides itself at Start if an inviter id
 * already exists, and Confirm posts the typed id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class InviterGroup : MonoBehaviour
{

    public UIInput input;

    public virtual void Start()
    {
        if (!string.IsNullOrEmpty(PlayerData.singleTon.inviterId))
            gameObject.SetActive(false);
    }

    public virtual IEnumerator Confirm()
    {
        if (!string.IsNullOrEmpty(input.text))
        {
            WWWForm form = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
            form.AddField("invite_id", input.text);
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/set/inviter/", form, resultHash, true));
            // On success the id is stored locally, the group is hidden and a one-button
            // confirmation is shown. On failure nothing changes and the group stays open.
            if (resultHash.isValid)
            {
                PlayerData.singleTon.inviterId = input.text;
                gameObject.SetActive(false);
                PopupManager.SetCallBack(null, string.Empty);
                PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("inviterGroup_SubmitSucce"), "OK");
                yield break;
            }
        }
    }

    public virtual void Main()
    {
    }
}
