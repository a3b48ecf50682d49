// Stand-in for the SmartFox client's entities (Sfs2X.Entities): the users and rooms the client
// knows of, as the lobby (stubs/GameServer/ChatLobby.cs) reports them.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Sfs2X.Entities {
	public class User {
		public int Id { get; private set; }
		public string Name { get; private set; }

		internal User(int id, string name) {
			Id = id;
			Name = name;
		}

		internal static User FromJson(JsonNode node) {
			return new User((int)node["id"], (string)node["name"]);
		}
	}

	public class Room {
		internal int Id { get; private set; }
		public string Name { get; private set; }
		/// <summary>The users in the room; filled only while this client is in it.</summary>
		public List<User> UserList { get; private set; }

		internal Room(int id, string name) {
			Id = id;
			Name = name;
			UserList = new List<User>();
		}

		internal static Room FromJson(JsonNode node) {
			return new Room((int)node["id"], (string)node["name"]);
		}
	}

	/// <summary>The users this client knows: itself and those in the rooms it has joined.</summary>
	public class UserManager {
		readonly List<User> users = new List<User>();

		public List<User> GetUserList() {
			return new List<User>(users);
		}

		internal User Find(int id) {
			foreach (User u in users) if (u.Id == id) return u;
			return null;
		}

		internal User Add(User user) {
			User known = Find(user.Id);
			if (known != null) return known;
			users.Add(user);
			return user;
		}

		internal void Remove(User user) {
			users.Remove(user);
		}

		internal void Clear() {
			users.Clear();
		}
	}
}
