/*
 * Keeps the single shared store of table-wide game state: per-seat player records, server info,
 * scene and status flags, cell score, handsel and assorted counters. The static constructor builds
 * the one instance with a PlayerInfo object already in every seat, so a seat lookup returns an
 * object for any valid chair, and occupancy has to be read from PlayerInfo.valid. The setters for
 * serverInfo, sceneRecieved and handsel, along with userChat and inventoryInfoChanged, broadcast a
 * GameInfoChangeTypeCode to the registered IGameInfoSubscriber objects. Local-player calls need
 * serverInfo to be set first, except in standalone mode, which uses seat 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GlobalFrame;

public class GameStatics 
{
	int m_cellScore;
	float m_fRevenue;
	ulong m_handsel;
	PlayerInfo[] m_players;
	IPC_GF_ServerInfo m_serverInfo;
	bool m_sceneRecieved;
	uint m_gameStatus;
	int m_bulletMinType;
	int m_maxCoins;
	float m_lastSendMsgTime;
	int m_notiveBulletMax;
	int m_curNotiveBullet;
	float m_cannonEnergyFactor;
	/// <summary>
	/// The constructor is private, so outside code reaches this state only through instance, and
	/// every seat is filled before anything can query it.
	/// </summary>
	private GameStatics()
	{
		m_cellScore = 0;
		m_fRevenue = 0f;
		m_handsel = 0;
		m_cannonEnergyFactor = 0;
		// The table has exactly four seats. Every chair check below tests against 0 to 3.
		m_players = new PlayerInfo[CMD_CoinPusher.COIN_PUSHER_PLAYERS];
		for (int i = 0; i < m_players.Length; i++) 
		{
			m_players[i]=new PlayerInfo(this);
		}
		m_serverInfo = null;
		m_sceneRecieved = false;
		m_gameStatus = 0;
		m_gameInfoSubscribers = new ArrayList();
		m_gameInfoSubscriberIterating = false;
		m_gameInfoUnsubscribers = new ArrayList();
		m_gameInfoIntendSubscribers = new ArrayList();
	}
	//static instance
	private static readonly GameStatics c_instance;
	private static readonly byte[] c_staticLocker = new byte[0];
	/// <summary>
	/// Runs once, before GameStatics is first used, so instance is already set when any caller
	/// reads it.
	/// </summary>
	static GameStatics()
	{
		if (c_instance == null) {
			lock (c_staticLocker) {
				if (c_instance == null) {
					c_instance = new GameStatics();
				}
			}
		}
	}
	//static instance accessor
	public static GameStatics instance
	{
		get
		{
			return GameStatics.c_instance;
		}
	}
	public void playerEnter(GlobalDef.tagUserData userData)
	{
		// A chair outside the seat range is ignored, so a bad chair id leaves every seat
		// unchanged.
		if (userData.wChairID < 0 || userData.wChairID >= CMD_CoinPusher.COIN_PUSHER_PLAYERS) {
			return;
		}
		Debug.Log("playerEnter"+userData.dwUserID);
		m_players[userData.wChairID].playerEnter(userData);
	}
	
	public void playerLeave(int chairid)
	{
		if (chairid < 0 || chairid >= CMD_CoinPusher.COIN_PUSHER_PLAYERS) {
			return;
		}
		m_players[chairid].playerLeave();
	}
	
	public PlayerInfo getPlayerInfoByUserID(uint dwUserID)
	{
		var userData = null as PlayerInfo;
		for (int i = 0; i < CMD_CoinPusher.COIN_PUSHER_PLAYERS; i++) {
			// Seats are scanned in order and the first valid seat with a matching user id is
			// returned, or null if none matches. Empty seats are skipped even if they still hold
			// earlier userData.
			if (m_players[i].valid && m_players[i].userData != null && m_players[i].userData.dwUserID == dwUserID) {
				userData = m_players[i];
				break;
			}
		}
		return userData;
	}
	
	public PlayerInfo getPlayerInfo(int chairid)
	{
		if (chairid < 0 || chairid >= CMD_CoinPusher.COIN_PUSHER_PLAYERS) {
			return null;
		}
		return m_players[chairid];
	}
	
	public int mechairID
	{
		get{
			var mychairid = 0;
			// Until serverInfo is assigned, this returns GlobalDef.INVALUD_CHAIR, so isLocalplayer
			// matches only that value and getPlayerInfo gives null for it when it lies outside the
			// seat range.
			if (m_serverInfo != null) {
				mychairid = m_serverInfo.wChairID;
			} else {
				mychairid = GlobalDef.INVALUD_CHAIR;
			}
			return mychairid;
		}
	}
	
	public PlayerInfo getLocalPlayer()
	{
		// Standalone mode always uses seat 0 and ignores the server chair. Otherwise the result is
		// null whenever mechairID falls outside the seat range.
		if (Com.isStandaloneEnabled)
		{
			return m_players[0];
		}
		else
		{
			return getPlayerInfo(mechairID);
		}
	}
	
	public bool isLocalplayer(int chairid)
	{
		return chairid == mechairID;
	}
	
	public IPC_GF_ServerInfo serverInfo
	{
		get
		{
			return m_serverInfo;
		}
		set
		{
			m_serverInfo = value;
			// Subscribers receive INVALUD_CHAIR here because the change is not tied to a seat.
			invokePlayerInfoSubscribers(GlobalDef.INVALUD_CHAIR, GameInfoChangeTypeCode.GameServerInfoChanged);
		}
	}
	
	public bool sceneRecieved
	{
		get
		{
			return this.m_sceneRecieved;
		}
		set
		{
			this.m_sceneRecieved = value;
			// Unlike the other notifications, this one carries the local chair rather than
			// INVALUD_CHAIR.
			invokePlayerInfoSubscribers(mechairID, GameInfoChangeTypeCode.InitSceneRecieved);
		}
	}
	
	public uint gameStatus
	{
		get
		{
			return this.m_gameStatus;
		}
		set
		{
			this.m_gameStatus = value;
		}
	}
	public int maxCoins
	{
		get{
			return m_maxCoins;
		}
		set{
			m_maxCoins = value;
		}
	}
	
	public int cellScore
	{
		get
		{
			return m_cellScore;
		}
		set
		{
			m_cellScore = value;
			// The window title is rebuilt from the I18N_App_Title pattern with the new score as
			// {0} on every assignment, even when the value is unchanged.
			DllWrapper.SetWindowText(DllWrapper.currentWindowHandle, string.Format(I18NReposite.instance.getResString(GameResourceDef.I18N_App_Title), m_cellScore));
		}
	}
	public float revenue
	{
		get
		{
			return m_fRevenue;
		}
		set
		{
			m_fRevenue = value;
		}
	}
	public ulong handsel
	{
		get
		{
			return m_handsel;
		}
		set
		{
			m_handsel = value;
			// The new value is passed as the notification parameter, boxed as a ulong, so
			// subscribers read it from param.
			invokePlayerInfoSubscribers(GlobalDef.INVALUD_CHAIR, GameInfoChangeTypeCode.HandselChanged, m_handsel);
		}
	}
	public int bulletMinType
	{
		get
		{
			return m_bulletMinType;
		}
		set
		{
			// This also forces the local player's bullet type to the new minimum. Outside
			// standalone mode, serverInfo must therefore point at a seat before this setter runs.
			m_bulletMinType = value;
			//bullet type auto change
			getLocalPlayer().bulletType = m_bulletMinType;
		}
	}
	
	public bool localAutoBuy
	{
		get
		{
			// Reads and writes the local player's own flag, so it has the same serverInfo
			// precondition as bulletMinType.
			return getLocalPlayer().autoBuy;
		}
		set
		{
			getLocalPlayer().autoBuy = value;
		}
	}
	
	public void userChat(UserChatMessage message)
	{
		invokePlayerInfoSubscribers(GlobalDef.INVALUD_CHAIR, GameInfoChangeTypeCode.ChatMessage, message);
	}
	
	public void inventoryInfoChanged()
	{
		invokePlayerInfoSubscribers(GlobalDef.INVALUD_CHAIR, GameInfoChangeTypeCode.InventoryChanged);
	}

	/// <summary>
	/// This is the live subscriber list. The two pending lists below hold adds and removes
	/// requested while it is being enumerated, because changing an ArrayList inside foreach throws
	/// InvalidOperationException.
	/// </summary>
	ArrayList m_gameInfoSubscribers;
	bool m_gameInfoSubscriberIterating;
	ArrayList m_gameInfoUnsubscribers;
	ArrayList m_gameInfoIntendSubscribers;
	
	public void addGameInfoSubscriber(IGameInfoSubscriber subscriber)
	{
		// There is no duplicate check, so a subscriber added twice is notified twice per change.
		if (m_gameInfoSubscriberIterating) {
			m_gameInfoIntendSubscribers.Add(subscriber);
		} else {
			m_gameInfoSubscribers.Add(subscriber);
		}
	}
	public void removeGameInfoSubscriber(IGameInfoSubscriber subscriber)
	{
		if (m_gameInfoSubscriberIterating) {
			m_gameInfoUnsubscribers.Add(subscriber);
		} else {
			// ArrayList.Remove drops only the first matching entry.
			m_gameInfoSubscribers.Remove(subscriber);
		}
	}

	public void invokePlayerInfoSubscribers(int chairID, GameInfoChangeTypeCode typeCode, object param = null)
	{
		// Callbacks run with the flag set, so a subscriber that removes itself during a callback
		// still receives this change and is dropped after the loop.
		m_gameInfoSubscriberIterating = true;
		foreach (IGameInfoSubscriber subscriber in m_gameInfoSubscribers) {
			subscriber.gameInfoChanged(chairID, typeCode, param);
		}
		// Removals are applied before queued adds, so a subscriber that is both added and removed
		// during the same dispatch ends up subscribed.
		foreach (IGameInfoSubscriber subscriber in m_gameInfoUnsubscribers) {
			m_gameInfoSubscribers.Remove(subscriber);
		}
		foreach (IGameInfoSubscriber subscriber in m_gameInfoIntendSubscribers) {
			m_gameInfoSubscribers.Add(subscriber);
		}
		m_gameInfoUnsubscribers.Clear();
		m_gameInfoIntendSubscribers.Clear();
		m_gameInfoSubscriberIterating = false;
	}

	public float LastSendMsgTime {
		get {
			return m_lastSendMsgTime;
		}
		set {
			m_lastSendMsgTime = value;
		}
	}

	public int NotiveBulletMax {
		get {
			return m_notiveBulletMax;
		}
		set {
			m_notiveBulletMax = value;
		}
	}

	public int CurNotiveBullet {
		get {
			return m_curNotiveBullet;
		}
		set {
			m_curNotiveBullet = value;
		}
	}

	public float CannonEnergyFactor {
		get {
			return m_cannonEnergyFactor;
		}
		set {
			m_cannonEnergyFactor = value;
		}
	}

	//debug statics
	public int DEBUG_coinLaunched;
	public int DEBUG_coinReturned;
	public int DEBUG_coinDestroyed;
	public int DEBUG_getGoldCoinTotal;
	public int DEBUG_flyPigCoin;
	public float DEBUG_flyPigTime;
	public int DEBUG_betIn;
	public int DEBUG_betOut;
	public int DEBUG_bulletLeft;
	public int DEBUG_bulletOnTable;
	public int DEBUG_temLaunched;
}
