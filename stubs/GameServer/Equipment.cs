// Stand-in for the game's server: parts — assembling units, colours, formation, upgrade,
// evolution, stars, drivers, selling, shards, storage size and the equipment draw.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	public partial class Server {
		static readonly Dictionary<string, string> SlotOfBase = new Dictionary<string, string> {
			{ "Turret", "1" }, { "magazine", "2" }, { "Accessories1", "3" }, { "Accessories2", "4" }, { "Driver", "5" }, { "Artillery", "1" },
		};

		/// <summary>The unit slot an equipment goes in, by its base type.</summary>
		static string SlotOf(Part part) {
			return SlotOfBase.TryGetValue(GameData.PartTypes[part.Type].Base, out string s) ? s : "1";
		}

		/// <summary>Ids in a list field, separated by commas (or the game's "{n}").</summary>
		static List<string> Ids(string list) {
			return list.Replace("{n}", ",").Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList();
		}

		Dictionary<string, string> Tank(Player p, string tankId) {
			if (!p.Tanks.TryGetValue(tankId, out Dictionary<string, string> t)) p.Tanks[tankId] = t = new Dictionary<string, string>();
			return t;
		}

		/// <summary>Puts the chassis pkg_id on unit tank_id (the old chassis goes back to storage, the other parts stay on); an empty pkg_id takes the unit apart.</summary>
		object Assemble(Request r) {
			Player p = r.Player;
			string tankId = r.Field("tank_id"), chassis = r.Field("pkg_id");
			if (chassis.Length == 0) {
				p.Tanks.Remove(tankId);
				return Ok(p);
			}
			if (!p.Parts.TryGetValue(chassis, out Part part) || part.Driver) return Fail("PartNotFound");
			foreach (Dictionary<string, string> other in p.Tanks.Values) if (other.TryGetValue("c", out string c) && c == chassis) return Fail("PartInUse");
			Dictionary<string, string> t = Tank(p, tankId);
			t["c"] = chassis;
			if (r.Field("coat_id").Length > 0) part.Coat = r.Field("coat_id");
			return Ok(p);
		}

		object SetCoat(Request r) {
			Player p = r.Player;
			if (!p.Parts.TryGetValue(r.Field("des_id"), out Part part)) return Fail("PartNotFound");
			int cost = r.Field("coat_id") == "c1" ? 0 : 500;
			if (p.Money < cost) return Fail("MoneyNotEnough");
			p.Money -= cost;
			part.Coat = r.Field("coat_id");
			return Ok(p);
		}

		object SetFormation(Request r) {
			r.Player.Formation = r.Field("formation").Replace("{n}", ",");
			return Ok(r.Player);
		}

		/// <summary>Feeds parts (dis_part_list) or upgrade items (prop_id, num) into part des_id; apply false only computes.</summary>
		object Feed(Request r, bool apply) {
			Player p = r.Player;
			if (!p.Parts.TryGetValue(r.Field("des_id"), out Part target)) return Fail("PartNotFound");
			List<string> fed = Ids(r.Field("dis_part_list"));
			int exp = 0, cost = 0, starExp = 0;
			foreach (string id in fed) {
				if (id == target.Id || !p.Parts.TryGetValue(id, out Part f) || p.PartEquipped(id)) return Fail("PartNotFound");
				exp += GameData.PartTypes[f.Type].DisExp * f.Level;
				if (f.Type == target.Type) starExp += GameData.PartTypes[f.Type].DisExp * f.Level;
			}
			string prop = r.Field("prop_id");
			if (prop.Length > 0) {
				if (p.Count(p.Props, prop) < r.Int("num") || r.Int("num") <= 0) return Fail("PropNotEnough");
				exp += GameData.Items[prop].Value * r.Int("num");
			}
			cost = exp;
			if (p.Money < cost) return Fail("MoneyNotEnough");
			Part result = target.Copy();
			result.Exp += exp;
			result.StarExp = Math.Min(GameData.StarExpToNext(target.Star), target.StarExp + starExp);
			int max = GameData.PartTypes[target.Type].MaxLevel;
			while (result.Level < max && result.Exp >= GameData.PartExpToNext(result.Level)) { result.Exp -= GameData.PartExpToNext(result.Level); result.Level++; }
			if (result.Level >= max) result.Exp = 0;
			Dictionary<string, object> d;
			if (apply) {
				foreach (string id in fed) p.Parts.Remove(id);
				if (prop.Length > 0) p.Props[prop] -= r.Int("num");
				p.Money -= cost;
				p.Parts[target.Id] = result;
				d = Ok(p);
				if (prop.Length > 0) d["props"] = Counts(p.Props);
			} else d = D("rc", "0");
			d["part"] = result.ToWeb();
			d["cost"] = S(cost);
			return d;
		}
		object Upgrade(Request r) { return Feed(r, true); }
		object UpgradePreview(Request r) { return Feed(r, false); }

		/// <summary>Evolution takes one more part of the same type and money, and raises elv by one (up to 3).</summary>
		object Evolve(Request r, bool apply) {
			Player p = r.Player;
			if (!p.Parts.TryGetValue(r.Field("des_id"), out Part target)) return Fail("PartNotFound");
			List<Part> same = p.Parts.Values.Where(x => x.Type == target.Type && x.Id != target.Id && !p.PartEquipped(x.Id)).ToList();
			int cost = 1000 * (target.Elv + 1);
			Dictionary<string, object> d;
			if (apply) {
				if (target.Elv >= 3) return Fail("MaxLevel");
				if (same.Count < 1) return Fail("PartNotEnough");
				if (p.Money < cost) return Fail("MoneyNotEnough");
				p.Money -= cost;
				p.Parts.Remove(same[0].Id);
				target.Elv++;
				d = Ok(p);
				d["dis_ids"] = L(same[0].Id);
				d["part"] = target.ToWeb();
			} else {
				Part next = target.Copy();
				next.Elv = Math.Min(3, target.Elv + 1);
				d = D("rc", "0");
				d["part"] = next.ToWeb();
				d["stuff"] = D();
				// The spare evolution would take, and the spares held against the one needed.
				d["dis_ids"] = L(same.Take(1).Select(x => (object)x.Id).ToArray());
				d["p_need"] = L(S(same.Count), "1");
			}
			d["cost"] = S(cost);
			return d;
		}
		object Evolution(Request r) { return Evolve(r, true); }
		object EvolutionPreview(Request r) { return Evolve(r, false); }

		/// <summary>A star needs full star exp, costs money and raises starlv by one, up to 5.</summary>
		object Star(Request r, bool apply) {
			Player p = r.Player;
			if (!p.Parts.TryGetValue(r.Field("des_id"), out Part target)) return Fail("PartNotFound");
			int cost = 2000 * (target.Star + 1);
			Dictionary<string, object> d;
			if (apply) {
				if (target.Star >= 5) return Fail("MaxLevel");
				if (target.StarExp < GameData.StarExpToNext(target.Star)) return Fail("StarExpNotEnough");
				if (p.Money < cost) return Fail("MoneyNotEnough");
				p.Money -= cost;
				target.Star++;
				target.StarExp = 0;
				d = Ok(p);
				d["part"] = target.ToWeb();
			} else {
				Part next = target.Copy();
				next.Star = Math.Min(5, target.Star + 1);
				d = D("rc", "0");
				d["part"] = next.ToWeb();
			}
			d["cost"] = S(cost);
			return d;
		}
		object UpStar(Request r) { return Star(r, true); }
		object UpStarPreview(Request r) { return Star(r, false); }

		/// <summary>Sells the parts listed (part_id_list and/or tpkg_id_list) for their price × level; equipped parts cannot be sold.</summary>
		object Sell(Request r) {
			Player p = r.Player;
			List<string> ids = Ids(r.Field("part_id_list")).Union(Ids(r.Field("tpkg_id_list"))).ToList();
			if (ids.Count == 0 || ids.Any(id => !p.Parts.ContainsKey(id) || p.PartEquipped(id))) return Fail("PartNotFound");
			int money = 0;
			foreach (string id in ids) {
				money += GameData.PartTypes[p.Parts[id].Type].SellPrice * p.Parts[id].Level;
				p.Parts.Remove(id);
			}
			p.Money += money;
			Dictionary<string, object> d = Ok(p);
			d["money_add"] = S(money);
			return d;
		}

		static readonly int[] FirstPackageSize = new Player().PackageSize;

		/// <summary>Gems for the next 5 places of storage index: 10 for the first extension, 10 more for each one after.</summary>
		static int ExtendCost(Player p, int index) {
			return 10 * (1 + (p.PackageSize[index] - FirstPackageSize[index]) / 5);
		}

		object ExtendPackage(Request r) {
			Player p = r.Player;
			int index = Array.IndexOf(new[] { "epkg", "tpkg", "dpkg" }, r.Field("p_type"));
			if (index < 0) return Fail("ParamError");
			int price = ExtendCost(p, index);
			if (p.Gem < price) return Fail("GemNotEnough");
			p.Gem -= price;
			p.PackageSize[index] += 5;
			Dictionary<string, object> d = Ok(p);
			d["next_ext_cost"] = S(ExtendCost(p, index));
			return d;
		}

		/// <summary>Builds a part from its shards (chip_id or tchip_id) when enough are held; a chassis's missing
		/// shards are made up with universal chips (SUPERCHIP).</summary>
		object SynthChip(Request r) {
			Player p = r.Player;
			string id = r.Field("tchip_id").Length > 0 ? r.Field("tchip_id") : r.Field("chip_id");
			if (!GameData.PartTypes.TryGetValue(id, out GameData.PartType t) || t.ChipNeed <= 0) return Fail("ChipNotFound");
			int chips = Math.Min(p.Count(p.Chips, id), t.ChipNeed), super = t.ChipNeed - chips;
			if (super > 0 && (t.Base != "Chassic" || p.Count(p.Props, "SUPERCHIP") < super)) return Fail("ChipNotEnough");
			p.Chips[id] = p.Count(p.Chips, id) - chips;
			if (super > 0) p.Props["SUPERCHIP"] -= super;
			Part part = p.AddPart(id);
			Dictionary<string, object> d = Ok(p);
			d["parts"] = D(part.Id, part.ToWeb());
			d["chips"] = Counts(p.Chips);
			d["props"] = Counts(p.Props);
			return d;
		}

		/// <summary>Puts the equipment tpkg_id on unit tank_id in the slot of its base type.</summary>
		object DriverSetup(Request r) {
			Player p = r.Player;
			if (!p.Parts.TryGetValue(r.Field("tpkg_id"), out Part part) || !part.Driver || p.PartEquipped(part.Id)) return Fail("PartNotFound");
			if (!p.Tanks.ContainsKey(r.Field("tank_id"))) return Fail("TankNotFound");
			Tank(p, r.Field("tank_id"))[SlotOf(part)] = part.Id;
			return Ok(p);
		}

		object DriverUnsetup(Request r) {
			Player p = r.Player;
			if (!p.Tanks.TryGetValue(r.Field("tank_id"), out Dictionary<string, string> t)) return Fail("TankNotFound");
			string slot = t.FirstOrDefault(kv => kv.Value == r.Field("tpkg_id") && kv.Key != "c").Key;
			if (slot == null) return Fail("PartNotFound");
			t.Remove(slot);
			return Ok(p);
		}

		/// <summary>Fills each empty slot of unit tank_id with the highest-level free part of that slot; the reply names them by slot.</summary>
		object DriverOneKeySetup(Request r) {
			Player p = r.Player;
			if (!p.Tanks.TryGetValue(r.Field("tank_id"), out Dictionary<string, string> t)) return Fail("TankNotFound");
			Dictionary<string, object> d = Ok(p);
			foreach (Part part in p.Parts.Values.Where(x => x.Driver && !p.PartEquipped(x.Id)).OrderByDescending(x => x.Level).ToList()) {
				string slot = SlotOf(part);
				if (t.ContainsKey(slot)) continue;
				t[slot] = part.Id;
				d[slot] = part.Id;
			}
			return d;
		}

		/// <summary>Driver upgrade with books: prop_use "UDRV_1:n" raises the level by n.</summary>
		object UpgradeDriver(Request r) {
			Player p = r.Player;
			if (!p.Parts.TryGetValue(r.Field("tpkg_id"), out Part part) || !part.Driver) return Fail("PartNotFound");
			string[] use = r.Field("prop_use").Split(':');
			int n = use.Length == 2 && int.TryParse(use[1], out int v) ? v : 0;
			if (n <= 0 || p.Count(p.Props, use[0]) < n) return Fail("PropNotEnough");
			p.Props[use[0]] -= n;
			part.Level = Math.Min(GameData.PartTypes[part.Type].MaxLevel, part.Level + n);
			Dictionary<string, object> d = Ok(p);
			d["props"] = Counts(p.Props);
			d["teqp"] = part.ToWeb();
			return d;
		}

		/// <summary>Purify (lv_type = a tier of the config's "purify", times refines at once) charges the tier's
		/// cost and rolls new dmg, hp, amr, prc for the equipment, kept pending until confirmed.</summary>
		object PurifyPreview(Request r) {
			Player p = r.Player;
			if (!p.Parts.TryGetValue(r.Field("tpkg_id"), out Part part) || !part.Driver) return Fail("PartNotFound");
			if (!GameData.Purify.TryGetValue(r.Field("lv_type"), out var tier)) return Fail("ParamError");
			int times = Math.Max(1, r.Int("times"));
			// Several at once are charged at the bulk rate, as the config tells the game.
			double rate = times > 1 ? times * tier.Sale : times;
			int money = (int)(tier.Money * rate), gem = (int)(tier.Gem * rate), props = (int)(tier.Props * rate);
			if (p.Money < money) return Fail("MoneyNotEnough");
			if (p.Gem < gem) return Fail("GemNotEnough");
			if (p.Count(p.Props, "EPART") < props) return Fail("PropNotEnough");
			p.Money -= money;
			p.Gem -= gem;
			p.Props["EPART"] = p.Count(p.Props, "EPART") - props;
			GameData.PartType t = GameData.PartTypes[part.Type];
			double[] stats = (double[])(part.Purified ?? GameData.PurifyBase(t)).Clone(), limit = GameData.PurifyLimit(t);
			Random rnd = new Random();
			for (int n = 0; n < times; n++)
				for (int i = 0; i < stats.Length; i++)
					stats[i] = Math.Round(Math.Clamp(stats[i] + limit[i] * tier.Step * (rnd.NextDouble() * 2 - 1), 0, limit[i]), i < 2 ? 3 : 1);
			p.PurifyPending = new Dictionary<string, string> { { "id", part.Id } };
			for (int i = 0; i < stats.Length; i++) p.PurifyPending[GameData.PurifyKeys[i]] = S(stats[i]);
			Dictionary<string, object> d = Ok(p);
			d["props"] = Counts(p.Props);
			Part rolled = part.Copy();
			rolled.Purified = stats;
			d["teqp"] = rolled.ToWeb();
			return d;
		}

		object PurifyConfirm(Request r) {
			Player p = r.Player;
			if (p.PurifyPending == null || p.PurifyPending["id"] != r.Field("tpkg_id") || !p.Parts.TryGetValue(r.Field("tpkg_id"), out Part part)) return Fail("NoPurify");
			part.Purified = GameData.PurifyKeys.Select(k => double.Parse(p.PurifyPending[k], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			p.PurifyPending = null;
			Dictionary<string, object> d = Ok(p);
			d["teqp"] = part.ToWeb();
			return d;
		}

		/// <summary>The equipment draw: type money/money9/gem/gem9/voucher_m or a limited draw key; the
		/// price is taken and the parts drawn come back as "1".."n" {type, awd}.</summary>
		object Draw(Request r) {
			Player p = r.Player;
			string type = r.Field("type");
			int count = 1, money = 0, gem = 0;
			switch (type) {
				case "money": money = 1000; break;
				case "money9": money = 9000; count = 9; break;
				case "gem":
					if (p.FreeGemDrawAt <= DateTime.Now) p.FreeGemDrawAt = DateTime.Now.AddHours(GameData.FreeDrawHours);
					else gem = 30;
					break;
				case "gem9": gem = 270; count = 9; break;
				case "voucher_m":
					count = 6;
					if (p.FreeVoucherDrawAt <= DateTime.Now) { p.FreeVoucherDrawAt = DateTime.Now.AddHours(GameData.FreeDrawHours); break; }
					if (p.Count(p.Props, "VOUCHER_M") < 1) return Fail("PropNotEnough");
					p.Props["VOUCHER_M"]--; break;
				default:
					if (!LuckyDraws.Contains(type)) return Fail("ParamError");
					int step = Math.Min(2, p.Count(p.BoughtToday, "draw:" + type));
					gem = 30 * (step + 1);
					p.BoughtToday["draw:" + type] = step + 1;
					break;
			}
			if (p.Money < money) return Fail("MoneyNotEnough");
			if (p.Gem < gem) return Fail("GemNotEnough");
			p.Money -= money;
			p.Gem -= gem;
			Dictionary<string, object> d = Ok(p);
			string[] pool = GameData.PartTypes.Keys.ToArray();
			Random rnd = new Random();
			for (int i = 1; i <= count; i++) {
				Part part = p.AddPart(pool[rnd.Next(pool.Length)]);
				d[S(i)] = D("type", part.Driver ? "teqps" : "parts", "awd", D(part.Id, part.ToWeb()));
			}
			if (type == "voucher_m") d["props"] = Counts(p.Props);
			d["freelucky"] = FreeLucky(p);
			return d;
		}

		/// <summary>Seconds until the next free gem draw and free voucher draw (0 = free now), as Timer.SetFreeGachaTime reads them.</summary>
		static Dictionary<string, object> FreeLucky(Player p) {
			return D("gem_draw_1", S(Math.Max(0, Math.Ceiling((p.FreeGemDrawAt - DateTime.Now).TotalSeconds))),
				"voucher_draw", S(Math.Max(0, Math.Ceiling((p.FreeVoucherDrawAt - DateTime.Now).TotalSeconds))));
		}
	}
}
