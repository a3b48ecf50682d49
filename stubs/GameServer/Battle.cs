// Stand-in for the game's server: levels and battles — level start and result, camp chests,
// elite battles, sweep, PvP, tax and the city map.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	public partial class Server {
		static Dictionary<string, object> Tollgates() { return (Dictionary<string, object>)GameData.Config()["tollgate"]; }
		static bool IsElite(string level) { return (string)((Dictionary<string, object>)Tollgates()[level])["elite"] == "1"; }

		bool LevelOpen(Player p, string level) {
			if (!GameData.Stages.TryGetValue(GameData.StageOf(level), out string[] levels)) return false;
			int index = Array.IndexOf(levels, level);
			if (index < 0) return false;
			if (index > 0) return p.Count(p.Tollgate, levels[index - 1]) > 0;
			string stage = GameData.StageOf(level);
			string[] prev = GameData.Stages.TryGetValue(S(int.Parse(stage) - 1), out string[] pl) ? pl : null;
			return prev == null || p.Count(p.Tollgate, prev.Last(l => !IsElite(l))) > 0;
		}

		/// <summary>Starts a level: it must be open, with battles left today and energy for it (an elite
		/// level also takes one of the day's elite battles, and the reply gives those left); an ally fid
		/// comes back as helper. With boss_id (a boss event) the level is one of the config's "boss"
		/// levels, the boss must be open to the player, and it costs the boss energy; a raid level is
		/// always open.</summary>
		object InstancePreprocess(Request r) {
			Player p = r.Player;
			string level = r.Field("tollgate_id");
			bool boss = r.Field("boss_id").Length > 0, raid = !boss && GameData.RaidLevels.Contains(level);
			object t = null;
			if (!raid && !(boss ? (Dictionary<string, object>)GameData.Config()["boss"] : Tollgates()).TryGetValue(level, out t)) return Fail("TollgateNotFound");
			if (!boss && !raid && !LevelOpen(p, level)) return Fail("TollgateLocked");
			if (!boss && !raid && p.Count(p.LevelBattles, level) >= GameData.LevelTimes) return Fail("TimesNotEnough");
			bool elite = !boss && !raid && (string)((Dictionary<string, object>)t)["elite"] == "1";
			if (elite && p.EliteBattles >= 3 + 3 * p.EliteBought) return Fail("TimesNotEnough");
			int cost = boss ? GameData.BossSpCost : GameData.TgSpCost;
			if (p.Sp < cost) return Fail("SpNotEnough");
			if (boss && BossRefused(p, r) is string refused) return Fail(refused);
			p.Sp -= cost;
			if (!boss) p.LevelBattles[level] = p.Count(p.LevelBattles, level) + 1;
			if (elite) p.EliteBattles++;
			p.Battle = level;
			p.BossFight = boss ? r.Field("boss_id") : null;
			Dictionary<string, object> d = Ok(p);
			if (elite) d["elite_info"] = L(S(3 + 3 * p.EliteBought - p.EliteBattles), S(GameData.EliteGem));
			if (r.Field("fid").Length > 0 && Players.TryGetValue(r.Field("fid"), out Player ally))
				d["helper"] = D("uid", ally.Uid, "nickname", ally.Name, "level", S(ally.Level), "element", S(ally.Element),
					"tank", ally.Tanks.Count > 0 ? TankWeb(ally, ally.Tanks.Keys.First()) : D(), "is_friend", p.Friends.Contains(ally.Uid) ? "true" : "false");
			return d;
		}

		/// <summary>A unit with its parts inlined: slot key → part (as the login's package entries).</summary>
		Dictionary<string, object> TankWeb(Player p, string tankId) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (KeyValuePair<string, string> slot in p.Tanks[tankId])
				if (p.Parts.TryGetValue(slot.Value, out Part part)) d[slot.Key] = part.ToWeb();
			return d;
		}

		/// <summary>The result of the level started last: star 1..3 wins (money, exp, a part and the shards of its drop list, and a boss for one who
		/// has none open), 0 loses. A boss fight's result goes to BossFightResult.</summary>
		object InstancePostprocess(Request r) {
			Player p = r.Player;
			string level = r.Field("tollgate_id");
			if (p.Battle == null || p.Battle != level) return Fail("NoBattle");
			p.Battle = null;
			if (p.BossFight != null) return BossFightResult(p, r);
			int star = Math.Clamp(r.Int("star"), 0, 3);
			Dictionary<string, object> d;
			if (star == 0) {
				d = Ok(p);
			} else {
				int money = GameData.LevelMoney(level), exp = GameData.LevelExp(level);
				if (!GameData.RaidLevels.Contains(level)) p.Tollgate[level] = Math.Max(star, p.Count(p.Tollgate, level));
				p.Money += money;
				int levelsUp = p.AddExp(exp);
				Part drop = p.AddPart("TANK-G01");
				d = Ok(p);
				d["money_add"] = S(money);
				d["exp_add"] = S(exp);
				if (levelsUp > 0) d["lv_up"] = S(levelsUp);
				d["parts"] = D(drop.Id, drop.ToWeb());
				DropChips(p, level, 1, d);
			}
			if (star > 0 && FindBoss(p)) d["newboss"] = "true";
			return d;
		}

		const int ChipDrop = 2;

		/// <summary>The shards a level's drop list names ("C_" and the part key), ChipDrop of each a won run; the
		/// reply's chips give the counts held.</summary>
		static void DropChips(Player p, string level, int runs, Dictionary<string, object> d) {
			if (!Tollgates().TryGetValue(level, out object t)) return;
			foreach (string e in ((string)((Dictionary<string, object>)t)["drop"]).Split(','))
				if (e.StartsWith("C_")) p.Chips[e.Substring(2)] = p.Count(p.Chips, e.Substring(2)) + ChipDrop * runs;
			d["chips"] = Counts(p.Chips);
		}

		/// <summary>A camp chest (stage, award_no 1..3) needs a third, two thirds or all of the stars of the
		/// camp's normal levels and is taken once.</summary>
		object TollgateAward(Request r) {
			Player p = r.Player;
			string stage = r.Field("stage");
			int no = r.Int("award_no");
			if (!GameData.Stages.TryGetValue(stage, out string[] levels) || no < 1 || no > 3) return Fail("ParamError");
			string[] normal = levels.Where(l => !IsElite(l)).ToArray();
			if (normal.Sum(l => p.Count(p.Tollgate, l)) < normal.Length * no) return Fail("StarNotEnough");
			if (!p.AwardsTaken.Add("stage:" + stage + ":" + no)) return Fail("CannotReceived");
			Dictionary<string, object> d;
			if (no == 1) { p.Money += 500; d = Ok(p); d["money_add"] = "500"; }
			else if (no == 2) { p.Gem += 10; d = Ok(p); d["gem_add"] = "10"; }
			else { p.Props["UPART_1"] = p.Count(p.Props, "UPART_1") + 2; d = Ok(p); d["props"] = Counts(p.Props); }
			return d;
		}

		/// <summary>Three more elite battles today for gems; at most VIP level + 1 purchases a day.</summary>
		object EliteExtend(Request r) {
			Player p = r.Player;
			if (p.EliteBought > p.Vip) return Fail("VipLimit");
			if (p.Gem < GameData.EliteGem) return Fail("GemNotEnough");
			p.Gem -= GameData.EliteGem;
			p.EliteBought++;
			Dictionary<string, object> d = Ok(p);
			d["elite_info"] = L(S(3 + 3 * p.EliteBought - p.EliteBattles), S(GameData.EliteGem));
			return d;
		}

		/// <summary>Sweep income per run: the best normal level won so far.</summary>
		string BestLevel(Player p) {
			return p.Tollgate.Keys.Where(k => !IsElite(k)).OrderBy(k => GameData.StageOf(k).Length).ThenBy(k => k).LastOrDefault();
		}

		object MopupInfo(Request r) {
			Player p = r.Player;
			string best = BestLevel(p);
			return D("rc", "0", "exp_earning", S(best == null ? 0 : GameData.LevelExp(best)), "money_earning", S(best == null ? 0 : GameData.LevelMoney(best)),
				"sp_expend", S(GameData.TgSpCost), "remain_times", S(p.MopupTimes));
		}

		/// <summary>Runs the sweep "times" times on the level sent (tollgate_id: a level won, whose battles today
		/// it takes, then cooling down) or else on the best level won: energy per run, money, exp and shards per run.</summary>
		object Mopup(Request r) {
			Player p = r.Player;
			string level = r.Field("tollgate_id");
			string best = level.Length > 0 ? level : BestLevel(p);
			int times = Math.Max(1, r.Int("times"));
			if (best == null || !p.Tollgate.ContainsKey(best)) return Fail("TollgateLocked");
			if (times > p.MopupTimes) return Fail("TimesNotEnough");
			if (p.Sp < times * GameData.TgSpCost) return Fail("SpNotEnough");
			if (level.Length > 0) {
				if (DateTime.Now < p.MopupCdUntil) return Fail("InCd");
				if (p.Count(p.LevelBattles, level) + times > GameData.LevelTimes) return Fail("TimesNotEnough");
				p.LevelBattles[level] = p.Count(p.LevelBattles, level) + times;
				p.MopupCdUntil = DateTime.Now.AddSeconds(GameData.MopupCd);
			}
			p.Sp -= times * GameData.TgSpCost;
			p.MopupTimes -= times;
			int money = times * GameData.LevelMoney(best), exp = times * GameData.LevelExp(best);
			p.Money += money;
			p.AddExp(exp);
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(money);
			d["exp_add"] = S(exp);
			d["remain_times"] = S(p.MopupTimes);
			DropChips(p, best, times, d);
			return d;
		}

		/// <summary>More sweeps: base.mopup_gem gems each.</summary>
		object BuyMopup(Request r) {
			Player p = r.Player;
			int times = Math.Max(1, r.Int("times"));
			if (p.Gem < GameData.MopupGem * times) return Fail("GemNotEnough");
			p.Gem -= GameData.MopupGem * times;
			p.MopupTimes += times;
			Dictionary<string, object> d = Ok(p);
			d["remain_times"] = S(p.MopupTimes);
			return d;
		}

		object MopupClearCd(Request r) {
			Player p = r.Player;
			if (p.Gem < GameData.EliteGem) return Fail("GemNotEnough");
			p.Gem -= GameData.EliteGem;
			p.MopupCdUntil = DateTime.Now;
			Dictionary<string, object> d = Ok(p);
			d["mopup_cd"] = "0";
			return d;
		}

		/// <summary>The arena's ranking: the other players with their rank (elo), and the daily award by rank range.</summary>
		object PvpList(Request r) {
			Dictionary<string, object> list = new Dictionary<string, object>();
			foreach (Player f in Players.Values.Where(x => x != r.Player)) list[f.Uid] = FriendInfo(f, r.Player);
			return D("rc", "0", "list", list, "reward", GameData.PvpDailyBadge.ToDictionary(kv => kv.Key, kv => (object)L(L("badge", S(kv.Value)))));
		}

		/// <summary>A PvP battle starts: it takes a try and the battle energy.</summary>
		object PvpPreprocess(Request r) {
			Player p = r.Player;
			if (r.Path == "pvp/preprocess2/") {
				if (DateTime.Now < p.PvpCdUntil) return Fail("InCd");
				if (p.PvpTries <= 0) return Fail("TimesNotEnough");
				if (p.Bp < 1) return Fail("BpNotEnough");
				p.PvpTries--;
				p.Bp -= 1;
			} else {
				if (p.Sp < 5) return Fail("SpNotEnough");
				p.Sp -= 5;
			}
			return Ok(p);
		}

		/// <summary>Takes the next PvP random award (recv_type once) or all left (all), at the pvp_award_spend gem price.</summary>
		object PvpAward(Request r) {
			Player p = r.Player;
			if (p.PvpAwards == null || p.PvpAwards.Count == 0) return Fail("CannotReceived");
			int n = r.Field("recv_type") == "all" ? p.PvpAwards.Count : 1;
			int price = r.Field("recv_type") == "all" ? GameData.PvpAwardAll : GameData.PvpAwardOnce[GameData.PvpAwardOnce.Length - p.PvpAwards.Count];
			if (p.Gem < price) return Fail("GemNotEnough");
			p.Gem -= price;
			for (int i = 0; i < n; i++) {
				Dictionary<string, object> a = p.PvpAwards[0];
				p.PvpAwards.RemoveAt(0);
				p.Give((string)a["type"], (string)a["awd"]);
			}
			Dictionary<string, object> d = Ok(p);
			d["props"] = Counts(p.Props);
			return d;
		}

		/// <summary>A PvP result against fid (arena, PvP event, robot event): a win moves score (elo) from the
		/// loser to the winner and gives PvP exp and medals (badge); the win leaves a random award to take;
		/// the arena then cools down 10 minutes. The opponent gets a report.</summary>
		object PvpPostprocess(Request r) {
			Player p = r.Player;
			if (!Players.TryGetValue(r.Field("fid"), out Player f) || f == p) return Fail("UserNotFound");
			bool win = r.Field("win") == "1", arena = r.Path == "pvp/postprocess2/", robot = r.Path == "pvp/actv/pvp_robot_postprocess2/";
			int elo = robot ? 0 : 16, badge = win ? 10 : 2;
			p.Elo += win ? elo : -elo;
			f.Elo += win ? -elo : elo;
			if (win) p.PvpWin++; else p.PvpLose++;
			if (robot && win) p.RobotScore += 10;
			p.Badge += badge;
			p.PvpExp += win ? 20 : 5;
			while (p.PvpLevel < GameData.MaxPvpLevel && p.PvpExp >= 200 * p.PvpLevel) p.PvpExp -= 200 * p.PvpLevel++;
			if (arena) p.PvpCdUntil = DateTime.Now.AddMinutes(10);
			if (!robot) AddMsg(f, win ? "pvp_defend_lose" : "pvp_defend_win", D("uname", L(p.Name)));
			Dictionary<string, object> d = Ok(p);
			d["elo"] = S(p.Elo);
			d["rank"] = S(Rank(p));
			d["pvp_exp"] = S(p.PvpExp);
			d["pvp_level"] = S(p.PvpLevel);
			d["pvp_cd"] = S(Math.Max(0, (int)(p.PvpCdUntil - DateTime.Now).TotalSeconds));
			d["elo_chg"] = S(win ? elo : -elo);
			d["badge_chg"] = S(badge);
			if (win) {
				p.PvpAwards = new List<Dictionary<string, object>> {
					D("type", "money", "awd", "500"), D("type", "gem", "awd", "5"), D("type", "props", "awd", "UPART_1,1"),
				};
				d["pvp_award"] = D("0", p.PvpAwards[0], "1", p.PvpAwards[1], "2", p.PvpAwards[2]);
			}
			return d;
		}

		/// <summary>Clears the arena cooldown for base.pvp_clear_cd_gem gems.</summary>
		object PvpClearCd(Request r) {
			Player p = r.Player;
			if (DateTime.Now >= p.PvpCdUntil) return Fail("NotInCd");
			if (p.Gem < 10) return Fail("GemNotEnough");
			p.Gem -= 10;
			p.ConsumeTotal += 10;
			p.PvpCdUntil = DateTime.MinValue;
			Dictionary<string, object> d = Ok(p);
			d["pvp_cd"] = "0";
			return d;
		}

		/// <summary>The world boss: money by the damage dealt (a tenth of it, 5000 at most).</summary>
		object BossPostprocess(Request r) {
			Player p = r.Player;
			int money = Math.Clamp(r.Int("damage") / 10, 0, 5000);
			p.Money += money;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(money);
			return d;
		}

		// ---- tax: each fully starred camp yields its tax and oil per hour since the last collection, up to 24 hours ----

		int[] TaxDue(Player p) {
			double hours = Math.Min(24, (DateTime.Now - p.TaxClock).TotalHours);
			int full = GameData.Stages.Count(s => s.Value.All(l => p.Count(p.Tollgate, l) >= 3));
			return new[] { (int)(hours * 100 * full), (int)(hours * 10 * full), 2400 * full, 240 * full };
		}

		object GetTax(Request r) {
			Player p = r.Player;
			int[] due = TaxDue(p);
			return D("rc", "0", "money_tax", S(due[0]), "sp_tax", S(due[1]), "all_tax", L(S(due[2]), S(due[3])), "force", L(S(due[2] / 4), S(3 - p.Count(p.BoughtToday, "force_tax"))));
		}

		object Tax(Request r) {
			Player p = r.Player;
			int[] due = TaxDue(p);
			p.Money += due[0];
			p.Sp += due[1];
			p.TaxClock = DateTime.Now;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(due[0]);
			return d;
		}

		/// <summary>A forced levy: a quarter of the daily cap for gems, three times a day.</summary>
		object ForceTax(Request r) {
			Player p = r.Player;
			int used = p.Count(p.BoughtToday, "force_tax");
			if (used >= 3) return Fail("TimesNotEnough");
			if (p.Gem < 20) return Fail("GemNotEnough");
			p.Gem -= 20;
			p.BoughtToday["force_tax"] = used + 1;
			int money = TaxDue(p)[2] / 4;
			p.Money += money;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(money);
			return d;
		}

		// ---- city map: cities held by guilds; the stand-in's one guild holds none, so every city is unowned ----

		static readonly string[] Cities = GameData.Cities.Keys.ToArray();

		object CityInfo(Request r) {
			Dictionary<string, object> d = D("rc", "0");
			foreach (string c in Cities) d[c] = L(string.Empty, "1");
			return d;
		}

		/// <summary>A city's ranking: guilds (none) and the players by power.</summary>
		object CityRefresh(Request r) {
			if (!Cities.Contains(r.Field("cid"))) return Fail("ParamError");
			List<object> users = Players.Values.OrderByDescending(x => x.Level).Take(5).Select(x => (object)L(x.Name, S(100 * x.Tanks.Count))).ToList();
			return D("rc", "0", "guilds", L(), "users", users);
		}

		/// <summary>The opponent for a city war: the strongest other player; the war takes 2 battle energy.</summary>
		object CityWarPrepare(Request r) {
			Player p = r.Player;
			Player enemy = Players.Values.Where(x => x != p).OrderByDescending(x => x.Level).FirstOrDefault();
			if (enemy == null) return Fail("NoEnemy");
			if (p.Bp < 2) return Fail("BpNotEnough");
			p.Bp -= 2;
			p.Battle = "city:" + enemy.Uid;
			Dictionary<string, object> d = Ok(p);
			d["infos"] = FriendInfo(enemy, p);
			d["enemy"] = BattleData(enemy);
			return d;
		}

		/// <summary>The result of the city war prepared last: a win gives 1000 money and 5 medals.</summary>
		object CityWarPostprocess(Request r) {
			Player p = r.Player;
			if (p.Battle == null || !p.Battle.StartsWith("city:")) return Fail("NoBattle");
			p.Battle = null;
			bool win = r.Field("win") == "1";
			if (win) { p.Money += 1000; p.Badge += 5; }
			Dictionary<string, object> d = Ok(p);
			if (win) d["money_add"] = "1000";
			return d;
		}
	}
}
