// Stand-in for the SmartFox client's wire serialization (Sfs2X.Protocol.Serialization): each
// message to or from the lobby is one JSON object on one line.
using System.IO;
using System.Text.Json.Nodes;

namespace Sfs2X.Protocol.Serialization {
	internal static class JsonLine {
		public static void Write(StreamWriter writer, JsonObject message) {
			writer.WriteLine(message.ToJsonString());
		}

		/// <summary>The next message, or null at the end of the stream.</summary>
		public static JsonObject Read(StreamReader reader) {
			string line = reader.ReadLine();
			return line == null ? null : JsonNode.Parse(line).AsObject();
		}
	}
}
