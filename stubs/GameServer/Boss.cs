// Stand-in for the game's server: the boss event. A won campaign battle finds a boss for a player
// who has none open; its finder shares it with the allies he fights it beside, who get his invite;
// a won fight kills it (its hit points are the damage), unless it escapes first, and once dead each
// fighter takes his score: his damage with the finder, most-damage and killer bonuses of the config.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	/// <summary>A found boss: Key is its finder's uid and a number ("10001_1"), Level its level in the config's "boss".</summary>
	public class Boss {
		public string Key, Level, Finder, Killer;
		public DateTime Escape;
		/// <summary>The boss's units as CurPveEvent reads them: empty while alive, "dead" once killed.</summary>
		public string Units = string.Empty;
		/// <summary>Damage dealt by uid.</summary>
		public readonly Dictionary<string, int> Hurt = new Dictionary<string, int>();
		/// <summary>The players the finder shared it with, and those who took their score.</summary>
		public readonly HashSet<string> Shared = new HashSet<string>(), Scored = new HashSet<string>();
		/// <summary>Its finder has had it listed.</summary>
		public bool Seen;
	}

	public partial class Server {
		public const int BossEscapeSeconds = 7200, BossHp = 1000;
		/// <summary>The bosses found, by key.</summary>
		public readonly Dictionary<string, Boss> Bosses = new Dictionary<string, Boss>();

		/// <summary>A boss is listed for its finder and those he shared it with: alive until it escapes, dead
		/// until each who hit it took his score.</summary>
		bool BossListed(Boss b, Player p) {
			if (b.Finder != p.Uid && !b.Shared.Contains(p.Uid) || b.Scored.Contains(p.Uid)) return false;
			return b.Units == "dead" ? b.Hurt.ContainsKey(p.Uid) : b.Escape > DateTime.Now;
		}

		bool HasOpenBoss(Player p) { return Bosses.Values.Any(b => b.Finder == p.Uid && BossListed(b, p)); }

		/// <summary>After a won campaign battle: a player with no boss open finds the config's first boss level.</summary>
		bool FindBoss(Player p) {
			if (HasOpenBoss(p)) return false;
			Boss b = new Boss { Key = p.Uid + "_" + (Bosses.Values.Count(x => x.Finder == p.Uid) + 1), Finder = p.Uid,
				Level = ((Dictionary<string, object>)GameData.Config()["boss"]).Keys.First(), Escape = DateTime.Now.AddSeconds(BossEscapeSeconds) };
			Bosses[b.Key] = b;
			return true;
		}

		/// <summary>The bosses listed for the player (each as CurPveEvent reads it) and the invites: the finders of
		/// the others' bosses, as [nickname, element, job] by uid.</summary>
		object BossList(Request r) {
			Player p = r.Player;
			Dictionary<string, object> events = D(), invites = D();
			foreach (Boss b in Bosses.Values.Where(b => BossListed(b, p))) {
				Player finder = Players[b.Finder];
				events[b.Key] = D("id", b.Level, "escape", S(Math.Max(0, (int)(b.Escape - DateTime.Now).TotalSeconds)), "unit", b.Units,
					"finder", L(finder.Uid, finder.Name), "hurt", b.Hurt.ToDictionary(h => h.Key, h => (object)S(h.Value)), "share", b.Shared.Count > 0 ? "true" : "false");
				if (finder == p) b.Seen = true;
				else invites[finder.Uid] = L(finder.Name, S(finder.Element), S(finder.Job));
			}
			return D("rc", "0", "events", events, "invites", invites);
		}

		/// <summary>A boss fight may start on a boss of the player's or shared with him, while it is alive.</summary>
		string BossRefused(Player p, Request r) {
			if (!Bosses.TryGetValue(r.Field("boss_id"), out Boss b) || b.Level != r.Field("tollgate_id") || b.Finder != p.Uid && !b.Shared.Contains(p.Uid)) return "BossNotFound";
			if (b.Units == "dead") return "BossDead";
			return b.Escape > DateTime.Now ? null : "BossEscaped";
		}

		/// <summary>The result of a boss fight: a win kills the boss, its hit points the winner's damage; a loss
		/// deals none. The finder shares the boss with the ally he fought beside, who took part (with no damage of his own).</summary>
		object BossFightResult(Player p, Request r) {
			Boss b = Bosses[p.BossFight];
			p.BossFight = null;
			if (b.Units == "dead") return Fail("BossDead");
			bool win = r.Field("win") == "1";
			b.Hurt[p.Uid] = p.Count(b.Hurt, p.Uid) + (win ? BossHp : 0);
			if (win) { b.Units = "dead"; b.Killer = p.Uid; }
			string ally = r.Field("fid");
			if (b.Finder == p.Uid && ally != p.Uid && Players.ContainsKey(ally)) {
				b.Shared.Add(ally);
				b.Hurt[ally] = p.Count(b.Hurt, ally);
			}
			return Ok(p);
		}

		static double BossBonus(string key) {
			return double.Parse((string)((Dictionary<string, object>)GameData.Config()["base"])[key], System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>A dead boss's score for one who hit it, once: his damage times one plus the bonuses he earned.</summary>
		object BossAward(Request r) {
			Player p = r.Player;
			if (!Bosses.TryGetValue(r.Field("boss_id"), out Boss b) || !BossListed(b, p)) return Fail("BossNotFound");
			if (b.Units != "dead") return Fail("CannotReceived");
			b.Scored.Add(p.Uid);
			bool finder = b.Finder == p.Uid, mvp = b.Hurt[p.Uid] == b.Hurt.Values.Max(), killer = b.Killer == p.Uid;
			double rate = 1 + (finder ? BossBonus("boss_finder") : 0) + (mvp ? BossBonus("boss_mvp") : 0) + (killer ? BossBonus("boss_killer") : 0);
			Dictionary<string, object> d = Ok(p);
			d["score"] = S((int)(b.Hurt[p.Uid] * rate));
			d["finder"] = finder ? "true" : "false";
			d["mvp"] = mvp ? "true" : "false";
			d["killer"] = killer ? "true" : "false";
			return d;
		}
	}
}
