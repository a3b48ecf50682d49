// Stand-in for the SmartFox client's log levels (Sfs2X.Logging): a log listener is added for a
// level and receives the client's messages of that level.
namespace Sfs2X.Logging {
	public enum LogLevel {
		DEBUG
	}
}
