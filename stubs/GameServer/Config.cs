// Stand-in for the game's server: config version and pull, server time, activity status, the
// lucky-draw list, and the static files (item pictures, the language text, the notice page).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GameServer {
	public partial class Server {
		object ConfigVersion(Request r) { return D("version", GameData.Version); }

		object ConfigPull(Request r) { return GameData.Config(); }

		/// <summary>Server time as "yyyy-MM-dd-HH-mm-ss".</summary>
		object SysTime(Request r) { return D("result", DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")); }

		/// <summary>The running PvP event (none while the config lists none), with [start, seconds left].</summary>
		object ActivityStat(Request r) {
			return D("actv", string.Empty, "time", L("0", "0"));
		}

		/// <summary>The limited draws; each has steps, the picture static/resource/draw_id.png.</summary>
		static readonly string[] LuckyDraws = { "LIMIT1", "LIMIT2" };
		object LuckyDrawList(Request r) {
			List<object> list = new List<object>();
			foreach (string key in LuckyDraws)
				for (int step = 1; step <= 3; step++) list.Add(D("draw_id", key + "_" + step, "cost", L("gem", S(30 * step))));
			return D("luckydraws", list);
		}

		/// <summary>The player's step in each limited draw (the next picture is draw_id key_(step+1)).</summary>
		object LuckyStatus(Request r) {
			Dictionary<string, object> d = D("rc", "0");
			foreach (string key in LuckyDraws) d[key] = D("step", S(Math.Min(2, r.Player.Count(r.Player.BoughtToday, "draw:" + key))));
			return d;
		}

		bool ServeStatic(string path, out byte[] bytes, out string type) {
			bytes = null; type = null;
			if (path.StartsWith("static/resource/") && path.EndsWith(".png")) {
				bytes = BlankPng(24, 24);
				type = "image/png";
			} else if (path == "static/cli/SLZHExtLang.txt") {
				string file = FindRepoFile("SLZHExtLang.txt");
				if (file == null) return false;
				bytes = File.ReadAllBytes(file);
				type = "text/plain; charset=utf-8";
			} else if (path == "sys/notice/") {
				bytes = Encoding.UTF8.GetBytes("<html><body><h3>Notice</h3><p>Server time " + DateTime.Now.ToString("yyyy-MM-dd HH:mm") +
					". " + Players.Count + " players on this server.</p></body></html>");
				type = "text/html; charset=utf-8";
			} else return false;
			return true;
		}

		/// <summary>The repository's data file of that name (searched from the program's folder upwards
		/// to the folder holding Game.csproj, outside bin/obj).</summary>
		static string FindRepoFile(string name) {
			DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (dir != null && (!File.Exists(Path.Combine(dir.FullName, "Game.csproj")) || dir.FullName.Contains(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar))) dir = dir.Parent;
			if (dir == null) return null;
			return Directory.EnumerateFiles(dir.FullName, name, SearchOption.AllDirectories)
				.FirstOrDefault(f => !f.Contains(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar) &&
					!f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar) && !f.Contains(Path.DirectorySeparatorChar + ".git"));
		}

		/// <summary>A white RGBA PNG, stored without compression (so a picture is over the 1024 bytes
		/// the game takes as a complete cached file).</summary>
		static byte[] BlankPng(int width, int height) {
			MemoryStream raw = new MemoryStream();
			for (int y = 0; y < height; y++) {
				raw.WriteByte(0);
				for (int x = 0; x < width * 4; x++) raw.WriteByte(255);
			}
			byte[] data = raw.ToArray();
			MemoryStream z = new MemoryStream();
			z.WriteByte(0x78); z.WriteByte(0x01);
			for (int pos = 0; pos < data.Length || pos == 0; pos += 65535) {
				int len = Math.Min(65535, data.Length - pos);
				z.WriteByte((byte)(pos + len >= data.Length ? 1 : 0));
				z.WriteByte((byte)len); z.WriteByte((byte)(len >> 8));
				z.WriteByte((byte)~len); z.WriteByte((byte)(~len >> 8));
				z.Write(data, pos, len);
			}
			uint a = 1, b = 0;
			foreach (byte d in data) { a = (a + d) % 65521; b = (b + a) % 65521; }
			WriteBigEndian(z, (b << 16) | a);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			MemoryStream ihdr = new MemoryStream();
			WriteBigEndian(ihdr, (uint)width); WriteBigEndian(ihdr, (uint)height);
			ihdr.Write(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data) {
			WriteBigEndian(s, (uint)data.Length);
			byte[] head = Encoding.ASCII.GetBytes(type);
			s.Write(head); s.Write(data);
			uint crc = 0xFFFFFFFF;
			foreach (byte c in head.Concat(data)) {
				crc ^= c;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteBigEndian(s, ~crc);
		}

		static void WriteBigEndian(Stream s, uint v) {
			s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
		}
	}
}
