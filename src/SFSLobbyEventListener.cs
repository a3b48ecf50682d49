/*
 * Receives lobby server callbacks, registered in Awake, and routes them into chat and union state.
 * The object persists across scenes, processes lobby events in FixedUpdate and disconnects on
 * destroy. A successful connection logs in with the player name; login then joins the lobby room,
 * the current union through ChatManager, and any rooms queued in needJoinUnions. Incoming public,
 * private and extension messages are repacked into four-element lists (room, sender, text, user
 * data) and passed back to SFSLobbyBinding's insert methods or to ChatManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;


public class SFSLobbyEventListener : MonoBehaviour
{
	/// <summary>
	/// Room names still waiting to be joined. LoginSecceeded joins every entry, and
	/// JoinRoomSecceeded removes each one whose join succeeds.
	/// </summary>
	public static List<String> needJoinUnions = new List<String>();
	
	public bool isDebug;
	
	public static Boolean needReLogin=false;
	
	public virtual void  Awake()
	{
		SFSLobbyBinding.SetCallback(gameObject);
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual void  OnConnection(Boolean result)
	{
		if (result)
			SFSLobbyBinding.Login(PlayerData.singleTon.playerName, String.Empty, "BasicExamples");
		if (isDebug)
			Debug.Log("==> SFSLobby - OnConnection - result : " + result);
	}
	
	public virtual void  OnConnectionLost(String reason)
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - OnConnectionLost - reason : " + reason);
	}
	
	public virtual void  LoginFailed(String error)
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - LoginFailed - error : " + error);
	}
	
	public virtual void  LoginSecceeded(String zone)
	{

		if (isDebug)
		{
			Debug.Log("==> SFSLobby - LoginSecceeded - zone : " + zone);
			foreach (String roomName in SFSLobbyBinding.GetRoomNames())
			{
				Debug.Log("==> RoomName : " + roomName);
			}
		}
		needReLogin = false;
		SFSLobbyBinding.JoinRoom("TheLobby");
		ChatManager.JoinUnion();
		foreach(string union in needJoinUnions)
		{
			SFSLobbyBinding.JoinRoom(union);
		}
	}
	
	public virtual void  JoinRoomSecceeded(String roomName)
	{
		// Of the queued rooms, only the one matching ChatManager.joiningUnionId is kept and
		// recorded as lastUnionId; any other is left immediately.
		if (needJoinUnions.Contains(roomName)) {
			needJoinUnions.Remove(roomName);
			if (roomName == ChatManager.joiningUnionId) {
				ChatManager.lastUnionId = ChatManager.joiningUnionId;
			} else {
				SFSLobbyBinding.LeaveRoom(roomName);
			}
		}

		if (isDebug)
			Debug.Log("==> SFSLobby - JoinRoomSecceeded - roomName : " + roomName);
	}
	
	public virtual void  OnLogout()
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - OnLogout");
	}
	
	public virtual void  OnPublicMessage(ArrayList pubMsgs)
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - OnPublicMessage : " + pubMsgs[0] + " " + pubMsgs[1] + " " + pubMsgs[2]);
		// pubMsgs: [0]:RoomName, [1]:Sender, [2]:Message, [3]:userData
		if (pubMsgs[1] as String == "NPC")
		{
			// NPC messages in the lobby are handed to HeadTextManager. In other rooms they are
			// parsed as JSON, and only a kick naming this player acts on them, closing chat and
			// calling PlayerUnionData's handler.
			if(pubMsgs[0] as String == "TheLobby")
			{
				HeadTextManager.PushJson(pubMsgs[2] as String);
			}
			else
			{
				Hashtable tempHashtable = JSON.ParseJSON(pubMsgs[2] as String);
                if (tempHashtable != null && tempHashtable.Count != 0 && tempHashtable["type"] as String == "kick" && tempHashtable["uid"] as String == PlayerData.singleTon.playerId)
                {
                    ChatManager.singleTon.CloseChat();
                    PlayerUnionData.singleTon.FuckedOffFromUnion();
                }
			}
		}
		else
		{
			// Player messages only refresh an open chat view, and not for group 2, which
			// OnExtensionResponse refreshes on its own.
			if(ChatManager.chatIsOpen
				&& ChatManager.singleTon
				&& ChatManager.singleTon.curGroup != 2)
			{
				ChatManager.RefreshMessage(ChatManager.singleTon.curGroup);
			}
		}
	}
	
	public virtual void  OnPrivateMessage(ArrayList priMsgs)
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - OnPrivateMessage - User:" + priMsgs[1] + " said:" + priMsgs[2]);
		if (priMsgs[1] as String == "NPC" && priMsgs[3]!=(null))
		{
			// History batches are walked from the last index to the first, skipping entries with
			// no sender field. wChat entries go to the lobby and gChat entries to the player's
			// union room.
			if (priMsgs[2] as String == "wChat" && (priMsgs[3] as SFSObject).GetSFSArray("wChat") !=(null))
			{
				SFSArray sfs = ((priMsgs[3] as SFSObject).GetSFSArray("wChat")) as SFSArray;
				for (int i = sfs.Size () - 1; i >= 0; i--) {
					string sender = GetMessageField (sfs.GetUtfString (i), 2);
					if (sender == null)
						continue;
					ArrayList tempArrayList = new ArrayList ();
					tempArrayList.Add ("TheLobby");
					tempArrayList.Add (sender);
					tempArrayList.Add (sfs.GetUtfString (i));
					tempArrayList.Add (null);
					if (isDebug)
						Debug.Log ("wChat " + i + " " + tempArrayList [0] + " " + tempArrayList [1] + " " + tempArrayList [2]);
					SFSLobbyBinding.InsertPublicMessages (tempArrayList);
				}
			}

			if (priMsgs[2] as String == "gChat" && (priMsgs[3] as SFSObject).GetSFSArray("gChat") !=(null))
			{
				SFSArray sfs = ((priMsgs[3] as SFSObject).GetSFSArray("gChat")) as SFSArray;
				for (int i = sfs.Size () - 1; i >= 0; i--) {
					string sender = GetMessageField (sfs.GetUtfString (i), 2);
					if (sender == null)
						continue;
					ArrayList tempArrayList = new ArrayList ();
					tempArrayList.Add (PlayerUnionData.singleTon.playerUnionId);
					tempArrayList.Add (sender);
					tempArrayList.Add (sfs.GetUtfString (i));
					tempArrayList.Add (null);
					if (isDebug)
						Debug.Log ("gChat " + i + " " + tempArrayList [0] + " " + tempArrayList [1] +" "+ tempArrayList [2]);
					SFSLobbyBinding.InsertPublicMessages (tempArrayList);
				}
			}
			if (priMsgs[2] as String == "oChat" && (priMsgs[3] as SFSObject).GetSFSArray("oChat") !=(null))
			{
				SFSArray sfs = ((priMsgs[3] as SFSObject).GetSFSArray("oChat")) as SFSArray;
                // A non-empty private history gets one MsgLog header entry before its messages.
                if(sfs.Size() > 0){
					ArrayList tempArrayList = new ArrayList ();
					tempArrayList.Add (string.Empty);
					tempArrayList.Add (string.Empty);
					tempArrayList.Add ("{n}MsgLog{n}player1{n}player2{n}msg");
					tempArrayList.Add (null);
					SFSLobbyBinding.InsertPrivateMessages (tempArrayList,true);
				}
				for (int i = sfs.Size () - 1; i >= 0; i--) {
					string sender = GetMessageField (sfs.GetUtfString (i), 3);
					if (sender == null)
						continue;
					ArrayList tempArrayList = new ArrayList ();
					tempArrayList.Add (string.Empty);
					tempArrayList.Add (sender);
					tempArrayList.Add (sfs.GetUtfString (i));
					tempArrayList.Add (null);
					if (isDebug)
						Debug.Log ("oChat " + i + " " + tempArrayList [1] + " " + tempArrayList [2]);
					SFSLobbyBinding.InsertPrivateMessages (tempArrayList,true);
				}
			}
		}
	}
	
	public virtual void  OnExtensionResponse(ArrayList extMsg)
	{
		if (isDebug)
		{
			Debug.Log("==> SFSLobby - OnExtensionResponse - ExtCmd:" + extMsg[0] + " Room:" + extMsg[2]);
			foreach (String key in (extMsg[1] as SFSObject).GetKeys())
			{
				Debug.Log("-- " + key + ":" + (extMsg[1] as SFSObject).GetUtfString(key));
			}
		}

		if(extMsg[0] as String == "privateMessage")
		{
			// Boolean.Parse accepts only true or false text, case-insensitively; any other online
			// value throws. When the recipient is offline, a NotOnline notice is inserted instead
			// of the message.
			if(Boolean.Parse((extMsg[1] as SFSObject).GetUtfString("online")))
            {
                string msg = (extMsg[1] as SFSObject).GetUtfString("msg");
                string sender = GetMessageField(msg, 3);
                if (sender != null)
                {
                    ArrayList tempArrayList = new ArrayList();
                    tempArrayList.Add(string.Empty);
                    tempArrayList.Add(sender);
                    tempArrayList.Add(msg);
                    tempArrayList.Add(null);
                    SFSLobbyBinding.InsertPrivateMessages(tempArrayList);
                }
            }
            else
            {
                ArrayList tempArrayList = new ArrayList();
                tempArrayList.Add(string.Empty);
                tempArrayList.Add(string.Empty);
                tempArrayList.Add("{n}NotOnline{n}player1{n}player2{n}msg");
                tempArrayList.Add(null);
                SFSLobbyBinding.InsertPrivateMessages(tempArrayList);
            }

			ChatManager.RefreshMessage (2);
		}
		else if(extMsg[0] as String == "createGuild")
		{
			// A createGuild reply carries the new room's name, which is joined directly.
			SFSLobbyBinding.JoinRoom((extMsg[1] as SFSObject).GetUtfString("room"));
		}
	}
	
	/// <summary>
	/// Splits on the {n} separator and returns the indexed part, or null if there is none.
	/// "{n}MsgLog{n}player1{n}player2{n}msg" gives "", "MsgLog", "player1", "player2", "msg", so
	/// index 2 is "player1" and index 3 is "player2".
	/// </summary>
	private static string GetMessageField(string msg, int index)
	{
		if (msg == null)
			return null;
		string[] parts = System.Text.RegularExpressions.Regex.Split(msg, "{n}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		return index < parts.Length ? parts[index] : null;
	}
	
	public virtual void  FixedUpdate()
	{
		// Lobby events are processed on the fixed timestep rather than once per rendered frame.
		SFSLobbyBinding.ProcessEvents();
	}
	
	public virtual void  OnDestroy()
	{
		SFSLobbyBinding.Disconnect();
	}
	
}
