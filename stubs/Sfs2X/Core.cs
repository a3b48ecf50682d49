// Stand-in for the SmartFox client's event types (Sfs2X.Core): an event carries its type and
// a table of named values that the handlers read ("success", "room", "sender", "message", ...).
using System.Collections;

namespace Sfs2X.Core {
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent {
		public string Type { get; private set; }
		public Hashtable Params { get; private set; }

		public BaseEvent(string type, Hashtable args) {
			Type = type;
			Params = args ?? new Hashtable();
		}
	}

	/// <summary>The event names a listener registers for.</summary>
	public class SFSEvent : BaseEvent {
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string LOGOUT = "logout";
		public const string ROOM_JOIN = "roomJoin";
		public const string PUBLIC_MESSAGE = "publicMessage";
		public const string PRIVATE_MESSAGE = "privateMessage";
		public const string EXTENSION_RESPONSE = "extensionResponse";

		public SFSEvent(string type, Hashtable args) : base(type, args) { }
	}
}
