// Stands in for the lobby program that starts the game: it holds the parent mutex, speaks the
// game's shared-memory IPC, seats the players and relays the game server's traffic.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

/// <summary>
/// The lobby stand-in. Start it with the game's command line (9 elements, element 0 the program)
/// before the game object is created; it then runs on its own threads in this process:
/// <list type="bullet">
/// <item>args[8] names a mutex it holds while it lives (releasing it ends the game);</item>
/// <item>it reads what the game writes through args[1..3] (mutex, event, mapping) and writes to
/// the game through args[4..6]; args[7] is the size of both mappings;</item>
/// <item>on the ready package (65535,65535) it sends server info (2,1), user-come (3,1) and
/// user-score (3,3) for every seated user, and the scene (1,2)+(101,101);</item>
/// <item>it hands every main-100 package to the GameServer and ticks it every 50 ms.</item>
/// </list>
/// The table's fields below can be changed before Start.
/// </summary>
public class Lobby
{
	public const ushort IPC_MAIN_SOCKET = 1;
	public const ushort IPC_SUB_SOCKET_SEND = 1;
	public const ushort IPC_SUB_SOCKET_RECV = 2;
	public const ushort IPC_MAIN_CONFIG = 2;
	public const ushort IPC_SUB_SERVER_INFO = 1;
	public const ushort IPC_MAIN_USER = 3;
	public const ushort IPC_SUB_USER_COME = 1;
	public const ushort IPC_SUB_USER_SCORE = 3;
	public const ushort IPC_UNITY_TRANSFER = 0xFFFF;
	public const ushort IPC_SUB_UNITY_INITIALIZED = 0xFFFF;
	public const ushort MDM_GF_GAME = 100;
	public const ushort MDM_GF_FRAME = 101;
	public const ushort SUB_GF_SCENE = 101;
	public const ushort MDM_GR_CLIENT_ONLY = 19000;
	public const ushort SUB_GR_SET_USER_FRIEND = 19001;
	public const byte US_PLAY = 5;
	public const uint GS_PLAYING = 100;
	public const int CHAIR_COUNT = 4;
	public const int TICK_MS = 50;
	private const int NAME_LEN = 32;

	// the room and table
	public ushort serverId = 1;
	public ushort tableId = 3;
	public ushort kindId = 97;
	public ushort gameGenre = 2;
	public string kindName = "CoinPusher";
	public string serverName = "推币机 测试房间";
	public uint cellScore = 100;
	/// <summary>Thousandths: 50 is 5%.</summary>
	public int revenue = 50;
	public ulong handsel = 888888;
	public sbyte bulletMinType = 1;
	public uint gameStatus = GS_PLAYING;
	public int maxCoins = 10000;
	// the seats Start fills: the local user's chair and how many others sit at the next chairs
	public int localChair = 0;
	public int otherPlayers = 2;

	// filled by Start
	public LobbyUser localUser;
	public List<LobbyUser> users = new List<LobbyUser>();
	public GameServer server;
	/// <summary>The rank and record pages the game fetches over http (LobbyWeb.proxyAddress).</summary>
	public LobbyWeb web;

	private static readonly Encoding s_gbk = Encoding.GetEncoding("GBK");

	private string[] m_args;
	private LobbyChannel m_fromGame;
	private LobbyChannel m_toGame;
	private Thread m_thread;
	private Thread m_parentThread;
	private ManualResetEvent m_parentHeld = new ManualResetEvent(false);
	private ManualResetEvent m_releaseParent = new ManualResetEvent(false);
	private volatile bool m_stopping;
	private volatile bool m_readyReceived;
	private List<KeyValuePair<ushort, ushort>> m_received = new List<KeyValuePair<ushort, ushort>>();
	private List<uint> m_friendRequests = new List<uint>();

	/// <summary>
	/// Opens the link under the names in args (the game's 9-element command line), seats the users,
	/// creates the GameServer and starts the lobby's threads. Returns once the parent mutex is held.
	/// </summary>
	public void Start(string[] args)
	{
		if (args == null || args.Length < 9)
		{
			throw new ArgumentException("the lobby needs the game's 9 command-line arguments");
		}
		m_args = args;
		uint size = UInt32.Parse(args[7]);

		m_parentThread = new Thread(parentLife);
		m_parentThread.IsBackground = true;
		m_parentThread.Name = "Lobby parent " + args[8];
		m_parentThread.Start();
		if (!m_parentHeld.WaitOne(5000))
		{
			throw new InvalidOperationException("the lobby could not take the mutex " + args[8]);
		}

		m_fromGame = new LobbyChannel(args[1], args[2], args[3], size);
		m_toGame = new LobbyChannel(args[4], args[5], args[6], size);
		seatUsers();
		server = new GameServer(this);
		web = new LobbyWeb(this);

		m_thread = new Thread(run);
		m_thread.IsBackground = true;
		m_thread.Name = "Lobby";
		m_thread.Start();
	}

	/// <summary>Releases the args[8] mutex, which tells the game that its lobby has gone: it quits.</summary>
	public void ReleaseParent()
	{
		m_releaseParent.Set();
	}

	/// <summary>Releases the parent mutex, stops the lobby's thread and closes its side of the link.</summary>
	public void Stop()
	{
		ReleaseParent();
		m_stopping = true;
		if (web != null)
		{
			web.Stop();
		}
		if (m_thread != null && m_thread != Thread.CurrentThread)
		{
			m_thread.Join(2000);
		}
		if (m_parentThread != null)
		{
			m_parentThread.Join(2000);
		}
		if (m_fromGame != null)
		{
			m_fromGame.Close();
			m_fromGame = null;
		}
		if (m_toGame != null)
		{
			m_toGame.Close();
			m_toGame = null;
		}
	}

	public string[] args
	{
		get { return m_args; }
	}

	/// <summary>True once the game's ready package (65535,65535) has arrived and been answered.</summary>
	public bool readyReceived
	{
		get { return m_readyReceived; }
	}

	/// <summary>The (main, sub) of every package received from the game, in order.</summary>
	public List<KeyValuePair<ushort, ushort>> GetReceived()
	{
		lock (m_received)
		{
			return new List<KeyValuePair<ushort, ushort>>(m_received);
		}
	}

	public bool HasReceived(ushort main, ushort sub)
	{
		lock (m_received)
		{
			return m_received.Contains(new KeyValuePair<ushort, ushort>(main, sub));
		}
	}

	/// <summary>The user ids the game asked to befriend (19000,19001).</summary>
	public List<uint> GetFriendRequests()
	{
		lock (m_friendRequests)
		{
			return new List<uint>(m_friendRequests);
		}
	}

	public LobbyUser GetUser(int chair)
	{
		foreach (LobbyUser user in users)
		{
			if (user.chair == chair)
			{
				return user;
			}
		}
		return null;
	}

	/// <summary>Sends one raw IPC package [u16 main][u16 sub][payload] to the game.</summary>
	public void SendToGame(ushort main, ushort sub, byte[] payload)
	{
		LobbyChannel channel = m_toGame;
		if (channel == null)
		{
			throw new InvalidOperationException("the lobby is not running");
		}
		byte[] record = package(main, sub, payload);
		if (!channel.Write(record) && channel.dropped % 100 == 1)
		{
			Console.WriteLine("[Lobby] block full: ({0},{1}) of {2} bytes dropped ({3} dropped so far)",
				main, sub, record.Length, channel.dropped);
		}
	}

	/// <summary>Sends a game server message, wrapped as the lobby relays them: (1,2) + [u16 gameMain][u16 gameSub] + payload.</summary>
	public void SendSocket(ushort gameMain, ushort gameSub, byte[] payload)
	{
		SendToGame(IPC_MAIN_SOCKET, IPC_SUB_SOCKET_RECV, package(gameMain, gameSub, payload));
	}

	/// <summary>[u16 main][u16 sub][payload], little-endian.</summary>
	private static byte[] package(ushort main, ushort sub, byte[] payload)
	{
		int length = payload == null ? 0 : payload.Length;
		byte[] record = new byte[4 + length];
		record[0] = (byte)main;
		record[1] = (byte)(main >> 8);
		record[2] = (byte)sub;
		record[3] = (byte)(sub >> 8);
		if (length > 0)
		{
			Buffer.BlockCopy(payload, 0, record, 4, length);
		}
		return record;
	}

	/// <summary>Sends the user's gold, crystal, K-coin and experience (3,3).</summary>
	public void SendUserScore(LobbyUser user)
	{
		SendToGame(IPC_MAIN_USER, IPC_SUB_USER_SCORE, buildUserScore(user));
	}

	// --- threads ---

	private void parentLife()
	{
		Mutex parent = new Mutex(false, m_args[8]);
		try
		{
			parent.WaitOne();
		}
		catch (AbandonedMutexException)
		{
			// a lobby before this one died holding it; it is ours now
		}
		m_parentHeld.Set();
		m_releaseParent.WaitOne();
		parent.ReleaseMutex();
		parent.Close();
	}

	private void run()
	{
		Stopwatch clock = Stopwatch.StartNew();
		long nextTick = TICK_MS;
		while (!m_stopping)
		{
			int wait = (int)Math.Max(0, Math.Min(TICK_MS, nextTick - clock.ElapsedMilliseconds));
			List<byte[]> records = m_fromGame.Read(wait);
			if (records != null)
			{
				foreach (byte[] record in records)
				{
					try
					{
						onGamePackage(record);
					}
					catch (Exception e)
					{
						Console.WriteLine("[Lobby] error handling a package: {0}", e);
					}
				}
			}
			if (clock.ElapsedMilliseconds >= nextTick)
			{
				nextTick = clock.ElapsedMilliseconds + TICK_MS;
				try
				{
					server.Tick();
				}
				catch (Exception e)
				{
					Console.WriteLine("[Lobby] error in GameServer.Tick: {0}", e);
				}
			}
		}
	}

	// --- what the game sends ---

	private void onGamePackage(byte[] record)
	{
		if (record.Length < 4)
		{
			Console.WriteLine("[Lobby] record of {0} bytes ignored", record.Length);
			return;
		}
		ushort main = BitConverter.ToUInt16(record, 0);
		ushort sub = BitConverter.ToUInt16(record, 2);
		lock (m_received)
		{
			m_received.Add(new KeyValuePair<ushort, ushort>(main, sub));
		}
		if (main == IPC_UNITY_TRANSFER && sub == IPC_SUB_UNITY_INITIALIZED)
		{
			sendTable();
			m_readyReceived = true;
		}
		else if (main == MDM_GF_GAME)
		{
			server.OnGameMessage(sub, slice(record, 4));
		}
		else if (main == IPC_MAIN_SOCKET && sub == IPC_SUB_SOCKET_SEND && record.Length >= 8
			&& BitConverter.ToUInt16(record, 4) == MDM_GF_GAME)
		{
			// the wrapped form of a game server message
			server.OnGameMessage(BitConverter.ToUInt16(record, 6), slice(record, 8));
		}
		else if (main == MDM_GR_CLIENT_ONLY && sub == SUB_GR_SET_USER_FRIEND && record.Length >= 8)
		{
			lock (m_friendRequests)
			{
				m_friendRequests.Add(BitConverter.ToUInt32(record, 4));
			}
		}
		else
		{
			Console.WriteLine("[Lobby] package ({0},{1}) of {2} bytes not handled", main, sub, record.Length - 4);
		}
	}

	private static byte[] slice(byte[] data, int offset)
	{
		byte[] part = new byte[Math.Max(0, data.Length - offset)];
		Buffer.BlockCopy(data, offset, part, 0, part.Length);
		return part;
	}

	// --- the table ---

	private void seatUsers()
	{
		localUser = new LobbyUser(10001, (ushort)localChair, "tester", "本地玩家");
		localUser.gold = 1000000;
		localUser.crystal = 500;
		localUser.kCoin = 88.5;
		localUser.coins = 500;
		localUser.province = "广东";
		localUser.city = "深圳";
		users.Add(localUser);
		for (int i = 1; i <= otherPlayers && i < CHAIR_COUNT; ++i)
		{
			LobbyUser other = new LobbyUser((uint)(10001 + i), (ushort)((localChair + i) % CHAIR_COUNT),
				"player" + i, "玩家" + i);
			other.gold = 100000 * i;
			other.crystal = 20 * i;
			other.coins = 100 * i;
			other.gameExp = 0;
			users.Add(other);
		}
	}

	/// <summary>The answer to the ready package, in the order the game needs it.</summary>
	private void sendTable()
	{
		SendToGame(IPC_MAIN_CONFIG, IPC_SUB_SERVER_INFO, buildServerInfo());
		SendToGame(IPC_MAIN_USER, IPC_SUB_USER_COME, buildUserData(localUser));
		foreach (LobbyUser user in users)
		{
			if (user != localUser)
			{
				SendToGame(IPC_MAIN_USER, IPC_SUB_USER_COME, buildUserData(user));
			}
		}
		foreach (LobbyUser user in users)
		{
			SendUserScore(user);
		}
		SendSocket(MDM_GF_FRAME, SUB_GF_SCENE, buildScene());
	}

	// --- payloads (little-endian; strings GBK, zero-padded; records with C struct padding) ---

	private static void writeString(BinaryWriter writer, string text, int size)
	{
		byte[] bytes = s_gbk.GetBytes(text == null ? "" : text);
		int count = bytes.Length;
		// keep a terminating zero, and cut at a character's end
		while (count > size - 1)
		{
			text = text.Substring(0, text.Length - 1);
			count = s_gbk.GetByteCount(text);
		}
		writer.Write(bytes, 0, count);
		writer.Write(new byte[size - count]);
	}

	/// <summary>(2,1): GlobalFrame.IPC_GF_ServerInfo, 88 bytes.</summary>
	private byte[] buildServerInfo()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(localUser.userId);
		writer.Write(tableId);
		writer.Write(localUser.chair);
		writer.Write(kindId);
		writer.Write(serverId);
		writer.Write(gameGenre);
		writer.Write((ushort)CHAIR_COUNT);
		writer.Write((byte)0);      // cbHideUserInfo
		writer.Write(new byte[3]);
		writer.Write((uint)0);      // dwVideoAddr
		writeString(writer, kindName, NAME_LEN);
		writeString(writer, serverName, NAME_LEN);
		return stream.ToArray();
	}

	/// <summary>(3,1): GlobalDef.tagUserData, 296 bytes.</summary>
	public byte[] buildUserData(LobbyUser user)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(user.faceId);
		writer.Write(user.userId);
		writer.Write((uint)0);      // dwGroupID
		writer.Write(user.gameId);
		writer.Write((uint)0);      // dwUserRight
		writer.Write((uint)0);      // dwMasterRight
		writeString(writer, user.name, NAME_LEN);
		writeString(writer, "", NAME_LEN);     // szGroupName
		writeString(writer, "", NAME_LEN);     // szUnderWrite
		writer.Write(user.gender);
		writer.Write((byte)0);      // cbMemberOrder
		writer.Write((byte)0);      // cbMasterOrder
		writer.Write((byte)0);
		writer.Write(0);            // lScore
		writer.Write(0);            // lWinCount
		writer.Write(0);            // lLostCount
		writer.Write(0);            // lDrawCount
		writer.Write(0);            // lFleeCount
		writer.Write(user.experience);
		writer.Write(tableId);
		writer.Write(user.chair);
		writer.Write(user.status);
		writer.Write((byte)0);      // cbCompanion
		writer.Write(new byte[2]);
		writer.Write(0);            // lModifyScore
		writer.Write(0);            // lMaxWinCount
		writer.Write(0);            // lMatchRank
		writer.Write(0);            // lMatchReward
		writer.Write(user.gold);
		writer.Write(user.crystal);
		writeString(writer, user.nickName, NAME_LEN);
		writer.Write(user.gameLevel);
		writeString(writer, user.province, NAME_LEN);
		writeString(writer, user.city, NAME_LEN);
		writer.Write((ushort)0);    // wRank
		writer.Write((byte)0);      // cbSoundRule
		writer.Write(new byte[5]);
		writer.Write(user.kCoin);
		return stream.ToArray();
	}

	/// <summary>(3,3): user id, padding, GlobalDef.tagUserScore; 64 bytes.</summary>
	private byte[] buildUserScore(LobbyUser user)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(user.userId);
		writer.Write(0);
		writer.Write(0);            // lScore
		writer.Write(0);            // lWinCount
		writer.Write(0);            // lLostCount
		writer.Write(0);            // lDrawCount
		writer.Write(0);            // lFleeCount
		writer.Write(user.experience);
		writer.Write(0);            // lModiScore
		writer.Write(0);            // lMaxWin
		writer.Write(user.gold);
		writer.Write(user.crystal);
		writer.Write(user.gameExp);
		writer.Write(0);
		writer.Write(user.kCoin);
		return stream.ToArray();
	}

	/// <summary>(101,101) scene, packed: the table, then for each chair [i8 exist][i32 coins, i32 exp].</summary>
	private byte[] buildScene()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(cellScore);
		writer.Write(revenue);
		writer.Write(handsel);
		writer.Write(bulletMinType);
		writer.Write(gameStatus);
		writer.Write(maxCoins);
		for (int chair = 0; chair < CHAIR_COUNT; ++chair)
		{
			LobbyUser user = GetUser(chair);
			writer.Write((sbyte)(user != null ? 1 : 0));
			if (user != null)
			{
				writer.Write(user.coins);
				writer.Write(user.gameExp);
			}
		}
		return stream.ToArray();
	}
}
