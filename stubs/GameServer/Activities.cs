// Stand-in for the game's server: missions and daily missions, level-up awards, recharge and
// consume activities, the novice (seven-day) gifts and feedback.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	public partial class Server {
		/// <summary>Missions: key → (target, what is counted, award money, award gems).</summary>
		static readonly Dictionary<string, (int target, string count, int money, int gem)> Missions = new Dictionary<string, (int, string, int, int)> {
			{ "1", (1, "level", 1000, 0) }, { "2", (5, "level", 5000, 20) }, { "3", (3, "stars", 2000, 10) },
		};
		static readonly Dictionary<string, (int target, string count, int money, int gem)> DailyMissions = new Dictionary<string, (int, string, int, int)> {
			{ "101", (1, "battles", 500, 0) }, { "102", (3, "battles", 1000, 5) },
		};

		int MissionCount(Player p, string count) {
			if (count == "level") return p.Level;
			if (count == "stars") return p.Tollgate.Values.Sum();
			if (count == "pvp") return p.PvpWin;
			return p.LevelBattles.Values.Sum();
		}

		object MissionList(Player p, Dictionary<string, (int target, string count, int money, int gem)> list, string prefix) {
			Dictionary<string, object> doing = new Dictionary<string, object>(), done = new Dictionary<string, object>();
			foreach (var m in list) {
				if (p.AwardsTaken.Contains(prefix + m.Key)) continue;
				int cur = Math.Min(m.Value.target, MissionCount(p, m.Value.count));
				Dictionary<string, object> award = D("tp1", "money", "v1", S(m.Value.money));
				if (m.Value.gem > 0) { award["tp2"] = "gem"; award["v2"] = S(m.Value.gem); }
				(cur >= m.Value.target ? done : doing)[m.Key] = D("info", "Mission_" + m.Key, "count", L(S(cur), S(m.Value.target)),
					"award", award, "link", L("0", string.Empty));
			}
			return D("rc", "0", "doing", doing, "finished", done);
		}
		object TaskList(Request r) { return MissionList(r.Player, Missions, "task:"); }
		/// <summary>The daily missions sit at the top level of the reply, keyed by mission id.</summary>
		object DailyMissionList(Request r) {
			Dictionary<string, object> list = (Dictionary<string, object>)MissionList(r.Player, DailyMissions, "daily:task:");
			Dictionary<string, object> d = D("rc", "0");
			foreach (string part in new[] { "doing", "finished" })
				foreach (var m in (Dictionary<string, object>)list[part]) d[m.Key] = m.Value;
			return d;
		}

		/// <summary>A finished mission's award, taken once.</summary>
		object MissionAward(Player p, Dictionary<string, (int target, string count, int money, int gem)> list, string prefix, string id) {
			if (!list.TryGetValue(id, out var m)) return Fail("TaskNotFound");
			if (MissionCount(p, m.count) < m.target) return Fail("TaskNotFinished");
			if (!p.AwardsTaken.Add(prefix + id)) return Fail("CannotReceived");
			p.Money += m.money;
			p.Gem += m.gem;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(m.money);
			if (m.gem > 0) d["gem_add"] = S(m.gem);
			return d;
		}
		object TaskAward(Request r) { return MissionAward(r.Player, Missions, "task:", r.Field("task_id")); }
		object DailyMissionAward(Request r) { return MissionAward(r.Player, DailyMissions, "daily:task:", r.Field("mission_id").Length > 0 ? r.Field("mission_id") : r.Field("task_id")); }

		/// <summary>The level-up award of award_lv (5, 10, 20), once the player has the level, taken once.</summary>
		object LevelAward(Request r) {
			Player p = r.Player;
			int lv = r.Int("award_lv");
			int gem = lv == 5 ? 20 : lv == 10 ? 50 : lv == 20 ? 100 : 0;
			if (gem == 0) return Fail("ParamError");
			if (p.Level < lv) return Fail("LevelNotEnough");
			if (!p.AwardsTaken.Add("lv:" + lv)) return Fail("CannotReceived");
			p.Gem += gem;
			Dictionary<string, object> d = Ok(p);
			d["gem_add"] = S(gem);
			if (lv == 10) {
				p.Props["UPART_1"] = p.Count(p.Props, "UPART_1") + 5;
				d["props"] = Counts(p.Props);
			}
			return d;
		}

		/// <summary>Recharge activity: gems recharged so far and the awards taken (by their recharge step).</summary>
		object RechargeState(Request r) {
			Player p = r.Player;
			return D("rc", "0", "rchg", S(p.RechargeTotal),
				"recv", L(p.AwardsTaken.Where(a => a.StartsWith("rchg:")).Select(a => (object)a.Substring(5)).ToArray()));
		}

		/// <summary>The award of recharge step "recharge" (gems recharged), once reached, taken once.</summary>
		object RechargeAward(Request r) {
			Player p = r.Player;
			string step = r.Field("recharge");
			if (!int.TryParse(step, out int need) || need <= 0) return Fail("ParamError");
			if (p.RechargeTotal < need) return Fail("CannotReceived");
			if (!p.AwardsTaken.Add("rchg:" + step)) return Fail("CannotReceived");
			p.Gem += need / 6;
			Dictionary<string, object> d = Ok(p);
			d["gem_add"] = S(need / 6);
			return d;
		}

		/// <summary>The award of consume step "spend" (gems spent), once reached, taken once.</summary>
		object ConsumeAward(Request r) {
			Player p = r.Player;
			string step = r.Field("spend");
			if (!int.TryParse(step, out int need) || need <= 0) return Fail("CannotReceived");
			if (p.ConsumeTotal < need || !p.AwardsTaken.Add("spend:" + step)) return Fail("CannotReceived");
			p.Money += 10 * need;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(10 * need);
			return d;
		}

		// ---- novice gifts: day n (1..7 since register) can be taken once ----

		static object[] NoviceStatus(Player p) {
			int days = (DateTime.Today - p.RegisterTime.Date).Days + 1;
			return Enumerable.Range(1, 7).Select(d => (object)(p.AwardsTaken.Contains("novice:" + d) ? "2" : d <= days ? "1" : "0")).ToArray();
		}

		object NoviceGiftInfo(Request r) {
			Dictionary<string, object> d = D("rc", "0");
			for (int day = 1; day <= 7; day++)
				d[S(day)] = D("tp1", "money", "v1", S(1000 * day), "tp2", "gem", "v2", S(5 * day), "tp3", "props", "v3", "UPART_1," + day);
			return d;
		}

		object NoviceGiftRecv(Request r) {
			Player p = r.Player;
			int day = r.Int("award_days");
			if (day < 1 || day > 7) return Fail("ParamError");
			if ((string)NoviceStatus(p)[day - 1] != "1") return Fail("CannotReceived");
			p.AwardsTaken.Add("novice:" + day);
			p.Money += 1000 * day;
			p.Gem += 5 * day;
			p.Props["UPART_1"] = p.Count(p.Props, "UPART_1") + day;
			Dictionary<string, object> d = Ok(p);
			d["props"] = Counts(p.Props);
			d["novice_gift_status"] = L(NoviceStatus(p));
			return d;
		}

		// ---- the random daily task: one drawn task at a time; free or paid redraws, more tasks for gems ----

		static readonly Dictionary<string, (int target, string count, string link)> RandomTasks = new Dictionary<string, (int, string, string)> {
			{ "r_1", (3, "battles", "LevelSelect") }, { "r_2", (2, "pvp", "Menu") }, { "r_3", (3, "stars", "LevelSelect") },
		};

		void DrawRandomTask(Player p) {
			p.RandomTask = RandomTasks.Keys.ElementAt(Random.Shared.Next(RandomTasks.Count));
			p.RandomRarity = Random.Shared.Next(3);
			p.RandomBase = MissionCount(p, RandomTasks[p.RandomTask].count);
		}

		/// <summary>The task's award: money 500 × (rarity + 1), plus 5 gems × rarity.</summary>
		static (int money, int gem) RandomAward(Player p) { return (500 * (p.RandomRarity + 1), 5 * p.RandomRarity); }

		Dictionary<string, object> RandomState(Player p, Dictionary<string, object> d) {
			if (p.RandomTask == null) DrawRandomTask(p);
			var t = RandomTasks[p.RandomTask];
			(int money, int gem) = RandomAward(p);
			Dictionary<string, object> award = D("tp1", "money", "v1", S(money));
			if (gem > 0) { award["tp2"] = "gem"; award["v2"] = S(gem); }
			d["task_id"] = p.RandomTask;
			d["task"] = D("info", "RandomTask_" + p.RandomTask, "count", L(S(Math.Min(t.target, MissionCount(p, t.count) - p.RandomBase)), S(t.target)),
				"award", award, "link", L("4", t.link));
			d["rarity"] = S(p.RandomRarity);
			d["free"] = S(p.RandomFree);
			d["remain"] = S(p.RandomRemain);
			return d;
		}

		object RandomInfo(Request r) { return RandomState(r.Player, D("rc", "0")); }

		/// <summary>value "1" uses a free redraw, "0" pays 10 gems.</summary>
		object RandomRefresh(Request r) {
			Player p = r.Player;
			if (r.Field("value") == "1") {
				if (p.RandomFree <= 0) return Fail("TimesNotEnough");
				p.RandomFree--;
			} else {
				if (p.Gem < 10) return Fail("GemNotEnough");
				p.Gem -= 10;
				p.ConsumeTotal += 10;
			}
			DrawRandomTask(p);
			return RandomState(p, Ok(p));
		}

		/// <summary>One more task today for 20 gems.</summary>
		object RandomMore(Request r) {
			Player p = r.Player;
			if (p.Gem < 20) return Fail("GemNotEnough");
			p.Gem -= 20;
			p.ConsumeTotal += 20;
			p.RandomRemain++;
			return RandomState(p, Ok(p));
		}

		/// <summary>The award of the finished task value; the next task is drawn and shown.</summary>
		object RandomAwardRecv(Request r) {
			Player p = r.Player;
			if (p.RandomTask == null || r.Field("value") != p.RandomTask) return Fail("TaskNotFound");
			var t = RandomTasks[p.RandomTask];
			if (MissionCount(p, t.count) - p.RandomBase < t.target) return Fail("TaskNotFinished");
			if (p.RandomRemain <= 0) return Fail("TimesNotEnough");
			(int money, int gem) = RandomAward(p);
			p.Money += money;
			p.Gem += gem;
			p.RandomRemain--;
			DrawRandomTask(p);
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(money);
			if (gem > 0) d["gem_add"] = S(gem);
			return RandomState(p, d);
		}

		// ---- reports and gifts ----

		/// <summary>A report: [time, message key of the config's "msg", parameters].</summary>
		static void AddMsg(Player to, string key, Dictionary<string, object> parameters) {
			to.Messages.Insert(0, L(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"), key, parameters));
			to.NewMsg = true;
		}

		object UserMsg(Request r) {
			r.Player.NewMsg = false;
			return D("rc", "0", "list", r.Player.Messages.Take(30).ToList());
		}

		/// <summary>The gifts not taken yet (the one inbox gift user/receive/gift/ gives).</summary>
		object GiftList(Request r) {
			Dictionary<string, object> gifts = new Dictionary<string, object>();
			if (!r.Player.AwardsTaken.Contains("gift:1")) gifts["1"] = D("gift", L("parts", "TANK-M01"), "info", "Gift_Welcome");
			return D("rc", "0", "gifts", gifts);
		}

		// ---- feedback: the player's messages, each as [time, sender, text] ----

		object FeedbackShow(Request r) {
			return D("rc", "0", "feedback", r.Player.Feedback.Select(f => (object)L(f.Split('\n', 3))).ToList());
		}

		object FeedbackSubmit(Request r) {
			string text = r.Field("feedback").Trim();
			if (text.Length == 0) return Fail("ParamError");
			r.Player.Feedback.Add(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "\n" + r.Player.Name + "\n" + text);
			return Ok(r.Player);
		}
	}
}
