/*
 * Keeps one static SmartFox client and turns it into a lobby service. Init builds the client,
 * registers the private handlers and connects. Login sends at once, or waits until the connection
 * is up. The join, leave and send methods act only while the login flag is set. The handlers
 * update that flag, a queue of rooms still to join and capped message buffers, then report to the
 * GameObject given to SetCallback through Unity's SendMessage. Every handler uses callbackObj
 * without a null check, so SetCallback must be called before any client event is handled. If the
 * connection drops without Disconnect, the class reconnects and logs in again when a session was
 * active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Protocol.Serialization;

public class SFSLobbyBinding : MonoBehaviour {               

    /// <summary>
    /// When set, OnDebugMessage also writes each client log line to the Unity console. It does not
    /// change what is sent to the callback object.
    /// </summary>
    public static bool isDebug;

    #region Private Properties

    /// <summary>
    /// The single client shared by every static member. It is null until the first Init, and while
    /// it is null the client-backed properties return false or null.
    /// </summary>
    private static SmartFox smartFox = null;

    /// <summary>
    /// Server address and port saved by Init, so OnConnectionLost can reconnect to the same server.
    /// </summary>
    private static string privateServerName;
    private static int privateServerPort = 0;

    /// <summary>
    /// Saved by every Login call, connected or not, so OnConnection can replay the login after a
    /// deferred start or a reconnect.
    /// </summary>
    private static string privateUserName;
    private static string privatePassword;
    private static string privateZone;

    /// <summary>
    /// Set when Login runs before the connection is up, or by OnConnectionLost when a logged-in
    /// session drops. OnConnection clears it and logs in. Init does not reset it, so it survives a
    /// reconnect.
    /// </summary>
    private static bool needLogin = false;

    private static bool isLoggedIn = false;

    /// <summary>
    /// True only after Disconnect. OnConnectionLost reconnects only while it is false, and Init
    /// sets it back to false.
    /// </summary>
    private static bool manualDisconnect = false;

    /// <summary>
    /// Cap on the entries in each room's public buffer and in the private buffer. It is 100 unless
    /// the three-argument Init sets another value, and reconnects keep the current value.
    /// </summary>
    private static int privateMessageSum = 100;

    /// <summary>
    /// Rooms asked for by JoinRoom but not yet joined, in request order. OnJoinRoom removes the
    /// joined names and sends the next request.
    /// </summary>
    private static List<string> needJoinRooms = new List<string>();

    /// <summary>
    /// Public messages keyed by room name, each list oldest first. Each entry is an ArrayList of
    /// room name, sender name, text and the extra SFSObject.
    /// </summary>
    private static Dictionary<string, List<ArrayList>> publicMessages = new Dictionary<string, List<ArrayList>>();
    /// <summary>
    /// Private messages, oldest first. They have the same entry shape as public ones, with an empty
    /// room name.
    /// </summary>
    private static List<ArrayList> privateMessages = new List<ArrayList>();
    /// <summary>
    /// OnPublicMessage and OnPrivateMessage hold this lock while changing the buffers.
    /// MessagesLocker exposes it so readers can lock the same object.
    /// </summary>
    private static object messagesLocker = new object();

    private static GameObject callbackObj = null;

    #endregion

    #region Public Properties

    public static bool IsConnecting
    {
        get { return smartFox == null ? false : smartFox.IsConnecting; }
    }

    public static bool IsConnected
    {
        get { return smartFox == null ? false : smartFox.IsConnected; }
    }

    public static bool IsLoggedIn
    {
        // Comes from the flag kept by the login, logout and connection-lost handlers, not from the
        // client.
        get { return isLoggedIn; }
    }

    public static bool IsJoining
    {
        get { return smartFox == null ? false : smartFox.IsJoining; }
    }

    public static User CurrentUser
    {
        get { return smartFox == null ? null : smartFox.MySelf; }
    }

    public static object MessagesLocker
    {
        get { return messagesLocker; }
    }

    #endregion

    public static void Init(string serverName, int serverPort)
    {
        Init(serverName, serverPort, privateMessageSum);
    }

    public static void Init(string serverName, int serverPort,int messageSum)
    {
        // Any earlier client is torn down first. Disconnect marks the drop as manual, and removing
        // the listeners detaches this class's handlers from the old client.
        isLoggedIn = false;

        if (smartFox != null)
        {
            Disconnect();

            smartFox.RemoveAllEventListeners();
            smartFox = null;
        }

        // Reset after the teardown above set it to true, so an unplanned loss on the new client
        // triggers a reconnect.
        manualDisconnect = false;

        smartFox = new SmartFox(true);

        
        smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);

        smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
        smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);

        smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
        smartFox.AddEventListener(SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);
        smartFox.AddEventListener(SFSEvent.PRIVATE_MESSAGE, OnPrivateMessage);

        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

        // Every DEBUG log line reaches OnDebugMessage, which watches for connection errors and
        // optionally prints.
        smartFox.AddLogListener(LogLevel.DEBUG, OnDebugMessage);

        privateServerName = serverName;
        privateServerPort = serverPort;
        privateMessageSum = messageSum;

        // The result arrives as a CONNECTION event, and any pending login is sent from
        // OnConnection.
        smartFox.Connect(serverName, serverPort);
    }

    public static void Disconnect()
    {
        if (smartFox != null)
        {
            manualDisconnect = true;
            smartFox.KillConnection();
        }
    }

    public static void Login(string userName, string password, string zone)
    {
        privateUserName = userName;
        privatePassword = password;
        privateZone     = zone;

        // Without a live connection the request is deferred. needLogin makes OnConnection call
        // Login again with the saved values once connecting succeeds.
        if (smartFox != null && IsConnected)
        {
            smartFox.Send(new LoginRequest(userName, password, zone));
        }
        else
        {
            needLogin = true;
        }
    }

    public static void SendExtension(string extCmd, List<string[]> msg)
    {
        SendExtension(extCmd, msg, string.Empty);
    }

    public static void SendExtension(string extCmd, List<string[]> msg, string roomName)
    {
        if (isLoggedIn)
        {
            SFSObject obj = new SFSObject();

            // Each string array is a pair: element 0 is the key and element 1 the value, both
            // stored as UTF strings. An array with fewer than two elements throws.
            for (int i = 0; i < msg.Count; i++)
            {
                obj.PutUtfString(msg[i][0], msg[i][1]);
            }

            // An empty or null room name sends a zone-level request. Otherwise one request goes to
            // each joined room with that name, and nothing is sent if no room matches.
            if (String.IsNullOrEmpty(roomName))
            {
                smartFox.Send(new ExtensionRequest(extCmd, obj));
            }
            else
            {
                foreach (Room r in smartFox.JoinedRooms)
                {
                    if (r.Name == roomName)
                    {
                        smartFox.Send(new ExtensionRequest(extCmd, obj, r));
                    }
                }
            }
        }

    }

    public static void SendExtension(string extCmd, SFSObject sObj)
    {
        SendExtension(extCmd, sObj, string.Empty);
    }

    public static void SendExtension(string extCmd, SFSObject sObj, string roomName)
    {
        if (isLoggedIn)
        {
            // The room rule is the same as in the list overload, but the caller's SFSObject is
            // sent as given.
            if (String.IsNullOrEmpty(roomName))
            {
                smartFox.Send(new ExtensionRequest(extCmd, sObj));
            }
            else
            {
                foreach (Room r in smartFox.JoinedRooms)
                {
                    if (r.Name == roomName)
                    {
                        smartFox.Send(new ExtensionRequest(extCmd, sObj, r));
                    }
                }
            }
        }

    }    

    public static void SendPublicMessage(string newMessage)
    {
        if (isLoggedIn)
        {
            foreach (Room r in smartFox.JoinedRooms)
            {
                smartFox.Send(new PublicMessageRequest(newMessage, null, r));
            }
        }
    }

    public static void SendPublicMessage(string newMessage, int roomIndex)
    {
        // This index counts joined rooms, not the full room list. An index out of range sends
        // nothing.
        if (isLoggedIn && roomIndex >= 0 && roomIndex < smartFox.JoinedRooms.Count)
        {
            smartFox.Send(new PublicMessageRequest(newMessage, null, smartFox.JoinedRooms[roomIndex]));
        }
    }

    public static void SendPublicMessage(string newMessage, string roomName)
    {
        if (isLoggedIn)
        {
            foreach (Room r in smartFox.JoinedRooms)
            {
                if (r.Name == roomName)
                {
                    smartFox.Send(new PublicMessageRequest(newMessage, null, r));
                }
            }
        }
    }

    public static void SendPrivateMessage(string newMessage)
    {
        if (isLoggedIn)
        {
            foreach (User u in smartFox.UserManager.GetUserList())
            {
                // One request goes to each user the client knows of, except the current user.
                if (u.Id != CurrentUser.Id)
                {
                    smartFox.Send(new PrivateMessageRequest(newMessage, u.Id, null));
                }
            }
        }
    }

    public static void SendPrivateMessage(string newMessage, int userId)
    {
        if (isLoggedIn)
        {
            foreach (User u in smartFox.UserManager.GetUserList())
            {
                if (u.Id == userId)
                {
                    smartFox.Send(new PrivateMessageRequest(newMessage, u.Id, null));
                }
            }
        }
    }

    public static void SendPrivateMessage(string newMessage, string userName)
    {
        if (isLoggedIn)
        {
            foreach (User u in smartFox.UserManager.GetUserList())
            {
                // Names are matched exactly. If several known users share the name, each gets a
                // copy.
                if (u.Name == userName)
                {
                    smartFox.Send(new PrivateMessageRequest(newMessage, u.Id, null));
                }
            }
        }
    }

    public static void Logout()
    {
        if (isLoggedIn)
        {
            // isLoggedIn stays true until the LOGOUT event reaches OnLogout.
            smartFox.Send(new LogoutRequest());
        } 
    }

    public static bool IsExistRoom(string roomName)
    {
        if (isLoggedIn)
        {
            // Searches every room the client knows of, whereas IsJoinedRoom checks only the joined
            // rooms.
            foreach (Room r in smartFox.RoomList)
            {
                if (r.Name == roomName)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool IsJoinedRoom(string roomName)
    {
        if (isLoggedIn)
        {
            foreach (Room r in smartFox.JoinedRooms)
            {
                if (r.Name == roomName)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool IsExistUser(string userName)
    {
        if (isLoggedIn)
        {
            foreach (User u in smartFox.UserManager.GetUserList())
            {
                if (u.Name == userName)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static void JoinRoom()
    {
        if (isLoggedIn)
        {
            // Every name goes through the queue in JoinRoom(string), so requests are sent one at a
            // time and the rest follow from OnJoinRoom.
            foreach (Room r in smartFox.RoomList)
            {
                JoinRoom(r.Name);
            }
        }
    }

    public static void JoinRoom(int roomIndex)
    {
        // Unlike SendPublicMessage(int) and LeaveRoom(int), this index counts the full room list.
        if (isLoggedIn && roomIndex >= 0 && roomIndex < smartFox.RoomList.Count)
        {            
            JoinRoom(smartFox.RoomList[roomIndex].Name);
        }
    }

    public static void JoinRoom(string roomName)
    {
        if (isLoggedIn)
        {
            // The name is queued before any other check, so a name that cannot be sent now can
            // still be sent later from OnJoinRoom.
            if (needJoinRooms.Contains(roomName) == false)
            {
                needJoinRooms.Add(roomName);
            }            

            // Only one join is in flight at a time. This name waits in the queue.
            if (IsJoining == true)
            {
                return;
            }

            // The room is already joined. The name stays queued until the next OnJoinRoom drops
            // joined names.
            foreach (Room r in smartFox.JoinedRooms)
            {
                if (r.Name == roomName)
                {
                    return;
                }
            }

            foreach (Room r in smartFox.RoomList)
            {
                if (r.Name == roomName)
                {
                    // Sent only when the name is in the room list, with an empty password and a
                    // negative leave id, which this client API takes to mean no joined room is
                    // left. A name not in the list is not sent but stays queued.
                    smartFox.Send(new JoinRoomRequest(roomName, String.Empty, -1));
                }
            }
            
        }
    }

    public static void LeaveRoom()
    {
        if (isLoggedIn)
        {
            foreach (Room r in smartFox.JoinedRooms)
            {
                smartFox.Send(new LeaveRoomRequest(r));
            }
        }
    }

    public static void LeaveRoom(int roomIndex)
    {
        // This index counts joined rooms, as in SendPublicMessage(int).
        if (isLoggedIn && roomIndex >= 0 && roomIndex < smartFox.JoinedRooms.Count)
        {
            smartFox.Send(new LeaveRoomRequest(smartFox.JoinedRooms[roomIndex]));
        }
    }

    public static void LeaveRoom(string roomName)
    {
        if (isLoggedIn)
        {
            foreach (Room r in smartFox.JoinedRooms)
            {
                if (r.Name == roomName)
                {
                    smartFox.Send(new LeaveRoomRequest(r));
                }
            }
        }
    }    

    public static string[] GetRoomNames()
    {
        List<string> retNames = new List<string>();

        if (isLoggedIn)
        {
            foreach (Room r in smartFox.RoomList)
            {
                retNames.Add(r.Name);
            }
        }

        // Returns an empty array, not null, when not logged in.
        return retNames.ToArray();
    }

    public static string[] GetJoinedRoomNames()
    {
        List<string> retNames = new List<string>();

        if (isLoggedIn)
        {
            foreach (Room r in smartFox.JoinedRooms)
            {
                retNames.Add(r.Name);
            }
        }

        return retNames.ToArray();
    }    

    public static string[] GetUserNames(int roomIndex)
    {
        // This index counts the full room list, as in JoinRoom(int). An index out of range gives
        // an empty array.
        if (isLoggedIn && roomIndex >= 0 && roomIndex < smartFox.RoomList.Count)
        {
            return GetUserNames(smartFox.RoomList[roomIndex].Name);
        }

        return new string[0];
    }

    public static string[] GetUserNames(string roomName)
    {
        List<string> retNames = new List<string>();

        if (isLoggedIn)
        {
            // Looks in the whole room list, not only the joined rooms, and returns whatever user
            // list the client holds for that room.
            foreach (Room r in smartFox.RoomList)
            {
                if (r.Name == roomName)
                {
                    foreach (User user in r.UserList)
                    {
                        retNames.Add(user.Name);
                    }
                }
            }
        }

        return retNames.ToArray();
    }

    public static List<ArrayList> GetPublicMessages(int roomIndex, int size)
    {
        // This index counts joined rooms, unlike GetUserNames(int).
        if (isLoggedIn && roomIndex >= 0 && roomIndex < smartFox.JoinedRooms.Count)
        {
            return GetPublicMessages(smartFox.JoinedRooms[roomIndex].Name, size);
        }

        return new List<ArrayList>();
    }

    public static List<ArrayList> GetPublicMessages(string roomName, int size)
    {
        // Not gated on login. OnLogin empties the buffers for each new session.
        if (publicMessages.ContainsKey(roomName) == true)
        {
            // Returns the newest size entries from the end. With 100 stored and size 10,
            // GetRange(90, 10) copies entries 90 to 99. A size of 0 or less, or one at least the
            // count, returns the stored list itself rather than a copy, so changes to it affect
            // the buffer.
            if (size > 0 && size < publicMessages[roomName].Count)
            {
                return publicMessages[roomName].GetRange(publicMessages[roomName].Count - size, size);
            }
            else
            {
                return publicMessages[roomName];
            }
        }

        return new List<ArrayList>();
    }

    public static void InsertPublicMessages(ArrayList pubMsg)
    {
        if (pubMsg != null)
        {
            // Element 0 of the entry must be the room name string, the same shape OnPublicMessage
            // builds.
            if (publicMessages.ContainsKey((String)(pubMsg[0])) == false)
            {
                publicMessages.Add((String)(pubMsg[0]), new List<ArrayList>());
            }

            // Entries go in at index 0, the oldest end, and only while the room is below the cap.
            // When the buffer is full the new entry is not stored, and nothing is evicted.
            if (publicMessages[(String)(pubMsg[0])].Count < privateMessageSum)
            {
                publicMessages[(String)(pubMsg[0])].Insert(0, pubMsg);
            }
            
        }
    }

    public static List<ArrayList> GetPrivateMessages(int size)
    {

        // Slices the same way as GetPublicMessages: a copy of the newest size entries, otherwise
        // the live list.
        if (size > 0 && size < privateMessages.Count)
        {
            return privateMessages.GetRange(privateMessages.Count - size, size);
        }
        else
        {
            return privateMessages;
        }

    }

    public static void InsertPrivateMessages(ArrayList priMsg,bool insertOrAdd = false)
    {
        // Adds only below the cap and never evicts. insertOrAdd true puts the entry at the oldest
        // end; false appends it as the newest.
        if (priMsg != null && privateMessages.Count < privateMessageSum)
        {
            if (insertOrAdd == true)
            {
                privateMessages.Insert(0, priMsg);
            }
            else
            {
                privateMessages.Add(priMsg);
            }            
        }
    }

    #region SFS Event Listeners

    private static void OnConnection(BaseEvent evt)
    {
        bool success = (bool)evt.Params["success"];

        // A failed connection leaves needLogin set, so the next successful connection still logs
        // in. Login runs before the callback, so the receiver hears of the connection after the
        // login request has gone out.
        if (success == true && needLogin == true)
        {
            needLogin = false;
            Login(privateUserName,privatePassword,privateZone);
        }

        callbackObj.SendMessage("OnConnection", success, SendMessageOptions.DontRequireReceiver);
    }

    private static void OnConnectionLost(BaseEvent evt)
    {
        // Records whether a session was active, so the reconnect below logs in again with the
        // saved credentials.
        needLogin = isLoggedIn;

        isLoggedIn = false;

        if (manualDisconnect == false)
        {
            // The two-argument overload passes the current cap, so the buffer size survives the
            // reconnect.
            Init(privateServerName, privateServerPort);
        }

        callbackObj.SendMessage("OnConnectionLost", (String)(evt.Params["reason"]), SendMessageOptions.DontRequireReceiver);
    }

    private static void OnLogin(BaseEvent evt)
    {
        isLoggedIn = true;

        // A new session starts with an empty join queue and empty buffers.
        needJoinRooms.Clear();
        publicMessages.Clear();
        privateMessages.Clear();

        // The receiving method must have exactly this name, spelling included. DontRequireReceiver
        // means a missing method causes no error.
        callbackObj.SendMessage("LoginSecceeded",privateZone, SendMessageOptions.DontRequireReceiver);
    }

    private static void OnLoginError(BaseEvent evt)
    {
        callbackObj.SendMessage("LoginFailed", (String)(evt.Params["errorMessage"]), SendMessageOptions.DontRequireReceiver);
    }

    private static void OnLogout(BaseEvent evt)
    {
        isLoggedIn = false;

        callbackObj.SendMessage("OnLogout", SendMessageOptions.DontRequireReceiver);
    }

    private static void OnJoinRoom(BaseEvent evt)
    {
        Room r = (Room)(evt.Params["room"]);

        // Joining or rejoining a room starts its buffer empty.
        if (publicMessages.ContainsKey(r.Name) == true)
        {
            publicMessages[r.Name].Clear();
        }
        else
        {
            publicMessages.Add(r.Name, new List<ArrayList>());
        }

        // Drops every name already joined, then sends the first one left. If that name is not in
        // the room list no request goes out, and the chain waits for the next join event.
        foreach (Room rr in smartFox.JoinedRooms)
        {
            if (needJoinRooms.Contains(rr.Name) == true)
            {
                needJoinRooms.Remove(rr.Name);
            }
        }

        if (needJoinRooms.Count > 0)
        {
            JoinRoom(needJoinRooms[0]);
        }

        callbackObj.SendMessage("JoinRoomSecceeded", r.Name, SendMessageOptions.DontRequireReceiver);
    }

    private static void OnPublicMessage(BaseEvent evt)
    {
        Room r = (Room)(evt.Params["room"]);
        User u = (User)(evt.Params["sender"]);
        string msg = (string)(evt.Params["message"]);
        SFSObject obj = (SFSObject)(evt.Params["data"]);

        // Null names and text become empty strings, so the four slots are always present.
        ArrayList m = new ArrayList();
        m.Add(r == null ? string.Empty : r.Name);
        m.Add(u == null ? string.Empty : u.Name);
        m.Add(msg == null ? string.Empty : msg);
        m.Add(obj);

        lock (messagesLocker)
        {
            if (publicMessages.ContainsKey(r.Name) == false)
            {
                publicMessages.Add(r.Name, new List<ArrayList>());
            }

            // At the cap the oldest entry is dropped before appending. With a cap of 100 and 100
            // stored, index 0 is removed and the new message becomes index 99.
            if (publicMessages[r.Name].Count >= privateMessageSum)
            {
                publicMessages[r.Name].RemoveAt(0);
            }

            publicMessages[r.Name].Add(m);
        }      
       

        callbackObj.SendMessage("OnPublicMessage", m, SendMessageOptions.DontRequireReceiver);
    }

    private static void OnPrivateMessage(BaseEvent evt)
    {
        User u = (User)(evt.Params["sender"]);
        string msg = (string)(evt.Params["message"]);
        SFSObject obj = (SFSObject)(evt.Params["data"]);

        ArrayList m = new ArrayList();
        // The room slot is empty so private entries keep the four-slot shape of public ones.
        m.Add(string.Empty);
        m.Add(u == null ? string.Empty : u.Name);
        m.Add(msg == null ? string.Empty : msg);
        m.Add(obj);

        lock (messagesLocker)
        {
            if (privateMessages.Count >= privateMessageSum)
            {
                privateMessages.RemoveAt(0);
            }

            privateMessages.Add(m);   
        }          

        callbackObj.SendMessage("OnPrivateMessage", m, SendMessageOptions.DontRequireReceiver);
    }

    private static void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        SFSObject msgObj = (SFSObject)evt.Params["params"];
        // A response without a source room reports 0.
        int sourceRoom = evt.Params.Contains("sourceRoom") ? (int)evt.Params["sourceRoom"] : 0;

        ArrayList m = new ArrayList();
        m.Add(cmd == null ? string.Empty : cmd);
        m.Add(msgObj);
        m.Add(sourceRoom); 

        callbackObj.SendMessage("OnExtensionResponse", m, SendMessageOptions.DontRequireReceiver);
    }

    private static void OnDebugMessage(BaseEvent evt)
    {
        String message = (String)evt.Params["message"];

        // A log line containing this text is also reported as a failed connection, in addition to
        // any CONNECTION event.
        if (message.Contains("Connection error"))
        {
            callbackObj.SendMessage("OnConnection", false, SendMessageOptions.DontRequireReceiver);
        }

        if (isDebug)
        {
            Debug.Log("[SFS DEBUG] " + message);
        }        
    }

    #endregion

    public static void ProcessEvents()
    {
        // Does nothing before the first Init.
        if (smartFox != null)
        {
            smartFox.ProcessEvents();
        }
    }

    public static void SetCallback(GameObject obj)
    {
        // Every event handler sends to this object.
        callbackObj = obj;
    }
}
