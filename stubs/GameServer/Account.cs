// Stand-in for the game's server: server list, UC sign-in check, login, register and the
// player's own account actions (energy, PvP tries, tutorial, inviter, daily award, gifts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	public partial class Server {
		/// <summary>Two servers, both this stand-in on loopback, with the chat lobby's address.</summary>
		object ServerList(Request r) {
			string game = "127.0.0.1:" + HttpPort, chat = "127.0.0.1:" + ChatPort;
			return D("1", D("game", game, "sfs", chat, "name", "Loopback 1", "new", "0"),
				"2", D("game", game, "sfs", chat, "name", "Loopback 2", "new", "1"));
		}

		/// <summary>A sid is "uc-" + 32 hex characters; the UC account id is derived from its hex part.</summary>
		object UcLoginCheck(Request r) {
			string sid = r.Field("tokenKey");
			bool ok = sid.Length == 35 && sid.StartsWith("uc-") && sid.Substring(3).All(Uri.IsHexDigit);
			if (!ok) return D("rc", "0", "state", D("code", "0", "msg", "invalid sid"), "data", D());
			string accountId = S(Convert.ToInt64(sid.Substring(3, 12), 16) % 100000000);
			return D("rc", "0", "state", D("code", "1", "msg", "ok"), "data", D("accountId", accountId, "nickName", "uc" + accountId));
		}

		Player FindByUdid(string udid) {
			foreach (Player p in Players.Values) if (p.Udid == udid) return p;
			return null;
		}

		/// <summary>An account login (aid and password) or a device login (udid). An unknown device
		/// answers new_user, and the game goes on to create the player (user/register/).</summary>
		object Login(Request r) {
			Player p;
			if (r.Field("aid").Length > 0) {
				p = Players.Values.FirstOrDefault(x => x.Aid == r.Field("aid"));
				if (p == null || p.Password != r.Field("password")) return Fail("AccountError");
			} else {
				p = FindByUdid(r.Field("udid"));
				if (p == null) return D("new_user", "true");
			}
			p.Token = Guid.NewGuid().ToString("N");
			p.LastLogin = DateTime.Now;
			p.Regen(DateTime.Now);
			return LoginData(p);
		}

		/// <summary>Creates the player with the name, faction and portrait chosen; the name must be new.</summary>
		object Register(Request r) {
			string name = r.Field("nickname").Trim();
			if (name.Length == 0 || Players.Values.Any(x => x.Name == name)) return Fail("NameConflict");
			string inviter = r.Field("invite_id");
			if (inviter.Length > 0 && !Players.ContainsKey(inviter)) return Fail("InvCodeError");
			Player p = FindByUdid(r.Field("udid"));
			if (p != null) return Fail("AccountExists");
			p = new Player { Uid = NewUid(), Udid = r.Field("udid"), Aid = r.Field("aid"), Name = name, InviteId = inviter,
				Job = r.Int("job"), Element = r.Int("element"), Token = Guid.NewGuid().ToString("N") };
			// A new player starts with one unit: a chassis with a weapon; an accessory, an arm and a driver in storage.
			Part chassis = p.AddPart("TANK-T01"), weapon = p.AddPart("TANK-G01");
			p.Tanks["0"] = new Dictionary<string, string> { { "c", chassis.Id }, { "1", weapon.Id } };
			p.AddPart("TANK-A01");
			p.AddPart("TANK-S01");
			p.AddPart("DRV-D01");
			p.Props["UPART_1"] = 5;
			p.Chips["TANK-T02"] = 5;
			Players[p.Uid] = p;
			return LoginData(p);
		}

		/// <summary>The login reply PlayerData.LoadDateFromWeb reads.</summary>
		Dictionary<string, object> LoginData(Player p) {
			Dictionary<string, object> package = new Dictionary<string, object>(), tpkg = new Dictionary<string, object>();
			foreach (Part part in p.Parts.Values) (part.Driver ? tpkg : package)[part.Id] = part.ToWeb();
			Dictionary<string, object> tanks = new Dictionary<string, object>();
			foreach (KeyValuePair<string, Dictionary<string, string>> t in p.Tanks) tanks[t.Key] = new Dictionary<string, string>(t.Value);
			Dictionary<string, object> tollgate = new Dictionary<string, object>();
			foreach (KeyValuePair<string, int> t in p.Tollgate)
				tollgate[t.Key] = D("star", S(t.Value), "remain", S(GameData.LevelTimes - p.Count(p.LevelBattles, t.Key)), "phase", "1");
			Dictionary<string, object> stageAwards = new Dictionary<string, object>();
			foreach (string stage in GameData.Stages.Keys)
				stageAwards[stage] = string.Join(",", Enumerable.Range(1, 3).Select(i => p.AwardsTaken.Contains("stage:" + stage + ":" + i) ? "1" : "0"));
			Dictionary<string, object> d = D(
				"time", DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"), "uid", p.Uid, "token", p.Token, "playable", "1",
				"nickname", p.Name, "gid", GuildId, "gname", GuildName, "element", S(p.Element), "job", S(p.Job), "level", S(p.Level), "exp", S(p.Exp),
				"upexp", S(GameData.ExpToNext(p.Level)), "pvp_level", S(p.PvpLevel), "pvp_exp", S(p.PvpExp),
				"sp", S((int)p.Sp), "maxsp", S(p.MaxSp), "bp", S((int)p.Bp), "maxbp", S(p.MaxBp),
				"money", S(p.Money), "gem", S(p.Gem), "badge", S(p.Badge),
				"pkg_size", L(S(p.PackageSize[0]), S(p.PackageSize[1]), S(p.PackageSize[2])),
				"next_pkg_cost", L(S(ExtendCost(p, 0)), S(ExtendCost(p, 1)), S(ExtendCost(p, 2))), "leading", S(10 + 2 * p.Level), "vip", S(p.Vip), "vipexp", S(p.VipExp),
				"pow", S(100 * p.Tanks.Count), "invite_id", p.InviteId, "register_time", p.RegisterTime.ToString("yyyy-MM-dd-HH-mm-ss"),
				"boons_gift_actv", L(), "elo", L(S(Rank(p)), S(p.Elo)), "total_win", S(p.PvpWin), "total_lose", S(p.PvpLose),
				"pvp_cd", S(Math.Max(0, (int)(p.PvpCdUntil - DateTime.Now).TotalSeconds)), "free_war", "0", "gift", p.AwardsTaken.Contains("gift:1") ? "false" : "true", "newboss", Bosses.Values.Any(b => b.Finder == p.Uid && !b.Seen && BossListed(b, p)) ? "true" : "false",
				"drawn_num", "1", "has_drawn9", "true",
				"package", package, "tpkg", tpkg, "tanks", tanks, "chips", Counts(p.Chips), "tchips", D(),
				"tollgate", tollgate, "tollgate_award_info", stageAwards, "elite", L(S(3 + 3 * p.EliteBought - p.EliteBattles), S(GameData.EliteGem)), "mopup_cd", S(Math.Max(0, (int)(p.MopupCdUntil - DateTime.Now).TotalSeconds)), "skills", D(),
				"sub_task_progress", string.Join(",", p.TaskProgress.Select(t => t.Key + ":" + t.Value)), "formation", p.Formation,
				"tutorial", p.Tutorial, "dailyaward", D("recv", p.DailyAwardTaken ? "true" : "false", "signtype", "1", "daily", S(p.DailyAwardTaken ? p.DailyAwardDays : p.DailyAwardDays % GameData.DailyAwardDays + 1)),
				"freelucky", FreeLucky(p), "props", Counts(p.Props), "buff", D(), "continuum", L(S(p.DailyAwardDays), p.DailyAwardTaken ? "true" : "false"),
				"lvup_recv", L(p.AwardsTaken.Where(a => a.StartsWith("lv:")).Select(a => (object)a.Substring(3)).ToArray()),
				"daily_sp", L("0"), "escort", L(S(p.EscortTimes), "0"), "tax", "0", "task", "false",
				"has_frd_apply", p.FriendApplies.Count > 0 ? "true" : "false", "new_msg", p.NewMsg ? "true" : "false",
				"month_card", L(), "novice_gift_status", L(NoviceStatus(p)),
				"consume_actv", D("spend", S(p.ConsumeTotal), "recv", L(p.AwardsTaken.Where(a => a.StartsWith("spend:")).Select(a => (object)a.Substring(6)).ToArray())));
			if (p.PendingRecharge) {
				d["rechg"] = "1";
				p.PendingRecharge = false;
			}
			return d;
		}

		static Dictionary<string, object> Counts(Dictionary<string, int> counts) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (KeyValuePair<string, int> c in counts) d[c.Key] = S(c.Value);
			return d;
		}

		int Rank(Player p) { return 1 + Players.Values.Count(x => x.Elo > p.Elo); }

		/// <summary>Buys half or full energy for gems; the day's first buy is free (the game shows a price of 0 as
		/// "first time free" until a reply's sp_cost gives the prices of the next buys).</summary>
		object BuySp(Request r) {
			Player p = r.Player;
			bool full = r.Field("buy_type") == "full";
			int price = p.SpBought == 0 ? 0 : full ? 2 * GameData.SpPrice : GameData.SpPrice;
			if (p.Gem < price) return Fail("GemNotEnough");
			p.Gem -= price;
			// Full fills the tank; half adds half a tank.
			p.Sp = full ? Math.Max(p.Sp, p.MaxSp) : p.Sp + p.MaxSp / 2;
			p.SpBought++;
			Dictionary<string, object> d = Ok(p);
			d["sp_cost"] = L(S(GameData.SpPrice), S(2 * GameData.SpPrice));
			return d;
		}

		/// <summary>The gem price of one more PvP try today (read by the game before it asks).</summary>
		object BuyPvpGems(Request r) {
			return D("rc", "0", "data", S(GameData.PvpPrice * (r.Player.PvpBought + 1)));
		}

		object BuyPvp(Request r) {
			Player p = r.Player;
			int price = GameData.PvpPrice * (p.PvpBought + 1);
			if (p.Gem < price) return Fail("GemNotEnough");
			p.Gem -= price;
			p.PvpBought++;
			p.PvpTries++;
			return Ok(p);
		}

		object UpdateTutorial(Request r) {
			r.Player.Tutorial = r.Field("tutorial");
			return Ok(r.Player);
		}

		/// <summary>The inviter must be another existing player, and is set only once.</summary>
		object SetInviter(Request r) {
			Player p = r.Player;
			string id = r.Field("invite_id");
			if (id == p.Uid || !Players.ContainsKey(id) || p.InviteId.Length > 0) return Fail("InvCodeError");
			p.InviteId = id;
			p.Gem += 20;
			Dictionary<string, object> d = Ok(p);
			d["gem_add"] = "20";
			return d;
		}

		/// <summary>The daily sign-in award, once a day; the day's award follows the days signed in a row.</summary>
		object DailyAward(Request r) {
			Player p = r.Player;
			if (p.DailyAwardTaken) return Fail("CannotReceived");
			p.DailyAwardTaken = true;
			p.DailyAwardDays = p.DailyAwardDays % GameData.DailyAwardDays + 1;
			var award = GameData.DailyAward(p.DailyAwardDays);
			int money = award.type == "money" ? award.amount : 0, gem = award.type == "gem" ? award.amount : 0;
			p.Money += money;
			p.Gem += gem;
			Dictionary<string, object> d = Ok(p);
			if (money > 0) d["money_add"] = S(money);
			if (gem > 0) d["gem_add"] = S(gem);
			return d;
		}

		/// <summary>The inbox gift (one per player, as user/gift/list/ lists it): the part TANK-M01, taken once.</summary>
		object ReceiveGift(Request r) {
			Player p = r.Player;
			string key = "gift:" + (r.Field("gift_id").Length > 0 ? r.Field("gift_id") : "1");
			if (!p.AwardsTaken.Add(key)) return Fail("CannotReceived");
			Part part = p.AddPart("TANK-M01");
			Dictionary<string, object> d = Ok(p);
			d["parts"] = D(part.Id, part.ToWeb());
			return d;
		}

		// ---- billing: orders are generated; nothing is paid unless ConfirmPayment is called ----

		readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();

		object PayGoods(Request r) {
			List<object> list = new List<object> {
				D("id", "GEM_60", "goods", "60", "give", "0", "price", "6", "info", "60 gems", "tag", "", "first", "60", "rtype", "exchange"),
				D("id", "GEM_300", "goods", "300", "give", "30", "price", "30", "info", "300 gems", "tag", "hot", "first", "300", "rtype", "exchange"),
				D("id", "MONTHCARD", "goods", "300", "give", "0", "price", "25", "info", "month card", "tag", "", "first", "", "rtype", "monthcard"),
			};
			return D("rc", "0", "iap_list", list);
		}

		object PayOrderGenerate(Request r) {
			if (!GameData.Goods.Contains(r.Field("goods_id"))) return Fail("GoodsNotFound");
			Order o = new Order { Id = "ORD" + Guid.NewGuid().ToString("N").Substring(0, 16), GoodsId = r.Field("goods_id"), Uid = r.Player.Uid };
			orders[o.Id] = o;
			return D("rc", "0", "order_id", o.Id);
		}

		/// <summary>For a test's own call only: marks the order paid and credits its gems and VIP exp;
		/// the player's next login reply carries "rechg". False for an unknown or already paid order.</summary>
		public bool ConfirmPayment(string orderId) {
			lock (gate) {
				if (!orders.TryGetValue(orderId, out Order o) || o.Paid) return false;
				o.Paid = true;
				Player p = Players[o.Uid];
				int gems = o.GoodsId == "GEM_60" ? 60 : o.GoodsId == "GEM_300" ? 330 : 300;
				p.Gem += gems;
				p.VipExp += gems;
				p.RechargeTotal += gems;
				while (p.Vip < 5 && p.VipExp >= 100 * (p.Vip + 1) * (p.Vip + 1)) p.Vip++;
				p.PendingRecharge = true;
				return true;
			}
		}

		/// <summary>A copy of the orders generated so far.</summary>
		public List<Order> Orders { get { lock (gate) return orders.Values.ToList(); } }
	}
}
