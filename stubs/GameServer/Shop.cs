// Stand-in for the game's server: the item shop and item box — buying with gems within the
// day's limit, and using items.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	public partial class Server {
		/// <summary>How many of prop_id may still be bought today, and how many were.</summary>
		object StorageCanBuy(Request r) {
			Player p = r.Player;
			if (!GameData.Items.TryGetValue(r.Field("prop_id"), out GameData.ItemType it)) return Fail("PropNotFound");
			return D("rc", "0", "can_buy", S(it.DailyLimit - p.Count(p.BoughtToday, it.Key)), "bought", S(p.Count(p.BoughtToday, it.Key)));
		}

		/// <summary>Today's buys: the items' [bought, can still buy] (con) and the medal exchanges by goods key (munitions).</summary>
		object StorageBoughtInfo(Request r) {
			Player p = r.Player;
			Dictionary<string, object> con = new Dictionary<string, object>();
			foreach (GameData.ItemType it in GameData.Items.Values) con[it.Key] = L(S(p.Count(p.BoughtToday, it.Key)), S(it.DailyLimit - p.Count(p.BoughtToday, it.Key)));
			Dictionary<string, object> mun = GameData.Munitions.Keys.ToDictionary(k => k, k => (object)S(p.Count(p.BoughtToday, "mun:" + k)));
			return D("rc", "0", "bought_info", D("con", con, "munitions", mun));
		}

		/// <summary>Buys num of prop_id: takes gem × num and adds the items, within the day's limit.</summary>
		object StorageBuy(Request r) {
			Player p = r.Player;
			if (!GameData.Items.TryGetValue(r.Field("prop_id"), out GameData.ItemType it)) return Fail("PropNotFound");
			int num = r.Int("num");
			if (num <= 0) return Fail("ParamError");
			if (p.Count(p.BoughtToday, it.Key) + num > it.DailyLimit) return Fail("BuyLimit");
			if (p.Gem < it.Gem * num) return Fail("GemNotEnough");
			p.Gem -= it.Gem * num;
			p.BoughtToday[it.Key] = p.Count(p.BoughtToday, it.Key) + num;
			p.Props[it.Key] = p.Count(p.Props, it.Key) + num;
			p.ConsumeTotal += it.Gem * num;
			Dictionary<string, object> d = Ok(p);
			d["props"] = Counts(p.Props);
			d["gem_dec"] = S(it.Gem * num);
			return d;
		}

		/// <summary>Uses num of prop_id; an energy item refills energy, the others are spent by the screens that take them.</summary>
		object StorageUse(Request r) {
			Player p = r.Player;
			string key = r.Field("prop_id");
			int num = r.Int("num");
			if (num <= 0 || p.Count(p.Props, key) < num) return Fail("PropNotEnough");
			p.Props[key] -= num;
			if (key == "SP1" || key == "SP2") p.Sp += (key == "SP1" ? 50 : 100) * num;
			if (key == "BP1" || key == "BP2") p.Bp += (key == "BP1" ? 5 : 10) * num;
			Dictionary<string, object> d = Ok(p);
			d["props"] = Counts(p.Props);
			return d;
		}

		/// <summary>Exchanges medals (badge) for the goods key of the config's "munitions", within its daily limit.</summary>
		object MunitionsExchange(Request r) {
			Player p = r.Player;
			if (!GameData.Munitions.TryGetValue(r.Field("key"), out var m)) return Fail("GoodsNotFound");
			if (p.Count(p.BoughtToday, "mun:" + r.Field("key")) >= m.limit) return Fail("BuyLimit");
			if (p.Badge < m.price) return Fail("BadgeNotEnough");
			p.Badge -= m.price;
			p.BoughtToday["mun:" + r.Field("key")] = p.Count(p.BoughtToday, "mun:" + r.Field("key")) + 1;
			Part part = p.Give(m.tp, m.v);
			Dictionary<string, object> d = Ok(p);
			if (part != null) d["parts"] = D(part.Id, part.ToWeb());
			if (m.tp == "props") d["props"] = Counts(p.Props);
			return d;
		}
	}
}
