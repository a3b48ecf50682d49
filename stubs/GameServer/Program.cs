// Stand-in for the game's server: the console entry that runs it on 127.0.0.1 until killed.
using System;
using System.Threading;

namespace GameServer {
	public static class Program {
		// Arguments: [httpPort] [chatPort]; defaults 37002 and 9933.
		public static void Main(string[] args) {
			int httpPort = args.Length > 0 ? int.Parse(args[0]) : 37002;
			int chatPort = args.Length > 1 ? int.Parse(args[1]) : 9933;
			Server server = new Server(httpPort, chatPort);
			server.Start();
			Console.WriteLine("Game server stand-in on " + server.BaseUrl + " (chat port " + server.ChatPort + ")");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
