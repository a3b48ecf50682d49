/*
 * Fills one row of the level-reward list and sends its claim. Inti sets the text and names the
 * object for ordering. It then makes the button claimable or locked by player level, switches it
 * to claimed if the level is in the server received list or in the session claim list, and builds
 * the reward icons. OnClickButton posts the level to the server. On a valid reply it greys out the
 * button, records the level in ChongJiJiangLiMessage.myTempShowLevelInt and refreshes the badge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class LevelAwardDisplayer : MonoBehaviour
{
    public UILabel label;

    public UILabel buttonLabel;

    public UISprite buttonBG;

    public Transform[] iconShowTF;

    private int ItemShowLevel;

    public virtual void Inti(LevelAward levelAward)
    {
        ItemShowLevel = levelAward.level;
        UnityScript.Lang.Array received = ChongJiJiangLiMessage.received;
        label.text = LocLang.GetLocString("yao_chongJiJiangLi").Replace("{1}", RuntimeServices.op_Addition(RuntimeServices.op_Addition("[3AFFC0]", levelAward.level), "[-]"));
        if (levelAward.level < 10) {
            // Zero-padding makes names sort in level order: level 5 becomes item05 and sorts
            // before item12, while item5 would sort after it.
            this.gameObject.name = RuntimeServices.op_Addition("item0", levelAward.level);
        }
        else {
            this.gameObject.name = RuntimeServices.op_Addition("item", levelAward.level);
        }
        // This is only the starting state. The two loops below can override it to claimed.
        if (ItemShowLevel <= PlayerData.singleTon.playerLevel) {
            buttonBG.spriteName = "smallbutton_red";
            buttonLabel.text = LocLang.GetLocString("yao_7DayLingQu");
            buttonLabel.color = Color.white;
            buttonBG.gameObject.collider.enabled = true;
        }
        else {
            buttonBG.spriteName = "smallbutton_blue";
            buttonBG.gameObject.collider.enabled = false;
            buttonLabel.text = LocLang.GetLocString("yao_7DayWeiDaDao");
            buttonLabel.color = Color.gray;
        }
        // received holds levels as strings, so ItemShowLevel is compared through ToString.
        for (int i = 0; i < received.length; i++) {
            if (RuntimeServices.EqualityOperator(received[i], ItemShowLevel.ToString())) {
                buttonBG.spriteName = "smallbutton_blue";
                buttonBG.gameObject.collider.enabled = false;
                buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
                buttonLabel.color = Color.gray;
            }
        }
        // Levels claimed in this session are not in received yet, so they are checked separately
        // to show them as claimed.
        for (int j = 0; j < ChongJiJiangLiMessage.singleTon.myTempShowLevelInt.Count; j++) {
            if (levelAward.level == ChongJiJiangLiMessage.singleTon.myTempShowLevelInt[j]) {
                buttonBG.spriteName = "smallbutton_blue";
                buttonBG.gameObject.collider.enabled = false;
                buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
                buttonLabel.color = Color.gray;
            }
        }
        UnityScript.Lang.Array iconArray = levelAward.IconArray;
        for (int k = 0; k < iconArray.length; k++) {
            UnityScript.Lang.Array reward = iconArray[k] as UnityScript.Lang.Array;
            GenricIcon genricIcon = null;
            // A reward must be a two-element array, passed as two strings, and other lengths are
            // skipped. iconShowTF needs at least as many slots as IconArray has entries.
            if (reward.length == 2) {
                genricIcon = GenricIcon.IntiAnIcon(iconShowTF[k]);
                genricIcon.IntiFromWebFormat(reward[0].ToString(), reward[1].ToString(), true);
                genricIcon.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
            }
        }
    }

    public virtual IEnumerator OnClickButton()
    {
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        form.AddField("award_lv", ItemShowLevel.ToString());
        // The coroutine waits for the request to finish, and SendData fills resultHash.
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/level/recv_award/", form, resultHash, true));
        // If the reply is not valid, the button keeps its claimable state.
        if (resultHash.isValid) {
            buttonBG.spriteName = "smallbutton_blue";
            buttonBG.gameObject.collider.enabled = false;
            buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
            buttonLabel.color = Color.gray;
            ChongJiJiangLiMessage.singleTon.myTempShowLevelInt.Add(ItemShowLevel);
            ChongJiJiangLiMessage.singleTon.RedPoidShow();
        }
    }

    public virtual void Main()
    {
    }
}
