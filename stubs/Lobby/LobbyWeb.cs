// Stands in for the lobby's web site: the rank and record pages that the game reads with WWW.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Serves over http, on 127.0.0.1 at a free port, the three JSON pages the game fetches:
/// <list type="bullet">
/// <item>CoinPusherHandselRecord.aspx?userID=&amp;serverID= (the ranking window 1008):
/// lastDayRank [name, amount] best first, lastDayDetail and toDayDetail [time, name, what, amount],
/// myIncome and myDetail [time, what, amount] of that user; his own rows end with the colour
/// code "11";</item>
/// <item>CoinPusherGemstoneSynthesisRank.aspx?serverID= (quick collecting): Rank
/// [date time, name, bonus], newest first;</item>
/// <item>CoinPusherScratchCardRecord.aspx (lottery history): ScratchCardDetail
/// [time, name, prize, amount(, code)], newest first.</item>
/// </list>
/// The game asks other hosts for them: its WWW reaches this server through the engine's proxy
/// setting (UNITY_WWW_PROXY = proxyAddress), so a request may name the page by a full URL; only
/// the page's file name and query count. Each answer is built at the request from the records
/// below (seeded with one of each for every seated user; the game server adds each jackpot, gem
/// mix bonus and scratch-card prize it pays, and a test may add more) and the lobby's users.
/// </summary>
public class LobbyWeb
{
	/// <summary>One prize won by a user.</summary>
	public class Record
	{
		public uint userId;
		public DateTime time;
		/// <summary>What was won, as the page shows it.</summary>
		public string what;
		public long amount;
		/// <summary>The scratch card's prize code (6, 7, 8: third to fifth prize; 101: a ticket); 0 for none.</summary>
		public int code;

		public Record(uint userId, DateTime time, string what, long amount, int code)
		{
			this.userId = userId;
			this.time = time;
			this.what = what;
			this.amount = amount;
			this.code = code;
		}
	}

	public const string OWN_ROW = "11";

	public List<Record> handselWins = new List<Record>();
	public List<Record> gemBonuses = new List<Record>();
	public List<Record> scratchPrizes = new List<Record>();

	private Lobby m_lobby;
	private TcpListener m_listener;

	/// <summary>Seeds the records from the lobby's seated users and starts listening.</summary>
	public LobbyWeb(Lobby lobby)
	{
		m_lobby = lobby;
		DateTime yesterday = DateTime.Today.AddDays(-1);
		for (int i = 0; i < lobby.users.Count; ++i)
		{
			LobbyUser user = lobby.users[i];
			long prize = lobby.cellScore * 100L * (i + 1);
			handselWins.Add(new Record(user.userId, yesterday.AddHours(10 + i), "彩金", prize, 0));
			gemBonuses.Add(new Record(user.userId, yesterday.AddHours(12 + i), "福星", 3 * (i + 1), 0));
			scratchPrizes.Add(new Record(user.userId, yesterday.AddHours(14 + i), "五等奖", prize / 10, 8));
		}
		m_listener = new TcpListener(IPAddress.Loopback, 0);
		m_listener.Start();
		Thread thread = new Thread(run);
		thread.IsBackground = true;
		thread.Name = "Lobby web";
		thread.Start();
	}

	/// <summary>The value for UNITY_WWW_PROXY.</summary>
	public string proxyAddress
	{
		get { return "http://127.0.0.1:" + ((IPEndPoint)m_listener.LocalEndpoint).Port + "/"; }
	}

	public void Stop()
	{
		m_listener.Stop();
	}

	private void run()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = m_listener.AcceptTcpClient();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				serve(client.GetStream());
			}
			catch (Exception e)
			{
				Console.WriteLine("[LobbyWeb] error answering a request: {0}", e.Message);
			}
			finally
			{
				client.Close();
			}
		}
	}

	private void serve(Stream stream)
	{
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string[] request = (reader.ReadLine() ?? "").Split(' ');
		for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine())
		{
		}
		Uri uri = new Uri(new Uri("http://127.0.0.1/"), request.Length > 1 ? request[1] : "/");
		string page = uri.AbsolutePath.Substring(uri.AbsolutePath.LastIndexOf('/') + 1);
		Dictionary<string, string> query = new Dictionary<string, string>();
		foreach (string pair in uri.Query.TrimStart('?').Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
			{
				query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
		}

		string json = null;
		if (page == "CoinPusherHandselRecord.aspx")
		{
			uint userId;
			string id;
			json = handselPage(query.TryGetValue("userID", out id) && UInt32.TryParse(id, out userId) ? userId : 0);
		}
		else if (page == "CoinPusherGemstoneSynthesisRank.aspx")
		{
			json = gemPage();
		}
		else if (page == "CoinPusherScratchCardRecord.aspx")
		{
			json = scratchPage();
		}
		byte[] body = Encoding.UTF8.GetBytes(json ?? "not found");
		string head = string.Format("HTTP/1.1 {0}\r\nContent-Type: {1}; charset=utf-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
			json != null ? "200 OK" : "404 Not Found", json != null ? "application/json" : "text/plain", body.Length);
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		stream.Write(headBytes, 0, headBytes.Length);
		stream.Write(body, 0, body.Length);
		stream.Flush();
	}

	// --- the pages ---

	private string handselPage(uint userId)
	{
		List<Record> yesterday = new List<Record>();
		List<Record> today = new List<Record>();
		foreach (Record r in snapshot(handselWins))
		{
			if (r.time.Date == DateTime.Today)
			{
				today.Add(r);
			}
			else if (r.time.Date == DateTime.Today.AddDays(-1))
			{
				yesterday.Add(r);
			}
		}
		List<Record> ranked = new List<Record>(yesterday);
		ranked.Sort(delegate(Record a, Record b) { return b.amount.CompareTo(a.amount); });

		StringBuilder json = new StringBuilder("{\"lastDayRank\":[");
		for (int i = 0; i < ranked.Count; ++i)
		{
			row(json, i, text(nameOf(ranked[i].userId)), ranked[i].amount.ToString());
		}
		json.Append("],\"lastDayDetail\":[");
		details(json, yesterday, 0, true);
		long income = 0;
		List<Record> mine = new List<Record>();
		foreach (Record r in yesterday)
		{
			if (r.userId == userId)
			{
				income += r.amount;
				mine.Add(r);
			}
		}
		json.Append("],\"myIncome\":").Append(text(income.ToString())).Append(",\"myDetail\":[");
		details(json, mine, userId, false);
		json.Append("],\"toDayDetail\":[");
		details(json, today, userId, true);
		return json.Append("]}").ToString();
	}

	/// <summary>[time, (name,) what, amount(, "11" on the user's own rows)], in time order.</summary>
	private void details(StringBuilder json, List<Record> records, uint userId, bool withName)
	{
		records.Sort(delegate(Record a, Record b) { return a.time.CompareTo(b.time); });
		for (int i = 0; i < records.Count; ++i)
		{
			Record r = records[i];
			string time = text(r.time.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
			string own = r.userId == userId ? text(OWN_ROW) : null;
			if (withName)
			{
				row(json, i, time, text(nameOf(r.userId)), text(r.what), r.amount.ToString(), own);
			}
			else
			{
				row(json, i, time, text(r.what), r.amount.ToString(), own);
			}
		}
	}

	private string gemPage()
	{
		List<Record> records = newestFirst(gemBonuses);
		StringBuilder json = new StringBuilder("{\"Rank\":[");
		for (int i = 0; i < records.Count; ++i)
		{
			row(json, i, text(records[i].time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)),
				text(nameOf(records[i].userId)), records[i].amount.ToString());
		}
		return json.Append("]}").ToString();
	}

	private string scratchPage()
	{
		List<Record> records = newestFirst(scratchPrizes);
		StringBuilder json = new StringBuilder("{\"ScratchCardDetail\":[");
		for (int i = 0; i < records.Count; ++i)
		{
			Record r = records[i];
			row(json, i, text(r.time.ToString("MM-dd HH:mm", CultureInfo.InvariantCulture)), text(nameOf(r.userId)),
				text(r.what), r.amount.ToString(), r.code != 0 ? text(r.code.ToString()) : null);
		}
		return json.Append("]}").ToString();
	}

	// --- helpers ---

	private static List<Record> snapshot(List<Record> records)
	{
		lock (records)
		{
			return new List<Record>(records);
		}
	}

	private static List<Record> newestFirst(List<Record> records)
	{
		List<Record> copy = snapshot(records);
		copy.Sort(delegate(Record a, Record b) { return b.time.CompareTo(a.time); });
		return copy;
	}

	private string nameOf(uint userId)
	{
		foreach (LobbyUser user in m_lobby.users)
		{
			if (user.userId == userId)
			{
				return user.nickName;
			}
		}
		return userId.ToString();
	}

	/// <summary>Appends a JSON array of the given values (already JSON; null ones are left out).</summary>
	private static void row(StringBuilder json, int index, params string[] values)
	{
		json.Append(index > 0 ? ",[" : "[");
		bool first = true;
		foreach (string value in values)
		{
			if (value != null)
			{
				json.Append(first ? "" : ",").Append(value);
				first = false;
			}
		}
		json.Append(']');
	}

	private static string text(string value)
	{
		StringBuilder json = new StringBuilder("\"");
		foreach (char c in value)
		{
			if (c == '"' || c == '\\')
			{
				json.Append('\\').Append(c);
			}
			else if (c < ' ')
			{
				json.AppendFormat("\\u{0:x4}", (int)c);
			}
			else
			{
				json.Append(c);
			}
		}
		return json.Append('"').ToString();
	}
}
