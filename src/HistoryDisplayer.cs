/*
 * Fills one history row from a server record and, for rescue requests, starts the rescue battle.
 * Inti parses "code" to pick a message, takes names from "infos" and the avatar from "element".
 * Codes 9, 14 and 32 also show the Go button and store the two uids that OnClickBut1 later uses.
 * OnClickBut1 pays the battle cost, fills GlobalOption for game mode 22, fetches the owner's
 * equipment and then loads MainGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class HistoryDisplayer : MonoBehaviour {
    public UISprite avatarSprite;
    public UILabel nameLabel;
    public UILabel infoLabel1;
    public GameObject btnGo;
    public UILabel costLabel;
    /// <summary>
    /// Set only by the rescue-request codes; for every other code both uids stay null.
    /// </summary>
    string slaveOwnerUid;
    string friendUid;

    public void Inti(Hashtable historyHash){
        // Element 0 of infos is the other player's name, which each message below reads back from
        // nameLabel.
        nameLabel.text = (historyHash["infos"] as UnityScript.Lang.Array)[0] as string;
        // code arrives as a string; int.Parse throws if it is missing or not numeric.
        int code = (int.Parse(historyHash["code"] as string));
        // Codes without a case, such as 13 or 23, leave infoLabel1 unchanged, while the cost and
        // avatar lines after the switch still run.
        switch(code){
        case 1:
            // Localized templates replace {0} with the name; the hard-coded messages wrap names in
            // [8888ff]…[-] NGUI color tags instead.
            infoLabel1.text = LocLang.GetLocString("HistoryDisPlayer_beat").Replace("{0}",nameLabel.text);
            break;
        case 2:
            infoLabel1.text = LocLang.GetLocString("HistoryDisPlayer_attempt").Replace("{0}",nameLabel.text);
            break;
        case 3:
            // Appends element 1 of infos after the localized text, then closes a color tag with
            // [-].
            infoLabel1.text = LocLang.GetLocString("HistoryDisPlayer_success").Replace("{0}",nameLabel.text)+((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]。";
            break;
        case 4:
            infoLabel1.text = "您进攻[8888ff]" +nameLabel.text+"[-]失败。";
            break;
        case 5:
            infoLabel1.text = "[8888ff]" +nameLabel.text+"[-]企图抓您当劳工，被您击败。";
            break;
        case 6:
            infoLabel1.text = "您被[8888ff]" + nameLabel.text+"[-]击败，成为他的劳工。";
            break;
        case 7:
            infoLabel1.text = "您击败[8888ff]" + nameLabel.text+"[-]，解救了[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]。";
            break;
        case 8:
            infoLabel1.text = "您被[8888ff]" + nameLabel.text+"[-]击败，解救[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]失败。";
            break;
        case 9:
            infoLabel1.text = "[8888ff]"+ nameLabel.text+"[-]请求您去解救他。";
            // Shows the Go button and keeps slaveOwnerUid from "save" and friendUid from element 0
            // of "uids"; codes 14 and 32 repeat these steps.
            btnGo.SetActive(true);
            slaveOwnerUid = historyHash["save"] as string;
            friendUid = (historyHash["uids"] as UnityScript.Lang.Array)[0] as string;
            break;
        case 10:
            infoLabel1.text = "您战胜了[8888ff]"+ nameLabel.text+"[-]，反抗成功，恢复了自由。";
            break;
        case 11:
            infoLabel1.text = "您被[8888ff]"+nameLabel.text+"[-]击败，反抗失败。";
            break;
        case 12:
            infoLabel1.text = "您向[8888ff]"+nameLabel.text+"[-]支付大量金钱，恢复了自由。";
            break;
        case 14:
            infoLabel1.text = "[8888ff]"+ nameLabel.text+"[-]请求您去解救他。";
            btnGo.SetActive(true);
            slaveOwnerUid = historyHash["save"] as string;
            friendUid = (historyHash["uids"] as UnityScript.Lang.Array)[0] as string;
            break;
        case 15:
            infoLabel1.text = "[8888ff]"+nameLabel.text+"[-]释放了你，你恢复了自由。";
            break;
        case 16:
            infoLabel1.text = "[8888ff]"+nameLabel.text+"[-]榨干了您，您恢复了自由。";
            break;
        case 17:
            infoLabel1.text = "[8888ff]"+nameLabel.text+"[-]从[8888ff]"+((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]手上抢走了你。";
            break;
        case 18:
            infoLabel1.text = "您击败[8888ff]" + nameLabel.text+"[-]，解救了[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]。";
            break;
        case 19:
            infoLabel1.text = "您被[8888ff]" + nameLabel.text+"[-]击败，解救[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]失败。";
            break;
        case 20:
            infoLabel1.text = "[8888ff]" + nameLabel.text+"[-]进攻[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]，解救了您。";
            break;
        case 21:
            infoLabel1.text = "[8888ff]" + nameLabel.text+"[-]被[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]击败，解救您失败。";
            break;
        case 22:
            infoLabel1.text = "您被奴役的时间到期，恢复了自由。";
            break;
        case 24:
            infoLabel1.text = "您释放了[8888ff]"+nameLabel.text+"[-]。";
            break;
        case 25:
            infoLabel1.text = "您榨干了[8888ff]"+nameLabel.text+"[-]的剩余价值，将他踢走。";
            break;
        case 26:
            infoLabel1.text = "您击败了[8888ff]"+nameLabel.text+"[-]，他成为了您的劳工。";
            break;
        case 27:
            infoLabel1.text = "您企图抓[8888ff]"+nameLabel.text+"[-]为劳工，但被他击败。";
            break;
        case 28:
            infoLabel1.text = "您成功从[8888ff]"+nameLabel.text+"[-]处抢来了劳工[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]。";
            break;
        case 29:
            infoLabel1.text = "您进攻[8888ff]" +nameLabel.text+"[-]失败。";
            break;
        case 30:
            infoLabel1.text = "[8888ff]" +nameLabel.text+"[-]企图抢夺您的劳工，被您击败。";
            break;
        case 31:
            infoLabel1.text = "[8888ff]"+nameLabel.text+"[-]抢走了您的劳工[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]。";
            break;
        case 32:
            infoLabel1.text = "[8888ff]"+ nameLabel.text+"[-]请求您去解救他。";
            btnGo.SetActive(true);
            slaveOwnerUid = historyHash["save"] as string;
            friendUid = (historyHash["uids"] as UnityScript.Lang.Array)[0] as string;
            break;
        case 33:
            infoLabel1.text = "[8888ff]"+nameLabel.text+"[-]向您支付赎金，恢复了自由。";
            break;
        case 34:
            infoLabel1.text = "[8888ff]"+nameLabel.text+"[-]击败了您，反抗成功，恢复了自由。";
            break;
        case 35:
            infoLabel1.text = "[8888ff]"+nameLabel.text+"[-]反抗您，被您击败。";
            break;
        case 36:
            infoLabel1.text = "[8888ff]"+nameLabel.text+"[-]从您手上解救了[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]。";
            break;
        case 37:
            infoLabel1.text = "[8888ff]" + nameLabel.text+"[-]企图解救[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]，被您击败。";
            break;
        case 38:
            infoLabel1.text = "您击败[8888ff]"+nameLabel.text+"[-]，解救了[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]。";
            break;
        case 39:
            infoLabel1.text = "您被[8888ff]"+nameLabel.text+"[-]击败，解救[8888ff]"+ ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string)+"[-]失败。";
            break;
        case 40:
            infoLabel1.text = "[8888ff]"+nameLabel.text+"[-]被奴役的时间到期，恢复了自由。";
            break;
        }
        // The shown cost is GrabSlaveManager.fightBP read when the row is built.
        costLabel.text = "弹药 " + GrabSlaveManager.fightBP;
        // Sprite names are "0" plus element+1, so element 2 gives "03" and element 10 gives "011".
        avatarSprite.spriteName = "0" + ((int.Parse(historyHash["element"] as string) + 1));
    }

    IEnumerator OnClickBut1(){
        // A negative amount spends fightBP; when the call returns false, nothing else in the
        // coroutine runs.
        if(PlayerData.singleTon.AddOrConsumeBattleEnergy(-GrabSlaveManager.fightBP))
        {
            // GlobalOption carries mode 22 and both uids across the scene load, and the opponent
            // is the slave owner, as myFd.userID shows.
            GlobalOption.gameMode =22;
            FriendData myFd = new FriendData();
            GlobalOption.selectedFriend = myFd;
            GlobalOption.setup1 = friendUid;
            GlobalOption.setup2 = slaveOwnerUid;
            myFd.userID = slaveOwnerUid;
            WWWForm form = new WWWForm();
            form.AddField("fid",myFd.userID);
            NetDataHash resultHash = new NetDataHash();
            // Waits for the friend/equip/ reply about the owner before anything is loaded.
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/",form,resultHash,true));
            // Only a valid reply puts its tanks, formation and whole hash into myFd and starts
            // loading MainGame; otherwise the coroutine ends here.
            if(resultHash.isValid) {
                myFd.SetBattleData(resultHash.hash["tanks"] as Hashtable,resultHash.hash["formation"] as string,resultHash.hash);
                StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
            }
        }
    }
}
