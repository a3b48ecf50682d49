// Stand-in for the SmartFox client's requests (Sfs2X.Requests): each becomes one line of JSON
// the client sends to the lobby (stubs/GameServer/ChatLobby.cs), "c" naming what is asked.
using System.Text.Json.Nodes;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests {
	public abstract class BaseRequest {
		internal abstract JsonObject ToMessage();
	}

	/// <summary>Logs in to a zone by user name; the lobby asks for no password.</summary>
	public class LoginRequest : BaseRequest {
		readonly string userName, zoneName;

		public LoginRequest(string userName, string password, string zoneName) {
			this.userName = userName;
			this.zoneName = zoneName;
		}

		internal override JsonObject ToMessage() {
			return new JsonObject { ["c"] = "login", ["name"] = userName, ["zone"] = zoneName };
		}
	}

	public class LogoutRequest : BaseRequest {
		internal override JsonObject ToMessage() {
			return new JsonObject { ["c"] = "logout" };
		}
	}

	/// <summary>Joins a room by name; roomIdToLeave -1 keeps the rooms already joined, another id
	/// leaves that room once joined. The lobby's rooms have no password.</summary>
	public class JoinRoomRequest : BaseRequest {
		readonly string roomName;
		readonly int roomIdToLeave;

		public JoinRoomRequest(string roomName, string password, int roomIdToLeave) {
			this.roomName = roomName;
			this.roomIdToLeave = roomIdToLeave;
		}

		internal override JsonObject ToMessage() {
			return new JsonObject { ["c"] = "join", ["room"] = roomName, ["leave"] = roomIdToLeave };
		}
	}

	public class LeaveRoomRequest : BaseRequest {
		readonly Room room;

		public LeaveRoomRequest(Room room) {
			this.room = room;
		}

		internal override JsonObject ToMessage() {
			return new JsonObject { ["c"] = "leave", ["room"] = room.Id };
		}
	}

	/// <summary>A message to everyone in the room, the sender included.</summary>
	public class PublicMessageRequest : BaseRequest {
		readonly string message;
		readonly SFSObject data;
		readonly Room room;

		public PublicMessageRequest(string message, SFSObject data, Room room) {
			this.message = message;
			this.data = data;
			this.room = room;
		}

		internal override JsonObject ToMessage() {
			return new JsonObject { ["c"] = "pub", ["room"] = room.Id, ["message"] = message, ["data"] = data?.ToJson() };
		}
	}

	/// <summary>A message to one user, by id.</summary>
	public class PrivateMessageRequest : BaseRequest {
		readonly string message;
		readonly int recipientId;
		readonly SFSObject data;

		public PrivateMessageRequest(string message, int recipientId, SFSObject data) {
			this.message = message;
			this.recipientId = recipientId;
			this.data = data;
		}

		internal override JsonObject ToMessage() {
			return new JsonObject { ["c"] = "priv", ["to"] = recipientId, ["message"] = message, ["data"] = data?.ToJson() };
		}
	}

	/// <summary>A command to the lobby's extension, answered by an EXTENSION_RESPONSE; with a room,
	/// the answer names it as its source room.</summary>
	public class ExtensionRequest : BaseRequest {
		readonly string cmd;
		readonly SFSObject data;
		readonly Room room;

		public ExtensionRequest(string cmd, SFSObject data) : this(cmd, data, null) { }

		public ExtensionRequest(string cmd, SFSObject data, Room room) {
			this.cmd = cmd;
			this.data = data;
			this.room = room;
		}

		internal override JsonObject ToMessage() {
			JsonObject m = new JsonObject { ["c"] = "ext", ["cmd"] = cmd, ["params"] = data.ToJson() };
			if (room != null) m["room"] = room.Id;
			return m;
		}
	}
}
