/*
 * Runs a chat window that persists across scenes and shows one of three tabs: lobby (0), union (1)
 * or private (2). RefreshMessage clears the label and rebuilds it from up to 50 messages fetched
 * from SFSLobbyBinding, splitting each payload on "{n}" into a type and its fields. Send checks
 * the input against a comma-separated word list, then either logs and sends a private message
 * through an extension call or posts a public message to currentRoomName. The static methods share
 * union and room state through static fields, and they need Awake to have set singleTon first.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class ChatManager : MonoBehaviour
{
    /// <summary>
    /// Active tab index: 0 is lobby, 1 is union, 2 is private. Send uses it to choose between
    /// private and public sending, and SelectGroup uses it to ignore a reselection of the current
    /// tab.
    /// </summary>
    public int curGroup;
    public UILabel myLabel;
    public UIPanel myLabelPanel;

    public UIInput myInput;
    public GameObject nickNameObj;
    public UIInput nickNameInput;

    public GameObject myRoot;
    public Camera myCamera;
    public TextAsset dirtyWordTextAsset;
    /// <summary>
    /// Holds the first instance to wake; any later copy destroys itself in Awake.
    /// </summary>
    public static ChatManager singleTon;

    public static bool chatIsOpen;
    /// <summary>
    /// Filled once in Awake from dirtyWordTextAsset and scanned by Send before every message goes
    /// out.
    /// </summary>
    public static string[] dirtyWords;


    /// <summary>
    /// JoinUnion leaves this room when it differs from the player's current union id, and
    /// LeaveUnion resets it to empty after leaving.
    /// </summary>
    public static string lastUnionId;
    public static string joiningUnionId;
    public static string currentRoomName;
    /// <summary>
    /// Static loop counter used by the word scan in Send.
    /// </summary>
    public static int i;
	
	public void Awake ()
	{
	    // A copy of this object in a later scene destroys both its root and itself, so only the
	    // first instance and its root stay alive.
	    if(!singleTon)
	    {
	        singleTon = this;
	        // The root is marked separately because it is a distinct object; it stays hidden until
	        // OpenChat.
	        DontDestroyOnLoad(myRoot);
	        DontDestroyOnLoad(gameObject);
	        myRoot.SetActive(false);
	        // Splits on a literal comma, so "a,b" becomes ["a","b"].
	        dirtyWords = Regex.Split(dirtyWordTextAsset.text,",", RegexOptions.IgnoreCase);
	    }
	    else
	    {
	        Destroy(myRoot);
	        Destroy(gameObject);
	    }
	}

    void Update()
    {
        // The window is closed on every frame while that flag is set, so chat cannot stay open
        // during that display.
        if(TurtManager.displaying)
            CloseChat();
    }
	
	/// <summary>
	/// Does nothing when the player has no union id. Otherwise it first leaves a stale union room.
	/// If the player is not yet in the room, it registers the id in needJoinUnions without
	/// duplicates and records joiningUnionId. It then joins the room if one exists, or asks the
	/// server to create it through "createGuild" with the nickname and gid.
	/// </summary>
	public static void JoinUnion()
	{
	    if(PlayerUnionData.singleTon.playerUnionId != string.Empty)
	    {
	        if(PlayerUnionData.singleTon.playerUnionId != lastUnionId)
	            LeaveUnion();
	        if(!SFSLobbyBinding.IsJoinedRoom(PlayerUnionData.singleTon.playerUnionId))
	        {
	            if(!SFSLobbyEventListener.needJoinUnions.Contains(PlayerUnionData.singleTon.playerUnionId))
	                SFSLobbyEventListener.needJoinUnions.Add(PlayerUnionData.singleTon.playerUnionId);
	            joiningUnionId = PlayerUnionData.singleTon.playerUnionId;
	            if(SFSLobbyBinding.IsExistRoom(PlayerUnionData.singleTon.playerUnionId))
	                SFSLobbyBinding.JoinRoom(PlayerUnionData.singleTon.playerUnionId);
	            else
	            {
	                List<string[]> createData = new List<string[]>();
	                createData.Add(new string[2]{"nickname",PlayerData.singleTon.playerName});
                    createData.Add(new string[2] { "gid", PlayerUnionData.singleTon.playerUnionId });
                    SFSLobbyBinding.SendExtension("createGuild", createData);
	            }
	        }
	    }
	}
	
	public static void LeaveUnion()
	{
        if(lastUnionId != string.Empty)
        {
            SFSLobbyBinding.LeaveRoom(lastUnionId);
            lastUnionId = string.Empty;
        }
	}

	
	/// <summary>
	/// The union tab tries to join the union first. currentRoomName is "TheLobby" for tab 0 and the
	/// union id otherwise. Entries whose third element lacks "{n}" are skipped. Example:
	/// "0\r\t\n{n}pubMsg{n}Bob{n}3{n}hi" splits into five parts, which gives sender Bob, VIP "3"
	/// and content "hi".
	/// </summary>
	public static void RefreshMessage(int msgType, bool amendPos = false)
	{
	    if(msgType == 1)
	        JoinUnion();
	    singleTon.curGroup = msgType;
	    singleTon.nickNameObj.SetActive(msgType == 2);
	    singleTon.ClearChat();
	    
	    currentRoomName = msgType == 0 ? "TheLobby" : PlayerUnionData.singleTon.playerUnionId;
	    ArrayList msgs = null;
	    string[] msgStrs = null;
	    string sender = null;
	    string receiver = null;
	    string vip = null;
	    string content = null;
	    if(msgType == 2)
	    {
	        foreach(ArrayList msg in SFSLobbyBinding.GetPrivateMessages(50))
	        {
	            // Splitting a string that contains "{n}" always yields at least two parts, so
	            // index 1 is always present.
	            if((msg[2] as string).Contains("{n}"))
	            {
	                msgStrs = Regex.Split(msg[2] as string,"{n}",RegexOptions.IgnoreCase);
	                msgs = msg;
	                if(msgStrs[1] == "priMsg" && msgStrs.Length > 4)
	                {
	                    sender = msgStrs[2];
	                    receiver = msgStrs[3];
	                    content = NGUITools.StripSymbols(msgStrs[4]);
	                    if(sender == PlayerData.singleTon.playerName)
	                        singleTon.AddChat((LocLang.GetLocString("Dou_Addon_Dou_ITalkToOther").Replace("{player}",("[8888ff]" + NGUITools.StripSymbols(receiver) + "[-]"))) + "[8888ff]:[-]" + content);
	                    else
	                        singleTon.AddChat((LocLang.GetLocString("Dou_Addon_Dou_OtherTalkToMe").Replace("{player}",("[8888ff]" + NGUITools.StripSymbols(sender) + "[-]"))) + "[8888ff]:[-]" + content);
	                }
                    else if(msgStrs[1] == "MsgLog")
                        singleTon.AddChat("[888888]" + LocLang.GetLocString("Dou_Addon_Dou_MessageLog") + "[-]");
                    else if(msgStrs[1] == "NotOnline")
                        singleTon.AddChat("[888888]" + LocLang.GetLocString("Dou_Addon_Dou_NotOnLine") + "[-]");
	            }
	        }    
	    }
	    else
	    {
	        foreach(ArrayList msg in SFSLobbyBinding.GetPublicMessages(currentRoomName,50))
	        {
	            if((msg[2] as string).Contains("{n}"))
	            {
	                msgStrs = Regex.Split(msg[2] as string,"{n}",RegexOptions.IgnoreCase);
	                msgs = msg;
	                if(msgStrs[1] == "pubMsg" && msgStrs.Length > 4)
	                {
	                    sender = msgStrs[2];
	                    vip = msgStrs[3];
	                    content = NGUITools.StripSymbols(msgStrs[4]);
	                    int vipLevel;
	                    // VIP text that fails to parse leaves vipLevel at 0, so no tag is added.
	                    // "3" yields "[ffff00][VIP3][-]" before the name.
	                    int.TryParse(vip, out vipLevel);
	                    singleTon.AddChat(string.Format("{0}[8888ff]{1}:[-]{2}",(vipLevel > 0?"[ffff00][VIP" + vip+ "][-]":string.Empty),NGUITools.StripSymbols(sender),content));
	                }
	            }
	        }   
	    }
	    // sender comes from the last parsed message. The view is forced back to its start when
	    // amendPos is true or that message came from this player; otherwise it resets only for
	    // short text.
	    singleTon.AmendPosition(amendPos?true:(sender == PlayerData.singleTon.playerName));
	}

    public void SelectGroup(int groupIndex)
    {
        // Reselecting the current tab does nothing. The union tab without a union shows a popup
        // instead of switching. Any other switch refreshes with a forced view reset.
        if(groupIndex != curGroup)
        if(groupIndex == 1 && PlayerUnionData.singleTon.playerUnionId == string.Empty)
        {
            PopupManager.SetCallBack(null,string.Empty);
            PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Dou_ChatManager_Deblocking"),"OK");
        }
        else
            RefreshMessage(groupIndex,true);
    }
    
    /// <summary>
    /// Each string is prefixed with a newline, so the text starts with a blank line, as it does
    /// with AddChat.
    /// </summary>
    public void DisplayChat(string[] strs)
    {
        myLabel.text = string.Empty;
        foreach(string str in strs)
        myLabel.text += "\n" + str;
    }
    public void ClearChat()
    {
        myLabel.text = string.Empty;
    }
    public void AddChat(string str)
    {
	    myLabel.text += "\n" + str;
    }
    /// <summary>
    /// Resets the view when relativeSize.y*22 is below 500 or must is true. It moves the panel to x
    /// 0, y 27, sets the clip center to 0,0 and sets the label y to -197. Each axis is read,
    /// changed and written back because these properties return struct copies.
    /// </summary>
    public void AmendPosition(bool must)
    {
        if(myLabel.relativeSize.y*22 < 500 || must)
        {
            Vector3 panelPos = myLabelPanel.transform.localPosition;
            panelPos.x = 0;
            myLabelPanel.transform.localPosition = panelPos;
            panelPos = myLabelPanel.transform.localPosition;
            panelPos.y = 27;
            myLabelPanel.transform.localPosition = panelPos;
            Vector4 clip = myLabelPanel.clipRange;
            clip.x = 0;
            myLabelPanel.clipRange = clip;
            clip = myLabelPanel.clipRange;
            clip.y = 0;
            myLabelPanel.clipRange = clip;
            Vector3 labelPos = myLabel.transform.localPosition;
            labelPos.y = -197;
            myLabel.transform.localPosition = labelPos;
        }
    }

    /// <summary>
    /// Empty input is ignored. Any word-list entry found as a case-sensitive substring blocks
    /// sending and shows a popup.
    /// </summary>
    public void Send()
    {
        if(myInput.text != string.Empty)
        {
            for(i = 0; i < dirtyWords.Length; i++)
	        if(myInput.text.Contains(dirtyWords[i]))
	        {
	            PopupManager.SetCallBack(null,string.Empty);
                PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Chat_MessageIllegal"),"OK");
	            return;
	        }
            // A private message needs a recipient nickname that is not the player's own.
            if(curGroup == 2)
                if(nickNameInput.text == string.Empty)
                {
                    PopupManager.SetCallBack(null,string.Empty);
                    PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Dou_Addon_Dou_PleaseInputNickName"),"OK");
                }
                else if(nickNameInput.text == PlayerData.singleTon.playerName)
                {
                    PopupManager.SetCallBack(null,string.Empty);
                    PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Dou_Addon_Dou_TalkToSelf"),"OK");
                }
                else
                {
                    // Uses the same shape as fetched entries, with the "{n}" payload as the third
                    // element, so RefreshMessage shows it at once.
                    ArrayList hisPMessage = new ArrayList();//add a personal message into toUser's history log
                    hisPMessage.Add(string.Empty);
                    hisPMessage.Add(PlayerData.singleTon.playerName);
                    hisPMessage.Add("{n}priMsg{n}" + PlayerData.singleTon.playerName + "{n}"+ nickNameInput.text + "{n}"+myInput.text);
                    hisPMessage.Add(null);
                    SFSLobbyBinding.InsertPrivateMessages(hisPMessage,false);

                    List<string[]> msg = new List<string[]>();//send the content to sever
                    msg.Add(new string[2]{"msg","{n}priMsg{n}" + PlayerData.singleTon.playerName + "{n}"+ nickNameInput.text + "{n}"+myInput.text});
                    msg.Add(new string[2]{"nickname",nickNameInput.text});
                    SFSLobbyBinding.SendExtension("privateMessage",msg);

                    myInput.text = string.Empty;//refresh chat window
                    RefreshMessage(2,true);
                }
            else
            {
                // The prefix is "0\r\t\n" in the lobby and "1_"+union id+"\r\t\n" in the union
                // tab. For example, Bob at VIP 2 sending "hi" in the lobby produces
                // "0\r\t\n{n}pubMsg{n}Bob{n}2{n}hi". RefreshMessage ignores part 0 when it reads
                // this back.
                SFSLobbyBinding.SendPublicMessage((curGroup != 0?("1_" + PlayerUnionData.singleTon.playerUnionId + "\r\t\n"):"0" + "\r\t\n" ) + "{n}pubMsg{n}" + PlayerData.singleTon.playerName + "{n}"+ PlayerData.singleTon.playerVipLevel + "{n}"+myInput.text, currentRoomName);
                myInput.text = string.Empty;
            }
        }
    }
	
	/// <summary>
	/// Does nothing before a singleton exists. Otherwise it shows the window and rebuilds the
	/// requested tab with a forced view reset.
	/// </summary>
	public static void OpenChat(int tabIndex)
	{
        if(singleTon)
        {
            singleTon.myCamera.enabled = true;
            singleTon.myRoot.SetActive(true);
            chatIsOpen = true;
            RefreshMessage(tabIndex,true);
        }
	}
    /// <summary>
    /// Only hides the window; the chat text and curGroup are kept for the next open.
    /// </summary>
    public void CloseChat()
	{
        myCamera.enabled = false;
        myRoot.SetActive(false);
        chatIsOpen = false;
	}
}
