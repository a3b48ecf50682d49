// Stand-in for the SmartFox client (Sfs2X.SmartFox): connects to the chat lobby
// (stubs/GameServer/ChatLobby.cs) over TCP (Sfs2X.Util.Connection), one JSON object a line each
// way. A background thread reads the lobby's lines into a queue; ProcessEvents, on the caller's
// thread, applies them to the client's state (user, rooms, users) and raises the events to the
// listeners.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X {
	public class SmartFox {
		readonly bool debug;
		readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
		readonly Dictionary<LogLevel, List<EventListenerDelegate>> logListeners = new Dictionary<LogLevel, List<EventListenerDelegate>>();
		readonly ConcurrentQueue<JsonObject> inbox = new ConcurrentQueue<JsonObject>();
		Connection connection;

		public bool IsConnecting { get; private set; }
		public bool IsConnected { get; private set; }
		/// <summary>True from sending a JoinRoomRequest until the lobby answers it.</summary>
		public bool IsJoining { get; private set; }
		/// <summary>This client's user once logged in, else null.</summary>
		public User MySelf { get; private set; }
		public UserManager UserManager { get; private set; }
		/// <summary>The rooms of the zone, as the lobby reported them at login and since.</summary>
		public List<Room> RoomList { get; private set; }
		public List<Room> JoinedRooms { get; private set; }

		/// <summary>With debug on, the client reports what it does to the DEBUG log listeners.</summary>
		public SmartFox(bool debug) {
			this.debug = debug;
			UserManager = new UserManager();
			RoomList = new List<Room>();
			JoinedRooms = new List<Room>();
		}

		public void AddEventListener(string eventType, EventListenerDelegate listener) {
			if (!listeners.ContainsKey(eventType)) listeners[eventType] = new List<EventListenerDelegate>();
			listeners[eventType].Add(listener);
		}

		public void RemoveAllEventListeners() {
			listeners.Clear();
			logListeners.Clear();
		}

		public void AddLogListener(LogLevel level, EventListenerDelegate listener) {
			if (!logListeners.ContainsKey(level)) logListeners[level] = new List<EventListenerDelegate>();
			logListeners[level].Add(listener);
		}

		/// <summary>Connects in the background; CONNECTION tells the result ("success").</summary>
		public void Connect(string host, int port) {
			IsConnecting = true;
			Log("Connecting to " + host + ":" + port);
			connection = new Connection(inbox);
			connection.Open(host, port);
		}

		/// <summary>Closes the connection at once, raising no event.</summary>
		public void KillConnection() {
			if (connection != null) connection.Kill();
			connection = null;
			IsConnecting = false;
			IsConnected = false;
			ForgetLogin();
		}

		public void Send(BaseRequest request) {
			JsonObject message = request.ToMessage();
			if (connection == null || !connection.Write(message)) {
				Log("Not connected: request \"" + (string)message["c"] + "\" not sent");
				return;
			}
			if (request is JoinRoomRequest) IsJoining = true;
			Log("Sent " + (string)message["c"]);
		}

		/// <summary>Applies what the lobby sent since the last call and raises its events, on the
		/// caller's thread.</summary>
		public void ProcessEvents() {
			while (inbox.TryDequeue(out JsonObject m)) Handle(m);
		}

		void Handle(JsonObject m) {
			string c = (string)m["c"];
			switch (c) {
			case "log":
				foreach (EventListenerDelegate l in Listeners(logListeners, LogLevel.DEBUG))
					l(new BaseEvent(new Hashtable { ["message"] = (string)m["message"] }));
				return;
			case "connection":
				IsConnecting = false;
				IsConnected = (bool)m["ok"];
				if (!IsConnected) Log("Connection error: " + (string)m["error"]);
				else Log("Connected");
				Raise(SFSEvent.CONNECTION, new Hashtable { ["success"] = IsConnected });
				return;
			case "connectionLost":
				IsConnected = false;
				if (connection != null) connection.Kill();
				connection = null;
				ForgetLogin();
				Raise(SFSEvent.CONNECTION_LOST, new Hashtable { ["reason"] = (string)m["reason"] });
				return;
			}
			Log("Received " + c);
			switch (c) {
			case "login":
				if (!(bool)m["ok"]) {
					Raise(SFSEvent.LOGIN_ERROR, new Hashtable { ["errorMessage"] = (string)m["error"] });
					return;
				}
				ForgetLogin();
				MySelf = UserManager.Add(User.FromJson(m["user"]));
				foreach (JsonNode r in m["rooms"].AsArray()) RoomList.Add(Room.FromJson(r));
				Raise(SFSEvent.LOGIN, new Hashtable());
				return;
			case "logout":
				ForgetLogin();
				Raise(SFSEvent.LOGOUT, new Hashtable());
				return;
			case "roomAdd":
				RoomList.Add(Room.FromJson(m["room"]));
				return;
			case "join": {
				IsJoining = false;
				if (!(bool)m["ok"]) {
					Log("Join error: " + (string)m["error"]);
					return;
				}
				Room room = FindRoom(RoomList, (int)m["room"]["id"]);
				if (room == null) {
					room = Room.FromJson(m["room"]);
					RoomList.Add(room);
				}
				room.UserList.Clear();
				foreach (JsonNode u in m["room"]["users"].AsArray()) room.UserList.Add(UserManager.Add(User.FromJson(u)));
				JoinedRooms.Add(room);
				Raise(SFSEvent.ROOM_JOIN, new Hashtable { ["room"] = room });
				return;
			}
			case "leave": {
				Room room = FindRoom(JoinedRooms, (int)m["room"]);
				if (room == null) return;
				JoinedRooms.Remove(room);
				List<User> left = new List<User>(room.UserList);
				room.UserList.Clear();
				foreach (User u in left) ForgetIfUnseen(u);
				return;
			}
			case "userEnter": {
				Room room = FindRoom(JoinedRooms, (int)m["room"]);
				if (room != null) room.UserList.Add(UserManager.Add(User.FromJson(m["user"])));
				return;
			}
			case "userExit": {
				Room room = FindRoom(JoinedRooms, (int)m["room"]);
				User u = UserManager.Find((int)m["user"]);
				if (room == null || u == null) return;
				room.UserList.Remove(u);
				ForgetIfUnseen(u);
				return;
			}
			case "pub":
				Raise(SFSEvent.PUBLIC_MESSAGE, new Hashtable {
					["room"] = FindRoom(JoinedRooms, (int)m["room"]),
					["sender"] = Sender(m["sender"]),
					["message"] = (string)m["message"],
					["data"] = SFSObject.FromJson(m["data"])
				});
				return;
			case "priv":
				Raise(SFSEvent.PRIVATE_MESSAGE, new Hashtable {
					["sender"] = Sender(m["sender"]),
					["message"] = (string)m["message"],
					["data"] = SFSObject.FromJson(m["data"])
				});
				return;
			case "ext": {
				Hashtable p = new Hashtable { ["cmd"] = (string)m["cmd"], ["params"] = SFSObject.FromJson(m["params"]) };
				if (m["room"] != null) p["sourceRoom"] = (int)m["room"];
				Raise(SFSEvent.EXTENSION_RESPONSE, p);
				return;
			}
			}
		}

		/// <summary>The known user for a sender, or a new one for a sender in no shared room.</summary>
		User Sender(JsonNode node) {
			return UserManager.Find((int)node["id"]) ?? User.FromJson(node);
		}

		void ForgetIfUnseen(User u) {
			if (u == MySelf) return;
			foreach (Room r in JoinedRooms) if (r.UserList.Contains(u)) return;
			UserManager.Remove(u);
		}

		void ForgetLogin() {
			MySelf = null;
			IsJoining = false;
			UserManager.Clear();
			RoomList.Clear();
			JoinedRooms.Clear();
		}

		static Room FindRoom(List<Room> rooms, int id) {
			foreach (Room r in rooms) if (r.Id == id) return r;
			return null;
		}

		void Raise(string type, Hashtable args) {
			if (!listeners.ContainsKey(type)) return;
			SFSEvent evt = new SFSEvent(args);
			foreach (EventListenerDelegate l in new List<EventListenerDelegate>(listeners[type])) l(evt);
		}

		static List<EventListenerDelegate> Listeners(Dictionary<LogLevel, List<EventListenerDelegate>> table, LogLevel level) {
			return table.ContainsKey(level) ? new List<EventListenerDelegate>(table[level]) : new List<EventListenerDelegate>();
		}

		/// <summary>Queues a debug message for the DEBUG log listeners (debug mode only).</summary>
		void Log(string message) {
			if (debug) inbox.Enqueue(new JsonObject { ["c"] = "log", ["message"] = message });
		}
	}
}
