// Stand-in for the game's server: the small fixed game data (player levels, camps and levels,
// parts, items, shop goods) the config pull sends and the handlers use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	public static class GameData {
		public const int MaxLevel = 30, MaxPvpLevel = 10, SpRecover = 360, BpRecover = 1800;
		public const int FreeDrawHours = 24;
		public const int SpPrice = 20, PvpPrice = 10, MopupGem = 10, EliteGem = 20, TgSpCost = 6, BossSpCost = 10, MopupCd = 60;
		public const string Version = "1";
		/// <summary>PvP random award prices (pvp_award_spend): all left at once, and the n-th single open (0 = free).</summary>
		public static readonly int[] PvpAwardOnce = { 0, 10, 20 };
		public const int PvpAwardAll = 30;
		/// <summary>The arena's daily medals by rank range ("min-max", both ends in).</summary>
		public static readonly Dictionary<string, int> PvpDailyBadge = new Dictionary<string, int> { { "1-10", 50 }, { "11-100", 30 }, { "101-100000", 10 } };

		public static int ExpToNext(int level) { return level >= MaxLevel ? 0 : 100 * level; }
		public static int PartExpToNext(int level) { return 50 * level; }
		public static int StarExpToNext(int star) { return 100 * (star + 1); }

		public class PartType {
			public string Key, Base, Name;
			public int Rarity, MaxLevel = 20, SellPrice = 100, DisExp = 20, ChipNeed;
			public bool Driver;
		}

		/// <summary>Part types by key; a chassis key's prefix before "-" is its vehicle type.</summary>
		public static readonly Dictionary<string, PartType> PartTypes = new Dictionary<string, PartType>();
		static void Part(string key, string baseKey, int rarity, int chipNeed) {
			PartTypes[key] = new PartType { Key = key, Base = baseKey, Name = key, Rarity = rarity, ChipNeed = chipNeed, Driver = baseKey == "Driver" };
		}

		/// <summary>An item: its gem price, daily limit, and for a part-upgrade item the exp one gives (value) and the money using one costs (upprice).</summary>
		public class ItemType { public string Key; public int Gem, DailyLimit, Value, UsePrice; }
		public static readonly Dictionary<string, ItemType> Items = new Dictionary<string, ItemType>();

		/// <summary>Camps: stage key → its level ids; each level costs TgSpCost energy.</summary>
		public static readonly Dictionary<string, string[]> Stages = new Dictionary<string, string[]> {
			{ "1", new[] { "1_1", "1_2", "1_3" } },
			{ "2", new[] { "2_1", "2_2", "2_3" } },
		};

		/// <summary>The raid camp R1 (config "instance"), open at all times: a level a difficulty 1..3, with no daily limit.</summary>
		public static readonly string[] RaidLevels = { "R1_1", "R1_2", "R1_3" };

		public const int LevelTimes = 10;
		/// <summary>The sign-in calendar: day n gives 1000 × n money, each seventh day 50 gems instead.</summary>
		public const int DailyAwardDays = 28;
		public static (string type, int amount) DailyAward(int day) { return day % 7 == 0 ? ("gem", 50) : ("money", 1000 * day); }
		public static int LevelMoney(string level) { return 100 * int.Parse(level.Substring(level.IndexOf('_') + 1)); }
		public static int LevelExp(string level) { return 20 * int.Parse(level.Substring(level.IndexOf('_') + 1)); }
		public static string StageOf(string level) { return level.Substring(0, level.IndexOf('_')); }

		public static readonly string[] Goods = { "GEM_60", "GEM_300", "MONTHCARD" };

		/// <summary>The medal exchange: goods key → award type, content ("id,count" for props), medals, exchanges a day.</summary>
		public static readonly Dictionary<string, (string tp, string v, int price, int limit)> Munitions = new Dictionary<string, (string, string, int, int)> {
			{ "1", ("props", "UPART_1,1", 10, 5) }, { "2", ("money", "5000", 20, 3) }, { "3", ("parts", "TANK-M01", 100, 1) },
		};
		/// <summary>The report keys the server sends (user/msg/).</summary>
		static readonly string[] MsgKeys = { "friend_invite", "pvp_defend_lose", "pvp_defend_win", "escort_robbed" };

		static GameData() {
			Part("TANK-T01", "Chassic", 1, 10);
			Part("TANK-T02", "Chassic", 2, 20);
			// The tutorial battle's units (GameManager.Start, game modes 99 and 100).
			foreach (string key in new[] { "AV-SMLT", "TK-HSHT", "TD-LB", "TK-HBMT", "TK-M48A1MT", "TK-T80LT", "TK-T44MT", "AV-T60LT", "TD-SU152", "TK-ISHT" })
				Part(key, "Chassic", 1, 0);
			// The world boss of the game's boss fight test (BossFightTest, game mode 13055).
			Part("BOSS-WBOSS01", "Chassic", 2, 0);
			Part("TANK-G01", "Turret", 1, 10);
			Part("TANK-M01", "Turret", 2, 20);
			Part("TANK-A01", "Accessories1", 1, 10);
			Part("TANK-S01", "Shell", 1, 10);
			Part("DRV-D01", "Driver", 2, 10);
			Items["UPART_1"] = new ItemType { Key = "UPART_1", Gem = 5, DailyLimit = 20, Value = 50, UsePrice = 50 };
			Items["UDRV_1"] = new ItemType { Key = "UDRV_1", Gem = 5, DailyLimit = 20 };
			Items["SP1"] = new ItemType { Key = "SP1", Gem = 10, DailyLimit = 5 };
			Items["SP2"] = new ItemType { Key = "SP2", Gem = 20, DailyLimit = 5 };
			Items["BP1"] = new ItemType { Key = "BP1", Gem = 10, DailyLimit = 5 };
			Items["BP2"] = new ItemType { Key = "BP2", Gem = 20, DailyLimit = 5 };
			Items["VOUCHER_M"] = new ItemType { Key = "VOUCHER_M", Gem = 30, DailyLimit = 10 };
			Items["EPART"] = new ItemType { Key = "EPART", Gem = 5, DailyLimit = 20 };
			Items["SUPERCHIP"] = new ItemType { Key = "SUPERCHIP", Gem = 5, DailyLimit = 20 };
		}

		/// <summary>Purify tiers (config "purify"): cost of one refine (gem, money, EPART items), the rate
		/// several refines at once are charged at, and how far one refine moves a stat (share of its limit).</summary>
		public static readonly Dictionary<string, (int Gem, int Money, int Props, double Sale, double Step)> Purify =
			new Dictionary<string, (int, int, int, double, double)> {
				{ "elementary", (0, 500, 1, 0.9, 0.1) }, { "intermediate", (10, 0, 2, 0.9, 0.2) }, { "advanced", (30, 0, 3, 0.9, 0.3) },
			};

		/// <summary>An equipment's purified stats dmg, hp (multipliers), amr, prc: the template's values and their limits.</summary>
		public static double[] PurifyBase(PartType t) { return new[] { 0, 0.1, 10.0 * t.Rarity, 0 }; }
		public static double[] PurifyLimit(PartType t) { return new[] { 0.5, 0.5, 20.0 * t.Rarity, 20.0 * t.Rarity }; }
		public static readonly string[] PurifyKeys = { "dmg", "hp", "amr", "prc" };

		static string S(long v) { return Server.S(v); }

		/// <summary>The config pull: every table PlayerData.GetNetConfig and its importers read.</summary>
		public static Dictionary<string, object> Config() {
			Dictionary<string, object> levels = new Dictionary<string, object>();
			for (int lv = 0; lv <= MaxLevel; lv++)
				levels[S(lv)] = Server.D("exp", S(ExpToNext(lv)), "pvp", S(200 * lv), "leading", S(10 + lv * 2), "package", S(30 + lv),
					"max_friend", S(10 + lv), "sp_add", S(lv > 0 ? 10 : 0), "attack", "0", "hp", "0", "money", "0",
					"pvp_leading", S(lv), "guild", S(1000 * (lv + 1)), "part_exp", S(PartExpToNext(Math.Max(lv, 1))),
					"spl_badge", S(SupplyBadge(lv)), "spl_sp", S(SupplySp(lv)), "max_mber", S(10 + 5 * lv));

			Dictionary<string, object> stage = new Dictionary<string, object>(), tollgate = new Dictionary<string, object>(), award = new Dictionary<string, object>();
			foreach (KeyValuePair<string, string[]> s in Stages) {
				stage[s.Key] = Server.D("name", "CampName_" + s.Key, "index", S(int.Parse(s.Key) - 1), "tax", "100", "oil", "10");
				award[s.Key] = Server.D("1", Server.D("money", "500"), "2", Server.D("gem", "10"), "3", Server.D("props", "UPART_1,2"));
				for (int i = 0; i < s.Value.Length; i++)
					tollgate[s.Value[i]] = Server.D("stage", s.Key, "index", S(i + 1), "name", "LevelName_" + s.Value[i], "icon", "1",
						"elite", i == 2 ? "1" : "0", "sp", S(TgSpCost), "money", S(LevelMoney(s.Value[i])), "exp", S(LevelExp(s.Value[i])),
						"drop", "C_TANK-T02,C_TANK-G01,C_TANK-S01,P_UPART_1,TANK-G01", "times", S(LevelTimes), "land", "1", "length", "1", "anchor", "0",
						"enemy", string.Join(",", Enumerable.Repeat("TANK-T01", i + 1)), "lv", S(i + 1), "hp", "1,1.5,2", "atk", "1,1.5,2");
			}

			Dictionary<string, object> raid = new Dictionary<string, object>();
			foreach (string l in RaidLevels)
				raid[l] = Server.D("diff", l.Substring(3), "sp", S(TgSpCost), "money", S(LevelMoney(l)), "exp", S(LevelExp(l)), "drop", "TANK-G01",
					"land", "1", "length", "1", "anchor", "0", "enemy", string.Join(",", Enumerable.Repeat("TANK-T01", int.Parse(l.Substring(3)))), "lv", l.Substring(3), "hp", "1,1.5,2", "atk", "1,1.5,2");

			Dictionary<string, object> parts = new Dictionary<string, object>(), teqp = new Dictionary<string, object>();
			foreach (PartType t in PartTypes.Values) {
				Dictionary<string, object> d = Server.D("id", t.Key, "name", t.Name, "base", t.Base, "rarity", S(t.Rarity), "maxlv", S(t.MaxLevel),
					"chip", S(t.ChipNeed), "price", S(t.SellPrice), "disexp", S(t.DisExp), "elv", "0", "elv_max", "3", "ebuff", "", "team", "1",
					"drop", "muni,lucky", "initstar", "0",
					"leading", "5", "hp", t.Base == "Chassic" ? S(300 * t.Rarity) : "0.1", "amr", S(10 * t.Rarity), "spd", "5", "rpm", "90", "country", "1",
					"dmg1", S(30 * t.Rarity), "spd1", "1", "rpm1", "90", "rg1", "20", "jz1", "0.9", "aoe1", "0", "prc1", S(10 * t.Rarity));
				if (t.Base != "Chassic") {
					for (int i = 0; i < PurifyKeys.Length; i++) d[PurifyKeys[i] + "_lim"] = Server.S(PurifyLimit(t)[i]);
					teqp[t.Key] = d;
				} else parts[t.Key] = d;
			}

			Dictionary<string, object> props = new Dictionary<string, object>();
			foreach (ItemType it in Items.Values) props[it.Key] = Server.D("id", it.Key, "coin", "gem", "price", S(it.Gem), "incr", new List<object> { "0", S(it.Gem) },
				"value", S(it.Value), "upprice", S(it.UsePrice));

			Dictionary<string, object> vip = new Dictionary<string, object>();
			for (int v = 0; v <= 5; v++) vip[S(v)] = S(100 * v * v);

			Dictionary<string, object> daily = new Dictionary<string, object>();
			for (int d = 1; d <= DailyAwardDays; d++) daily[S(d)] = Server.D("c_dtype", DailyAward(d).type, "c_dawd", S(DailyAward(d).amount));
			Dictionary<string, object> lvupAward = Server.D("5", Server.L(Server.L("gem", "20")), "10", Server.L(Server.L("gem", "50"), Server.L("props", "UPART_1,5")), "20", Server.L(Server.L("gem", "100")));

			Dictionary<string, object> munitions = new Dictionary<string, object>(), msg = new Dictionary<string, object>(), vipgift = new Dictionary<string, object>();
			foreach (var m in Munitions) munitions[m.Key] = Server.D("tp", m.Value.tp, "v", m.Value.v, "price", S(m.Value.price), "limit", S(m.Value.limit));
			foreach (string k in MsgKeys) msg[k] = Server.D("title", "Msg_" + k + "_Title", "text", "Msg_" + k, "button", "Msg_Go", "scene", k.StartsWith("friend") ? "Menu" : "MainGame");
			for (int v = 1; v <= 5; v++) vipgift[S(v)] = Server.D("tp1", "gem", "v1", S(20 * v), "tp2", "money", "v2", S(5000 * v));

			string today = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "/" + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd");
			Dictionary<string, object> b = Server.D(
				"maxlv", S(MaxLevel), "max_pvp_lv", S(MaxPvpLevel), "mopup_gem", S(MopupGem), "tg_sp_cost", S(TgSpCost), "tg_pve_gem", S(EliteGem),
				"tg_mopup_cd", S(MopupCd), "boss_sp_cost", S(BossSpCost), "draw_mny1", "1000", "draw_mny9", "9000", "draw_gem1", "30", "draw_gem9", "270",
				"draw_voucher", "1", "sk_lvup_allow", "3600", "clear_upcd", "10", "mshop_gem", "20", "sk_clear_cd_gem", "5",
				"service_info", "127.0.0.1", "ext_pkg_gem", "10,10,10", "ext_pkg_size", "5,5,5", "force_tax_gem", "20", "pvp_bp_cost", "1",
				"pvp_clear_cd_gem", "10", "apvp_sp_cost", "5", "sp_recover", S(SpRecover), "bp_recover", S(BpRecover), "hp_power", "0.1",
				"damage_power", "1", "missile_hp", "0.5", "unit_unlock", "1,1,1,3,5,8,10,12,15,18,20,25", "boss_finder", "0.1", "boss_mvp", "0.2",
				"boss_killer", "0.3", "first_rchg", "1,1000", "news", "1", "recharge_actv_time", today, "first_rchg_rate", "2",
				"inviter_code", "1", "ZCSDK", "0", "acc_consume_time", today, "actv_list", "consume", "acc_recharge_time", today);

			return Server.D("base", b, "level", levels, "stage", stage, "tollgate_award", award, "tollgate", tollgate,
				"instance", Server.D("R1", Server.D("levels", raid)),
				"boss", Server.D("boss_1", Server.D("name", "BossName_1", "boss_lv", "10", "land", "1", "length", "1", "anchor", "0",
					"enemy", "TANK-T01", "lv", "1", "hp", "1,1,1", "atk", "1,1,1")),
				"pvp_actv", new Dictionary<string, object>(), "robot_actv", new Dictionary<string, object>(),
				"skill", new Dictionary<string, object>(), "pskill", new Dictionary<string, object>(),
				"part", parts, "teqp", teqp, "suit", new Dictionary<string, object>(),
				"coat", Server.D("c1", Server.D("color", "1,1,1", "money", "0", "vip", "0"), "c2", Server.D("color", "0.8,0.1,0.1", "money", "500", "vip", "0")), "props", props, "dailyaward", daily, "lvup_award", lvupAward,
				"marshal_award", new Dictionary<string, object>(), "vip", vip, "vipgift", vipgift,
				"munitions", munitions,
				"consume_award", Server.D("100", Server.L(Server.L("money", "1000")), "500", Server.L(Server.L("money", "5000"))),
				"recharge_award", Server.D("60", Server.L(Server.L("gem", "10")), "300", Server.L(Server.L("gem", "50"))),
				"msg", msg, "pvp_award_spend", Server.D("all", S(PvpAwardAll), "once", Server.L(PvpAwardOnce.Select(v => S(v)).ToArray())), "purify", Purify.ToDictionary(kv => kv.Key, kv => (object)Server.D("gem", S(kv.Value.Gem), "money", S(kv.Value.Money),
					"props", "EPART," + kv.Value.Props, "large_num_sale", Server.S(kv.Value.Sale))),
				"guild", Server.D("unlock_lv", "10", "maxlv", S(MaxLevel), "create_cost", "gem100,money10000", "invest_money", "10000,10", "invest_gem", "100,10",
					"spl_time", S(SupplyHours), "spl_dkp", S(SupplyDkp)),
				"alms", Server.D("1", AlmsConfig(Alms[1]), "2", AlmsConfig(Alms[2]), "3", AlmsConfig(Alms[3])), "tech", new Dictionary<string, object>(),
				"city", Cities);
		}

		/// <summary>The city map (contralMap, initialCityMes): code (its second character picks the picture) → name, occupation
		/// award (awd_type money/gem/badge, awd) and earning ("s" + amount, "t"/"c" + fraction shown as a percentage).</summary>
		public static readonly Dictionary<string, object> Cities = Server.D(
			"c1", Server.D("name", "Jingzhou", "awd_type", "money", "awd", "5000", "earning", "s500"),
			"c2", Server.D("name", "Xiangyang", "awd_type", "gem", "awd", "50", "earning", "t0.15"),
			"c3", Server.D("name", "Changsha", "awd_type", "badge", "awd", "30", "earning", "c0.1"));

		// ---- guild hall: supply (every SupplyHours, costs SupplyDkp contribution, pays badge and energy by guild level) and alms
		// (1 pays money, 2 and 3 gems; each adds guild exp and contribution) ----
		public const int SupplyHours = 8, SupplyDkp = 10;
		public static int SupplyBadge(int guildLevel) { return 10 * guildLevel; }
		public static int SupplySp(int guildLevel) { return 5 * guildLevel; }
		public static readonly (bool gem, int cost, int exp, int dkp)[] Alms = { default, (false, 1000, 10, 10), (true, 20, 30, 30), (true, 200, 300, 300) };
		static Dictionary<string, object> AlmsConfig((bool gem, int cost, int exp, int dkp) a) { return Server.D("cost", S(a.cost), "exp", S(a.exp), "dkp", S(a.dkp)); }
	}
}
