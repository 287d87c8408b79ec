// Stand-in for the game's web services, on 127.0.0.1:<port>: the leaderboard, the endless-mode tournaments, the
// mission bundle downloads and the cinema booking service. State lives in memory; the tournaments, the booking
// data and the thumbnail come from the Data folder beside the program (or the folder named after the port).
// The leaderboard starts with the players of leaderboard.json, if any. Dates in the data are seconds (tournaments) or days
// (shows) from the server's start.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Web;

/// <summary>
/// Main loads the saved leaderboard players, the tournaments, the booking data and the thumbnail,
/// then answers one request at a time in an endless loop. Each request's query string and its form
/// or JSON body are merged into one set of named values, and its path picks a handler that returns
/// either JSON or raw bytes. A Fail sets the response status from its code, and any other exception
/// gives 400; both send {"error": message}. The booking calls must come in order: holdSeats marks
/// the seats with a new hold id, enterHoldSeats flags that hold, and only then does
/// placeInitialOrder book the seats, provided the amount equals the sum of their row prices.
/// Thumbnails are served only for known tournament ids, and the thumbnail path is matched before
/// the route table.
/// </summary>
class Fail : Exception
{
	public readonly int code;

	public Fail(int code, string message) : base(message)
	{
		this.code = code;
	}
}

// A player's totals; order keeps equal scores in the order the players came.
class Entry
{
	public string name, email, phone;
	public int order;
	public Dictionary<string, double> v = new Dictionary<string, double>();

	public double this[string key] { get { double x; return v.TryGetValue(key, out x) ? x : 0; } }
}

class Tournament
{
	public JsonObject data;
	public DateTime start, end;
	public Dictionary<string, Entry> players = new Dictionary<string, Entry>();
}

// One show of the movie; seats maps a taken seat ("A_1") to "booked" or the id of the hold on it.
class Show
{
	public string id, date, time;
	public JsonObject cinema, screen, show;
	public Dictionary<string, string> seats = new Dictionary<string, string>();
}

class Hold
{
	public Show show;
	public List<string> seats;
	public bool entered;
	public int orderId;
}

static class Program
{
	const string TournamentHost = "http://tournaments.example:8080";
	static readonly string[] leaderStats = { "totalKills", "totalHeadKills", "totalShotsFired", "totalShotsHitEnemy", "totalKillPoints", "longestShotDistance", "totalTimePlayed", "totalMedals", "starsEarned" };
	static readonly string[] flags = { "points", "totalTimePlayed", "accuracy", "longestShotDistance", "totalHeadKills", "totalKills" };
	static readonly Dictionary<string, string> tournamentStats = new Dictionary<string, string> { { "ttlKills", "total_kills" }, { "ttlHeadShots", "total_head_shots" }, { "ttlShotsFired", "total_shots_fired" }, { "ttlHitEnemy", "total_hit_enemy" }, { "longestShortDist", "longest_shot_dist" }, { "ttlTimePlayed", "total_time_played" }, { "levelNo", "level_no" } };
	static readonly DateTime started = DateTime.UtcNow;
	static readonly Dictionary<string, Dictionary<string, Entry>> boards = new Dictionary<string, Dictionary<string, Entry>>();
	static readonly Dictionary<string, Tournament> tournaments = new Dictionary<string, Tournament>();
	static readonly Dictionary<string, Show> shows = new Dictionary<string, Show>();
	static readonly Dictionary<string, Hold> holds = new Dictionary<string, Hold>();
	static JsonObject tournamentData, booking;
	static byte[] thumb;
	static int lastHold = 1000, lastOrder = 5000;

	static void Main(string[] args)
	{
		string dir = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Data");
		string players = Path.Combine(dir, "leaderboard.json");
		foreach (KeyValuePair<string, JsonNode> mode in File.Exists(players) ? JsonNode.Parse(File.ReadAllText(players)).AsObject() : new JsonObject())
			foreach (JsonObject p in mode.Value.AsArray())
			{
				NameValueCollection q = new NameValueCollection { { "gameMode", mode.Key } };
				foreach (KeyValuePair<string, JsonNode> k in p)
					q[k.Key] = k.Value.ToString();
				AddLeaderBoard(q);
			}
		tournamentData = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "tournaments.json"))).AsObject();
		foreach (JsonObject t in tournamentData["tournaments"].AsArray())
		{
			Tournament tournament = new Tournament { data = t, start = started.AddSeconds((double)t["start"]), end = started.AddSeconds((double)t["end"]) };
			foreach (JsonObject p in t["players"].AsArray())
			{
				Entry e = Player(tournament, (string)p["userId"]);
				e.name = (string)p["name"];
				foreach (string k in tournamentStats.Values.Where(k => p[k] != null))
					e.v[k] = (double)p[k];
			}
			tournaments[t["seqid"].ToString()] = tournament;
		}
		booking = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "booking.json"))).AsObject();
		foreach (JsonObject cinema in booking["cinemas"].AsArray())
			foreach (JsonObject screen in cinema["screens"].AsArray())
				foreach (JsonObject show in screen["shows"].AsArray())
				{
					Show s = new Show { id = "SH" + show["show_id"], date = started.AddDays((double)show["day"]).ToString("yyyy-MM-dd"), time = (string)show["time"], cinema = cinema, screen = screen, show = show };
					foreach (JsonNode seat in booking["taken"].AsArray())
						s.seats[(string)seat] = "booked";
					shows[s.id] = s;
				}
		thumb = File.ReadAllBytes(Path.Combine(dir, "thumb.png"));

		Dictionary<string, Func<NameValueCollection, object>> routes = new Dictionary<string, Func<NameValueCollection, object>>
		{
			{ "/LeaderBoard/addLeaderBoard", AddLeaderBoard },
			{ "/LeaderBoard/getTopUserRankings", GetTopUserRankings },
			{ "/LeaderBoard/downloadFile", DownloadFile },
			{ "/gamews/ws/getEndlessModeTournaments", GetTournaments },
			{ "/gamews/ws/regUser", RegUser },
			{ "/gamews/ws/pushStats", PushStats },
			{ "/gamews/ws/getResults", GetResults },
			{ "/gamews/ws/updateUserInfo", UpdateUserInfo },
			{ "/api/handshake", q => new JsonObject { ["movieId"] = (string)booking["movie"]["id"] } },
			{ "/api/cities", GetCities },
			{ "/api/movies", GetMovies },
			{ "/api/seats", GetSeats },
			{ "/api/holdSeats", HoldSeats },
			{ "/api/enterHoldSeats", EnterHoldSeats },
			{ "/api/placeInitialOrder", PlaceInitialOrder },
		};
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
		listener.Start();
		Console.WriteLine("Serving on 127.0.0.1:" + args[0]);
		while (true)
		{
			HttpListenerContext c = listener.GetContext();
			object answer;
			try
			{
				// The query, a form body and a JSON body all become one set of named values.
				NameValueCollection q = HttpUtility.ParseQueryString(c.Request.Url.Query);
				string text = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
				if (text.TrimStart().StartsWith("{"))
					foreach (KeyValuePair<string, JsonNode> p in JsonNode.Parse(text).AsObject())
						q[p.Key] = p.Value == null ? null : p.Value.ToString();
				else
					q.Add(HttpUtility.ParseQueryString(text));
				string path = c.Request.Url.AbsolutePath;
				Match m = Regex.Match(path, @"^/gamews/thumbs/(\w+)\.png$");
				if (m.Success && tournaments.ContainsKey(m.Groups[1].Value))
					answer = thumb;
				else if (routes.ContainsKey(path))
					answer = routes[path](q);
				else
					throw new Fail(404, "no service at " + path);
			}
			catch (Exception e)
			{
				c.Response.StatusCode = e is Fail ? ((Fail)e).code : 400;
				answer = new JsonObject { ["error"] = e.Message };
			}
			byte[] body = answer as byte[] ?? Encoding.UTF8.GetBytes(((JsonNode)answer).ToJsonString());
			c.Response.ContentType = answer is byte[] ? "application/octet-stream" : "application/json";
			Console.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + " -> " + c.Response.StatusCode);
			c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
		}
	}

	static string Text(NameValueCollection q, string name)
	{
		string value = q[name];
		if (string.IsNullOrEmpty(value))
			throw new Fail(400, "missing " + name);
		return value;
	}

	static double Number(NameValueCollection q, string name)
	{
		double value;
		if (!double.TryParse(Text(q, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			throw new Fail(400, name + " is not a number");
		return value;
	}

	// Highest first; equal values keep the players' order.
	static List<Entry> Rank(IEnumerable<Entry> entries, Func<Entry, double> value)
	{
		return entries.OrderByDescending(value).ThenBy(e => e.order).ToList();
	}

	static string Date(DateTime time)
	{
		return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	// Leaderboard: a player's totals per game mode, replaced by each push.

	static object AddLeaderBoard(NameValueCollection q)
	{
		string mode = Text(q, "gameMode"), user = Text(q, "userName");
		Dictionary<string, Entry> board;
		if (!boards.TryGetValue(mode, out board))
			boards[mode] = board = new Dictionary<string, Entry>();
		Entry e;
		if (!board.TryGetValue(user, out e))
			board[user] = e = new Entry { name = user, order = board.Count };
		foreach (string k in leaderStats)
			e.v[k] = Number(q, k);
		return new JsonObject { ["status"] = "saved" };
	}

	static double LeaderValue(Entry e, string flag)
	{
		if (flag == "points")
			return e["totalKillPoints"];
		if (flag == "accuracy")
			return e["totalShotsFired"] > 0 ? Math.Round(100 * e["totalShotsHitEnemy"] / e["totalShotsFired"], 2) : 0;
		return e[flag];
	}

	static JsonObject LeaderRow(Entry e, int rank)
	{
		JsonObject row = new JsonObject { ["userName"] = e.name, ["rank"] = rank };
		foreach (string flag in flags)
			row[flag] = LeaderValue(e, flag);
		return row;
	}

	// The top 100 by the flag and the asking user's own row; nothing when the mode has no players.
	static object GetTopUserRankings(NameValueCollection q)
	{
		string flag = Text(q, "flag"), user = q["userName"];
		if (!flags.Contains(flag))
			throw new Fail(400, "unknown flag " + flag);
		Dictionary<string, Entry> board;
		List<Entry> ranked = Rank(boards.TryGetValue(Text(q, "gameMode"), out board) ? board.Values : new Entry[0], e => LeaderValue(e, flag));
		JsonObject data = new JsonObject();
		if (ranked.Count > 0)
			data["userRankings"] = new JsonArray(ranked.Take(100).Select((e, i) => (JsonNode)LeaderRow(e, i + 1)).ToArray());
		int me = ranked.FindIndex(e => e.name == user);
		if (me >= 0)
			data["user"] = LeaderRow(ranked[me], me + 1);
		return new JsonObject { ["returnData"] = data };
	}

	// Mission bundles: "<platform>/<scene>scene.unity3d" names the mission's scene, "...resources.unity3d" its assets.
	static object DownloadFile(NameValueCollection q)
	{
		Text(q, "token");
		string file = Text(q, "fileName");
		Match m = Regex.Match(file, @"^(?:Android|iOS)/gameplay([1-7])(scene|resources)\.unity3d$");
		if (!m.Success)
			throw new Fail(404, "no file " + file);
		string scene = "GamePlay" + m.Groups[1].Value;
		return Encoding.UTF8.GetBytes(m.Groups[2].Value == "scene" ? "scene Assets/Levels/" + scene + ".unity\n" : "asset Assets/Levels/" + scene + "/" + scene + "Resources.asset\n");
	}

	// Tournaments: the running ones are listed; a finished one stays for its results.

	static Tournament FindTournament(NameValueCollection q)
	{
		Tournament t;
		if (!tournaments.TryGetValue(Text(q, "tournamentId"), out t))
			throw new Fail(404, "no tournament " + q["tournamentId"]);
		return t;
	}

	static Tournament Running(NameValueCollection q)
	{
		Tournament t = FindTournament(q);
		if (DateTime.UtcNow < t.start || DateTime.UtcNow >= t.end)
			throw new Fail(403, "the tournament is not running");
		return t;
	}

	static Entry Player(Tournament t, string userId)
	{
		Entry e;
		if (!t.players.TryGetValue(userId, out e))
			t.players[userId] = e = new Entry { name = userId, order = t.players.Count };
		return e;
	}

	static object GetTournaments(NameValueCollection q)
	{
		DateTime now = DateTime.UtcNow;
		JsonArray list = new JsonArray();
		foreach (Tournament t in tournaments.Values.Where(t => t.start <= now && now < t.end))
		{
			JsonObject o = new JsonObject { ["seqid"] = t.data["seqid"].DeepClone(), ["status"] = true, ["startDate"] = Date(t.start), ["endDate"] = Date(t.end), ["thumbPath"] = TournamentHost + "/gamews/thumbs/" + t.data["seqid"] + ".png" };
			foreach (string k in new[] { "name", "detail", "rules", "citeria", "reward" })
				o[k] = t.data[k].DeepClone();
			list.Add(o);
		}
		JsonObject answer = new JsonObject { ["tournamentList"] = list, ["currentDate"] = Date(now) };
		if (tournamentData["crossPromotionEnabled"] != null)
			answer["crossPromotionEnabled"] = tournamentData["crossPromotionEnabled"].DeepClone();
		Tournament next = tournaments.Values.Where(t => t.start > now).OrderBy(t => t.start).FirstOrDefault();
		if (next != null)
			answer["upcomingTournament"] = new JsonObject { ["tournament"] = new JsonObject { ["seqid"] = next.data["seqid"].DeepClone(), ["name"] = next.data["name"].DeepClone(), ["startDate"] = Date(next.start) }, ["currentDate"] = Date(now) };
		return answer;
	}

	static object RegUser(NameValueCollection q)
	{
		Entry e = Player(Running(q), Text(q, "userId"));
		e.name = q["username"] ?? e.name;
		e.email = q["emailId"];
		return new JsonObject { ["status"] = "registered" };
	}

	// The scores are added to the player's entry as the game keeps them: each push carries the player's running totals
	// for the tournament (GameStatisticsManager adds each endless game to them; the longest shot is the best one), and
	// registration pushes zeros. So an entry keeps the larger of its total and the pushed one: summing the pushes would
	// count every earlier game again, and taking the last push would let registration's zeros wipe the totals.
	static object PushStats(NameValueCollection q)
	{
		Entry e = Player(Running(q), Text(q, "userId"));
		if (!string.IsNullOrEmpty(q["username"]))
			e.name = q["username"];
		foreach (KeyValuePair<string, string> k in tournamentStats)
			e.v[k.Value] = Math.Max(e[k.Value], Number(q, k.Key));
		return new JsonObject { ["status"] = "saved" };
	}

	// A kill is worth 25 points and a head shot kill 50, as in the game.
	static double TournamentValue(Entry e, string column)
	{
		return column == "points" ? 25 * (e["total_kills"] + e["total_head_shots"]) : e[column];
	}

	static JsonObject TournamentRow(Entry e, int rank)
	{
		JsonObject row = new JsonObject { ["user_name"] = e.name, ["rank"] = rank, ["points"] = TournamentValue(e, "points") };
		foreach (string k in tournamentStats.Values)
			row[k] = e[k];
		return row;
	}

	// The top fetchSize players by sortBy (kills when none), then the asking user's own row.
	static object GetResults(NameValueCollection q)
	{
		Tournament t = FindTournament(q);
		string sort = q["sortBy"] ?? "ttlKills", column = sort == "points" ? sort : tournamentStats.GetValueOrDefault(sort);
		if (column == null)
			throw new Fail(400, "unknown sortBy " + sort);
		string user = Text(q, "userId");
		if (!t.players.ContainsKey(user))
			return new JsonObject { ["message"] = "the user is not registered in this tournament" };
		List<Entry> ranked = Rank(t.players.Values, e => TournamentValue(e, column));
		int size = q["fetchSize"] == null ? 10 : (int)Number(q, "fetchSize");
		JsonArray stats = new JsonArray(ranked.Take(size).Select((e, i) => (JsonNode)TournamentRow(e, i + 1)).ToArray());
		stats.Add(TournamentRow(t.players[user], ranked.IndexOf(t.players[user]) + 1));
		return new JsonObject { ["stats"] = stats };
	}

	static object UpdateUserInfo(NameValueCollection q)
	{
		Entry e;
		if (!FindTournament(q).players.TryGetValue(Text(q, "userId"), out e))
			throw new Fail(404, "the user is not registered in this tournament");
		e.phone = q["mno"];
		if (!string.IsNullOrEmpty(q["emailId"]))
			e.email = q["emailId"];
		return new JsonObject { ["status"] = "updated" };
	}

	// Booking: cities, cinemas and shows of the movie, a seat plan with taken seats, holds and orders.

	static object GetCities(NameValueCollection q)
	{
		JsonObject cities = new JsonObject();
		if (q["movieId"] == (string)booking["movie"]["id"])
			foreach (JsonObject cinema in booking["cinemas"].AsArray())
				cities[cinema["city_id"].ToString()] = booking["cities"][cinema["city_id"].ToString()].DeepClone();
		return cities;
	}

	// The screens showing the movie in the city's cinemas, each with its cinema and show times.
	static object GetMovies(NameValueCollection q)
	{
		JsonArray screens = new JsonArray();
		string movie = (string)booking["movie"]["id"], city = Text(q, "cityId");
		if (q["movieId"] != movie)
			return screens;
		foreach (JsonObject c in booking["cinemas"].AsArray().Where(c => c["city_id"].ToString() == city))
			foreach (JsonObject screen in c["screens"].AsArray())
			{
				JsonObject cinema = new JsonObject { ["city_name"] = booking["cities"][city].DeepClone() };
				foreach (string k in new[] { "id", "name", "city_id", "address", "phone", "email" })
					cinema[k] = c[k].DeepClone();
				JsonArray times = new JsonArray();
				foreach (Show s in shows.Values.Where(s => s.screen == screen))
					times.Add(new JsonObject { ["id"] = s.show["id"].DeepClone(), ["show_id"] = s.show["show_id"].DeepClone(), ["movie_id"] = int.Parse(movie), ["showtime"] = s.time, ["date_start"] = s.date, ["date_end"] = s.date, ["api_unique_show_id"] = s.id });
				screens.Add(new JsonObject { ["id"] = screen["id"].DeepClone(), ["screen"] = screen["screen"].DeepClone(), ["movie_id"] = int.Parse(movie), ["cinema_id"] = c["id"].DeepClone(), ["cinemas"] = cinema, ["showtimes"] = times });
			}
		return screens;
	}

	static Show FindShow(NameValueCollection q)
	{
		Show s;
		if (!shows.TryGetValue(Text(q, "showId"), out s) || s.cinema["id"].ToString() != Text(q, "cinemaId"))
			throw new Fail(404, "no show " + q["showId"] + " at cinema " + q["cinemaId"]);
		return s;
	}

	// The seats of the plan, "A_1", in plan order.
	static IEnumerable<string> PlanSeats()
	{
		return booking["seatPlan"].AsArray().SelectMany(row => Regex.Matches((string)row, @"\[([^\]]+)\]").Select(m => m.Groups[1].Value));
	}

	static string CompleteNo(Show s, string seat)
	{
		return s.cinema["id"] + "-" + s.id + "-" + Category(seat) + "-" + seat.Replace('_', '-');
	}

	// The seat type: 1 for the first category the rows name, 2 for the next...
	static int Category(string seat)
	{
		return booking["rows"].AsObject().Select(r => (string)r.Value[0]).Distinct().ToList().IndexOf((string)booking["rows"][seat.Split('_')[0]][0]) + 1;
	}

	static int Price(string seat)
	{
		return (int)booking["rows"][seat.Split('_')[0]][1];
	}

	static JsonObject SeatRecord(Show s, string seat)
	{
		string[] p = seat.Split('_');
		string state;
		s.seats.TryGetValue(seat, out state);
		int status = state == null ? 1 : state == "booked" ? 3 : 2;
		return new JsonObject { ["rowname"] = p[0], ["seatno"] = p[1], ["completeseatno"] = CompleteNo(s, seat), ["seatprice"] = Price(seat).ToString(), ["Newseatprice"] = Price(seat).ToString(),
			["date"] = s.date, ["moviename"] = booking["movie"]["name"].DeepClone(), ["movietime"] = s.time, ["SeatNameLabel"] = p[0] + p[1], ["Category"] = booking["rows"][p[0]][0].DeepClone(),
			["seatType"] = "Seat", ["seatStatus"] = new[] { "Available", "Held", "Booked" }[status - 1], ["seatTypeId"] = Category(seat), ["seatStatusId"] = status,
			["movietypeid"] = booking["movie"]["typeId"].DeepClone(), ["movietypename"] = booking["movie"]["typeName"].DeepClone() };
	}

	static object GetSeats(NameValueCollection q)
	{
		Show s = FindShow(q);
		List<JsonObject> all = PlanSeats().Select(seat => SeatRecord(s, seat)).ToList();
		return new JsonObject { ["availableSeats"] = new JsonArray(all.Where(r => (int)r["seatStatusId"] == 1).Select(r => r.DeepClone()).ToArray()), ["seatPlan"] = booking["seatPlan"].DeepClone(), ["allSeats"] = new JsonArray(all.ToArray()) };
	}

	// "seats" lists the seats' complete numbers, comma separated.
	static List<string> AskedSeats(Show s, NameValueCollection q)
	{
		List<string> seats = new List<string>();
		foreach (string no in Text(q, "seats").Split(','))
		{
			string seat = PlanSeats().FirstOrDefault(k => CompleteNo(s, k) == no);
			if (seat == null)
				throw new Fail(400, "no seat " + no);
			if (!seats.Contains(seat))
				seats.Add(seat);
		}
		return seats;
	}

	static JsonObject Status(string status, string key, string value)
	{
		return new JsonObject { ["data"] = new JsonObject { ["STATUS"] = status, [key] = value } };
	}

	static object HoldSeats(NameValueCollection q)
	{
		Show s = FindShow(q);
		List<string> seats = AskedSeats(s, q);
		string taken = seats.FirstOrDefault(s.seats.ContainsKey);
		if (taken != null)
			return Status("ERROR", "Message", "Seat " + taken.Replace("_", "") + " is no longer available");
		string id = "IO" + ++lastHold;
		holds[id] = new Hold { show = s, seats = seats };
		foreach (string seat in seats)
			s.seats[seat] = id;
		return Status("SUCCESS", "InternalOrderId", id);
	}

	// The hold named by internalOrderId, checked against the show, seats, count, date and time sent with it.
	static Hold FindHold(NameValueCollection q)
	{
		Show s = FindShow(q);
		Hold h;
		if (!holds.TryGetValue(Text(q, "internalOrderId"), out h) || h.show != s)
			throw new Fail(404, "no hold " + q["internalOrderId"] + " for this show");
		List<string> seats = AskedSeats(s, q);
		if (seats.Count != h.seats.Count || seats.Except(h.seats).Any() || Number(q, "count") != seats.Count || q["date"] != s.date || q["time"] != s.time)
			throw new Fail(409, "the request does not match the hold");
		return h;
	}

	static object EnterHoldSeats(NameValueCollection q)
	{
		FindHold(q).entered = true;
		return Status("SUCCESS", "InternalOrderId", q["internalOrderId"]);
	}

	// Places the order for entered seats at their price; the seats are booked and the order gets a new id.
	static object PlaceInitialOrder(NameValueCollection q)
	{
		Hold h = FindHold(q);
		if (!h.entered || h.orderId != 0)
			throw new Fail(409, h.orderId != 0 ? "the hold is already ordered" : "the seats are not entered");
		if (Number(q, "amount") != h.seats.Sum(Price))
			throw new Fail(409, "the amount does not match the seat prices");
		if (Text(q, "cityId") != h.show.cinema["city_id"].ToString() || q["movieName"] != (string)booking["movie"]["name"])
			throw new Fail(409, "the city or movie does not match the show");
		h.orderId = ++lastOrder;
		foreach (string seat in h.seats)
			h.show.seats[seat] = "booked";
		return new JsonObject { ["orderId"] = h.orderId, ["internalOrderId"] = q["internalOrderId"], ["amount"] = h.seats.Sum(Price) };
	}
}
