// Stands in for the game server behind the lobby (not the real server): a plain table kept in
// memory that answers the game's requests from its state. Its own timers (Tick) fill empty roulette
// slots with monsters, bring and send off the boss and send the table's info. The game's per-frame
// sync drives the rest: its hits kill monsters, every SPIN_COINS coins that reach the player's pit
// spin the prize wheel's first layer, a next-layer item that the game shows spins the next layer,
// and a spin that lands on the jackpot item starts the jackpot game, paid when the game ends it;
// the coins played feed the jackpot's amount, which Tick sends when it has changed. Payloads
// follow the layouts that the game's SocketGameProcessor documents for each sub command.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// The game server behind the lobby. The lobby hands it every main-100 package from the game and
/// calls Tick from its own thread about every 50 ms; it answers through Lobby.SendSocket. It reads
/// the shipped monster, level and smelter configs from Assets/RawAssets/Config under the working
/// directory. Only the local user's game is connected, so the seated others only sit.
/// </summary>
public class GameServer
{
	// CMD_CoinPusher: what the game sends
	public const ushort BUY_BULLET = 1000, SYNC_CACHED = 1006, CHAT_CS = 1012, PULLPAR_EVENT = 1046,
		RES_LOADED = 1049, BOSS_READY_CS = 1057, JACKPOT_FINISH = 1065, GAME_END_REQUEST = 1067,
		CANNON_REQUEST = 1070, MIX_FOX_DIAMONDS = 1072, SCRATCH_CARD_REQUEST = 1074,
		SCRATCH_CARD_END = 1076, SYNTHE_REQUEST = 1208;
	// CMD_CoinPusher: what it answers and drives
	public const ushort BUY_BULLET_RET = 1001, NORMAL_MONSTER = 1003, START_PULLPAR = 1004,
		MONSTER_DEAD = 1005, JACKPOT_UPDATE = 1007, EXP_BROADCAST = 1009, CHAT_SC = 1013,
		EXISTED_MONSTERS = 1036, INC_BULLET = 1048, CANNON_ENERGY = 1051, JACKPOT_READY = 1052,
		BOSS_DROP_GAME_COIN = 1054, BOSS_LEAVE = 1055, BOSS_READY = 1056, BOSS_LEAVE_TIP = 1059,
		INIT_PULLPAR = 1060, GAME_INFO = 1061, JACKPOT_CONFIG = 1063, GAME_END = 1068, LEVEL_UP = 1069,
		UPDATE_FOX_DIAMONDS = 1071, MIX_FOX_DIAMONDS_BONUS = 1073, SCRATCH_CARD_RESULT = 1075,
		SCRATCH_CARD_CONFIG = 1200, SCRATCH_CARD_ENABLED = 1201, LEVEL_UP_PRESENT = 1203,
		JACKPOT_AUTO_FILL = 1204, NETWORK_STATE = 1206, SYNTHE_PROP_LIST = 1207, SYNTHE_SUCCESS = 1209,
		NOVICE_BULLET_LIMIT = 1212, CANNON_ENERGY_FACTOR = 1213;
	// DropItemSubType values
	const byte GOLD = 0, CRYSTAL = 1, KCOIN = 2, GAME_COINS = 3, EXP = 4, CLEAR_PUSH = 5, BARRIER_UP = 6,
		NEXT_LAYER = 7, JACKPOT = 8, SUPER_CANNON = 9, LAST_LAYER = 10, FLY_COIN = 11, AUTO_ATTACK_10 = 12,
		AUTO_ATTACK_30 = 13, DOUBLE_ATTACK_5 = 14, DOUBLE_ATTACK_10 = 15, CLIENT_ITEM = 17;

	public const int SLOTS = 12;
	/// <summary>Coins (by value) that must reach the player's pit for one spin of the wheel.</summary>
	public const int SPIN_COINS = 5;
	public const int SPAWN_MS = 500, BOSS_EVERY_MS = 180000, BOSS_STAY_MS = 60000, BOSS_TIP_MS = 3000,
		INFO_MS = 10000, TICKET_PRICE = 1000, BOSS_HP = 100, BOSS_COIN_RAIN = 30;
	public const ulong JACKPOT_FLOOR = 100000;
	public float cannonEnergyFactor = 2.0f;
	/// <summary>The trial room's (cell score 10) daily purchase limit.</summary>
	public int noviceMax = 3000;

	class Monster { public int type; public uint id; public int slot; public int maxHp; public int hp; }
	class Item { public byte subType; public uint count; public uint itemId; public bool toTable; public int layer; }

	private readonly Lobby m_lobby;
	private readonly object m_lock = new object();
	private readonly Random m_random = new Random(20140101);
	private readonly Stopwatch m_clock = Stopwatch.StartNew();
	private static readonly Encoding s_gbk = Encoding.GetEncoding("GBK");

	private readonly List<int> m_monsterTypes = new List<int>();
	private readonly List<int> m_bossTypes = new List<int>();
	private readonly List<int> m_levelExp = new List<int>();
	private readonly Dictionary<int, string[]> m_formulas = new Dictionary<int, string[]>();

	private bool m_started;
	private uint m_nextId = 1;
	private readonly Monster[] m_slots = new Monster[SLOTS];
	private Monster m_boss;
	private int m_kills;
	private readonly Dictionary<uint, Item> m_drops = new Dictionary<uint, Item>();
	private readonly Dictionary<uint, Item> m_spins = new Dictionary<uint, Item>();
	private readonly List<Item>[] m_layers = new List<Item>[3];
	private readonly List<uint> m_jackpots = new List<uint>();
	private readonly int[] m_jackpotConfig = new int[36];
	private ulong m_handselSent;
	private int m_heat;
	private int m_pit;
	private readonly int[] m_gems = new int[3];
	private readonly Dictionary<int, int> m_elements = new Dictionary<int, int>();
	private readonly int[] m_scratchBonus = new int[7];
	private readonly float[] m_scratchFactors = new float[] { 1f, 1.5f, 2f };
	private int m_scratchWin;
	private int m_scratchGrade;
	/// <summary>The lottery history's prize names, fifth to first, by the scratch card's grade.</summary>
	private static readonly string[] SCRATCH_PRIZES = { "五等奖", "四等奖", "三等奖", "二等奖", "一等奖" };
	private int m_boughtToday;
	private enum Boss { None, Ready, Fighting, Leaving }
	private Boss m_bossState;
	private int m_bossType;
	private long m_nextSpawn, m_nextBoss, m_bossTime, m_nextInfo;
	// what the balance sums up
	private readonly Dictionary<int, int> m_monsterBoxes = new Dictionary<int, int>();
	private readonly Dictionary<int, int> m_wheelBoxes = new Dictionary<int, int>();
	private readonly Dictionary<int, int> m_smallGames = new Dictionary<int, int>();
	private readonly Dictionary<int, int> m_monstersKilled = new Dictionary<int, int>();
	private int m_played, m_returned, m_side, m_winGold, m_winCrystal;

	public GameServer(Lobby lobby)
	{
		m_lobby = lobby;
		string config = Path.Combine("Assets", Path.Combine("RawAssets", "Config"));
		foreach (XmlNode node in load(Path.Combine(config, "monsterConfig.bytes")).GetElementsByTagName("monster"))
		{
			int id = int.Parse(node.Attributes["id"].Value);
			(id >= 100 ? m_bossTypes : m_monsterTypes).Add(id);
		}
		m_levelExp.Add(0);
		foreach (XmlNode node in load(Path.Combine(config, "levelExp.bytes")).GetElementsByTagName("Item"))
		{
			m_levelExp.Add(int.Parse(node.Attributes["expr"].Value));
		}
		foreach (XmlNode node in load(Path.Combine(config, "syntheSmelterItems.bytes")).GetElementsByTagName("item"))
		{
			m_formulas[int.Parse(node.Attributes["id"].Value)] = new string[] { node.Attributes["formula"].Value, node.Attributes["synthetic"].Value };
		}
		uint cell = lobby.cellScore;
		// the wheel: (subType, amount or item id); gold goes to the table as a chest, the rest acts at once
		m_layers[0] = layer(1, GOLD, 10 * cell, GAME_COINS, 20, BARRIER_UP, 1, GOLD, 50 * cell, NEXT_LAYER, 1, CRYSTAL, 5,
			CLEAR_PUSH, 1, GAME_COINS, 50, GOLD, 30 * cell, NEXT_LAYER, 1, CRYSTAL, 10, GAME_COINS, 100);
		m_layers[1] = layer(2, DOUBLE_ATTACK_5, 1, AUTO_ATTACK_10, 1, SUPER_CANNON, 1, FLY_COIN, 1, GOLD, 100 * cell, NEXT_LAYER, 1,
			DOUBLE_ATTACK_10, 1, AUTO_ATTACK_30, 1, LAST_LAYER, 1, GAME_COINS, 200, CLIENT_ITEM, 201, GOLD, 200 * cell);
		m_layers[2] = layer(3, JACKPOT, 1, GOLD, 500 * cell, GAME_COINS, 500, AUTO_ATTACK_30, 1, SUPER_CANNON, 1, LAST_LAYER, 1,
			GOLD, 1000 * cell, CLEAR_PUSH, 1);
		for (int animal = 1; animal <= 12; ++animal)
		{
			// per animal: isPercent, type (1 gold, 3 a share of the jackpot), value
			bool share = animal % 4 == 0;
			m_jackpotConfig[animal * 3 - 3] = share ? 1 : 0;
			m_jackpotConfig[animal * 3 - 2] = share ? 3 : 1;
			m_jackpotConfig[animal * 3 - 1] = share ? 5 * animal / 4 : (int)cell * 20 * animal;
		}
		for (int grade = 1; grade <= 7; ++grade)
		{
			m_scratchBonus[grade - 1] = 500 * grade * grade;
		}
		foreach (int id in new int[] { 101, 102, 103, 201, 202, 203 })
		{
			m_elements[id] = 3;
		}
	}

	private static XmlDocument load(string path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(path);
		return doc;
	}

	private List<Item> layer(int number, params object[] pairs)
	{
		List<Item> items = new List<Item>();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			Item item = new Item();
			item.subType = Convert.ToByte(pairs[i]);
			uint value = Convert.ToUInt32(pairs[i + 1]);
			// a kind above Exp is named by its item id (its own value for the small games)
			item.itemId = item.subType == CLIENT_ITEM ? value : (item.subType > EXP ? item.subType : 0u);
			item.count = item.subType == CLIENT_ITEM ? 1u : value;
			item.toTable = item.subType == GOLD;
			item.layer = number;
			items.Add(item);
		}
		return items;
	}

	private uint rawType(Item item)
	{
		return item.subType > EXP ? item.itemId : item.subType;
	}

	private LobbyUser local
	{
		get { return m_lobby.localUser; }
	}

	// --- what the game sends ---

	public void OnGameMessage(ushort sub, byte[] payload)
	{
		lock (m_lock)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(payload), s_gbk);
			switch (sub)
			{
				case RES_LOADED: sendStartState(); break;
				case SYNC_CACHED: onSync(reader); break;
				case BUY_BULLET: onBuy(reader.ReadInt32(), reader.ReadInt32()); break;
				case CHAT_CS: onChat(reader.ReadInt32(), reader.ReadBytes(512)); break;
				case PULLPAR_EVENT: onPullparEvent(reader.ReadUInt32()); break;
				case BOSS_READY_CS: onBossReady(); break;
				case JACKPOT_FINISH: onJackpotFinish(); break;
				case GAME_END_REQUEST: onBalance(); break;
				case CANNON_REQUEST: onCannon(); break;
				case MIX_FOX_DIAMONDS: onMix(reader.ReadByte()); break;
				case SCRATCH_CARD_REQUEST: onScratch(); break;
				case SCRATCH_CARD_END: onScratchEnd(); break;
				case SYNTHE_REQUEST: onSynthe(reader.ReadInt32()); break;
				default: Console.WriteLine("[GameServer] sub {0} of {1} bytes not handled", sub, payload.Length); break;
			}
		}
	}

	/// <summary>The answer to the resources-loaded request: the table's start state.</summary>
	private void sendStartState()
	{
		m_started = true;
		BinaryWriter w = packet();
		w.Write(cannonEnergyFactor);
		send(CANNON_ENERGY_FACTOR, w);
		w = packet();
		foreach (List<Item> items in m_layers)
		{
			w.Write(items.Count);
			foreach (Item item in items)
			{
				w.Write(rawType(item));
				w.Write(item.count);
			}
		}
		send(INIT_PULLPAR, w);
		w = packet();
		w.Write(m_jackpotConfig.Length);
		foreach (int value in m_jackpotConfig)
		{
			w.Write(value);
		}
		send(JACKPOT_CONFIG, w);
		sendHandsel();
		for (int slot = 0; slot < SLOTS; ++slot)
		{
			if (m_slots[slot] == null)
			{
				m_slots[slot] = newMonster(m_monsterTypes[m_random.Next(m_monsterTypes.Count)], slot);
			}
		}
		w = packet();
		w.Write(SLOTS);
		foreach (Monster monster in m_slots)
		{
			writeMonster(w, monster);
		}
		send(EXISTED_MONSTERS, w);
		sendElements();
		sendGems();
		w = packet();
		foreach (int bonus in m_scratchBonus)
		{
			w.Write(bonus);
		}
		w.Write(7);
		for (int grade = 1; grade <= 7; ++grade)
		{
			// the animals a ticket shows for the grade: grade n matches n of the six
			w.Write(grade);
			w.Write(1);
			w.Write(grade);
		}
		w.Write(m_scratchFactors.Length);
		foreach (float factor in m_scratchFactors)
		{
			w.Write(factor);
		}
		send(SCRATCH_CARD_CONFIG, w);
		w = packet();
		w.Write(1);
		send(SCRATCH_CARD_ENABLED, w);
		if (m_lobby.cellScore == 10)
		{
			w = packet();
			w.Write(noviceMax);
			w.Write(m_boughtToday);
			send(NOVICE_BULLET_LIMIT, w);
		}
		long now = m_clock.ElapsedMilliseconds;
		m_nextSpawn = now + SPAWN_MS;
		m_nextBoss = now + BOSS_EVERY_MS;
		m_nextInfo = now + INFO_MS;
	}

	/// <summary>The per-frame sync: collected drops, coins played, returned and lost, coins left, hits.</summary>
	private void onSync(BinaryReader reader)
	{
		bool scoreChanged = false;
		int drops = reader.ReadInt32();
		for (int i = 0; i < drops; ++i)
		{
			uint tag = reader.ReadUInt32();
			bool got = reader.ReadByte() != 0;
			Item drop;
			if (m_drops.TryGetValue(tag, out drop))
			{
				m_drops.Remove(tag);
				if (got)
				{
					Dictionary<int, int> boxes = drop.layer > 0 ? m_wheelBoxes : m_monsterBoxes;
					boxes[(int)drop.count] = get(boxes, (int)drop.count) + 1;
					scoreChanged |= credit(drop);
				}
			}
		}
		int launched = (int)reader.ReadUInt32();
		int returned = (int)reader.ReadUInt32();
		m_side += (int)reader.ReadUInt32();
		local.coins = (int)reader.ReadUInt32();
		m_played += launched;
		m_returned += returned;
		m_heat += (int)(launched * cannonEnergyFactor);
		// one coin in a hundred played feeds the jackpot
		m_lobby.handsel += (ulong)launched * m_lobby.cellScore / 100;
		int hits = reader.ReadInt32();
		for (int i = 0; i < hits; ++i)
		{
			byte smallGame = reader.ReadByte();
			int damage = reader.ReadByte();
			uint id = reader.ReadUInt32();
			if (smallGame == DOUBLE_ATTACK_5 || smallGame == DOUBLE_ATTACK_10)
			{
				damage *= 2;
			}
			scoreChanged |= hit(id, damage);
		}
		send(NETWORK_STATE, packet());
		if (scoreChanged)
		{
			m_lobby.SendUserScore(local);
		}
		for (m_pit += returned; m_started && m_pit >= SPIN_COINS; m_pit -= SPIN_COINS)
		{
			Spin(1, m_random.Next(m_layers[0].Count));
		}
	}

	private void onBuy(int count, int priceType)
	{
		long price = (long)count * m_lobby.cellScore;
		long have = priceType == 0 ? local.gold : priceType == 1 ? local.crystal : (long)local.kCoin;
		// BuyBulletRetCode
		byte result = 0;
		if (count <= 0 || priceType < 0 || priceType > 2 || (m_lobby.cellScore == 10 && m_boughtToday + count > noviceMax))
		{
			result = 5;
		}
		else if (have < price)
		{
			result = (byte)(1 + priceType);
		}
		else if (local.coins + count > m_lobby.maxCoins)
		{
			result = 4;
		}
		if (result == 0)
		{
			if (priceType == 0)
			{
				local.gold -= (int)price;
			}
			else if (priceType == 1)
			{
				local.crystal -= (int)price;
			}
			else
			{
				local.kCoin -= price;
			}
			local.coins += count;
			m_boughtToday += count;
		}
		BinaryWriter w = packet();
		w.Write(result);
		w.Write(result == 0 ? count : 0);
		send(BUY_BULLET_RET, w);
		m_lobby.SendUserScore(local);
	}

	private void onChat(int channel, byte[] text)
	{
		BinaryWriter w = packet();
		w.Write(channel);
		writeString(w, local.nickName, 32);
		w.Write(text);
		send(CHAT_SC, w);
	}

	/// <summary>The game shows a wheel item: an item that acts at once is credited now.</summary>
	private void onPullparEvent(uint tag)
	{
		Item item;
		if (!m_spins.TryGetValue(tag, out item))
		{
			return;
		}
		m_spins.Remove(tag);
		if (item.subType >= CLEAR_PUSH && item.subType != NEXT_LAYER && item.subType != LAST_LAYER)
		{
			m_smallGames[item.subType] = get(m_smallGames, item.subType) + 1;
		}
		if (credit(item))
		{
			m_lobby.SendUserScore(local);
		}
		if (item.subType == NEXT_LAYER && item.layer < 3)
		{
			Spin(item.layer + 1, m_random.Next(m_layers[item.layer].Count));
		}
	}

	private void onBossReady()
	{
		if (m_bossState != Boss.Ready)
		{
			return;
		}
		m_boss = newMonster(m_bossType, -1);
		m_boss.maxHp = m_boss.hp = BOSS_HP;
		BinaryWriter w = packet();
		writeMonster(w, m_boss);
		send(NORMAL_MONSTER, w);
		m_bossState = Boss.Fighting;
		m_bossTime = m_clock.ElapsedMilliseconds + BOSS_STAY_MS;
	}

	/// <summary>The end of a jackpot game, told twice by the game: the bonus is paid once.</summary>
	private void onJackpotFinish()
	{
		if (m_jackpots.Count == 0)
		{
			return;
		}
		uint bonus = m_jackpots[0];
		m_jackpots.RemoveAt(0);
		local.gold += (int)bonus;
		m_winGold += (int)bonus;
		m_smallGames[JACKPOT] = get(m_smallGames, JACKPOT) + 1;
		record(m_lobby.web.handselWins, "彩金", bonus, 0);
		m_lobby.handsel -= Math.Min(bonus, m_lobby.handsel);
		if (m_lobby.handsel < JACKPOT_FLOOR)
		{
			BinaryWriter w = packet();
			w.Write((int)(JACKPOT_FLOOR - m_lobby.handsel));
			send(JACKPOT_AUTO_FILL, w);
			m_lobby.handsel = JACKPOT_FLOOR;
		}
		sendHandsel();
		m_lobby.SendUserScore(local);
	}

	/// <summary>
	/// The balance: the session's sums, then the score. The game turns its coins left into gold
	/// itself, on top of the score it holds when its window opens, so the score sent is the one
	/// before that conversion; the server books the same conversion after it.
	/// </summary>
	private void onBalance()
	{
		BinaryWriter w = packet();
		writeBoxes(w, m_monsterBoxes);
		writeBoxes(w, m_wheelBoxes);
		writeCounts(w, m_smallGames);
		writeCounts(w, m_monstersKilled);
		w.Write(m_returned);
		w.Write(m_winGold);
		w.Write(m_winCrystal);
		send(GAME_END, w);
		m_lobby.SendUserScore(local);
		local.gold += local.coins * (int)m_lobby.cellScore;
		local.coins = 0;
		m_monsterBoxes.Clear();
		m_wheelBoxes.Clear();
		m_smallGames.Clear();
		m_monstersKilled.Clear();
		m_played = m_returned = m_side = m_winGold = m_winCrystal = 0;
	}

	/// <summary>The game fires a super cannon when its heat reaches 1000; the server's heat follows.</summary>
	private void onCannon()
	{
		if (m_heat >= 1000)
		{
			m_heat -= 1000;
			m_smallGames[SUPER_CANNON] = get(m_smallGames, SUPER_CANNON) + 1;
		}
		BinaryWriter w = packet();
		w.Write(m_heat);
		send(CANNON_ENERGY, w);
	}

	private void onMix(int size)
	{
		if (size > 0 && m_gems[0] >= size && m_gems[1] >= size && m_gems[2] >= size)
		{
			int bonus = size * 10 * (int)m_lobby.cellScore;
			for (int i = 0; i < 3; ++i)
			{
				m_gems[i] -= size;
			}
			local.gold += bonus;
			m_winGold += bonus;
			record(m_lobby.web.gemBonuses, "福星", bonus, 0);
			BinaryWriter w = packet();
			w.Write(bonus);
			send(MIX_FOX_DIAMONDS_BONUS, w);
			m_lobby.SendUserScore(local);
		}
		sendGems();
	}

	/// <summary>A scratch card: the ticket is paid now, its win when the game has scraped it.</summary>
	private void onScratch()
	{
		local.gold -= TICKET_PRICE;
		int aim = 1 + m_random.Next(12);
		int[] shown = new int[6];
		int matched = 0;
		for (int i = 0; i < shown.Length; ++i)
		{
			shown[i] = 1 + m_random.Next(12);
			matched += shown[i] == aim ? 1 : 0;
		}
		float factor = m_scratchFactors[m_random.Next(m_scratchFactors.Length)];
		int bonus = matched > 0 ? m_scratchBonus[matched - 1] : 0;
		m_scratchWin += (int)(bonus * factor);
		m_scratchGrade = Math.Max(m_scratchGrade, matched);
		BinaryWriter w = packet();
		w.Write(matched);
		w.Write(factor);
		w.Write(bonus);
		w.Write(0);
		w.Write(matched);
		w.Write(aim);
		foreach (int animal in shown)
		{
			w.Write(animal);
		}
		send(SCRATCH_CARD_RESULT, w);
	}

	private void onScratchEnd()
	{
		local.gold += m_scratchWin;
		m_winGold += m_scratchWin;
		if (m_scratchWin > 0)
		{
			// grade 1 (one animal matched) is the fifth prize; the lottery history colours the
			// third to fifth prizes by the codes 6 to 8
			int prize = Math.Min(m_scratchGrade, SCRATCH_PRIZES.Length);
			record(m_lobby.web.scratchPrizes, SCRATCH_PRIZES[prize - 1], m_scratchWin, prize <= 3 ? 9 - prize : 0);
		}
		m_scratchWin = m_scratchGrade = 0;
		m_lobby.SendUserScore(local);
	}

	/// <summary>A prize paid to the local user goes into the lobby's web records.</summary>
	private void record(List<LobbyWeb.Record> records, string what, long amount, int code)
	{
		lock (records)
		{
			records.Add(new LobbyWeb.Record(local.userId, DateTime.Now, what, amount, code));
		}
	}

	/// <summary>The smelter: the formula's materials ("id:count,...") make its item ("kind:id:count").</summary>
	private void onSynthe(int formulaId)
	{
		string[] formula;
		if (m_formulas.TryGetValue(formulaId, out formula))
		{
			bool enough = true;
			foreach (string part in formula[0].Split(','))
			{
				string[] pair = part.Split(':');
				enough &= get(m_elements, int.Parse(pair[0])) >= int.Parse(pair[1]);
			}
			if (enough)
			{
				foreach (string part in formula[0].Split(','))
				{
					string[] pair = part.Split(':');
					m_elements[int.Parse(pair[0])] -= int.Parse(pair[1]);
				}
				string[] made = formula[1].Split(':');
				if (made[0] == "17")
				{
					Item item = new Item();
					item.subType = CLIENT_ITEM;
					item.itemId = uint.Parse(made[1]);
					item.count = uint.Parse(made[2]);
					credit(item);
				}
				BinaryWriter w = packet();
				w.Write(formulaId);
				send(SYNTHE_SUCCESS, w);
			}
		}
		sendElements();
	}

	// --- what the server drives ---

	public void Tick()
	{
		lock (m_lock)
		{
			if (!m_started)
			{
				return;
			}
			long now = m_clock.ElapsedMilliseconds;
			if (now >= m_nextSpawn)
			{
				m_nextSpawn = now + SPAWN_MS;
				int slot = Array.IndexOf(m_slots, null);
				if (slot >= 0)
				{
					SpawnMonster(slot);
				}
			}
			if (m_lobby.handsel != m_handselSent)
			{
				sendHandsel();
			}
			if (now >= m_nextInfo)
			{
				m_nextInfo = now + INFO_MS;
				BinaryWriter w = packet();
				w.Write(m_played);
				w.Write(m_returned);
				w.Write(local.coins);
				w.Write(Math.Max(0, m_played - m_returned - m_side));
				send(GAME_INFO, w);
			}
			if (m_bossState == Boss.None && now >= m_nextBoss)
			{
				m_bossType = m_bossTypes[m_random.Next(m_bossTypes.Count)];
				m_bossState = Boss.Ready;
				BinaryWriter w = packet();
				w.Write(m_bossType);
				send(BOSS_READY, w);
			}
			else if (m_bossState == Boss.Fighting && now >= m_bossTime)
			{
				BinaryWriter w = packet();
				w.Write(m_bossType);
				send(BOSS_LEAVE_TIP, w);
				m_bossState = Boss.Leaving;
				m_bossTime = now + BOSS_TIP_MS;
			}
			else if (m_bossState == Boss.Leaving && now >= m_bossTime)
			{
				bossGone();
			}
		}
	}

	/// <summary>Puts a new monster of a configured type into an empty roulette slot (Tick fills one every SPAWN_MS).</summary>
	public void SpawnMonster(int slot)
	{
		lock (m_lock)
		{
			if (m_slots[slot] != null)
			{
				return;
			}
			m_slots[slot] = newMonster(m_monsterTypes[m_random.Next(m_monsterTypes.Count)], slot);
			BinaryWriter w = packet();
			writeMonster(w, m_slots[slot]);
			send(NORMAL_MONSTER, w);
		}
	}

	/// <summary>Spins the wheel's layer (1..3) to the item in the slot; the sync spins layer 1 for coins in the pit.</summary>
	public void Spin(int layer, int slot)
	{
		lock (m_lock)
		{
			Item item = m_layers[layer - 1][slot];
			uint tag = m_nextId++;
			if (item.subType == JACKPOT)
			{
				// the jackpot's animal and bonus come before the spin that lands on it
				int animal = 1 + m_random.Next(12);
				uint bonus = m_jackpotConfig[animal * 3 - 3] == 1
					? (uint)(m_lobby.handsel * (ulong)m_jackpotConfig[animal * 3 - 1] / 100)
					: (uint)m_jackpotConfig[animal * 3 - 1];
				m_jackpots.Add(bonus);
				BinaryWriter jackpot = packet();
				jackpot.Write(animal);
				jackpot.Write(bonus);
				send(JACKPOT_READY, jackpot);
			}
			(item.toTable ? m_drops : m_spins)[tag] = item;
			BinaryWriter w = packet();
			w.Write((byte)0);
			w.Write(1);
			w.Write(layer);
			writeDrop(w, item, tag);
			w.Write(0);
			send(START_PULLPAR, w);
		}
	}

	// --- the table ---

	private Monster newMonster(int type, int slot)
	{
		Monster monster = new Monster();
		monster.type = type;
		monster.id = m_nextId++;
		monster.slot = slot;
		monster.maxHp = monster.hp = 3 + 2 * type;
		return monster;
	}

	/// <summary>A hit on a monster; at no hit points left it dies and drops. Returns whether the score changed.</summary>
	private bool hit(uint id, int damage)
	{
		Monster monster = m_boss != null && m_boss.id == id ? m_boss : null;
		foreach (Monster m in m_slots)
		{
			if (m != null && m.id == id)
			{
				monster = m;
			}
		}
		if (monster == null || monster.hp <= 0)
		{
			return false;
		}
		monster.hp -= damage;
		if (monster.hp > 0)
		{
			return false;
		}
		++m_kills;
		m_monstersKilled[monster.type] = get(m_monstersKilled, monster.type) + 1;
		List<Item> drops = new List<Item>();
		Item box = new Item();
		box.subType = GOLD;
		box.count = (uint)(monster == m_boss ? 50 : monster.type) * m_lobby.cellScore;
		box.toTable = true;
		drops.Add(box);
		if (m_kills % 3 == 0)
		{
			Item diamond = new Item();
			diamond.subType = CLIENT_ITEM;
			diamond.itemId = (uint)(1 + m_kills / 3 % 3);
			diamond.count = 1;
			diamond.toTable = true;
			drops.Add(diamond);
		}
		BinaryWriter w = packet();
		w.Write(monster.id);
		w.Write(local.chair);
		w.Write(drops.Count);
		foreach (Item drop in drops)
		{
			uint tag = m_nextId++;
			m_drops[tag] = drop;
			writeDrop(w, drop, tag);
		}
		send(MONSTER_DEAD, w);
		if (monster == m_boss)
		{
			// the small games of the balance count the bosses from 16 on
			m_smallGames[16 + monster.type - 100] = get(m_smallGames, 16 + monster.type - 100) + 1;
			w = packet();
			w.Write(BOSS_COIN_RAIN);
			w.Write(1);
			send(BOSS_DROP_GAME_COIN, w);
			bossGone();
		}
		else
		{
			m_slots[monster.slot] = null;
			m_nextSpawn = m_clock.ElapsedMilliseconds + SPAWN_MS;
		}
		return addExp(10 * monster.type);
	}

	private void bossGone()
	{
		BinaryWriter w = packet();
		w.Write(m_boss != null ? m_boss.id : 0u);
		send(BOSS_LEAVE, w);
		m_boss = null;
		m_bossState = Boss.None;
		m_nextBoss = m_clock.ElapsedMilliseconds + BOSS_EVERY_MS;
	}

	private int levelOf(int exp)
	{
		int level = 0;
		while (level + 1 < m_levelExp.Count && exp >= m_levelExp[level + 1])
		{
			++level;
		}
		return level;
	}

	/// <summary>Experience, and the level-up with its present when a threshold is passed. Returns whether the score changed.</summary>
	private bool addExp(int exp)
	{
		local.gameExp += exp;
		BinaryWriter w = packet();
		w.Write(local.chair);
		w.Write(local.gameExp);
		send(EXP_BROADCAST, w);
		int level = levelOf(local.gameExp);
		if (level <= (local.gameLevel & 0xffff))
		{
			return false;
		}
		int percent = level + 1 < m_levelExp.Count
			? (local.gameExp - m_levelExp[level]) * 100 / (m_levelExp[level + 1] - m_levelExp[level]) : 100;
		local.gameLevel = (uint)level | (uint)percent << 16;
		w = packet();
		w.Write(local.chair);
		w.Write(local.gameLevel);
		w.Write(local.gameExp);
		send(LEVEL_UP, w);
		int present = 10 * (int)m_lobby.cellScore * level;
		local.gold += present;
		w = packet();
		w.Write(present);
		send(LEVEL_UP_PRESENT, w);
		return true;
	}

	/// <summary>Gives the local user an item; returns whether his gold, crystal, K-coins or experience changed.</summary>
	private bool credit(Item item)
	{
		int count = (int)item.count;
		switch (item.subType)
		{
			case GOLD:
				local.gold += count;
				m_winGold += count;
				return true;
			case CRYSTAL:
				local.crystal += count;
				m_winCrystal += count;
				return true;
			case KCOIN:
				local.kCoin += count;
				return true;
			case GAME_COINS:
				local.coins += count;
				BinaryWriter w = packet();
				w.Write(count);
				send(INC_BULLET, w);
				return false;
			case EXP:
				addExp(count);
				return true;
			case CLIENT_ITEM:
				if (item.itemId >= 1 && item.itemId <= 3)
				{
					m_gems[item.itemId - 1] += count;
					sendGems();
				}
				else if (item.itemId == 4)
				{
					local.kCoin += count;
					return true;
				}
				else
				{
					m_elements[(int)item.itemId] = get(m_elements, (int)item.itemId) + count;
					sendElements();
				}
				return false;
		}
		return false;
	}

	private static int get(Dictionary<int, int> counts, int key)
	{
		int value;
		counts.TryGetValue(key, out value);
		return value;
	}

	// --- payloads ---

	private static BinaryWriter packet()
	{
		return new BinaryWriter(new MemoryStream(), s_gbk);
	}

	private void send(ushort sub, BinaryWriter w)
	{
		m_lobby.SendSocket(Lobby.MDM_GF_GAME, sub, ((MemoryStream)w.BaseStream).ToArray());
	}

	private static void writeString(BinaryWriter w, string text, int size)
	{
		byte[] bytes = s_gbk.GetBytes(text ?? "");
		int count = Math.Min(bytes.Length, size - 1);
		w.Write(bytes, 0, count);
		w.Write(new byte[size - count]);
	}

	private void writeMonster(BinaryWriter w, Monster monster)
	{
		w.Write(monster.type);
		w.Write(monster.id);
		w.Write(monster.slot);
		w.Write(monster.maxHp);
		w.Write(monster.hp);
	}

	/// <summary>DropRec: [u8 subType][u32 tagId][u32 realCount][u8 dropToTable][u32 clientItemId].</summary>
	private void writeDrop(BinaryWriter w, Item item, uint tag)
	{
		w.Write(item.subType);
		w.Write(tag);
		w.Write(item.count);
		w.Write((byte)(item.toTable ? 1 : 0));
		w.Write(item.itemId);
	}

	private static void writeBoxes(BinaryWriter w, Dictionary<int, int> boxes)
	{
		w.Write(boxes.Count);
		int id = 0;
		foreach (KeyValuePair<int, int> box in boxes)
		{
			w.Write(++id);
			w.Write(box.Key);
			w.Write(box.Value);
		}
	}

	private static void writeCounts(BinaryWriter w, Dictionary<int, int> counts)
	{
		w.Write(counts.Count);
		foreach (KeyValuePair<int, int> count in counts)
		{
			w.Write(count.Key);
			w.Write(count.Value);
		}
	}

	private void sendHandsel()
	{
		m_handselSent = m_lobby.handsel;
		BinaryWriter w = packet();
		w.Write(m_handselSent);
		send(JACKPOT_UPDATE, w);
	}

	private void sendGems()
	{
		BinaryWriter w = packet();
		foreach (int gems in m_gems)
		{
			w.Write(gems);
		}
		send(UPDATE_FOX_DIAMONDS, w);
	}

	/// <summary>The elements in the game's order: green 101, blue (no item), red 103, yellow 102, card chips 201-203.</summary>
	private void sendElements()
	{
		BinaryWriter w = packet();
		foreach (int id in new int[] { 101, 0, 103, 102, 201, 202, 203 })
		{
			w.Write(get(m_elements, id));
		}
		send(SYNTHE_PROP_LIST, w);
	}
}
