/*
 * Shows one player row whose behaviour depends on listType: rows of type 0 start a battle, rows of
 * type 1 send a help request. Inti fills the labels from a FriendData. OnClickBut1 either pays the
 * battle cost and loads MainGame in game mode 20, or posts the help request and greys out the
 * button; other listType values do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SlaveDisplayer : MonoBehaviour {
    public int listType;
    public FriendData myFd;
    public UISprite avatarSprite;
    public UILabel nameLabel;
    public UILabel infoLabel1;
    public UILabel infoLabel2;
    public UILabel infoLabel3;
    public GameObject line2;
    public UILabel costLabel;
    public UILabel attackLabel;
    public Collider btnGo;
    public void Inti(FriendData fd){
        myFd = fd;
        nameLabel.text = fd.nickName;
        infoLabel1.text = LocLang.GetLocString("yao_dengJi") + "\n" + fd.level;
		infoLabel2.text = LocLang.GetLocString("yao_zdl") + "\n" + fd.bp;
		if(listType == 0){
			costLabel.text = "弾 "+ GrabSlaveManager.fightBP;
			// Status shows the captured text followed by role when role is nonzero, otherwise the
			// free text, all in green.
			infoLabel3.text = LocLang.GetLocString("GrabSlave_status")+"\n[00ff00]"+
				(fd.role!=0 ? LocLang.GetLocString("GrabSlave_Captured")+fd.role : LocLang.GetLocString("GrabSlave_free"))+"[-]";
		} else if(listType == 1){
			costLabel.text = string.Empty;
			infoLabel3.text = string.Empty;
			line2.SetActive(false);
			attackLabel.text = "求救";
			int positionY = 0;
			// Help rows hide the second line and move attackLabel to local y 0, keeping its x and
			// z.
			this.attackLabel.gameObject.transform.localPosition = new Vector3(this.attackLabel.gameObject.transform.localPosition.x,positionY,this.attackLabel.gameObject.transform.localPosition.z);
		}
        avatarSprite.spriteName = "0" + (fd.avatar + 1);
        // Names the object by rank as eight digits, so 42 becomes 00000042 and rows sort by rank
        // as text.
        gameObject.name = fd.rank.ToString("00000000");
    }

    IEnumerator OnClickBut1() {
        WWWForm form = null;
        NetDataHash resultHash = null;
        if(listType == 0){
            if(PlayerData.singleTon.AddOrConsumeBattleEnergy(-GrabSlaveManager.fightBP)){
                GlobalOption.gameMode = 20;
                GlobalOption.selectedFriend = myFd;
                // setup1 carries GrabSlaveManager.clickedGrabFactoryIndex as a string into the
                // battle scene.
                GlobalOption.setup1 = ""+GrabSlaveManager.clickedGrabFactoryIndex;
                
                form = new WWWForm();
                form.AddField("fid",myFd.userID);
                resultHash = new NetDataHash();
                yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/",form,resultHash,true));
                if(resultHash.isValid) {
                    myFd.SetBattleData(resultHash.hash["tanks"] as Hashtable,resultHash.hash["formation"] as string,resultHash.hash);
                    StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
                }
            }
        } else if(listType == 1){
            form = new WWWForm();
            resultHash = new NetDataHash();
            form.AddField("fid",myFd.userID);
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/help_slave/",form,resultHash,true));
            if(resultHash.isValid){
                attackLabel.text = "已求救";
                attackLabel.color = Color.gray;
                // After a valid reply, the grey label and the disabled collider stop further
                // clicks on this row.
                btnGo.enabled = false;
            }
        }
    }
}
