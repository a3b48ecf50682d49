// Stand-in for the game's server: other players as the game sees them — friends (and the old
// friend test addresses), allies' units, escort, slaves and the guild hall.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	public partial class Server {
		/// <summary>Another player as friend, ally and opponent lists show them (FriendData.ImportFriendDataNew);
		/// always nested in a reply, never at its top level, where the game would apply it to the player.</summary>
		Dictionary<string, object> FriendInfo(Player f, Player viewer) {
			return D("uid", f.Uid, "nickname", f.Name, "level", S(f.Level), "element", S(f.Element), "job", S(f.Job),
				"all_power", S(Power(f)), "help_power", S(Power(f) / 4), "pvp_level", S(f.PvpLevel), "elo", L(S(Rank(f)), S(f.Elo)),
				"role", f.Owner.Length > 0 ? "1" : "0", "robot_score", S(f.RobotScore), "last_login", S((long)(DateTime.Now - f.LastLogin).TotalSeconds),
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
			Dictionary<string, object> d = BattleData(f);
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
				"attack_finished", (!running || DateTime.Now - p.EscortStart.Value >= TimeSpan.FromMinutes(30)) ? "true" : "false",
				"attack_uids", Robbers(p));
		}

		/// <summary>The robbers still to meet on the way, each as the ambush panel shows him.</summary>
		Dictionary<string, object> Robbers(Player p) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (string u in p.EscortRobbers) if (Players.ContainsKey(u)) d[u] = FriendInfo(Players[u], p);
			return d;
		}

		/// <summary>What the running transport brings: the award less a quarter for each robber not driven off.</summary>
		static int EscortAward(Player p) {
			return EscortMoney * Math.Max(0, 4 - p.EscortRobbers.Count - p.EscortLost) / 4;
		}

		object EscortTransport(Request r) {
			Player p = r.Player;
			if (p.EscortStart != null) return Fail("Transporting");
			if (p.EscortTimes >= EscortMax) return Fail("TimesNotEnough");
			p.EscortTimes++;
			p.EscortStart = DateTime.Now;
			p.EscortRobbers.Clear();
			p.EscortLost = 0;
			Dictionary<string, object> d = Ok(p);
			d["attack_uids"] = Robbers(p);
			d["surplus_times"] = S(EscortMax - p.EscortTimes);
			return d;
		}

		/// <summary>The players transporting now whom the player has not robbed on this run, by uid (the whole reply is the list).</summary>
		object EscortRobList(Request r) {
			Dictionary<string, object> d = D("rc", "0");
			foreach (Player f in Players.Values.Where(x => x != r.Player && x.EscortStart != null && !x.EscortRobbers.Contains(r.Player.Uid))) {
				Dictionary<string, object> e = FriendInfo(f, r.Player);
				e.Remove("uid");
				e["award_money"] = S(EscortMoney / 4);
				e["rob_scale"] = "1";
				d[f.Uid] = e;
			}
			return d;
		}

		/// <summary>Ends the player's transport: the award less what was robbed.</summary>
		object EscortAttackFinish(Request r) {
			Player p = r.Player;
			if (p.EscortStart == null) return Fail("NoTransport");
			int money = EscortAward(p);
			p.EscortStart = null;
			p.Money += money;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(money);
			return d;
		}

		/// <summary>An escort battle against fid: a robber met on the player's running transport is driven off by
		/// a win, and a loss lets his robbery stand, the transport going on either way; otherwise fid's running
		/// transport is robbed (a quarter of its award, three robberies a day).</summary>
		object EscortPostprocess(Request r) {
			Player p = r.Player;
			if (!Players.TryGetValue(r.Field("fid"), out Player f)) return Fail("UserNotFound");
			bool win = r.Field("win") == "1";
			int money = 0;
			if (p.EscortRobbers.Remove(f.Uid)) {
				if (!win) p.EscortLost++;
			} else {
				if (f.EscortStart == null || f.EscortRobbers.Contains(p.Uid)) return Fail("NoTransport");
				if (p.RobTimes >= RobMax) return Fail("TimesNotEnough");
				p.RobTimes++;
				if (win) {
					f.EscortRobbers.Add(p.Uid);
					money = EscortMoney / 4;
					AddMsg(f, "escort_robbed", D("uname", L(p.Name), "money", L(S(money))));
				}
			}
			p.Money += money;
			Dictionary<string, object> d = Ok(p);
			if (money > 0) d["money_add"] = S(money);
			return d;
		}

		/// <summary>The transport flees the robber eid met on its way: it goes on, his robbery stands, and the
		/// reply gives what it brings now.</summary>
		object EscortAssist(Request r) {
			Player p = r.Player;
			if (!p.EscortRobbers.Remove(r.Field("eid"))) return Fail("NoRobber");
			p.EscortLost++;
			Dictionary<string, object> d = Ok(p);
			d["award_money"] = S(EscortAward(p));
			return d;
		}

		// ---- slaves (labour): the players this one may take; the whole reply is the list by uid ----

		object SlaveList(Request r) {
			Dictionary<string, object> list = new Dictionary<string, object>();
			foreach (Player f in Players.Values.Where(x => x != r.Player && x.Level <= r.Player.Level + 5 && x.Owner != r.Player.Uid)) list[f.Uid] = FriendInfo(f, r.Player);
			return D("rc", "0", "list", list);
		}

		/// <summary>A captured player asks friend fid for help, once a day per friend: the friend's history
		/// gets the request (code 9) naming the owner to fight.</summary>
		object HelpSlave(Request r) {
			Player p = r.Player;
			if (!Players.TryGetValue(r.Field("fid"), out Player f) || !p.Friends.Contains(f.Uid)) return Fail("UserNotFound");
			if (p.Owner.Length == 0) return Fail("NotSlave");
			if (p.Owner == f.Uid) return Fail("IsOwner");
			if (!p.AwardsTaken.Add("daily:help:" + f.Uid)) return Fail("CannotReceived");
			f.History.Insert(0, D("code", "9", "infos", L(p.Name), "element", S(p.Element), "save", p.Owner, "uids", L(p.Uid)));
			return Ok(p);
		}

		const int Factories = 3;

		/// <summary>The factories' slaves by factory index (absent = empty).</summary>
		Dictionary<string, object> SlavesWeb(Player p) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (KeyValuePair<string, string> s in p.Slaves) if (Players.TryGetValue(s.Value, out Player f)) d[s.Key] = FriendInfo(f, p);
			return d;
		}

		/// <summary>A labour history entry: code, names (infos) and the first one's portrait.</summary>
		static void AddHistory(Player to, int code, Player who, string second = null) {
			to.History.Insert(0, D("code", S(code), "infos", second == null ? L(who.Name) : L(who.Name, second), "element", S(who.Element)));
		}

		void FreeSlave(Player slave) {
			if (Players.TryGetValue(slave.Owner, out Player owner))
				foreach (string k in owner.Slaves.Where(s => s.Value == slave.Uid).Select(s => s.Key).ToList()) owner.Slaves.Remove(k);
			slave.Owner = string.Empty;
		}

		object OccupyInfo(Request r) { return D("rc", "0", "slaves", SlavesWeb(r.Player)); }

		object OccupyHistory(Request r) { return D("rc", "0", "list", r.Player.History.Take(30).ToList()); }

		/// <summary>The slave in factory index; with the gain added to the reply (money 100 × the slave's level).</summary>
		object SlaveOperation(Request r, Func<Player, Player, int> operate) {
			Player p = r.Player;
			if (!p.Slaves.TryGetValue(r.Field("index"), out string uid) || !Players.TryGetValue(uid, out Player slave)) return Fail("NoSlave");
			int money = operate(p, slave);
			if (money < 0) return Fail("CannotReceived");
			p.Money += money;
			Dictionary<string, object> d = Ok(p);
			if (money > 0) d["money_add"] = S(money);
			d["slaves"] = SlavesWeb(p);
			return d;
		}

		/// <summary>Blackmail: once a day per slave.</summary>
		object OccupyBlackmail(Request r) {
			return SlaveOperation(r, (p, slave) => p.AwardsTaken.Add("daily:blackmail:" + slave.Uid) ? 100 * slave.Level : -1);
		}

		/// <summary>Bleeding white: three times the blackmail at once, and the slave goes free.</summary>
		object OccupyBleedWhite(Request r) {
			return SlaveOperation(r, (p, slave) => {
				FreeSlave(slave);
				AddHistory(p, 25, slave); AddHistory(slave, 16, p);
				return 300 * slave.Level;
			});
		}

		object OccupyRelease(Request r) {
			return SlaveOperation(r, (p, slave) => {
				FreeSlave(slave);
				AddHistory(p, 24, slave); AddHistory(slave, 15, p);
				return 0;
			});
		}

		/// <summary>A labour battle against fid: against the own owner a revolt; against the owner of a friend
		/// who asked for help a rescue; otherwise a capture into the first free factory (taken from the
		/// slave's former owner, if any).</summary>
		object OccupyPostprocess(Request r) {
			Player p = r.Player;
			if (!Players.TryGetValue(r.Field("fid"), out Player f) || f == p) return Fail("UserNotFound");
			bool win = r.Field("win") == "1";
			Player rescued = f.Slaves.Values.Where(u => p.Friends.Contains(u) && Players.ContainsKey(u)).Select(u => Players[u]).FirstOrDefault();
			if (f.Uid == p.Owner) {
				if (win) FreeSlave(p);
				AddHistory(p, win ? 10 : 11, f); AddHistory(f, win ? 34 : 35, p);
			} else if (rescued != null && p.History.OfType<Dictionary<string, object>>().Any(h => (string)h["code"] == "9" && h.TryGetValue("save", out object s) && (string)s == f.Uid)) {
				if (win) FreeSlave(rescued);
				AddHistory(p, win ? 18 : 19, f, rescued.Name); AddHistory(rescued, win ? 20 : 21, p, f.Name); AddHistory(f, win ? 36 : 37, p, rescued.Name);
			} else {
				string index = Enumerable.Range(0, Factories).Select(i => S(i)).FirstOrDefault(i => !p.Slaves.ContainsKey(i));
				if (index == null) return Fail("FactoryFull");
				if (!win) { AddHistory(p, 27, f); AddHistory(f, 5, p); }
				else {
					if (Players.TryGetValue(f.Owner, out Player old)) { AddHistory(p, 28, old, f.Name); AddHistory(f, 17, p, old.Name); AddHistory(old, 31, p, f.Name); }
					else { AddHistory(p, 26, f); AddHistory(f, 6, p); }
					FreeSlave(f);
					p.Slaves[index] = f.Uid;
					f.Owner = p.Uid;
				}
			}
			Dictionary<string, object> d = Ok(p);
			d["slaves"] = SlavesWeb(p);
			return d;
		}

		// ---- friends: list, helpers, invite (an invite to a player who invited this one makes both friends), remove ----

		Dictionary<string, object> Table(IEnumerable<string> uids, Player viewer) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (string u in uids) if (Players.TryGetValue(u, out Player f)) d[u] = FriendInfo(f, viewer);
			return d;
		}

		object FriendList(Request r) { return D("rc", "0", "list", Table(r.Player.Friends, r.Player), "apply", Table(r.Player.FriendApplies, r.Player)); }

		/// <summary>Allies for a PvE battle: friends first, then other players, five at most.</summary>
		object FriendHelpers(Request r) {
			Player p = r.Player;
			return D("rc", "0", "list", Table(p.Friends.Concat(Players.Keys.Where(u => u != p.Uid && !p.Friends.Contains(u))).Take(5), p));
		}

		object FriendInvite(Request r) {
			Player p = r.Player;
			if (r.Field("fid") == p.Uid || !Players.TryGetValue(r.Field("fid"), out Player f)) return Fail("UserNotFound");
			if (p.Friends.Contains(f.Uid)) return Fail("AlreadyFriend");
			if (p.Friends.Count >= 10 + p.Level) return Fail("FriendNumLimited");
			if (p.FriendApplies.Remove(f.Uid)) {
				if (f.Friends.Count >= 10 + f.Level) return Fail("OtherFriendNumLimited");
				p.Friends.Add(f.Uid);
				f.Friends.Add(p.Uid);
				f.FriendApplies.Remove(p.Uid);
			} else if (!f.FriendApplies.Contains(p.Uid)) {
				f.FriendApplies.Add(p.Uid);
				AddMsg(f, "friend_invite", D("uname", L(p.Name)));
			}
			return Ok(p);
		}

		object FriendRemove(Request r) {
			Player p = r.Player;
			if (!p.Friends.Remove(r.Field("fid"))) return Fail("FriendNotFound");
			if (Players.TryGetValue(r.Field("fid"), out Player f)) f.Friends.Remove(p.Uid);
			return Ok(p);
		}

		// ---- guild hall: the stand-in's one guild, holding every player; supply every GameData.SupplyHours for
		// contribution (dkp), alms every 4 hours (priced as config "alms": 1 money, 2 and 3 gems) ----

		public const string GuildId = "G1", GuildName = "Iron Wolves";
		int guildExp;

		/// <summary>The guild hall's data (PlayerUnionData.unionInfo): the guild's level and exp, the top three by
		/// contribution, and the player's contribution and alms and supply cooldowns (seconds, negative once free).</summary>
		object GuildInfo(Request r) {
			Player p = r.Player;
			return D("rc", "0", "glv", S(GuildLevel()), "gexp", S(guildExp), "dkp_rank", DkpRank(), "dkp", S(p.GuildDkp),
				"alms", S((long)(p.AlmsClock - DateTime.Now).TotalSeconds), "supply", S((long)(p.SupplyClock - DateTime.Now).TotalSeconds));
		}

		List<object> DkpRank() { return Players.Values.OrderByDescending(x => x.GuildDkp).Take(3).Select(x => (object)D("name", x.Name, "dkp", S(x.GuildDkp))).ToList(); }

		/// <summary>The guild's level: its total exp reaches config level's "guild" (1000 × (level + 1)) to rise.</summary>
		int GuildLevel() {
			int lv = 1;
			while (lv < GameData.MaxLevel && guildExp >= 1000 * (lv + 1)) lv++;
			return lv;
		}

		object GuildSupply(Request r) {
			Player p = r.Player;
			if (DateTime.Now < p.SupplyClock) return Fail("InCd");
			if (p.GuildDkp < GameData.SupplyDkp) return Fail("DkpNotEnough");
			p.GuildDkp -= GameData.SupplyDkp;
			p.SupplyClock = DateTime.Now.AddHours(GameData.SupplyHours);
			p.Badge += GameData.SupplyBadge(GuildLevel());
			p.Sp += GameData.SupplySp(GuildLevel());
			Dictionary<string, object> d = Ok(p);
			d["dkp"] = S(p.GuildDkp);
			d["supply"] = S(GameData.SupplyHours * 3600);
			return d;
		}

		object GuildAlms(Request r) {
			Player p = r.Player;
			int id = r.Int("alms_id");
			if (id < 1 || id >= GameData.Alms.Length) return Fail("ParamError");
			var alms = GameData.Alms[id];
			if (DateTime.Now < p.AlmsClock) return Fail("InCd");
			if (alms.gem ? p.Gem < alms.cost : p.Money < alms.cost) return Fail(alms.gem ? "GemNotEnough" : "MoneyNotEnough");
			if (alms.gem) { p.Gem -= alms.cost; p.ConsumeTotal += alms.cost; } else p.Money -= alms.cost;
			p.AlmsClock = DateTime.Now.AddHours(4);
			p.GuildDkp += alms.dkp;
			guildExp += alms.exp;
			Dictionary<string, object> d = Ok(p);
			d["next"] = S(4 * 3600);
			d["gexp"] = S(guildExp);
			d["dkp"] = S(p.GuildDkp);
			d["dkp_chg"] = S(alms.dkp);
			d["dkp_rank"] = DkpRank();
			return d;
		}
	}
}
