// Stand-in for the SmartFox client's socket layer (Sfs2X.Util): one TCP connection to the lobby.
// A background thread connects and then reads; what it reads, and the connection's own notices
// ("connection", "connectionLost"), go into the client's inbox for ProcessEvents.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Protocol.Serialization;

namespace Sfs2X.Util {
	internal sealed class Connection {
		readonly ConcurrentQueue<JsonObject> inbox;
		readonly object writeLock = new object();
		TcpClient client;
		StreamWriter writer;
		volatile bool killed;

		public Connection(ConcurrentQueue<JsonObject> inbox) {
			this.inbox = inbox;
		}

		public void Open(string host, int port) {
			new Thread(() => ConnectAndRead(host, port)) { IsBackground = true, Name = "SmartFox " + host + ":" + port }.Start();
		}

		void ConnectAndRead(string host, int port) {
			TcpClient c = new TcpClient();
			StreamReader reader;
			try {
				c.Connect(host, port);
				reader = new StreamReader(c.GetStream(), new UTF8Encoding(false));
				lock (writeLock) {
					if (killed) {
						c.Dispose();
						return;
					}
					client = c;
					writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
				}
			} catch (Exception e) {
				c.Dispose();
				inbox.Enqueue(new JsonObject { ["c"] = "connection", ["ok"] = false, ["error"] = e.Message });
				return;
			}
			inbox.Enqueue(new JsonObject { ["c"] = "connection", ["ok"] = true });
			string reason = "closed by server";
			try {
				JsonObject m;
				while ((m = JsonLine.Read(reader)) != null) inbox.Enqueue(m);
			} catch (Exception e) {
				reason = e.Message;
			}
			// A connection killed from this side is not reported as lost.
			if (!killed) inbox.Enqueue(new JsonObject { ["c"] = "connectionLost", ["reason"] = reason });
		}

		/// <summary>Sends one message; false when not connected or the socket has failed.</summary>
		public bool Write(JsonObject message) {
			lock (writeLock) {
				if (writer == null) return false;
				try {
					JsonLine.Write(writer, message);
					return true;
				} catch (IOException) {
					return false;
				}
			}
		}

		/// <summary>Closes the socket at once; nothing more is read or reported.</summary>
		public void Kill() {
			lock (writeLock) {
				killed = true;
				if (client != null) client.Close();
				client = null;
				writer = null;
			}
		}
	}
}
