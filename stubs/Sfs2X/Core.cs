// Stand-in for the SmartFox client's event types (Sfs2X.Core): an event carries a table of
// named values that the handlers read ("success", "room", "sender", "message", ...).
using System.Collections;

namespace Sfs2X.Core {
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent {
		public Hashtable Params { get; private set; }

		public BaseEvent(Hashtable args) {
			Params = args;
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

		public SFSEvent(Hashtable args) : base(args) { }
	}
}
