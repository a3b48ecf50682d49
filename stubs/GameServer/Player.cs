// Stand-in for the game's server: one player's state, kept in memory.
using System;
using System.Collections.Generic;

namespace GameServer {
	/// <summary>A part the player owns; Type names its template in the config: "part" for chassis, "teqp" (Driver true) for the rest.</summary>
	public class Part {
		public string Id;
		public string Type;
		public bool Driver;
		public int Level = 1;
		public int Exp;
		public int Elv;
		public int Star;
		/// <summary>Star exp, from parts of the same template fed to this one (up-star needs the full amount).</summary>
		public int StarExp;
		/// <summary>Equipment's purified dmg, hp, amr, prc (null = the template's, GameData.PurifyBase).</summary>
		public double[] Purified;
		// A new part wears the config's first coat, "c1" (the free one).
		public string Coat = "c1";

		/// <summary>The part as the login's "package"/"tpkg" and the replies' "parts"/"part" carry it.</summary>
		public Dictionary<string, object> ToWeb() {
			GameData.PartType t = GameData.PartTypes[Type];
			Dictionary<string, object> d = Server.D("id", Type, "lv", Server.S(Level), "maxlv", Server.S(t.MaxLevel), "exp", Server.S(Exp),
				"nextexp", Server.S(Level >= t.MaxLevel ? 0 : GameData.PartExpToNext(Level) - Exp), "elv", Server.S(Elv),
				"starlv", Server.S(Star), "starexp", Server.S(StarExp), "nextstarexp", Server.S(GameData.StarExpToNext(Star)),
				"price", Server.S(t.SellPrice * Level), "disexp", Server.S(t.DisExp * Level), "coat", Coat);
			if (Purified != null) for (int i = 0; i < GameData.PurifyKeys.Length; i++) d[GameData.PurifyKeys[i]] = Server.S(Purified[i]);
			return d;
		}

		/// <summary>The part as an action would leave it, for a reply that shows it before or after.</summary>
		public Part Copy() { return (Part)MemberwiseClone(); }
	}

	public class Order {
		public string Id;
		public string GoodsId;
		public string Uid;
		public bool Paid;
	}

	public class Player {
		public string Uid, Token, Udid, Aid = string.Empty, Password = string.Empty;
		public string Name = string.Empty, InviteId = string.Empty, Tutorial = string.Empty, Formation = string.Empty;
		public int Job, Element, Level = 1, Exp, Money = 5000, Gem = 100, Badge, PvpLevel = 1, PvpExp, Vip, VipExp, Elo = 1000;
		public int PvpWin, PvpLose, PvpTries = 5, PvpBought, SpBought, MopupTimes = 10, EliteBought, RechargeTotal, ConsumeTotal;
		public int EscortTimes, RobTimes, EliteBattles;
		/// <summary>Battles fought today per level key.</summary>
		public readonly Dictionary<string, int> LevelBattles = new Dictionary<string, int>();
		public double Sp = 60, Bp = 10;
		public int MaxSp = 100, MaxBp = 10;
		public int[] PackageSize = { 30, 30, 10 };
		public DateTime RegisterTime = DateTime.Now, RegenClock = DateTime.Now, Day = DateTime.Today;
		public DateTime TaxClock = DateTime.Now, AlmsClock = DateTime.MinValue, SupplyClock = DateTime.MinValue;
		public bool PendingRecharge, DailyAwardTaken;
		public int DailyAwardDays;
		public int NextPartId = 1;
		public readonly Dictionary<string, Part> Parts = new Dictionary<string, Part>();
		/// <summary>Unit slot ("0".."11") → slot key ("c", "1".."5") → part id.</summary>
		public readonly Dictionary<string, Dictionary<string, string>> Tanks = new Dictionary<string, Dictionary<string, string>>();
		public readonly Dictionary<string, int> Chips = new Dictionary<string, int>();
		public readonly Dictionary<string, int> Props = new Dictionary<string, int>();
		public readonly Dictionary<string, int> BoughtToday = new Dictionary<string, int>();
		/// <summary>Level id → stars earned.</summary>
		public readonly Dictionary<string, int> Tollgate = new Dictionary<string, int>();
		/// <summary>Awards already taken, by a key naming the award ("stage:1:2", "task:3", "lv:10", ...).</summary>
		public readonly HashSet<string> AwardsTaken = new HashSet<string>();
		public readonly List<string> Friends = new List<string>();
		public readonly List<string> FriendApplies = new List<string>();
		public readonly List<string> Feedback = new List<string>();
		public readonly Dictionary<string, int> TaskProgress = new Dictionary<string, int>();
		public Dictionary<string, string> PurifyPending;
		/// <summary>The level started last (instance/preprocess/), until its result comes.</summary>
		public string Battle;
		/// <summary>The boss key of the boss fight started last, until its result comes.</summary>
		public string BossFight;
		public DateTime? EscortStart;
		/// <summary>The robbers of the running transport still to meet on its way, and the robberies that stand (fled from or fights lost).</summary>
		public readonly List<string> EscortRobbers = new List<string>();
		public int EscortLost;
		public int GuildDkp;
		/// <summary>The random awards left to take after a PvP battle.</summary>
		public List<Dictionary<string, object>> PvpAwards;
		public DateTime LastLogin = DateTime.Now, PvpCdUntil = DateTime.MinValue, MopupCdUntil = DateTime.MinValue;
		/// <summary>When the next free gem draw and free voucher draw come (MinValue = now).</summary>
		public DateTime FreeGemDrawAt = DateTime.MinValue, FreeVoucherDrawAt = DateTime.MinValue;
		public int RobotScore;
		/// <summary>Labour: factory index ("0".."2") → uid of the slave working there; Owner = uid of the player holding this one ("" = free).</summary>
		public readonly Dictionary<string, string> Slaves = new Dictionary<string, string>();
		public string Owner = string.Empty;
		/// <summary>Labour history (occupy/history/) and reports (user/msg/), newest first; NewMsg until the reports are read.</summary>
		public readonly List<object> History = new List<object>(), Messages = new List<object>();
		public bool NewMsg;
		/// <summary>The random daily task: its key, rarity, the count it started from, free redraws and tasks left today.</summary>
		public string RandomTask;
		public int RandomRarity, RandomBase, RandomFree = 2, RandomRemain = 3;

		/// <summary>Energy and battle energy regain one point per GameData.SpRecover / BpRecover seconds
		/// up to the cap; a new day resets the daily counts.</summary>
		public void Regen(DateTime now) {
			double seconds = (now - RegenClock).TotalSeconds;
			if (seconds > 0) {
				if (Sp < MaxSp) Sp = Math.Min(MaxSp, Sp + seconds / GameData.SpRecover);
				if (Bp < MaxBp) Bp = Math.Min(MaxBp, Bp + seconds / GameData.BpRecover);
				RegenClock = now;
			}
			if (now.Date != Day) {
				Day = now.Date;
				PvpTries = 5; PvpBought = 0; SpBought = 0; MopupTimes = 10; EliteBought = 0; EscortTimes = 0; RobTimes = 0; RandomFree = 2; RandomRemain = 3;
				BoughtToday.Clear();
				LevelBattles.Clear();
				EliteBattles = 0;
				DailyAwardTaken = false;
				AwardsTaken.RemoveWhere(k => k.StartsWith("daily:"));
			}
		}

		public Part AddPart(string type) {
			Part p = new Part { Id = Server.S(NextPartId++), Type = type, Driver = GameData.PartTypes[type].Base != "Chassic" };
			Parts[p.Id] = p;
			return p;
		}

		/// <summary>Adds exp and raises the level while the exp reaches the next level's need.</summary>
		public int AddExp(int exp) {
			int levels = 0;
			Exp += exp;
			while (Level < GameData.MaxLevel && Exp >= GameData.ExpToNext(Level)) {
				Exp -= GameData.ExpToNext(Level);
				Level++;
				levels++;
			}
			return levels;
		}

		/// <summary>Gives an award as the config writes one: money or gem (an amount), parts (a part key) or
		/// props ("id,count"); returns the part given, if any.</summary>
		public Part Give(string type, string value) {
			if (type == "money") Money += int.Parse(value);
			else if (type == "gem") Gem += int.Parse(value);
			else if (type == "parts") return AddPart(value);
			else { string[] kv = value.Split(','); Props[kv[0]] = Count(Props, kv[0]) + (kv.Length > 1 ? int.Parse(kv[1]) : 1); }
			return null;
		}

		public int Count(Dictionary<string, int> d, string key) { return d.TryGetValue(key, out int v) ? v : 0; }
		public bool PartEquipped(string id) {
			foreach (Dictionary<string, string> t in Tanks.Values) if (t.ContainsValue(id)) return true;
			return false;
		}
	}
}
