// Stand-in for the game's SmartFox chat server: one zone ("BasicExamples", the zone the game logs
// in to) with the room "TheLobby" and a room per guild, on 127.0.0.1. It talks to the SmartFox
// client stand-in (stubs/Sfs2X/SmartFox.cs), one JSON object a line each way ("c" names the
// request or notice). Users log in by name; a public message goes to everyone in the room, the
// sender included, a private one to its addressee only. Its extension answers the commands the
// game sends: "createGuild" (makes the guild's room) and "privateMessage" (by nickname).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer {
	public sealed class ChatLobby {
		const string ZoneName = "BasicExamples";

		sealed class Session {
			public TcpClient Client;
			public StreamWriter Writer;
			public int UserId;
			public string UserName;
			public bool LoggedIn { get { return UserName != null; } }
		}

		sealed class ChatRoom {
			public int Id;
			public string Name;
			public readonly List<Session> Users = new List<Session>();
		}

		readonly object gate = new object();
		readonly List<Session> sessions = new List<Session>();
		readonly List<ChatRoom> rooms = new List<ChatRoom>();
		readonly int port;
		TcpListener listener;
		int nextUserId = 1;
		int nextRoomId = 1;

		public ChatLobby(int port) {
			this.port = port;
			AddRoom("TheLobby");
		}

		public void Start() {
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			TcpListener l = listener;
			new Thread(() => Accept(l)) { IsBackground = true, Name = "ChatLobby" }.Start();
		}

		/// <summary>Stops listening and drops every connection.</summary>
		public void Stop() {
			if (listener == null) return;
			listener.Stop();
			listener = null;
			lock (gate) {
				foreach (Session s in sessions) s.Client.Close();
				sessions.Clear();
				foreach (ChatRoom r in rooms) r.Users.Clear();
			}
		}

		void Accept(TcpListener l) {
			while (true) {
				TcpClient c;
				try { c = l.AcceptTcpClient(); } catch (Exception) { return; }
				Session s = new Session {
					Client = c,
					Writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" }
				};
				lock (gate) sessions.Add(s);
				new Thread(() => Read(s)) { IsBackground = true, Name = "ChatLobby session" }.Start();
			}
		}

		void Read(Session s) {
			try {
				StreamReader reader = new StreamReader(s.Client.GetStream(), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null) {
					JsonObject m = JsonNode.Parse(line).AsObject();
					lock (gate) Handle(s, m);
				}
			} catch (Exception) {
				// A broken connection ends the session as a closed one does.
			}
			lock (gate) {
				LogOut(s);
				sessions.Remove(s);
			}
			s.Client.Close();
		}

		void Handle(Session s, JsonObject m) {
			string c = (string)m["c"];
			if (c == "login") {
				Login(s, (string)m["name"], (string)m["zone"]);
				return;
			}
			if (!s.LoggedIn) return;
			switch (c) {
			case "logout":
				LogOut(s);
				Send(s, new JsonObject { ["c"] = "logout" });
				break;
			case "join":
				Join(s, (string)m["room"], (int)m["leave"]);
				break;
			case "leave": {
				ChatRoom r = FindRoom((int)m["room"]);
				if (r != null && r.Users.Contains(s)) Leave(s, r);
				break;
			}
			case "pub": {
				ChatRoom r = FindRoom((int)m["room"]);
				if (r == null || !r.Users.Contains(s)) break;
				foreach (Session u in r.Users)
					Send(u, new JsonObject { ["c"] = "pub", ["room"] = r.Id, ["sender"] = UserJson(s), ["message"] = (string)m["message"], ["data"] = m["data"]?.DeepClone() });
				break;
			}
			case "priv": {
				Session to = FindUser((int)m["to"]);
				if (to != null)
					Send(to, new JsonObject { ["c"] = "priv", ["sender"] = UserJson(s), ["message"] = (string)m["message"], ["data"] = m["data"]?.DeepClone() });
				break;
			}
			case "ext":
				Extension(s, (string)m["cmd"], m["params"].AsObject(), m["room"] == null ? -1 : (int)m["room"]);
				break;
			}
		}

		void Login(Session s, string name, string zone) {
			string error = null;
			if (zone != ZoneName) error = "Zone " + zone + " does not exist";
			else if (s.LoggedIn) error = "Already logged in";
			else if (FindUser(name) != null) error = "User " + name + " is already logged in";
			if (error != null) {
				Send(s, new JsonObject { ["c"] = "login", ["ok"] = false, ["error"] = error });
				return;
			}
			s.UserId = nextUserId++;
			s.UserName = name;
			JsonArray list = new JsonArray();
			foreach (ChatRoom r in rooms) list.Add(RoomJson(r, false));
			Send(s, new JsonObject { ["c"] = "login", ["ok"] = true, ["user"] = UserJson(s), ["rooms"] = list });
		}

		void LogOut(Session s) {
			foreach (ChatRoom r in rooms.ToArray())
				if (r.Users.Contains(s)) Leave(s, r);
			s.UserName = null;
		}

		void Join(Session s, string name, int leaveRoomId) {
			ChatRoom r = FindRoom(name);
			string error = r == null ? "Room " + name + " does not exist" : r.Users.Contains(s) ? "Already in room " + name : null;
			if (error != null) {
				Send(s, new JsonObject { ["c"] = "join", ["ok"] = false, ["error"] = error });
				return;
			}
			foreach (Session u in r.Users)
				Send(u, new JsonObject { ["c"] = "userEnter", ["room"] = r.Id, ["user"] = UserJson(s) });
			r.Users.Add(s);
			Send(s, new JsonObject { ["c"] = "join", ["ok"] = true, ["room"] = RoomJson(r, true) });
			ChatRoom old = leaveRoomId >= 0 ? FindRoom(leaveRoomId) : null;
			if (old != null && old != r && old.Users.Contains(s)) Leave(s, old);
		}

		void Leave(Session s, ChatRoom r) {
			r.Users.Remove(s);
			Send(s, new JsonObject { ["c"] = "leave", ["room"] = r.Id });
			foreach (Session u in r.Users)
				Send(u, new JsonObject { ["c"] = "userExit", ["room"] = r.Id, ["user"] = s.UserId });
		}

		/// <summary>The zone extension. "createGuild" (gid, nickname) makes the guild's room, named
		/// by its id, tells every user of the new room and answers with "room" for the client to
		/// join. "privateMessage" (msg, nickname) hands msg to the user of that name with online
		/// "true"; when nobody of that name is logged in, the sender gets online "false".</summary>
		void Extension(Session s, string cmd, JsonObject p, int roomId) {
			JsonObject reply = null;
			Session to = s;
			switch (cmd) {
			case "createGuild": {
				string gid = (string)p["gid"];
				if (string.IsNullOrEmpty(gid)) return;
				if (FindRoom(gid) == null) {
					ChatRoom r = AddRoom(gid);
					foreach (Session u in sessions)
						if (u.LoggedIn) Send(u, new JsonObject { ["c"] = "roomAdd", ["room"] = RoomJson(r, false) });
				}
				reply = new JsonObject { ["room"] = gid };
				break;
			}
			case "privateMessage": {
				Session addressee = FindUser((string)p["nickname"]);
				if (addressee != null) {
					to = addressee;
					reply = new JsonObject { ["online"] = "true", ["msg"] = (string)p["msg"] };
				} else
					reply = new JsonObject { ["online"] = "false" };
				break;
			}
			default:
				return;
			}
			JsonObject m = new JsonObject { ["c"] = "ext", ["cmd"] = cmd, ["params"] = reply };
			if (roomId >= 0) m["room"] = roomId;
			Send(to, m);
		}

		ChatRoom AddRoom(string name) {
			ChatRoom r = new ChatRoom { Id = nextRoomId++, Name = name };
			rooms.Add(r);
			return r;
		}

		ChatRoom FindRoom(string name) {
			foreach (ChatRoom r in rooms) if (r.Name == name) return r;
			return null;
		}

		ChatRoom FindRoom(int id) {
			foreach (ChatRoom r in rooms) if (r.Id == id) return r;
			return null;
		}

		Session FindUser(string name) {
			foreach (Session s in sessions) if (s.LoggedIn && s.UserName == name) return s;
			return null;
		}

		Session FindUser(int id) {
			foreach (Session s in sessions) if (s.LoggedIn && s.UserId == id) return s;
			return null;
		}

		static JsonObject UserJson(Session s) {
			return new JsonObject { ["id"] = s.UserId, ["name"] = s.UserName };
		}

		static JsonObject RoomJson(ChatRoom r, bool withUsers) {
			JsonObject o = new JsonObject { ["id"] = r.Id, ["name"] = r.Name };
			if (withUsers) {
				JsonArray users = new JsonArray();
				foreach (Session u in r.Users) users.Add(UserJson(u));
				o["users"] = users;
			}
			return o;
		}

		/// <summary>Writes one line to a session; a session whose socket has failed is dropped by
		/// its own reader.</summary>
		static void Send(Session s, JsonObject m) {
			try {
				s.Writer.WriteLine(m.ToJsonString());
			} catch (Exception) {
			}
		}
	}
}
