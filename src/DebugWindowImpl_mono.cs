/*
 * A debug window layered on DebugWindow_mono. Every GUI pass draws the screen resolution and coin
 * and bullet counters. The toolbar picks between a local panel and a table panel. The local panel
 * can buy bullets and shows the local player's stats. The table panel shows the other chairs. A
 * draggable "Monster Drop" window turns text fields into a list of drop items and hands it to the
 * object named "pullpar".
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugWindowImpl_mono : DebugWindow_mono {
	/// <summary>
	/// Text in the form "count,priceType". The default asks for 160000 bullets at price type 0.
	/// </summary>
	private string m_bulletBuyCount;
	/// <summary>
	/// Created on the first buy click and reused for later clicks.
	/// </summary>
	private BulletBuyOperation m_bulletBuyOperation;
	
	/// <summary>
	/// GUI.Window returns the moved rectangle, so storing it back each pass keeps the window where
	/// it was dragged.
	/// </summary>
	private Rect m_monsterDropWndRect = new Rect(100, 100, 300, 200);
	/// <summary>
	/// Backing strings for the drop window's text fields. IMGUI holds no state, so edits persist
	/// only through these fields. They are parsed only when Drop is clicked.
	/// </summary>
	private string m_szPullparLayer = "1";
	private string m_szListCount = "1";
	private string m_szItemCount = "1";
	private string m_szSubType = "0";
	private string m_szDropToTable = "0";
	private string m_szClientItemId = "0";
	
	protected override void initGUI() {
		// DebugWindow_mono params
		m_toolbarRect = new Rect(10, 20, 200, 20);
		// Toolbar indexes 0, 1 and 2 map to these titles. drawOtherContents draws the panels for 1
		// and 2.
		m_toolbarTitles = new string[]{"log", "local", "table"};
		
		m_bulletBuyCount = "160000,0";
	}
	
	protected override void drawInfoOnScreen() {
		if (!Com.GUI_VISUAL) return;
		
		// show screen resolution
		GUI.Label(new Rect(10, 10, 100, 20), string.Format("{0},{1}", Screen.width, Screen.height));
		drawBulletConsumeInfo();
	}
	
	private void _drawMonsterDropSimulatorWnd () {
		m_monsterDropWndRect = GUI.Window(100, m_monsterDropWndRect, _monsterDropWndFunc, "Monster Drop");
	}
	
	private void _monsterDropWndFunc(int windowID) {
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Pullpar Layer:");
		m_szPullparLayer = GUILayout.TextField(m_szPullparLayer, GUILayout.MaxWidth(100));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("ListCount:");
		m_szListCount = GUILayout.TextField(m_szListCount, GUILayout.MaxWidth(100));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("SubType:");
		m_szSubType = GUILayout.TextField(m_szSubType, GUILayout.MaxWidth(100));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("ItemCount:");
		m_szItemCount = GUILayout.TextField(m_szItemCount, GUILayout.MaxWidth(100));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("DropToTable:");
		m_szDropToTable = GUILayout.TextField(m_szDropToTable, GUILayout.MaxWidth(100));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("ClientItemID:");
		m_szClientItemId = GUILayout.TextField(m_szClientItemId, GUILayout.MaxWidth(100));
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Drop!")) {
			// Parsing happens only on click. Non-numeric text makes Parse throw, and then no drop
			// is started.
			int nPullparLayer = int.Parse(m_szPullparLayer);
			int nListCount = int.Parse(m_szListCount);
			DropItemSubType nSubType = (DropItemSubType)int.Parse(m_szSubType);
			uint dwItemCount = uint.Parse(m_szItemCount);
			// Any non-zero value means drop to the table.
			bool isDropToTable = (int.Parse(m_szDropToTable) != 0);
			uint dwClientItemID = uint.Parse(m_szClientItemId);
			
			List<PullparDropItem> items = new List<PullparDropItem>();
			// Builds nListCount identical items. ListCount 3 with ItemCount 5 gives three items
			// that each carry count 5. A value of zero or less gives an empty list.
			for (int i = 0 ; i < nListCount ; ++i) {
				PullparDropItem di = new PullparDropItem(nPullparLayer, DropItemSource.DropItemSource_Pullpar, nSubType, 0, 
					dwItemCount, isDropToTable);
				di.clientItemId = dwClientItemID;
				items.Add(di);
			}
			
			GameObject.Find("pullpar").GetComponent<Pullpar>().StartPullpar(items);
		}
		
		GUILayout.EndVertical();
		
		GUI.DragWindow();
	}
	
	protected override void drawOtherContents() {
		// Index 0 ("log") draws nothing here.
		switch (m_toolBarIndex) {
		case 1: // local info panel
			_ShowLocalInfoPanel();
			break;
		case 2: // table info panel
			_showTableInfoPanel();
			break;
		}
	}
	
	/// <summary>
	/// Five label rows at y = 180 to 260 in 20-pixel steps, each as wide as the screen.
	/// </summary>
	private void drawBulletConsumeInfo () {
		GameStatics gs = GameStatics.instance;
		
		// tem info
		GUI.Label(new Rect(10, 180, Screen.width, 20), "temLaunched: " + gs.DEBUG_temLaunched);
		
		// client
		GUI.Label(new Rect(10, 200, Screen.width, 20), 
			string.Format("TotalCoins:{0}, ReturnedCoins:{1}, DestroyedCoins: {2}, GetGoldCoin:{3}",
			gs.DEBUG_coinLaunched, gs.DEBUG_coinReturned, gs.DEBUG_coinDestroyed, gs.DEBUG_getGoldCoinTotal));
		// flyPig
		GUI.Label(new Rect(10, 220, Screen.width, 20), 
			string.Format("flyPig hitTime:{0}, totalCoin:{1}", gs.DEBUG_flyPigTime, gs.DEBUG_flyPigCoin));
		// server info
		GUI.Label(new Rect(10, 240, Screen.width, 20), 
			string.Format("SERVER betIn:{0}, betOut:{1} bulletLeft:{2} bulletOnTable:{3} (update in 10s)", 
			gs.DEBUG_betIn, gs.DEBUG_betOut, gs.DEBUG_bulletLeft, gs.DEBUG_bulletOnTable));
		
		// A client-side count of bullets on the table, shown under the server figures for
		// comparison.
		GUI.Label(new Rect(10, 260, Screen.width, 20), 
			string.Format("CLIENT Table bullets:{0}", SyncRestoredBullet.Instance.getBulletsOnTable()));
	}
	
	private void _ShowLocalInfoPanel () {
		_buyBulletSection();
		_showPlayerInfo(GameStatics.instance.mechairID, new Rect(10, 60, 100, 25));
		
		GUI.Label(new Rect(10, 150, 100, 20), "GoldCoin: ");
		GUI.Label(new Rect(120, 150, 200, 20), GameStatics.instance.getLocalPlayer().userData.lGoldCoin.ToString());
		
		GUI.Label(new Rect(10, 170, 100, 20), "Crystal: ");
		GUI.Label(new Rect(120, 170, 200, 20), GameStatics.instance.getLocalPlayer().userData.lCrystal.ToString());
		
		GUI.Label(new Rect(10, 190, 100, 20), "KCoin: ");
		GUI.Label(new Rect(120, 190, 80, 20), GameStatics.instance.getLocalPlayer().userData.dbKCoin.ToString());
		
		GUI.Label(new Rect(10, 210, 100, 20), "Bullet Left:");
		GUI.Label(new Rect(120, 210, 200, 20), GameStatics.instance.getLocalPlayer().bulletLeft.ToString());
		
		GUI.Label(new Rect(10, 230, 100, 20), "Bullet Type:");
		GUI.Label(new Rect(120, 230, 200, 20), GameStatics.instance.getLocalPlayer().bulletType.ToString());
		
		GUI.Label(new Rect(10, 250, 100, 20), "Game Heat:");
		GUI.Label(new Rect(120, 250, 200, 20), GameStatics.instance.getLocalPlayer().gameHeat.ToString());
	}
	
	private void _buyBulletSection () {
		GUI.Label(new Rect(10, 20, 100, 20), "Buy Bullet:");
		m_bulletBuyCount = GUI.TextField(new Rect(120, 20, 200, 20), m_bulletBuyCount);
		if (GUI.Button(new Rect(330, 20, 100, 20), "buy bullet")) {
			// "160000,0" splits into 160000 bullets and PriceType 0. Text without a comma makes
			// s[1] throw.
			string[] s = m_bulletBuyCount.Split(',');
			int numOfbullet = int.Parse(s[0]);
			GlobalDef.PriceType type = (GlobalDef.PriceType)(int.Parse(s[1]));
			
			if (m_bulletBuyOperation == null) {
				m_bulletBuyOperation = new BulletBuyOperation(GameStatics.instance, GameKernalObjects.remoteConnection);
			}
			m_bulletBuyOperation.buyBullet(type, numOfbullet);
		}
	}
	
	/// <summary>
	/// Draws one player block. The first row holds the chair id and three columns. Two more rows
	/// sit 30 and 60 pixels lower. With headRect (10,60,100,25), the columns start at x = 80, 180
	/// and 320.
	/// </summary>
	private void _showPlayerInfo (int chairid, Rect headRect) {
		// chair id
		GUI.Label(headRect, string.Format("ChairId: {0}", chairid));
		
		PlayerInfo player = GameStatics.instance.getPlayerInfo(chairid);
		
		// An empty or invalid chair shows a notice instead of the block.
		if (player == null || !player.valid) {
			// player is not valid
			GUI.Label(new Rect(headRect.x + 70, headRect.y, 300, headRect.height), "No one is playing here!");
			return;
		}
		
		// user id
		float nextX = headRect.x + 70;
		Rect col1 = new Rect(nextX, headRect.y, headRect.width, headRect.height);
		GUI.Label(col1, string.Format("UserId: {0}", player.userData.dwUserID));
		
		// username
		nextX += headRect.width;
		Rect col2 = new Rect(nextX, headRect.y, 140, headRect.height);
		GUI.Label(col2, string.Format("Name: {0}", player.userData.szName));
		
		// user nickname
		nextX += 140;
		Rect col3 = new Rect(nextX, headRect.y, headRect.width, headRect.height);
		GUI.Label(col3, string.Format("Nick: {0}", player.userData.szNickName));
		
		// user game level
		GUI.Label(new Rect(col1.x, col1.y + 30, col1.width, col1.height), 
			string.Format("R-Level: {0}", player.gameLevel));
		GUI.Label(new Rect(col2.x, col2.y + 30, col2.width, col2.height), 
			string.Format("GameExp: {0}", player.gameExp));
		
		// user game level readed from LevelConstraint SheetData
		GUI.Label(new Rect(col3.x, col3.y + 30, col3.width, col3.height), 
			string.Format("C-Level: {0}", LevelConstraint.instance.getLevelByExp(player.gameExp)));
		
		// percent of this level
		bool isMaxLevel;
		// The level percentage and the experience still needed are both derived from gameExp
		// through LevelConstraint.
		GUI.Label(new Rect(col1.x, col1.y + 60, col1.width + 80, col1.height),
			string.Format("%-Level: {0}", LevelConstraint.instance.getPercentOfThisLevel(player.gameExp, out isMaxLevel)));
		
		GUI.Label(new Rect(col2.x + 90, col2.y + 60, col2.width, col2.height),
			string.Format("DiffNextLevel: {0}", LevelConstraint.instance.getExpDiffToNextLevel(player.gameExp, out isMaxLevel)));
	}
	
	private void _showTableInfoPanel () {
		// handsel
		GUI.Label(new Rect(10, 20, 100, 20), "Handsel:");
		GUI.Label(new Rect(120, 20, 200, 20), GameStatics.instance.handsel.ToString());
		
		int mechairid = GameStatics.instance.mechairID;
		Rect headRect = new Rect(10, 60, 100, 25);
		// Skips the local chair. Each remaining chair's block is placed 95 pixels below the
		// previous one, starting at y = 60.
		for (int i = 0 ; i < CMD_CoinPusher.COIN_PUSHER_PLAYERS ; ++i) {
			if (i == mechairid) continue;
			_showPlayerInfo(i, headRect);
			headRect.y += 95;
		}
	}
}
