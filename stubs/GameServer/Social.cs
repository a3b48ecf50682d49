// Stand-in for the game's server: other players as the game sees them — friends (and the old
// friend test addresses), allies' units, escort, slaves and the guild hall.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	public partial class Server {
		/// <summary>Another player as friend, ally and opponent lists show them.</summary>
		Dictionary<string, object> FriendInfo(Player f, Player viewer) {
			return D("uid", f.Uid, "nickname", f.Name, "level", S(f.Level), "element", S(f.Element), "job", S(f.Job),
				"all_power", S(Power(f)), "pvp_level", S(f.PvpLevel), "elo", S(f.Elo), "vip", S(f.Vip),
				"is_friend", viewer != null && viewer.Friends.Contains(f.Uid) ? "true" : "false");
		}

		static int Power(Player p) { return p.Parts.Values.Where(x => p.PartEquipped(x.Id)).Sum(x => 10 * x.Level * GameData.PartTypes[x.Type].Rarity); }

		/// <summary>A player's units with parts inlined and their formation.</summary>
		Dictionary<string, object> BattleData(Player f) {
			Dictionary<string, object> tanks = new Dictionary<string, object>();
			foreach (string t in f.Tanks.Keys) tanks[t] = TankWeb(f, t);
			return D("tanks", tanks, "formation", f.Formation, "all_power", S(Power(f)));
		}

		object FriendEquip(Request r) {
			if (!Players.TryGetValue(r.Field("fid"), out Player f)) return Fail("UserNotFound");
			Dictionary<string, object> d = FriendInfo(f, r.Player);
			foreach (KeyValuePair<string, object> kv in BattleData(f)) d[kv.Key] = kv.Value;
			d["rc"] = "0";
			return d;
		}

		// ---- the game's friend test screens (userFriendStruts / userInfoStruts addresses) ----

		object StrutsFriendList(Request r) {
			return D("rc", "0", "friends", r.Player.Friends.Where(Players.ContainsKey).Select(u => (object)FriendInfo(Players[u], r.Player)).ToList(),
				"applies", r.Player.FriendApplies.Where(Players.ContainsKey).Select(u => (object)FriendInfo(Players[u], r.Player)).ToList());
		}

		/// <summary>An invite: lands in the other player's applies.</summary>
		object StrutsInsertFriend(Request r) {
			string id = r.Field("vo.entity.userFriendId");
			if (id == r.Player.Uid || !Players.TryGetValue(id, out Player f)) return Fail("UserNotFound");
			if (r.Player.Friends.Count >= 10 + r.Player.Level) return Fail("FriendNumLimited");
			if (!f.FriendApplies.Contains(r.Player.Uid) && !f.Friends.Contains(r.Player.Uid)) f.FriendApplies.Add(r.Player.Uid);
			return Ok(r.Player);
		}

		/// <summary>Accepts an invite from userFriendId.</summary>
		object StrutsUpdateFriend(Request r) {
			string id = r.Field("vo.entity.userFriendId");
			if (!r.Player.FriendApplies.Remove(id) || !Players.TryGetValue(id, out Player f)) return Fail("ApplyNotFound");
			if (f.Friends.Count >= 10 + f.Level) return Fail("OtherFriendNumLimited");
			r.Player.Friends.Add(id);
			f.Friends.Add(r.Player.Uid);
			return Ok(r.Player);
		}

		object StrutsDeleteFriend(Request r) {
			string id = r.Field("vo.entity.userFriendId");
			if (!r.Player.Friends.Remove(id)) return Fail("FriendNotFound");
			if (Players.TryGetValue(id, out Player f)) f.Friends.Remove(r.Player.Uid);
			return Ok(r.Player);
		}

		/// <summary>Up to vo.strange players who are not yet friends.</summary>
		object StrutsStrangers(Request r) {
			int n = Math.Max(1, r.Int("vo.strange"));
			return D("rc", "0", "strangers", Players.Values.Where(x => x != r.Player && !r.Player.Friends.Contains(x.Uid)).Take(n)
				.Select(x => (object)FriendInfo(x, r.Player)).ToList());
		}

		// ---- escort: three transports a day; a transport runs 30 minutes and others may rob it ----

		const int EscortMax = 3, RobMax = 3, EscortMoney = 2000;

		object EscortShow(Request r) {
			Player p = r.Player;
			bool running = p.EscortStart != null;
			return D("rc", "0", "transport_award", D("award_money", S(EscortMoney)), "cur_transport_times", S(EscortMax - p.EscortTimes),
				"cur_rob_times", S(RobMax - p.RobTimes), "max_rob_times", S(RobMax), "transport_scale", "0",
				"attack_finished", (running && DateTime.Now - p.EscortStart.Value >= TimeSpan.FromMinutes(30)) ? "true" : "false",
				"attack_uids", Robbers(p));
		}

		Dictionary<string, object> Robbers(Player p) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (string u in p.EscortRobbers) if (Players.ContainsKey(u)) d[u] = Players[u].Name;
			return d;
		}

		object EscortTransport(Request r) {
			Player p = r.Player;
			if (p.EscortStart != null) return Fail("Transporting");
			if (p.EscortTimes >= EscortMax) return Fail("TimesNotEnough");
			p.EscortTimes++;
			p.EscortStart = DateTime.Now;
			p.EscortRobbers.Clear();
			Dictionary<string, object> d = Ok(p);
			d["attack_uids"] = Robbers(p);
			d["surplus_times"] = S(EscortMax - p.EscortTimes);
			return d;
		}

		/// <summary>The players transporting now, by uid (the whole reply is the list).</summary>
		object EscortRobList(Request r) {
			Dictionary<string, object> d = D("rc", "0");
			foreach (Player f in Players.Values.Where(x => x != r.Player && x.EscortStart != null)) {
				Dictionary<string, object> e = FriendInfo(f, r.Player);
				e.Remove("uid");
				e["award_money"] = S(EscortMoney / 4);
				e["rob_scale"] = "1";
				d[f.Uid] = e;
			}
			return d;
		}

		/// <summary>Ends the player's transport: the award less a quarter for each robber.</summary>
		object EscortAttackFinish(Request r) {
			Player p = r.Player;
			if (p.EscortStart == null) return Fail("NoTransport");
			int money = EscortMoney * Math.Max(0, 4 - p.EscortRobbers.Count) / 4;
			p.EscortStart = null;
			p.Money += money;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(money);
			return d;
		}

		/// <summary>A friend (fid) helps against the robber eid: the robber is driven off and the helper earns a share.</summary>
		object EscortAssist(Request r) {
			Player p = r.Player;
			if (!p.EscortRobbers.Remove(r.Field("eid"))) return Fail("NoRobber");
			int money = EscortMoney / 4;
			p.Money += money;
			Dictionary<string, object> d = Ok(p);
			d["award_money"] = S(money);
			return d;
		}

		// ---- slaves (labour): the players this one may take; the whole reply is the list by uid ----

		object SlaveList(Request r) {
			Dictionary<string, object> d = D("rc", "0");
			foreach (Player f in Players.Values.Where(x => x != r.Player && x.Level <= r.Player.Level + 5)) d[f.Uid] = FriendInfo(f, r.Player);
			return d;
		}

		/// <summary>Helps a friend who is someone's slave: a small money award once a day per friend.</summary>
		object HelpSlave(Request r) {
			Player p = r.Player;
			if (!Players.ContainsKey(r.Field("fid"))) return Fail("UserNotFound");
			if (!p.AwardsTaken.Add("daily:help:" + r.Field("fid"))) return Fail("CannotReceived");
			p.Money += 200;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = "200";
			return d;
		}

		// ---- guild hall: supply every 8 hours, alms every 4 hours ----

		object GuildSupply(Request r) {
			Player p = r.Player;
			if (DateTime.Now < p.SupplyClock) return Fail("InCd");
			p.SupplyClock = DateTime.Now.AddHours(8);
			p.Money += 1000;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = "1000";
			d["supply"] = S(8 * 3600);
			return d;
		}

		object GuildAlms(Request r) {
			Player p = r.Player;
			int id = Math.Max(1, r.Int("alms_id"));
			int cost = 1000 * id;
			if (DateTime.Now < p.AlmsClock) return Fail("InCd");
			if (p.Money < cost) return Fail("MoneyNotEnough");
			p.Money -= cost;
			p.AlmsClock = DateTime.Now.AddHours(4);
			p.GuildDkp += 10 * id;
			Dictionary<string, object> d = Ok(p);
			d["next"] = S(4 * 3600);
			d["gexp"] = S(Players.Values.Sum(x => x.GuildDkp));
			d["dkp_chg"] = S(10 * id);
			d["dkp_rank"] = Players.Values.OrderByDescending(x => x.GuildDkp).Take(3).Select(x => (object)D("name", x.Name, "dkp", S(x.GuildDkp))).ToList();
			return d;
		}
	}
}
