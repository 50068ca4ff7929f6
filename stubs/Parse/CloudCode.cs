// Stand-in for the game's Parse cloud-code server: the cloud functions the client calls, computed from their arguments and a JSON store (server.json in LUREGIRLS_SERVER, else ~/.luregirls/server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Parse
{
	class Store
	{
		public long measure;	// origin of the tour calendar, Unix ms
		public List<Notice> informations = new List<Notice>();
		public Dictionary<string, Account> users = new Dictionary<string, Account>();
		public List<string> credited = new List<string>();	// receipt ids already credited
	}

	class Notice
	{
		public int uid;
		public string body;
	}

	class Account
	{
		public string password;
		public string handoverCode;
		public bool handoverUsed;
		public Player player;
	}

	class Player
	{
		public string nickname;
		public int lureId = 1, level = 1, exp, coin, tickets, energies, castCount;
		public List<Lure> lures = new List<Lure>();
		public List<Mail> mails = new List<Mail>();
		public Dictionary<int, List<int>> missions = new Dictionary<int, List<int>>();	// lureId -> achieved mission ids
		public Dictionary<string, int> pending = new Dictionary<string, int>();	// conditionId -> body length
		public List<Catch> catches = new List<Catch>();
	}

	class Lure
	{
		public int lureId, level = 1, exp, skillLevel = 1, skillExp;
	}

	class Mail
	{
		public string objectId, itemId, body;
		public bool used;
	}

	class Catch
	{
		public long t;
		public int weight, bodyLength, score;
	}

	static class CloudCode
	{
		const int MaxLure = 8, DrawCost = 30000, MissionPrize = 100;
		const long DayMs = 24 * 60 * 60 * 1000;
		static readonly object gate = new object();
		static readonly Random random = new Random();
		static readonly int[] monthlyTemperature = { 52, 57, 87, 139, 182, 214, 254, 270, 235, 180, 126, 77 };

		public static IDictionary<string, object> Call(string name, IDictionary<string, object> args)
		{
			// All calls share one lock, and each loads the whole JSON store, runs the function and
			// rewrites the file, all in this process, whereas Parse cloud functions run on the
			// server. A refused call throws before Save, so server.json is not rewritten.
			lock (gate) {
				Store s = Load();
				var result = (Dictionary<string, object>)Plain(JToken.FromObject(Run(s, name, args)));
				Save(s);
				result["code"] = 200L;
				return result;
			}
		}

		/// <summary>
		/// Checks the name and password against the local store; ParseUser.LogInAsync on Parse has
		/// them checked by the server instead.
		/// </summary>
		public static bool CanLogIn(string username, string password)
		{
			lock (gate) {
				Account a;
				return username != null && Load().users.TryGetValue(username, out a) && a.password == password;
			}
		}

		public static ParseException Refuse(int code, string message)
		{
			return new ParseException(JsonConvert.SerializeObject(new { code, message }));
		}

		static object Run(Store s, string name, IDictionary<string, object> a)
		{
			switch (name) {
				case "createUser": return CreateUser(s);
				case "signupUser": return SignupUser(s, Str(a, "u4c4b06b"), Str(a, "pf4dcc3b"), Str(a, "nickname"));
				case "handover": return Handover(s, Str(a, "handoverCode"));
				case "revokeHandoverCode": return RevokeHandoverCode(s, Str(a, "handoverCode"));
				case "signinUser": return SigninUser(s, LogIn(s, Str(a, "u4c4b06b"), Str(a, "pf4dcc3b")).player);
				case "purchaseItems": return PurchaseItems(s, Acting(s), a);
				case "fishingCondition": return FishingCondition(Acting(s), Int(a, "lureId"), Int(a, "tutorial"), Int(a, "recoveredStars"));
				case "fishingResult": return FishingResult(s, Acting(s), Str(a, "conditionId"), Int(a, "lureId"), Convert.ToBoolean(a["succeeded"]), Int(a, "coin"));
				case "handlePlayerMail": return HandlePlayerMail(Acting(s), ((IEnumerable<object>)a["mailIds"]).Select(x => x.ToString()).ToList());
				case "drawLureLotsByCoin": return DrawLureLots(Acting(s), Int(a, "lureId"), true);
				case "drawLureLotsByTicket": return DrawLureLots(Acting(s), Int(a, "lureId"), false);
				case "activeRanking": return ActiveRanking(s, Acting(s));
				case "annualRecords": return AnnualRecords(s, Acting(s));
				case "totalRanking": return TotalRanking(s, Acting(s));
			}
			throw Refuse(141, "Invalid function: " + name);
		}

		#region Accounts

		static object CreateUser(Store s)
		{
			string username = Guid.NewGuid().ToString("N").Substring(0, 10);
			s.users[username] = new Account { password = Guid.NewGuid().ToString("N") };
			return new { u4c4b06b = username, pf4dcc3b = s.users[username].password };
		}

		static object SignupUser(Store s, string username, string password, string nickname)
		{
			Account a = LogIn(s, username, password);
			Player p = a.player = new Player { nickname = nickname, energies = 10, coin = 1000, tickets = 1 };
			p.lures.Add(new Lure { lureId = 1 });
			p.mails.Add(new Mail { objectId = Code(10), itemId = "ITEM-STAR-5", body = "ご登録ありがとうございます！\nスター5個をプレゼントします。" });
			p.mails.Add(new Mail { objectId = Code(10), itemId = "ITEM-COIN-1000", body = "はじめての釣りに役立ててください。\n1,000コインをプレゼントします。" });
			a.handoverCode = Code(8);
			a.handoverUsed = false;
			return new { handoverCode = a.handoverCode };
		}

		// The code gives the account's credentials once.
		static object Handover(Store s, string code)
		{
			var e = s.users.FirstOrDefault(x => !x.Value.handoverUsed && SameCode(x.Value, code));
			if (e.Value == null) {
				throw Refuse(920, "引き継ぎコードが正しくないか、\n使用済みです");
			}
			e.Value.handoverUsed = true;
			return new { u4c4b06b = e.Key, pf4dcc3b = e.Value.password };
		}

		// Called with the code just used: the account gets a fresh code.
		static object RevokeHandoverCode(Store s, string code)
		{
			Account a = s.users.Values.FirstOrDefault(x => SameCode(x, code));
			if (a == null) {
				throw Refuse(920, "引き継ぎコードが正しくありません");
			}
			a.handoverCode = Code(8);
			a.handoverUsed = false;
			return new { handoverCode = a.handoverCode };
		}

		static bool SameCode(Account a, string code)
		{
			return a.handoverCode != null && string.Equals(a.handoverCode, code, StringComparison.OrdinalIgnoreCase);
		}

		static Account LogIn(Store s, string username, string password)
		{
			Account a;
			if (username == null || !s.users.TryGetValue(username, out a) || a.password != password) {
				throw Refuse(101, "invalid login parameters");
			}
			return a;
		}

		// The player of the signed-in Parse user.
		static Player Acting(Store s)
		{
			Account a;
			// The caller is taken from ParseUser.CurrentUser in this same process, whereas a Parse
			// server identifies the caller by the session token sent with each request.
			if (ParseUser.CurrentUser == null || !s.users.TryGetValue(ParseUser.CurrentUser.Username, out a) || a.player == null) {
				throw Refuse(209, "invalid session token");
			}
			return a.player;
		}

		#endregion

		#region Profile, items, mails, lures

		static object SigninUser(Store s, Player p)
		{
			if (p == null) {
				throw Refuse(101, "invalid login parameters");
			}
			return new {
				player = Prof(p), bestRecord = Best(p), totalRank = TotalRank(s, p), lures = p.lures,
				lureMissionsList = Enumerable.Range(1, MaxLure).Select(id => LureMissions(p, id)).ToList(),
				weather = Weather(), informations = s.informations, mails = p.mails, movieLimit = 3
			};
		}

		static object PurchaseItems(Store s, Player p, IDictionary<string, object> a)
		{
			// Only Home's call (with itemId) resets the client's recovered stars afterwards.
			if (a.ContainsKey("itemId")) {
				AddRecoveredStars(p, Int(a, "recoveredStars"));
			}
			string purchased = "";
			foreach (JToken receipt in JObject.Parse(Str(a, "receiptNote"))["receipts"]) {
				string receiptId = (string)receipt["receiptId"];
				if (InAppPurchaseModule.Purchaser.Issued(receiptId) && !s.credited.Contains(receiptId)) {
					s.credited.Add(receiptId);
					purchased = (string)receipt["itemId"];
					Give(p, purchased);
				}
			}
			return new { player = Prof(p), purchased };
		}

		static object HandlePlayerMail(Player p, List<string> mailIds)
		{
			foreach (Mail m in p.mails.Where(m => !m.used && mailIds.Contains(m.objectId))) {
				m.used = true;
				if (!string.IsNullOrEmpty(m.itemId)) {
					Give(p, m.itemId);
				}
			}
			return new { player = Prof(p), lures = p.lures, mails = p.mails };
		}

		static object DrawLureLots(Player p, int lureId, bool byCoin)
		{
			int[] open = Enumerable.Range(1, MaxLure).Where(id => p.lures.All(l => l.lureId != id || l.skillLevel < 6)).ToArray();
			if (open.Length == 0) {
				throw Refuse(2099, "every lure is at the maximum skill level");
			}
			if (byCoin) {
				if (p.coin < DrawCost) {
					throw Refuse(2007, "not enough coins");
				}
				p.coin -= DrawCost;
			} else {
				if (p.tickets <= 0) {
					throw Refuse(2006, "not enough tickets");
				}
				p.tickets--;
			}
			p.lureId = lureId;
			int drawn = open[random.Next(open.Length)];
			Lure lure = p.lures.FirstOrDefault(l => l.lureId == drawn);
			if (lure == null) {
				p.lures.Add(lure = new Lure { lureId = drawn });
				p.lures.Sort((x, y) => x.lureId - y.lureId);
			} else {
				lure.skillExp += 10;
				lure.skillLevel = SkillSteps.Count(step => lure.skillExp >= step);
			}
			return new { player = Prof(p), lures = p.lures, processedLure = lure };
		}

		// skill exp where each skill level starts (the client's LureSkillExp master)
		static readonly int[] SkillSteps = { 0, 10, 30, 60, 100, 150 };

		// ITEM-<KIND>-<quantity>
		static void Give(Player p, string itemId)
		{
			string[] t = itemId.Split('-');
			int n = int.Parse(t[2]);
			if (t[1] == "STAR") {
				p.energies += n;
			} else if (t[1] == "TICKET") {
				p.tickets += n;
			} else if (t[1] == "COIN") {
				p.coin += n;
			}
		}

		// Stars recovered on the device fill up to 10; a surplus from purchases or mails stays.
		// the client caps its timer recovery at 10 with the energies; a video ad's +10 goes past it
		static void AddRecoveredStars(Player p, int recovered)
		{
			p.energies += recovered;
		}

		static object Prof(Player p)
		{
			return new {
				p.nickname, p.lureId, p.level, p.exp, prevExp = StartExp(p.level), nextExp = StartExp(p.level + 1),
				p.coin, p.tickets, p.energies, p.castCount
			};
		}

		// Exp at which a player level starts: level L needs L*100 more than L-1.
		static int StartExp(int level)
		{
			return 50 * level * (level - 1);
		}

		#endregion

		#region Fishing

		static object FishingCondition(Player p, int lureId, int tutorial, int recoveredStars)
		{
			AddRecoveredStars(p, recoveredStars);
			if (p.energies <= 0) {
				throw Refuse(2005, "not enough stars");
			}
			p.energies--;
			p.lureId = lureId;
			int bodyLength = tutorial == 1 ? 420 : random.Next(300, 551);
			string conditionId = Guid.NewGuid().ToString("N");
			p.pending[conditionId] = bodyLength;
			Dictionary<string, object> condition = Weather();
			condition["conditionId"] = conditionId;
			condition["fishType"] = "B";
			condition["bodyLength"] = bodyLength;
			condition["bodyLengthOnFailed"] = bodyLength * 2 / 3;
			return new { player = Prof(p), playerLure = p.lures.FirstOrDefault(l => l.lureId == lureId), condition };
		}

		static object FishingResult(Store s, Player p, string conditionId, int lureId, bool succeeded, int coin)
		{
			int bodyLength;
			if (conditionId == null || !p.pending.TryGetValue(conditionId, out bodyLength)) {
				throw Refuse(3005, "the result was already settled");
			}
			p.pending.Remove(conditionId);
			if (!succeeded) {
				bodyLength = bodyLength * 2 / 3;	// the condition's bodyLengthOnFailed
			}
			Lure lure = p.lures.First(l => l.lureId == lureId);
			int weight = (int)Math.Round(0.0000115 * bodyLength * bodyLength * bodyLength);
			double llb = lure.level * 0.01, plb = p.level * 0.01;
			int score = (int)Math.Round(weight * (1 + llb + plb));
			int acquiredExp = succeeded ? 30 : 10;

			p.coin += coin;
			p.exp += acquiredExp;
			while (p.exp >= StartExp(p.level + 1)) {
				p.level++;
			}
			lure.exp += acquiredExp;
			lure.level = Math.Min(25, 1 + lure.exp / 100);
			p.castCount++;
			p.catches.Add(new Catch { t = Now(), weight = weight, bodyLength = bodyLength, score = score });

			// Missions: 1 catch a bass, 2 a bass of 40 cm or more, 3 earn 100 coins in one fishing.
			List<int> done = Achieved(p, lureId);
			var achievedMissions = new List<object>();
			bool[] met = { succeeded, bodyLength >= 400, coin >= 100 };
			for (int i = 1; i <= 3; i++) {
				if (met[i - 1] && !done.Contains(i)) {
					achievedMissions.Add(new { i, o = done.Count, p = MissionPrize });
					done.Add(i);
					p.coin += MissionPrize;
				}
			}

			return new {
				player = Prof(p), lures = p.lures, detailedScore = new { baseScore = (double)weight, llb, plb },
				acquiredExp, lastRecord = new { bodyLength, score, total = weight }, bestRecord = Best(p),
				lureMissions = LureMissions(p, lureId), achievedMissions
			};
		}

		static List<int> Achieved(Player p, int lureId)
		{
			List<int> done;
			if (!p.missions.TryGetValue(lureId, out done)) {
				p.missions[lureId] = done = new List<int>();
			}
			return done;
		}

		static object LureMissions(Player p, int lureId)
		{
			List<int> done = Achieved(p, lureId);
			return new { lureId, missions = new[] { 1, 2, 3 }.Select(i => new { i, a = done.Contains(i) }).ToList() };
		}

		// The same weather for everybody within one hour (JST).
		static Dictionary<string, object> Weather()
		{
			DateTime jst = DateTime.UtcNow.AddHours(9);
			var r = new Random((int)(Now() / 3600000));
			string[] kinds = (jst.Month == 12 || jst.Month <= 2) ? new[] { "clear", "gray", "rain", "snow" } : new[] { "clear", "gray", "rain" };
			return new Dictionary<string, object> {
				{ "month", jst.Month },
				{ "timePeriod", (jst.Hour >= 4 && jst.Hour < 16) ? "morning" : "evening" },
				{ "weather", kinds[r.Next(kinds.Length)] },
				{ "temperature", monthlyTemperature[jst.Month - 1] + r.Next(-30, 31) }
			};
		}

		#endregion

		#region Rankings

		// Best of all results: the five heaviest bass (padded with zeros) make the total ranking.
		static object Best(Player p)
		{
			List<int> weights = TopWeights(p);
			return new {
				p.nickname, total = weights.Sum(), score = p.catches.Select(c => c.score).DefaultIfEmpty().Max(),
				bodyLength = p.catches.Select(c => c.bodyLength).DefaultIfEmpty().Max(), weights,
				rankerBasses = p.catches.Count(c => c.bodyLength >= 500)
			};
		}

		static List<int> TopWeights(Player p)
		{
			return p.catches.Select(c => c.weight).Concat(new int[5]).OrderByDescending(w => w).Take(5).ToList();
		}

		static int TotalRank(Store s, Player p)
		{
			int total = TopWeights(p).Sum();
			return 1 + Players(s).Count(o => TopWeights(o).Sum() > total);
		}

		static object TotalRanking(Store s, Player p)
		{
			var rankers = Players(s).Where(o => TopWeights(o).Sum() > 0).OrderByDescending(o => TopWeights(o).Sum()).Take(5).Select(Best).ToList();
			return new { bestRecord = Best(p), rankerRecords = rankers, totalRank = TotalRank(s, p), st = St(s) };
		}

		// Tours: two days each from st.measure, six a fiscal year of 12 days. Tour n holds days 2n and 2n+1.
		static object ActiveRanking(Store s, Player p)
		{
			long tour = Day(s, Now()) / 2;
			// The running tour once the player has fished in it, else the final result of the previous tour.
			bool running = tour == 0 || TourTotal(s, p, tour) > 0;
			if (!running) {
				tour--;
			}
			var rankers = Players(s).Select(o => new { o.nickname, total = TourTotal(s, o, tour) })
				.Where(r => r.total > 0).OrderByDescending(r => r.total).Take(3).ToList();
			return new { activeTourRecord = TourRecord(s, p, tour, running), rankerRecords = rankers, st = St(s) };
		}

		static object AnnualRecords(Store s, Player p)
		{
			long current = Day(s, Now()) / 2;
			var records = new List<object>();
			for (long tour = current / 6 * 6; tour < current; tour++) {
				if (TourTotal(s, p, tour) > 0) {
					records.Add(TourRecord(s, p, tour, false));
				}
			}
			return new { annualRecords = records, st = St(s) };
		}

		static object TourRecord(Store s, Player p, long tour, bool running)
		{
			int total = TourTotal(s, p, tour);
			int order = total > 0 ? 1 + Players(s).Count(o => TourTotal(s, o, tour) > total) : 0;
			int tourClass = p.level >= 30 ? 1 : p.level >= 20 ? 2 : p.level >= 10 ? 3 : 4;
			int fiscalYear = (int)(tour / 6) + 1;
			return new {
				tourId = tourClass * 1000000 + fiscalYear * 100 + (int)(tour % 6) * 2 + 1, fiscalYear, order, total,
				point = total / 100, prize = running ? -1 : order == 0 ? 0 : Math.Max(100, (4 - order) * 1000),
				day1 = DayWeights(s, p, tour * 2), day2 = DayWeights(s, p, tour * 2 + 1)
			};
		}

		// The three heaviest bass of one day, padded with zeros.
		static List<int> DayWeights(Store s, Player p, long day)
		{
			return p.catches.Where(c => Day(s, c.t) == day).Select(c => c.weight).Concat(new int[3]).OrderByDescending(w => w).Take(3).ToList();
		}

		static int TourTotal(Store s, Player p, long tour)
		{
			return DayWeights(s, p, tour * 2).Sum() + DayWeights(s, p, tour * 2 + 1).Sum();
		}

		static long Day(Store s, long t)
		{
			return (t - s.measure) / DayMs;
		}

		static object St(Store s)
		{
			return new { s.measure, current = Now() };
		}

		static IEnumerable<Player> Players(Store s)
		{
			return s.users.Values.Where(a => a.player != null).Select(a => a.player);
		}

		#endregion

		#region Store and plumbing

		static string StorePath()
		{
			string folder = Environment.GetEnvironmentVariable("LUREGIRLS_SERVER");
			if (string.IsNullOrEmpty(folder)) {
				folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".luregirls", "server");
			}
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, "server.json");
		}

		static Store Load()
		{
			string path = StorePath();
			if (File.Exists(path)) {
				return JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
			}
			DateTime jst = DateTime.UtcNow.AddHours(9);
			var s = new Store { measure = new DateTimeOffset(jst.Year, jst.Month, 1, 0, 0, 0, TimeSpan.FromHours(9)).ToUnixTimeMilliseconds() };
			s.informations.Add(new Notice { uid = 1, body = "「ルアーガールズ」へようこそ！\nミッションを達成して、ルアーガールたちのストーリーを解放しましょう。" });
			s.informations.Add(new Notice { uid = 2, body = "大会は2日間ずつ開催中です。\n1日3匹までの合計重量で順位を競います。" });
			return s;
		}

		static void Save(Store s)
		{
			File.WriteAllText(StorePath(), JsonConvert.SerializeObject(s, Formatting.Indented));
		}

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		static string Code(int length)
		{
			const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			return new string(Enumerable.Range(0, length).Select(i => chars[random.Next(chars.Length)]).ToArray());
		}

		static string Str(IDictionary<string, object> a, string key)
		{
			object v;
			return a.TryGetValue(key, out v) && v != null ? v.ToString() : null;
		}

		static int Int(IDictionary<string, object> a, string key)
		{
			object v;
			return a.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0;
		}

		// Answers as the SDK gives them: objects as dictionaries, arrays as lists, integers as long.
		static object Plain(JToken t)
		{
			switch (t.Type) {
				case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(x => x.Name, x => Plain(x.Value));
				case JTokenType.Array: return t.Select(Plain).ToList();
				case JTokenType.Integer: return t.Value<long>();
				case JTokenType.Float: return t.Value<double>();
				default: return ((JValue)t).Value;
			}
		}

		#endregion
	}
}
