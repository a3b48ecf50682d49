// Stand-in for the game's server: the HTTP listener on 127.0.0.1, the one routing table, the
// request log and the players kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer {
	/// <summary>One request as the handlers see it: the address, its form fields and the player it names.</summary>
	public class Request {
		public string Path;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public Player Player;
		public string Field(string name) { return Form.TryGetValue(name, out string v) ? v : string.Empty; }
		public int Int(string name) { int.TryParse(Field(name), out int v); return v; }
	}

	/// <summary>One entry of the request log tests read: the address and the form fields received.</summary>
	public class LoggedRequest {
		public string Path;
		public Dictionary<string, string> Form;
		public override string ToString() { return Path + " " + string.Join("&", Form); }
	}

	public partial class Server {
		HttpListener listener;
		ChatLobby chatLobby;
		Thread thread;
		readonly object gate = new object();
		readonly Dictionary<string, Route> routes = new Dictionary<string, Route>();
		readonly List<LoggedRequest> requestLog = new List<LoggedRequest>();
		int nextUid = 10001;

		public int HttpPort { get; private set; }
		public int ChatPort { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + HttpPort + "/"; } }
		/// <summary>Players by uid.</summary>
		public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();

		class Route {
			public bool needPlayer;
			public Func<Request, object> handler;
		}

		/// <summary>A port of 0 picks a free loopback port.</summary>
		public Server(int httpPort, int chatPort) {
			HttpPort = httpPort == 0 ? FreePort() : httpPort;
			ChatPort = chatPort == 0 ? FreePort() : chatPort;
			AddRoutes();
		}

		static int FreePort() {
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>A copy of the requests received so far, oldest first.</summary>
		public List<LoggedRequest> RequestLog {
			get { lock (gate) return new List<LoggedRequest>(requestLog); }
		}

		/// <summary>The last request received at an address ("user/login/"), or null.</summary>
		public LoggedRequest LastRequest(string path) {
			lock (gate) {
				for (int i = requestLog.Count - 1; i >= 0; i--)
					if (requestLog[i].Path == path) return requestLog[i];
			}
			return null;
		}

		public void Start() {
			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			// The chat lobby, on ChatPort, the port sys/servers/ lists as each server's "sfs" address.
			chatLobby = new ChatLobby(ChatPort);
			chatLobby.Start();
			thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop() {
			if (listener == null) return;
			listener.Close();
			listener = null;
			chatLobby.Stop();
		}

		void Loop() {
			HttpListener l = listener;
			while (l != null && l.IsListening) {
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); } catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
			}
		}

		void Serve(HttpListenerContext ctx) {
			try {
				string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
				Request req = new Request { Path = path };
				foreach (string key in ctx.Request.QueryString.AllKeys)
					if (key != null) req.Form[key] = ctx.Request.QueryString[key];
				if (ctx.Request.HasEntityBody) {
					MemoryStream body = new MemoryStream();
					ctx.Request.InputStream.CopyTo(body);
					FormParser.Parse(ctx.Request.ContentType, body.ToArray(), req.Form);
				}
				lock (gate) requestLog.Add(new LoggedRequest { Path = path, Form = new Dictionary<string, string>(req.Form) });

				byte[] bytes; string type;
				if (ServeStatic(path, out bytes, out type)) {
					Write(ctx, 200, type, bytes);
					return;
				}
				if (!routes.TryGetValue(path, out Route route)) {
					Write(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("no such address: " + path));
					return;
				}
				object reply;
				lock (gate) {
					req.Player = FindPlayer(req);
					if (route.needPlayer && req.Player == null) reply = Fail("InvalidToken");
					else {
						if (req.Player != null) req.Player.Regen(DateTime.Now);
						reply = route.handler(req);
					}
				}
				Write(ctx, 200, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(reply));
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				try { Write(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
			}
		}

		static void Write(HttpListenerContext ctx, int status, string type, byte[] bytes) {
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		/// <summary>The player named by the uid and token fields; the token must match.</summary>
		Player FindPlayer(Request req) {
			// The friend test screens name the player in their own fields.
			foreach (string prefix in new[] { "", "vo.userInfoEntity.user", "vo.entity.user" }) {
				string uid = req.Field(prefix.Length == 0 ? "uid" : prefix + "Id"), token = req.Field(prefix.Length == 0 ? "token" : prefix + "Token");
				if (uid.Length > 0 && Players.TryGetValue(uid, out Player p) && p.Token == token) return p;
			}
			return null;
		}

		void Add(string path, bool needPlayer, Func<Request, object> handler) {
			routes[path] = new Route { needPlayer = needPlayer, handler = handler };
		}

		/// <summary>The routing table: every address the game sends to, and its handler.</summary>
		void AddRoutes() {
			// Start, account and server list
			Add("sys/servers/", false, ServerList);
			Add("sys/config/version/", false, ConfigVersion);
			Add("sys/config/pull/", false, ConfigPull);
			Add("sys/activity/stat/", false, ActivityStat);
			Add("sys/time/", false, SysTime);
			Add("sys/luckydraw_list/", false, LuckyDrawList);
			Add("platform/uc/login_check/", false, UcLoginCheck);
			Add("user/login/", false, Login);
			Add("user/register/", false, Register);
			Add("user/buy_sp/", true, BuySp);
			Add("user/buy_pvp/", true, BuyPvp);
			Add("user/buy_pvp_gems/", true, BuyPvpGems);
			Add("user/update/tutorial/", true, UpdateTutorial);
			Add("user/set/inviter/", true, SetInviter);
			Add("user/dailyaward/", true, DailyAward);
			Add("user/receive/gift/", true, ReceiveGift);
			// Billing
			Add("platform/pay/goods/", true, PayGoods);
			Add("platform/pay/order/generate/", true, PayOrderGenerate);
			// Equipment
			Add("equip/assemble/", true, Assemble);
			Add("equip/set_coat/", true, SetCoat);
			Add("equip/set_formation/", true, SetFormation);
			Add("equip/upgrade/", true, Upgrade);
			Add("equip/upgrade/preview/", true, UpgradePreview);
			Add("equip/evolution/", true, Evolution);
			Add("equip/evolution/preview/", true, EvolutionPreview);
			Add("equip/upstar/", true, UpStar);
			Add("equip/upstar/preview/", true, UpStarPreview);
			Add("equip/sell/", true, Sell);
			Add("equip/teqp/sell/", true, Sell);
			Add("equip/extpkg/", true, ExtendPackage);
			Add("equip/synth_chip/", true, SynthChip);
			Add("equip/synth_tchip/", true, SynthChip);
			Add("equip/teqp/setup/", true, DriverSetup);
			Add("equip/teqp/unsetup/", true, DriverUnsetup);
			Add("equip/teqp/onekey_setup/", true, DriverOneKeySetup);
			Add("equip/teqp/upgrade_driver/", true, UpgradeDriver);
			Add("equip/teqp/purify_preview/", true, PurifyPreview);
			Add("equip/teqp/purify_confirm/", true, PurifyConfirm);
			Add("equip/draw/", true, Draw);
			Add("lucky/status/", true, LuckyStatus);
			// Item shop
			Add("storage/buy/", true, StorageBuy);
			Add("storage/use/", true, StorageUse);
			Add("storage/can_buy/", true, StorageCanBuy);
			Add("storage/bought_info/", true, StorageBoughtInfo);
			// Levels and battles
			Add("tollgate/award_recv/", true, TollgateAward);
			Add("instance/preprocess/", true, InstancePreprocess);
			Add("instance/postprocess/", true, InstancePostprocess);
			Add("tollgate/pve/elite_extend/", true, EliteExtend);
			Add("tollgate/mopup/clear_cd/", true, MopupClearCd);
			Add("tollgate/mopup/", true, Mopup);
			Add("tollgate/mopup/info/", true, MopupInfo);
			Add("tollgate/buy_mopup/", true, BuyMopup);
			Add("pvp/list/", true, PvpList);
			Add("pvp/preprocess2/", true, PvpPreprocess);
			Add("pvp/actv/pvp_preprocess2/", true, PvpPreprocess);
			Add("pvp/actv/pvp_robot_preprocess2/", true, PvpPreprocess);
			Add("pvp/recv_award/", true, PvpAward);
			Add("pvp/postprocess2/", true, PvpPostprocess);
			Add("pvp/actv/pvp_postprocess2/", true, PvpPostprocess);
			Add("pvp/actv/pvp_robot_postprocess2/", true, PvpPostprocess);
			Add("pvp/clear_cd/", true, PvpClearCd);
			Add("boss/postprocess/", true, BossPostprocess);
			Add("boss/list/", true, BossList);
			Add("boss/award/", true, BossAward);
			Add("tollgate/tax/", true, Tax);
			Add("tollgate/get_tax/", true, GetTax);
			Add("tollgate/force_tax/", true, ForceTax);
			Add("city/info/", true, CityInfo);
			Add("city/refresh/", true, CityRefresh);
			Add("city/war/prepare/", true, CityWarPrepare);
			Add("city/war/postprocess/", true, CityWarPostprocess);
			// Friends, escort, slaves, guild
			Add("friend/equip/", true, FriendEquip);
			Add("friend/helpers/", true, FriendHelpers);
			Add("friend/list/", true, FriendList);
			Add("friend/invite/", true, FriendInvite);
			Add("friend/remove/", true, FriendRemove);
			Add("userFriendStruts/getUserFriendInfo.action", true, StrutsFriendList);
			Add("userFriendStruts/insertUserFriend", true, StrutsInsertFriend);
			Add("userFriendStruts/updateUserFriend", true, StrutsUpdateFriend);
			Add("userFriendStruts/deleteUserFriend", true, StrutsDeleteFriend);
			Add("userInfoStruts/userInfoStrangeFriend.action", true, StrutsStrangers);
			Add("escort/show/", true, EscortShow);
			Add("escort/transport/", true, EscortTransport);
			Add("escort/rob_list/", true, EscortRobList);
			Add("escort/attack_finish/", true, EscortAttackFinish);
			Add("escort/assist/", true, EscortAssist);
			Add("escort/postprocess/", true, EscortPostprocess);
			Add("occupy/get_slave_list/", true, SlaveList);
			Add("occupy/help_slave/", true, HelpSlave);
			Add("occupy/info/", true, OccupyInfo);
			Add("occupy/blackmail/", true, OccupyBlackmail);
			Add("occupy/bleed_white/", true, OccupyBleedWhite);
			Add("occupy/release/", true, OccupyRelease);
			Add("occupy/history/", true, OccupyHistory);
			Add("occupy/postprocess/", true, OccupyPostprocess);
			Add("guild/supply/", true, GuildSupply);
			Add("guild/alms/", true, GuildAlms);
			Add("guild/info/", true, GuildInfo);
			// Missions and activities
			Add("task/task_list/", true, TaskList);
			Add("task/award/", true, TaskAward);
			Add("mission/get_daily_mission/", true, DailyMissionList);
			Add("mission/daily_mission_award/", true, DailyMissionAward);
			Add("mission/random/info/", true, RandomInfo);
			Add("mission/random/refresh/", true, RandomRefresh);
			Add("mission/random/more/", true, RandomMore);
			Add("mission/random/award/", true, RandomAwardRecv);
			Add("user/msg/", true, UserMsg);
			Add("user/gift/list/", true, GiftList);
			Add("munitions/exchange/", true, MunitionsExchange);
			Add("activity/level/recv_award/", true, LevelAward);
			Add("activity/recharge/acc_state/", true, RechargeState);
			Add("activity/recharge/award/", true, RechargeAward);
			Add("activity/consume/award/", true, ConsumeAward);
			Add("activity/novice_gift_info/", true, NoviceGiftInfo);
			Add("activity/novice_gift_recv/", true, NoviceGiftRecv);
			Add("feedback/show/", true, FeedbackShow);
			Add("feedback/submit/", true, FeedbackSubmit);
		}

		// ---- reply helpers ----

		/// <summary>An error reply: an rc other than "0", which DealDataValid rejects.</summary>
		public static Dictionary<string, object> Fail(string rc) {
			return new Dictionary<string, object> { { "rc", rc } };
		}

		/// <summary>A valid reply with the player's balances, which NetDatatransformer applies.</summary>
		public static Dictionary<string, object> Ok(Player p) {
			Dictionary<string, object> r = new Dictionary<string, object> { { "rc", "0" } };
			if (p != null) {
				r["money"] = S(p.Money);
				r["gem"] = S(p.Gem);
				r["badge"] = S(p.Badge);
				r["sp"] = S((int)p.Sp);
				r["bp"] = S((int)p.Bp);
				r["exp"] = S(p.Exp);
				r["upexp"] = S(GameData.ExpToNext(p.Level));
				r["level"] = S(p.Level);
			}
			return r;
		}

		/// <summary>The game reads numbers as strings (`as string`), so every number goes out as one.</summary>
		public static string S(long v) { return v.ToString(); }
		public static string S(double v) { return v.ToString(System.Globalization.CultureInfo.InvariantCulture); }

		public static List<object> L(params object[] items) { return new List<object>(items); }

		public static Dictionary<string, object> D(params object[] pairs) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			for (int i = 0; i + 1 < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
			return d;
		}

		string NewUid() { return S(nextUid++); }
	}
}
