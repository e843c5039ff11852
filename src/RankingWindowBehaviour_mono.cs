/*
 * Shows a three-panel NGUI ranking window. It fetches one JSON document from a web service and
 * builds paged tables from it. The panels are yesterday's ranking, the player's own records and
 * today's records. After the window resources load, the three panels, their background sprites and
 * their navigation buttons are built once. Each time the window is shown, the LoadXXX coroutine
 * rebuilds the data planes, requests the data and parses four JSON sections into string tables. It
 * then turns each table into page objects under a book plane. Page state lives in one PageData per
 * table, and m_curWindow selects which panel, page set and page label appearPageDetial works on.
 * Buttons do nothing until m_isLoadFinish is set at the end of a successful load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using LitJson;

/// <summary>
/// Window behaviour whose data flows from LoadXXX through the Explain* parsers into the
/// dictionaries, then through the create*Surface builders into page GameObjects.
/// </summary>
public class RankingWindowBehaviour_mono : WindowBaseBehaviour_mono 
{

	#region public data

    /// <summary>
    /// Identifies this window to the base window class through the shared resource definitions.
    /// </summary>
    protected override int windowID
    {
        get { return GameResourceDef.ID_WND_RANKING_Window; }
    }

	#endregion

	#region private define
    /// <summary>
    /// Base of the request URL. LoadXXX appends the user ID directly after it, then a serverID
    /// query parameter.
    /// </summary>
    private string URLFF = "http://www.rankservice.example/RankList/CoinPusher/Handsel/CoinPusherHandselRecord.aspx?userID="; 
    /// <summary>
    /// Full request URL of the most recent load, rebuilt on every LoadXXX call.
    /// </summary>
    private string URL = string.Empty;
    /// <summary>
    /// Selects the visible panel. YESTERDAYDETAIL has no panel of its own, so every switch that
    /// handles it does nothing.
    /// </summary>
    private enum CurWindow
    {
        YESTERDAYRANK,
        YESTERDAYDETAIL,
        MYDETAIL,
        TODAYDETIAL,
    }

    /// <summary>
    /// Frame index of the loading-text animation. changeLoadLabel keeps it within 0 to 3, and
    /// cancelLoadLabel resets it to 0.
    /// </summary>
    int indexLabel;

    #endregion

    #region private data
    UIAtlas m_rankingAtlas;
    UIAtlas m_commonAtlas;
    UIAtlas m_numberAtlas;

    /// <summary>
    /// Shows the animated loading text, or the request error text when the download fails.
    /// </summary>
    UILabel m_loadLabel;

    /// <summary>
    /// The three sibling panels. _activeCurWindow keeps exactly one of them active for the three
    /// handled states.
    /// </summary>
    GameObject m_yesterdayRankingWindow;
    GameObject m_myNoteWindow;
    GameObject m_todayNoteWindow;

    /// <summary>
    /// Parsed root of the downloaded document, read by every Explain* method.
    /// </summary>
    JsonData m_jsonData;

    /// <summary>
    /// First place of yesterday's ranking, shown separately above the paged table rather than as a
    /// table row.
    /// </summary>
    string m_firstName=string.Empty;
    string m_firstCoinNum=string.Empty;
    /// <summary>
    /// Raw myIncome value from the JSON, drawn as digit sprites by _createMyIncomeLable.
    /// </summary>
    string m_myIncomeString;

    /// <summary>
    /// Parsed tables: each key is a zero-based row index and each value holds that row's cells as
    /// strings, in JSON order.
    /// </summary>
    Dictionary<int, List<string>> m_lastDayRankLibraryDic = new Dictionary<int, List<string>>();
    Dictionary<int, List<string>> m_lastDayDetailLibraryDic = new Dictionary<int, List<string>>();
    Dictionary<int, List<string>> m_myDetailLibraryDic = new Dictionary<int, List<string>>();
    Dictionary<int, List<string>> m_todayDetailLibraryDic = new Dictionary<int, List<string>>();

    /// <summary>
    /// Set only at the end of a successful LoadXXX and cleared by onHide. Every navigation handler
    /// returns early while it is false.
    /// </summary>
    bool m_isLoadFinish = false;
    /// <summary>
    /// Set when the matching JSON array is empty, so the matching surface builder skips building
    /// pages. A non-array section leaves the flag unchanged.
    /// </summary>
    bool m_yesterdayRankisNULL = false;
    bool m_yesterdayDetailisNULL = false;
    bool m_myDetailisNULL = false;
    bool m_toDayDetailisNULL = false;

    /// <summary>
    /// 分页用 字典和对象分别用来记录各个页的页面Object
    /// </summary>
    Dictionary<int, GameObject> m_rawardRankPageDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Page dictionaries map a zero-based page index to its page object, so page N is stored at key
    /// N-1.
    /// </summary>
    Dictionary<int, GameObject> m_myRawardDetailsPageDic = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> m_todayDetailsPageDic = new Dictionary<int, GameObject>();

    /// <summary>
    /// One pagination state per table. The left and right buttons of each panel change only their
    /// own table's state.
    /// </summary>
    PageData m_yesterdayRankPageData = new PageData();
    PageData m_myRawardDetailPageData = new PageData();
    PageData m_todayDetailPageData = new PageData();

    /// <summary>
    /// Pagination state for one table. CurPage is 1-based and kept within 1 to TotalPage by the
    /// arrow handlers. PageMaxRow is the row capacity of every page but the last.
    /// </summary>
    class PageData
    {
        public int CurPage;
        public int TotalPage;
        public int TotalRow;
        public int PageMaxRow;
        public int CurRow;
        public int RowMaxCel;
        public int CurCel;

        /// <summary>
        /// Starts on page 1 of 1 with no rows, the same state clearData restores.
        /// </summary>
        public PageData()
        {
            CurPage = 1;
            TotalPage = 1;
            TotalRow = 0;
            PageMaxRow = 0;
            CurRow = 0;
            RowMaxCel = 0;
            CurCel = 0;
        }

        /// <summary>
        /// 重置数据
        /// </summary>
        public void clearData()
        {
            CurPage = 1;
            TotalPage = 1;
            TotalRow = 0;
            PageMaxRow = 0;
            CurRow = 0;
            RowMaxCel = 0;
            CurCel = 0;
        }
    }

    /// <summary>
    /// Per-load containers under each panel that own all generated rows, pages and page labels.
    /// Destroying one removes everything built for that table.
    /// </summary>
    GameObject m_rawardRankBookPlane;
    GameObject m_myRawardDetailsBookPlane;
    GameObject m_todayDetailBookPlane;

    /// <summary>
    /// The first-place name label and coin-digit plane, both children of m_rawardRankBookPlane.
    /// </summary>
    GameObject m_rawardRankFirstName;
    GameObject m_rawardRankFirstCoin;
    GameObject m_myIncome;

    /// <summary>
    /// The page-number label of each table. _appearPagination creates at most one at a time, after
    /// deleting all three.
    /// </summary>
    GameObject m_rawardRankPageLabel;
    GameObject m_myRawardDetailsPageLabel;
    GameObject m_todayDetailPageLabel;


    /// <summary>
    /// Panel currently shown. It decides which page set and label appearPageDetial refreshes.
    /// </summary>
    CurWindow m_curWindow;

    #endregion


    #region life cycle

    /// <summary>
    /// 在Start()方法之前调用,不管类是否被激活
    /// </summary>
	protected override void Awake () 
	{
        // Base Awake runs first so the base window setup completes before the anchor offset is
        // changed.
        base.Awake();

        // Requires a UIAnchor on the same GameObject. A negative depth offset moves the window
        // forward relative to its anchor.
        gameObject.GetComponent<UIAnchor>().depthOffset = -0.3f;
	}
	
    void Start()
    {
    }

	// Update is called once per frame
	void Update () 
	{
	    // Whenever the static flag is set, the window calls hide on every frame it stays active,
	    // so it cannot stay open while that flag holds.
	    if(LoadHandselGame.s_IsEnable)
        {
            hide();
        }
	}
	#endregion


    #region override parent
    /// <summary>
    /// Builds the static UI once, after the atlases are available. The atlases must be fetched
    /// before any sprite or button creation that uses them.
    /// </summary>
    protected override void windowResLoadComplete()
    {
        base.windowResLoadComplete();
        
        m_rankingAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_RANKING);
        m_commonAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Common);
        m_numberAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_BalanceUI);

        // The window is parented under a scene object found by name. If it is absent, the method
        // logs and stops before any panel or button exists.
        GameObject tempRankingWindowObject = GameObject.Find("RankingFunction");
        if (null == tempRankingWindowObject)
        {
            Debug.LogError("tempRankingWindowObject is NULL");
            return;
        }

        // A single parent panel holds the background, loading label and three sub-panels, so they
        // move and show together.
        GameObject parant = NGUIComponentFactory.createPanel(tempRankingWindowObject, "TopWindow(plane)", new Vector3(0f, 0f, 75f), false);
        //创建背景
        NGUIComponentFactory.createSprite<UISprite>(parant, "bg(background)", m_rankingAtlas, "background", new Vector3(576f, 556f, 0f), new Vector3(0f, 37f, 0f), UIWidget.Pivot.Center, true);

        createLoadLabel(parant);

        // The slightly different z offsets (-1, -1.1, -1.2) keep the three panels at distinct
        // depths even though only one is active at a time.
        m_yesterdayRankingWindow = NGUIComponentFactory.createPanel(parant, "rankingWindow(window)", new Vector3(0f, 0f, -1f), false);
        m_myNoteWindow = NGUIComponentFactory.createPanel(parant, "myNoteWindow(window)", new Vector3(0f, 0f, -1.1f), false);
        m_todayNoteWindow = NGUIComponentFactory.createPanel(parant, "todayNoteWindow(window)", new Vector3(0f, 0f, -1.2f), false);

        //设置当前窗口状态为昨日排行
        m_curWindow = CurWindow.YESTERDAYRANK;

        // Sprites and buttons are created after the panel fields are assigned, because both attach
        // children to those panels.
        createSprites();
        createButton();
    }

    #endregion


    #region create ui

    /// <summary>
    /// Creates the loading label empty. LoadXXX starts its animation once a request begins.
    /// </summary>
    private void createLoadLabel(GameObject parant)
    {
        m_loadLabel = NGUIComponentFactory.createLabel(parant, "loadLabel(label)", GlobalFont.font, new Vector3(0f, 0f, -2f),
                                                        0,UIWidget.Pivot.Center,  18,4294967040u, UILabel.Effect.None,
                                                        4282927176u, false).GetComponent<UILabel>();

        m_loadLabel.text = string.Empty;
    }

    /// <summary>
    /// Called by InvokeRepeating every 0.8 seconds. It cycles through four texts with zero to three
    /// dots and wraps to 0 after frame 3, so the sequence repeats indefinitely.
    /// </summary>
    private void changeLoadLabel()
    {
        if(indexLabel > 3)
        {
            indexLabel = 0;
        }

        switch(indexLabel)
        {
            case 0:
                m_loadLabel.text = "loading";
                break;
            case 1:
                m_loadLabel.text = "loading.";
                break;
            case 2:
                m_loadLabel.text = "loading..";
                break;
            case 3:
                m_loadLabel.text = "loading...";
                break;
        }
        // Incremented after display, so the next call shows the following frame. Index 4 is caught
        // by the wrap check on the next call.
        indexLabel++;
    }

    /// <summary>
    /// Stops the repeating animation before clearing the text. Without the cancel, the next tick
    /// would overwrite the empty text.
    /// </summary>
    private void cancelLoadLabel()
    {
        if(IsInvoking("changeLoadLabel"))
        {
            CancelInvoke("changeLoadLabel");
        }

        m_loadLabel.text = string.Empty;
        indexLabel = 0;
    }

    /// <summary>
    /// 创建窗口背景图片
    /// </summary>
    private void createSprites()
    {
        // Each panel gets a body sprite at y=58 and a title sprite at y=259.6 with identical
        // positions, so switching panels visually swaps only the images.
        NGUIComponentFactory.createSprite<UISprite>(m_yesterdayRankingWindow, "spritesBack(rank)", m_rankingAtlas,"yesterdayShowView", new Vector3(0f,58f,-0f), UIWidget.Pivot.Center, true);
        NGUIComponentFactory.createSprite<UISprite>(m_yesterdayRankingWindow, "spritesBack(Title)", m_rankingAtlas, "yesterdayRankTitle", new Vector3(0f,259.6f,-0f), UIWidget.Pivot.Center, true);

        NGUIComponentFactory.createSprite<UISprite>(m_myNoteWindow, "spritesBack(mynote)", m_rankingAtlas,"RewardShowView2", new Vector3(0f,58f,-0f), UIWidget.Pivot.Center, true);
        NGUIComponentFactory.createSprite<UISprite>(m_myNoteWindow, "spritesBack(Title)", m_rankingAtlas, "myYesterdayTitle", new Vector3(0f,259.6f,-0f), UIWidget.Pivot.Center, true);

        NGUIComponentFactory.createSprite<UISprite>(m_todayNoteWindow, "spritesBack(todaynote)", m_rankingAtlas,"RewardShowView1", new Vector3(0f,58f,-0f), UIWidget.Pivot.Center, true);
        NGUIComponentFactory.createSprite<UISprite>(m_todayNoteWindow, "spritesBack(Title)", m_rankingAtlas, "rewardTitle", new Vector3(0f,259.6f,-0f), UIWidget.Pivot.Center, true);
    }
    
    /// <summary>
    /// 创建昨日排行的按钮
    /// </summary>
    private void CreateRewardRankingButton()
    {
        // Navigation for the yesterday-ranking panel: close, jump to today's records, jump to my
        // records, and page left or right.
        GameObject parant = m_yesterdayRankingWindow;

        GameObject btnClose = NGUIComponentFactory.createButton(parant, "btnClose", m_commonAtlas,"btnClose", 
                                                                new Vector3(26,27,1), new Vector3(226.1f,259.7f,-1f), true);
        // Close skips the load check, so the window can be dismissed while the request is still
        // pending.
        btnClose.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            hide();
        };

        GameObject btnRewardNote = NGUIComponentFactory.createButton(parant, "btnRewardDetail", m_rankingAtlas, "rewardButNormal",
                                                                    new Vector3(126,43,1), new Vector3(-107.78f,-154.14f,-1f), true);
        // Panel switch: choose the target, reset every table to page 1, activate the target panel,
        // then draw its page and label. Drawing last ensures appearPageDetial reads the new
        // m_curWindow.
        btnRewardNote.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_curWindow = CurWindow.TODAYDETIAL;
            _resetCurPagination();
            _activeCurWindow();
            appearPageDetial();
        };

        GameObject btnMyRewardNote = NGUIComponentFactory.createButton(parant, "btnMyRewardNote", m_rankingAtlas, "myNoteButNormal",
                                                                        new Vector3(126,43,1), new Vector3(110.4f,-154.14f,-1f), true);
        btnMyRewardNote.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_curWindow = CurWindow.MYDETAIL;
            _resetCurPagination();
            _activeCurWindow();
            appearPageDetial();
        };

        GameObject btnLeft = NGUIComponentFactory.createButton(parant, "btnLeft", m_rankingAtlas, "leftBut",
                                                                new Vector3(30,30,1), new Vector3(-55.59f,-103.4f,-1f), true);
        // Moves back one page, clamped at 1. For example, on page 1 the value drops to 0 and is
        // set back to 1.
        btnLeft.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_yesterdayRankPageData.CurPage--;
            if(m_yesterdayRankPageData.CurPage < 1)
            {
                m_yesterdayRankPageData.CurPage = 1;
            }
            appearPageDetial();
        };

        GameObject btnRight = NGUIComponentFactory.createButton(parant, "btnRight", m_rankingAtlas, "rightBut",
                                                                new Vector3(30,30,1), new Vector3(52.8f,-103.4f,-1f), true);
        btnRight.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            // Moves forward one page, clamped at TotalPage. With 3 pages, pressing on page 3 gives
            // 4, which is set back to 3.
            m_yesterdayRankPageData.CurPage++;
            if(m_yesterdayRankPageData.CurPage > m_yesterdayRankPageData.TotalPage)
            {
                m_yesterdayRankPageData.CurPage = m_yesterdayRankPageData.TotalPage;
            }
            appearPageDetial();
        };
    }

    /// <summary>
    /// 创建今日排行的按钮
    /// </summary>
    private void CreateRewardDetailButton()
    {
        // Navigation for today's records panel. It mirrors the ranking panel but pages
        // m_todayDetailPageData, and its arrows sit at slightly different positions.
        GameObject parant = m_todayNoteWindow;

        GameObject btnClose = NGUIComponentFactory.createButton(parant, "btnClose", m_commonAtlas,"btnClose", 
                                                                new Vector3(26,27,1), new Vector3(226.1f,259.7f,-1f), true);
        btnClose.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            hide();
        };

        // Returns to yesterday's ranking, using the same switch sequence as the other panel
        // buttons.
        GameObject btnRewardRanking = NGUIComponentFactory.createButton(parant, "btnYesterdayRanking", m_rankingAtlas, "rewardBtnRank",
                                                                        new Vector3(126,43,1), new Vector3(-107.78f,-154.14f,-1f), true); 
        btnRewardRanking.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_curWindow = CurWindow.YESTERDAYRANK;
            _resetCurPagination();
            _activeCurWindow();
            appearPageDetial();
        };

        GameObject btnMyRewardNote = NGUIComponentFactory.createButton(parant, "btnMyRewardNote", m_rankingAtlas, "myNoteButNormal",
                                                                        new Vector3(126,43,1), new Vector3(110.4f,-154.14f,-1f), true);
        btnMyRewardNote.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_curWindow = CurWindow.MYDETAIL;
            _resetCurPagination();
            _activeCurWindow();
            appearPageDetial();
        };

        // Arrow handlers clamp CurPage to 1..TotalPage before redrawing, as on the ranking panel.
        GameObject btnLeft = NGUIComponentFactory.createButton(parant, "btnLeft", m_rankingAtlas, "leftBut",
                                                                new Vector3(30,30,1), new Vector3(-63.39f,-99.15f,-1f), true);
        btnLeft.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_todayDetailPageData.CurPage--;
            if(m_todayDetailPageData.CurPage < 1)
            {
                m_todayDetailPageData.CurPage = 1;
            }
            appearPageDetial();
        };

        GameObject btnRight = NGUIComponentFactory.createButton(parant, "btnRight", m_rankingAtlas, "rightBut",
                                                                new Vector3(30,30,1), new Vector3(58.4f,-99.15f,-1f), true);
        btnRight.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_todayDetailPageData.CurPage++;
            if(m_todayDetailPageData.CurPage > m_todayDetailPageData.TotalPage)
            {
                m_todayDetailPageData.CurPage = m_todayDetailPageData.TotalPage;
            }
            appearPageDetial();
        };
    }

    /// <summary>
    /// Navigation for the player's own records panel. Its two switch buttons sit in swapped x
    /// positions relative to the other panels.
    /// </summary>
    private void CreateMyDetailButton()
    {
        GameObject parant = m_myNoteWindow;
        GameObject btnClose = NGUIComponentFactory.createButton(parant, "btnClose", m_commonAtlas, "btnClose",
                                                                new Vector3(26,27,1), new Vector3(226.1f, 259.7f, -1f), true);
        btnClose.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject tar)
        {
            hide();
        };

        // The ranking button sits on the right and the today button on the left in this panel.
        GameObject btnRewardRanking = NGUIComponentFactory.createButton(parant, "btnYesterdayRanking", m_rankingAtlas, "rewardBtnRank",
                                                                        new Vector3(126, 43, 1), new Vector3(110.4f, -154.14f, -1f), true);
        btnRewardRanking.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject tar)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_curWindow = CurWindow.YESTERDAYRANK;
            _resetCurPagination();
            _activeCurWindow();
            appearPageDetial();
        };

        GameObject butRewardNote = NGUIComponentFactory.createButton(parant, "btnRewardDetail", m_rankingAtlas, "rewardButNormal",
                                                                     new Vector3(126, 43, 1), new Vector3(-107.78f, -154.14f, -1f), true);
        butRewardNote.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject tar)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_curWindow = CurWindow.TODAYDETIAL;
            _resetCurPagination();
            _activeCurWindow();
            appearPageDetial();
        };

        // The paging arrows change only m_myRawardDetailPageData.
        GameObject btnLeft = NGUIComponentFactory.createButton(parant,  "btnLeft",  m_rankingAtlas,  "leftBut",
                                                                new Vector3(30,30,1), new Vector3(-63.39f,-100.9f,-1f), true);
        btnLeft.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject tar)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_myRawardDetailPageData.CurPage--;
            if(m_myRawardDetailPageData.CurPage < 1)
            {
                m_myRawardDetailPageData.CurPage = 1;
            }
            appearPageDetial();
        };

        GameObject btnRight = NGUIComponentFactory.createButton(parant, "btnRight", m_rankingAtlas, "rightBut",  
                                                                new Vector3(30,30,1) , new Vector3(58.4f,-100.9f,-1f ), true);
        btnRight.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject tar)
        {
            if(!m_isLoadFinish)
            {
                return;
            }
            m_myRawardDetailPageData.CurPage++;
            if(m_myRawardDetailPageData.CurPage > m_myRawardDetailPageData.TotalPage)
            {
                m_myRawardDetailPageData.CurPage = m_myRawardDetailPageData.TotalPage;
            }
            appearPageDetial();
        };
    }
    /// <summary>
    /// Builds all three button sets. Every handler closes over the fields, so they act on whatever
    /// data the latest load produced.
    /// </summary>
    private void createButton()
    {
        CreateRewardRankingButton();
        CreateRewardDetailButton();
        CreateMyDetailButton();
    }
    #endregion


    #region control this window

    /// <summary>
    /// 当窗口动画播放结束,或者窗口透明度等于0时,调用该方法
    /// </summary>
    protected override void onWindowHideAfter(ObjectFading fading)
    {
    }

    /// <summary>
    /// Every showing starts on the ranking panel and reloads the data from the network. Nothing is
    /// cached between showings.
    /// </summary>
    protected override void onShow()
    {
        m_curWindow = CurWindow.YESTERDAYRANK;
        _activeCurWindow();
        // Started by name so onHide can stop it with StopCoroutine using the same string.
        StartCoroutine("LoadXXX");
    }

    /// <summary>
    /// Stops any pending load, blocks the buttons, destroys all generated planes and stops the
    /// loading animation, so the next onShow starts from scratch.
    /// </summary>
    protected override void onHide()
    {
        StopCoroutine("LoadXXX");
        m_isLoadFinish = false;

        _deletePlane();
        cancelLoadLabel();
    }

    #endregion



    #region explain Json
    
    /// <summary>
    /// Load sequence: reset state, start the loading animation, recreate empty planes, download,
    /// then parse and build all three tables. m_isLoadFinish becomes true only on the success path.
    /// </summary>
    IEnumerator LoadXXX()
    {
        // Blocks the navigation buttons while the planes are being rebuilt.
        m_isLoadFinish = false;

        cancelLoadLabel();
        // Animation starts immediately (delay 0) and advances every 0.8 seconds until cancelled.
        InvokeRepeating("changeLoadLabel",0f,0.8f);

        // Planes must exist before the surface builders run, because every page is parented to
        // them.
        _createPlane();
        
        URL = string.Empty;
        // The request identifies the local player by user ID and server ID, both taken from the
        // game statics.
        string userID = GameStatics.instance.getLocalPlayer().userData.dwUserID.ToString();
		URL = URLFF + userID + "&serverID=" + GameStatics.instance.serverInfo.wServerID.ToString();     
        // The coroutine suspends until the WWW download finishes.
        WWW www = new WWW(URL); 
		yield return www; 
		Debug.Log(URL); 
		// On error, the error text replaces the loading text, the animation stops so it cannot
		// overwrite it, and the coroutine ends with the buttons still blocked.
		if (www.error != null )
        {
            m_loadLabel.text = www.error;
            if(IsInvoking("changeLoadLabel"))
            {
                CancelInvoke("changeLoadLabel");
            }
            Debug.LogError(www.error);

            yield break;
		}
		else
		{    
			// Parsing fills the dictionaries and flags that the three surface builders read, so it
			// must come first.
			ExplainJson(www.text);
            createRankSurface();
            createRawardDetailSurface();
            createMyDetailSurface();
		    // Loading text is cleared only after the pages exist, and then the current panel's
		    // first page is displayed.
		    cancelLoadLabel();
            appearPageDetial();
		}
        m_isLoadFinish = true;
	}

    /// <summary>
    /// Reads lastDayRank, an array of rows. Element 0 is first place (name at cell 0, coins at cell
    /// 1); elements 1 and later go into the table shifted down one key. An empty array sets the
    /// empty flag and returns without touching the first-place fields.
    /// </summary>
    private void ExplainYesterdayRank()
    {
        m_lastDayRankLibraryDic.Clear();
        // Only an array is processed. Any other JSON type logs a warning and leaves the table
        // empty.
        if (m_jsonData["lastDayRank"].IsArray)
        {
            if (m_jsonData["lastDayRank"].Count == 0)
            {
                m_yesterdayRankisNULL = true;
                Debug.Log("YesterdayRank have No Data  ---TL");
                return;
            }
            else
            {
                m_yesterdayRankisNULL = false;
            }
            // First-place name and coin count are taken from the first two cells of element 0.
            m_firstName = m_jsonData["lastDayRank"][0][0].ToString();
            m_firstCoinNum = m_jsonData["lastDayRank"][0][1].ToString();

            // Starts at 1 because element 0 is already consumed as first place. For example, 6
            // elements produce table keys 0 to 4.
            for (int i = 1; i < m_jsonData["lastDayRank"].Count; i++)
            {
                List<string> list = new List<string>();
                list.Clear();
                for (int j = 0; j < m_jsonData["lastDayRank"][i].Count; j++)
                {
                    string tempStr = string.Empty;

                    tempStr += m_jsonData["lastDayRank"][i][j].ToString();

                    list.Add(tempStr);
                }

                // Shifting keys to i-1 keeps the table zero-based, which the page builder relies
                // on when it indexes by currentLibIndex from 0.
                m_lastDayRankLibraryDic.Add(i-1, list);
            }
        }
        else
        {
            Debug.LogWarning("Warning : LastDayRank  JsonData is not Array ---TL");
        }
    }

    /// <summary>
    /// Same pattern as the other parsers, for the lastDayDetail array: every element becomes a row
    /// keyed from 0, and an empty array sets its empty flag.
    /// </summary>
    private void ExplainYesterdayDetail()
    {
        m_lastDayDetailLibraryDic.Clear();
        if (m_jsonData["lastDayDetail"].IsArray)
        {
            if (m_jsonData["lastDayDetail"].Count == 0)
            {
                m_yesterdayDetailisNULL = true;
                Debug.Log("YesterdayDetail have no Data ---TL");
                return;
            }
            else
            {
                m_yesterdayDetailisNULL = false;
            }

            for (int i = 0; i < m_jsonData["lastDayDetail"].Count; i++)
            {
                List<string> list = new List<string>();
                list.Clear();
                for (int j = 0; j < m_jsonData["lastDayDetail"][i].Count; j++)
                {
                    string tempStr = string.Empty;

                    tempStr += m_jsonData["lastDayDetail"][i][j].ToString();

                    list.Add(tempStr);
                }

                m_lastDayDetailLibraryDic.Add(i, list);
            }
        }
        else
        {
            Debug.LogWarning("Warning : lastDayDetail JsonData is not Array ---TL");
        }
    }

    /// <summary>
    /// Reads the myIncome value, then the myDetail array into m_myDetailLibraryDic, with keys from
    /// 0 and one string per cell.
    /// </summary>
    private void ExplainMyDetail()
    {
        // Income is read before the array checks, so it is stored even when myDetail is empty or
        // not an array.
        m_myIncomeString = m_jsonData["myIncome"].ToString();

        m_myDetailLibraryDic.Clear();
        if (m_jsonData["myDetail"].IsArray)
        {
            if (m_jsonData["myDetail"].Count == 0)
            {
                m_myDetailisNULL = true;
                Debug.Log("myDetail have No Data ---TL");
                return;
            }
            else
            {
                m_myDetailisNULL = false;
            }
            for (int i = 0; i < m_jsonData["myDetail"].Count; i++)
            {
                List<string> list = new List<string>();
                list.Clear();
                for (int j = 0; j < m_jsonData["myDetail"][i].Count; j++)
                {
                    string tempStr = string.Empty;

                    tempStr += m_jsonData["myDetail"][i][j].ToString();

                    list.Add(tempStr);
                }

                m_myDetailLibraryDic.Add(i, list);
            }
        }
        else
        {
            Debug.LogWarning("Warning : myDetail JsonData is not Array ---TL");
        }
    }

    /// <summary>
    /// Parses the toDayDetail array into m_todayDetailLibraryDic using the same row and cell layout
    /// as the other parsers.
    /// </summary>
    private void ExplainTodayDetail()
    {
        m_todayDetailLibraryDic.Clear();
        if (m_jsonData["toDayDetail"].IsArray)
        {
            if (m_jsonData["toDayDetail"].Count == 0)
            {
                m_toDayDetailisNULL = true;
                Debug.Log("toDayDetail is No Data --- TL");
                return;
            }
            else
            {
                m_toDayDetailisNULL = false;
            }

            for (int i = 0; i < m_jsonData["toDayDetail"].Count; i++)
            {
                List<string> list = new List<string>();
                list.Clear();
                for (int j = 0; j < m_jsonData["toDayDetail"][i].Count; j++)
                {
                    string tempStr = string.Empty;

                    tempStr += m_jsonData["toDayDetail"][i][j].ToString();

                    list.Add(tempStr);
                }

                m_todayDetailLibraryDic.Add(i, list);
            }
        }
        else
        {
            Debug.LogWarning("Warning : toDayDetail(JsonData) isn't Array! ---TL");
        }
    }

    /// <summary>
    /// Parses the whole response once, then fills the three tables that LoadXXX builds surfaces
    /// for.
    /// </summary>
    private void ExplainJson(string text)
    {
        // LitJson builds a tree of JsonData, which the Explain* methods index by key and position.
        m_jsonData = JsonMapper.ToObject(text);
        ExplainYesterdayRank();
        ExplainMyDetail();
        ExplainTodayDetail();
    }
    #endregion

    #region createSurface

    /// <summary>
    /// 创建排行的数据
    /// </summary>
    private void createRankSurface()
    {
        // An empty ranking leaves the page dictionary empty, so no rows and no first-place labels
        // are created.
        if(m_yesterdayRankisNULL)
        {
            return;
        }

        //创建页对象
        m_rawardRankPageDic.Clear();
        // Five rows per ranking page.
        m_yesterdayRankPageData.PageMaxRow = 5;
        m_yesterdayRankPageData.CurPage = 1;
        // TotalPage is (Count-1)/5+1 when Count is above 1, otherwise 1. For example, 12 rows give
        // 11/5+1 = 3 pages, 5 rows give 1, and 10 rows give 2.
        m_yesterdayRankPageData.TotalPage = m_lastDayRankLibraryDic.Count - 1 > 0 ? 
                                (m_lastDayRankLibraryDic.Count - 1) / m_yesterdayRankPageData.PageMaxRow + 1
                                : 1;
        
        // First-place labels go directly on the book plane, outside any page, so they stay visible
        // on every page.
        _creatTheFirstPlane();

        _createRawardRankDetail();
    }

    /// <summary>
    /// Builds one inactive page panel per page and fills it with rows from m_lastDayRankLibraryDic
    /// in order. Each row shows a rank number followed by its cells.
    /// </summary>
    private void _createRawardRankDetail()
    {
        //调整Label的位置x值
        float[] labelPosiX = new float[3]{
                                            -158f, -28f, 164f
                                         };
        // Runs continuously across pages, so page i starts at row i*5 of the table.
        int currentLibIndex = 0;
        //页数循环
        for(int i = 0; i < m_yesterdayRankPageData.TotalPage; i++)
        {
            // Pages start inactive; _appearPageDetial later activates only the current one.
            GameObject page = NGUIComponentFactory.createPanel(m_rawardRankBookPlane, "Page(" + (i+1) + ")",Vector3.zero,false);
            page.SetActive(false);
            m_rawardRankPageDic.Add(i, page);

            // Only the first page gets the silver and bronze sprites, at y=57 and 25, beside its
            // first two rows (y 59.54 and 29.44).
            if(0 == i)
            {
                NGUIComponentFactory.createSprite<UISprite>(m_rawardRankPageDic[0], "silver(sprite)",m_rankingAtlas, "silver",
                                            new Vector3(29f,31f,1f),new Vector3(-195f, 57f, 0f),UIWidget.Pivot.Center,false);

                NGUIComponentFactory.createSprite<UISprite>(m_rawardRankPageDic[0], "bronze(sprite)",m_rankingAtlas, "bronze",
                                            new Vector3(29f,31f,1f),new Vector3(-195f, 25f, 0f),UIWidget.Pivot.Center,false);
            }

            // Full pages hold PageMaxRow rows and the last page holds the rest. With 12 rows, page
            // index 2 fails 5*3 <= 12 and gets 12 - 10 = 2 rows.
            int curPageMaxRow = 0;
            //最后一页判断
            if(m_yesterdayRankPageData.PageMaxRow * (i+1) <= m_lastDayRankLibraryDic.Count)
            {
                curPageMaxRow = m_yesterdayRankPageData.PageMaxRow;
            }
            else
            {
                // Remainder rows for the final, partially filled page.
                curPageMaxRow = (m_lastDayRankLibraryDic.Count) - m_yesterdayRankPageData.PageMaxRow * i;
            }
            //行数循环
            for (int j = 0; j < curPageMaxRow; j++)
            {
                //单元格cell的UIPanel创建
                uint color = uint.MaxValue;
                UIWidget.Pivot pivot = UIWidget.Pivot.Center;
                // Each row is its own panel under the page. Rows are spaced 30.1 units apart
                // starting at y=59.54, so row 4 sits at about -60.86.
                GameObject row = NGUIComponentFactory.createPanel(m_rawardRankPageDic[i], "indexRow(" + j + ")", Vector3.zero, false);
                
                GameObject  label  = NGUIComponentFactory.createLabel(row,"rank(Label)",GlobalFont.font,new Vector3(labelPosiX[0],59.54f - 30.1f * j, 0f),0,pivot,18,color,UILabel.Effect.None,4282927176u,true);
                UILabel cellLabel = label.GetComponent<UILabel>();
                    // The displayed rank is table index + 2, because index 0 is second place once
                    // first place is removed. Row 3 of page 2 (index 7) shows 9.
                    cellLabel.text = (currentLibIndex+2).ToString();

                // Cell k is placed at labelPosiX[k+1], because slot 0 holds the rank number. Cell
                // 0 is centred and cell 1 is right-aligned in a different colour.
                int curMaxCellNumber = m_lastDayRankLibraryDic[currentLibIndex].Count;
                for (int k = 0; k < curMaxCellNumber; k++)
                {
                    //根据单元格cell的数值进行设置Label
                    switch (k)
                    {
                        case 0:
                            pivot = UIWidget.Pivot.Center;
                            color = uint.MaxValue;
                            break;
                        case 1:
                            pivot = UIWidget.Pivot.Right;
                            color = 4294967040u;
                            break;
                    }

                    // Reuses the label variables for each cell. The pivot and colour chosen by the
                    // switch apply to this cell.
                    label = NGUIComponentFactory.createLabel(row, "indexCel(" + k + ")", GlobalFont.font, new Vector3(labelPosiX[k+1],59.54f - 30.1f * j ,0f), 
                                                        0,pivot,  18,  color, UILabel.Effect.None,4282927176u,true);
                     cellLabel = label.GetComponent<UILabel>();
                    cellLabel.text = m_lastDayRankLibraryDic[currentLibIndex][k];
                }

                // Advances to the next table row regardless of page, keeping rows in source order
                // across pages.
                currentLibIndex++;
            }
                      
        }
    }
    /// <summary>
    /// 创建昨日排行第一名位置的 Label 和 Panel
    /// </summary>
    private void _creatTheFirstPlane()
    {
        // Shows the first-place name in its own colour at y=157.14, above the table.
        m_rawardRankFirstName = NGUIComponentFactory.createLabel(m_rawardRankBookPlane, "FirstName(Lable)" , GlobalFont.font, new Vector3(0f, 157.14f, 0f), 
                                                            0, UIWidget.Pivot.Center,  20, 4294902015u, UILabel.Effect.None, 4282927176u,true);
        UILabel firstNameLabel = m_rawardRankFirstName.GetComponent<UILabel>();
        firstNameLabel.text = m_firstName;

        // Coin digits go into their own panel so the digit sprites are grouped under one parent.
        m_rawardRankFirstCoin = NGUIComponentFactory.createPanel(m_rawardRankBookPlane, "FirstCoin(Plane)", new Vector3(0f,0f,-0f), false);
        Vector3 basePosition1 = new Vector3(110, 125.5f, 0f);
        // The coin count is drawn as ten right-aligned digit slots ending at x=110.
        _CreateSpriteForRawardValue(m_rawardRankFirstCoin, m_firstCoinNum, basePosition1);     
    }

    /// <summary>
    /// Builds today's pages unless the section was empty. Eight rows per page, using the same
    /// page-count formula as the ranking table.
    /// </summary>
    private void createRawardDetailSurface()
    {
        if(m_toDayDetailisNULL)
        {
            return;
        }

        m_todayDetailsPageDic.Clear();
        m_todayDetailPageData.PageMaxRow = 8;
        // For example, 20 rows give 19/8+1 = 3 pages, holding 8, 8 and 4 rows.
        m_todayDetailPageData.TotalPage = m_todayDetailLibraryDic.Count - 1 > 0 ? 
                                (m_todayDetailLibraryDic.Count - 1) / m_todayDetailPageData.PageMaxRow + 1
                                : 1;

        _createRawardDetail();
    }

    /// <summary>
    /// Fills today's pages row by row. Each row shows up to four cells at fixed x positions,
    /// starting at y=187.6 and stepping down 36.1 per row.
    /// </summary>
    private void _createRawardDetail()
    {
        //调整Label的位置x值
        float[] labelPosiX = new float[4]{
                                            -153f, -42f, 53f, 193f
                                         };
        int currentLibIndex = 0;
        //页数循环
        for(int i = 0; i < m_todayDetailPageData.TotalPage; i++)
        {
            GameObject page = NGUIComponentFactory.createPanel(m_todayDetailBookPlane, "Page(" + (i+1) + ")", new Vector3(0f,0f,0f),false);
            page.SetActive(false);
            m_todayDetailsPageDic.Add(i, page);

            int curPageMaxRow = 0;
            //最后一页判断
            if(m_todayDetailPageData.PageMaxRow * (i+1) <= m_todayDetailLibraryDic.Count)
            {
                curPageMaxRow = m_todayDetailPageData.PageMaxRow;
            }
            else
            {
                curPageMaxRow = (m_todayDetailLibraryDic.Count) - m_todayDetailPageData.PageMaxRow * i;
            }
            //行数循环
            for (int j = 0; j < curPageMaxRow; j++)
            {
                //单元格cell的UIPanel创建
                uint color = uint.MaxValue;
                UIWidget.Pivot pivot = UIWidget.Pivot.Center;
                GameObject row = NGUIComponentFactory.createPanel(m_todayDetailsPageDic[i], "indexRow(" + j + ")", new Vector3(0f,0f,0f), false);
                // A five-cell row's last cell is a marker used only for colouring, so only the
                // first four are drawn. Rows of other lengths draw every cell.
                int maxCell = m_todayDetailLibraryDic[currentLibIndex].Count == 5 ? 4 : m_todayDetailLibraryDic[currentLibIndex].Count;
                for (int k = 0; k < maxCell; k++)
                {
                    //根据单元格cell的数值进行设置Label
                    switch (k)
                    {
                        case 0:
                        case 1:
                            pivot = UIWidget.Pivot.Center;
                            color = uint.MaxValue;
                            break;
                        case 2:
                            pivot = UIWidget.Pivot.Center;
                            // Cell 2's colour comes from the marker in cell 4, via getColor. Rows
                            // without that fifth cell keep uint.MaxValue.
                            color = getColor(m_todayDetailLibraryDic, currentLibIndex, 4);
                              
                            break;
                        case 3:
                            pivot = UIWidget.Pivot.Right;
                            color = 4294967040u;
                            break;
                    }

                    // Cell k is placed at labelPosiX[k], and all of a row's cells share its y
                    // position.
                    GameObject label = NGUIComponentFactory.createLabel(row, "indexCel(" + k + ")", GlobalFont.font,new Vector3(labelPosiX[k],187.6f - 36.1f * j ,0f),0,
                            pivot,18,color,UILabel.Effect.None,4282927176u,true);
                
                    UILabel cellLabel = label.GetComponent<UILabel>();
                    cellLabel.text = m_todayDetailLibraryDic[currentLibIndex][k];
                }

                currentLibIndex++;
            }
                      
        }
    }

    /// <summary>
    /// Builds the player's own pages unless the section was empty: five rows per page, plus the
    /// income digits.
    /// </summary>
    private void createMyDetailSurface()
    {
        if(m_myDetailisNULL)
        {
            return;
        }

        m_myRawardDetailsPageDic.Clear();
        // For example, 7 rows give 6/5+1 = 2 pages, holding 5 and 2 rows.
        m_myRawardDetailPageData.PageMaxRow = 5;
        m_myRawardDetailPageData.TotalPage = m_myDetailLibraryDic.Count - 1 > 0 ? 
                                (m_myDetailLibraryDic.Count - 1) / m_myRawardDetailPageData.PageMaxRow + 1
                                : 1;

        // Income digits are created on the book plane, outside the pages, so they stay visible on
        // every page.
        _createMyIncomeLable();

        _createcreateMyDetail();
    }
    
    /// <summary>
    /// Fills the player's pages. Each row shows up to three cells, starting at y=90.6 and stepping
    /// down 36.1 per row.
    /// </summary>
    private void _createcreateMyDetail()
    {
        //调整Label的位置x值
        float[] labelPosiX = new float[3]{
                                            -159.78f, -45.2f, 183
                                         };
        int currentLibIndex = 0;
        //页数循环
        for (int i = 0; i < m_myRawardDetailPageData.TotalPage; i++)
        {
            GameObject page = NGUIComponentFactory.createPanel(m_myRawardDetailsBookPlane, "Page(" + (i+1) + ")",new Vector3(0f,0f,0f),false);
            page.SetActive(false);
            m_myRawardDetailsPageDic.Add(i, page);

            int curPageMaxRow = 0;
            //最后一页判断
            if(m_myRawardDetailPageData.PageMaxRow * (i+1) <= m_myDetailLibraryDic.Count)
            {
                curPageMaxRow = m_myRawardDetailPageData.PageMaxRow;
            }
            else
            {
                curPageMaxRow = (m_myDetailLibraryDic.Count) - m_myRawardDetailPageData.PageMaxRow * i;
            }
            //行数循环
            for (int j = 0; j < curPageMaxRow; j++)
            {
                //单元格cell的UIPanel创建
                uint color = uint.MaxValue;
                UIWidget.Pivot pivot = UIWidget.Pivot.Center;
                GameObject row = NGUIComponentFactory.createPanel(m_myRawardDetailsPageDic[i], "indexRow(" + j + ")",new Vector3(0f,0f,0f),false);
                // A four-cell row carries a colour marker in cell 3, which is not drawn. Other row
                // lengths draw every cell.
                int maxCell = m_myDetailLibraryDic[currentLibIndex].Count == 4 ? 3 : m_myDetailLibraryDic[currentLibIndex].Count;
                for (int k = 0; k < maxCell; k++)
                {
                    //根据单元格cell的数值进行设置Label
                    switch (k)
                    {
                        case 0:
                            pivot = UIWidget.Pivot.Center;
                            color = uint.MaxValue;
                            break;
                        case 1:
                            pivot = UIWidget.Pivot.Center;
                            // Cell 1 is coloured by the marker in cell 3, when that row has
                            // exactly four cells.
                            color = getColor(m_myDetailLibraryDic, currentLibIndex, 3);
                            break;
                        case 2:
                            pivot = UIWidget.Pivot.Right;
                            color = 4294967040u;
                            break;
                    }

                    // Cell 2 is right-aligned at x=183 so amounts line up on their right edge.
                    GameObject label = NGUIComponentFactory.createLabel(row, "indexCel(" + k + ")", GlobalFont.font, new Vector3(labelPosiX[k], 90.6f - 36.1f * j, 0), 
                                                                        0, pivot,18, color, UILabel.Effect.None,4282927176u,true);
                
                    UILabel cellLabel = label.GetComponent<UILabel>();
                    cellLabel.text = m_myDetailLibraryDic[currentLibIndex][k];
                }

                currentLibIndex++;
            }
                      
        }
    }


    /// <summary>
    /// 创建我的收益的Label
    /// </summary>
    private void _createMyIncomeLable()
    {
        // Income digits live in a panel under the book plane, so _deletePlane removes them with
        // the plane.
        m_myIncome = NGUIComponentFactory.createPanel(m_myRawardDetailsBookPlane, "myIncome(Plane)",new Vector3(0f,0f,0f),false);
        // An empty or single-"0" income draws ten dimmed zeros instead of going through the digit
        // builder.
        if(m_myIncomeString.Length == 0 || (m_myIncomeString.Length == 1 && int.Parse(m_myIncomeString) == 0))
        {
            // Ten zeros at alpha 0.33, from x=-56 to 124 in steps of 20.
            for (int i = 0; i < 10; i++)
            {
                GameObject sp = NGUIComponentFactory.createSprite<UISprite>(m_myIncome, "sprite(num)0", m_numberAtlas, "0",
                                                            new Vector3(-56+20* i, 196.3f, 0f), UIWidget.Pivot.Center, true);
                sp.GetComponent<UISprite>().alpha = 0.33f;
            }
        }
        else
        {
            // Any other income is drawn right-aligned, ending at x=110.
            Vector3 basePosition = new Vector3(110, 195, 0f);
            _CreateSpriteForRawardValue(m_myIncome, m_myIncomeString, basePosition);
        }
    }

    /// <summary>
    /// 根据收益数值来创建UISprite
    /// </summary>
    private void _CreateSpriteForRawardValue(GameObject parent, string srcstr, Vector3 baseposition)
    {
        // Draws srcstr as ten digit sprites, right-aligned so the last character sits at
        // baseposition.x. Each character is used directly as the atlas sprite name. Unused leading
        // slots get dimmed zeros.
        Vector3 posittion = new Vector3(baseposition.x, baseposition.y, baseposition.z);
        int index = 0;
        // Slot i=10 is the leftmost, at base.x - 180, and slot i=1 is at base.x itself.
        for (int i = 10; i > 0; i--)
        {
            // Each slot is 20 units apart. For example, with base 110, slot 3 is at 70.
            posittion.x = baseposition.x -(20) * (i-1);
            if (srcstr != null)
            {
                // A slot takes a real character once i is within the string length. For "345",
                // slots 10 to 4 get dim zeros, and then '3', '4' and '5' land at base-40, base-20
                // and base. With ten or more characters, every slot is filled from the first ten.
                if (i <= srcstr.Length )
                {
                    // Drawing stops at the first '.', so no sprites are created for the fractional
                    // part or any remaining slots.
                    if (srcstr[index].ToString() == ".")
                    {
                        break;
                    }
                    // Characters are consumed left to right through index, which advances only
                    // when a real character is drawn.
                    GameObject tempObject = NGUIComponentFactory.createSprite<UISprite>(parent, "sprite(num)" + srcstr[index], m_numberAtlas, srcstr[index].ToString(),
                                                        posittion, UIWidget.Pivot.Center, true);
                    tempObject.GetComponent<UISprite>().alpha = 1f;
                    index++;
                }
                else
                {
                    // Padding slots show a zero at alpha 0.33.
                    GameObject tempObject = NGUIComponentFactory.createSprite<UISprite>(parent, "sprite(num)" + 0, m_numberAtlas, "0",
                                                                            posittion, UIWidget.Pivot.Center, true);
                    tempObject.GetComponent<UISprite>().alpha = 0.33f;
                }

            }
            else
            {
               // A null string renders as ten dimmed zeros, the same as full padding.
               GameObject tempObject = NGUIComponentFactory.createSprite<UISprite>(parent, "sprite(num)" + 0, m_numberAtlas, "0",
                                                                            posittion, UIWidget.Pivot.Center, true);
                    tempObject.GetComponent<UISprite>().alpha = 0.33f;
            }
        }
    }


    /// <summary>
    /// Returns the substring from the first '{' through the first '}', inclusive. For "a{b}c",
    /// start 1 and end 3 give count 3 and the result "{b}".
    /// </summary>
    private string extractBraceContent(string str)
    {
        string result = string.Empty;
        int start = str.IndexOf('{');
        int end = str.IndexOf('}');

        int count = end - start + 1;

        char[] temp = new char[count];

        str.CopyTo(start, temp, 0, count);

        for (int i = 0; i < count; i++)
        {
            result += temp[i].ToString();
        }
        return result;
    }
    /// <summary>
    /// Maps a row's marker cell to a label colour. The marker is consulted only when it is the
    /// row's last cell, that is when the row has cel+1 cells; any other row or marker value yields
    /// uint.MaxValue.
    /// </summary>
    private uint getColor(Dictionary<int,List<string>> Library, int row, int cel)
    {
        uint color = uint.MaxValue;
        // For today's rows this means a five-cell row with cel 4, and for the player's rows a
        // four-cell row with cel 3.
        if (Library[row].Count == cel + 1)
        {
            switch (Library[row][cel])
            {
                case "11"://玩家本人的数据
                    color = 4294902015u;
                    break;
                case "10"://对白彩玩家指的数据
                    color = 4278255360u;
                    break;
                case "9"://对黄金玩家指的数据
                    color = 4278255615u;
                    break;
                default:
                    color = uint.MaxValue;
                    break;
            }
        }
        return color;
    }


    /// <summary>
    /// 导航栏控制分页Lebal
    /// </summary>
    /// <param name="pos"></param>
    private void _appearPagination(GameObject parant, Vector3 pos)
    {
        // Only one page label can exist at a time, because every earlier label is destroyed before
        // the current window's label is created.
        _deletePageLabel();
        if(null == parant)
        {
            Debug.LogWarning("Warning : parant is null ---TL");
            return;
        }
        UILabel label = null;
        // The label text is CurPage/TotalPage of the current window's table. For example, page 2
        // of 3 shows "2/3". YESTERDAYDETAIL creates no label.
        switch (m_curWindow)
        {
            case CurWindow.YESTERDAYRANK:
                m_rawardRankPageLabel = NGUIComponentFactory.createLabel(parant, "Pagination(Label)", GlobalFont.font, 
                                            pos, 0,UIWidget.Pivot.Center, 15, uint.MaxValue, UILabel.Effect.None,4282927176u,true);
                label = m_rawardRankPageLabel.GetComponent<UILabel>();
                label.text = m_yesterdayRankPageData.CurPage.ToString() + "/" + m_yesterdayRankPageData.TotalPage.ToString();
                break;
            case CurWindow.YESTERDAYDETAIL:
                break;
            case CurWindow.MYDETAIL:
                m_myRawardDetailsPageLabel = NGUIComponentFactory.createLabel(parant, "Pagination(Label)", GlobalFont.font, pos, 0,
                                                             UIWidget.Pivot.Center, 15, uint.MaxValue, UILabel.Effect.None,4282927176u,true);
                label = m_myRawardDetailsPageLabel.GetComponent<UILabel>();
                label.text = m_myRawardDetailPageData.CurPage.ToString() + "/" + m_myRawardDetailPageData.TotalPage.ToString();
                break;
            case CurWindow.TODAYDETIAL:
                m_todayDetailPageLabel = NGUIComponentFactory.createLabel(parant, "Pagination(Label)", GlobalFont.font, pos, 0,
                                                             UIWidget.Pivot.Center, 15, uint.MaxValue, UILabel.Effect.None,4282927176u,true);
                label = m_todayDetailPageLabel.GetComponent<UILabel>();
                label.text = m_todayDetailPageData.CurPage.ToString() + "/" + m_todayDetailPageData.TotalPage.ToString();
                break;
        }
    }

    /// <summary>
    /// 删除所有显示的分页Label
    /// </summary>
    private void _deletePageLabel()
    {
        
        if(null != m_rawardRankPageLabel)
        {
            UnityEngine.Object.Destroy(m_rawardRankPageLabel);
            m_rawardRankPageLabel = null;
        }
        if (null != m_myRawardDetailsPageLabel)
        {
            UnityEngine.Object.Destroy(m_myRawardDetailsPageLabel);
            m_myRawardDetailsPageLabel = null;
        }
        if (null != m_todayDetailPageLabel)
        {
            UnityEngine.Object.Destroy(m_todayDetailPageLabel);
            m_todayDetailPageLabel = null;
        }
    }

    /// <summary>
    /// Refreshes the current panel: it rebuilds the page-number label at a panel-specific position,
    /// then activates the matching page.
    /// </summary>
    private void appearPageDetial()
    {
        switch (m_curWindow)
        {
            case CurWindow.YESTERDAYRANK:
                Vector3 pos = new Vector3(0f, -104f, -0.5f);
                _appearPagination(m_rawardRankBookPlane, pos);
                _appearPageDetial(m_rawardRankPageDic, m_yesterdayRankPageData);
                break;
            case CurWindow.MYDETAIL:
                Vector3 pos1 = new Vector3(0f, -101f, -0.5f);
                _appearPagination(m_myRawardDetailsBookPlane, pos1);
                _appearPageDetial(m_myRawardDetailsPageDic, m_myRawardDetailPageData);
                break;
            case CurWindow.TODAYDETIAL:
                Vector3 pos2 = new Vector3(0f, -100f, -0.5f);
                _appearPagination(m_todayDetailBookPlane, pos2);
                _appearPageDetial(m_todayDetailsPageDic, m_todayDetailPageData);
                break;
        }
    }

    /// <summary>
    /// Activates only the page at key CurPage-1 and deactivates all others. It assumes keys run
    /// from 0 to Count-1, as the page builders create them; an empty dictionary does nothing.
    /// </summary>
    private void _appearPageDetial(Dictionary<int, GameObject> target, PageData pagedata)
    {
        for (int i = 0; i < target.Count; i++)
        {
            // Converts the 1-based CurPage to the dictionary's zero-based key.
            if(i == pagedata.CurPage - 1)
            {
                target[i].SetActive(true);
            }
            else
            {
                target[i].SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// 重置所有当前页为第一页
    /// </summary>
    private void _resetCurPagination()
    {
        // Called on every panel switch, so each table reopens on its first page regardless of
        // where it was left.
        m_yesterdayRankPageData.CurPage = 1;
        m_myRawardDetailPageData.CurPage = 1;
        m_todayDetailPageData.CurPage = 1;
    }
    #region 窗口激活和删除面板
    /// <summary>
    /// Makes exactly one of the three panels active for the handled states. Page contents are
    /// refreshed separately by appearPageDetial.
    /// </summary>
    private void _activeCurWindow()
    {
        switch (m_curWindow)
        {
            case CurWindow.YESTERDAYRANK:
                m_yesterdayRankingWindow.SetActive(true);
                m_myNoteWindow.SetActive(false);
                m_todayNoteWindow.SetActive(false);
                break;
            // Has no panel, so the current activation is left unchanged.
            case CurWindow.YESTERDAYDETAIL:
                break;
            case CurWindow.MYDETAIL:
                m_yesterdayRankingWindow.SetActive(false);
                m_myNoteWindow.SetActive(true);
                m_todayNoteWindow.SetActive(false);
                break;
            case CurWindow.TODAYDETIAL:
                m_yesterdayRankingWindow.SetActive(false);
                m_myNoteWindow.SetActive(false);
                m_todayNoteWindow.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Creates fresh, empty book planes under each panel. The old ones are destroyed first, so
    /// repeated loads do not stack duplicate rows.
    /// </summary>
    private void _createPlane()
    {
       // Also resets the page dictionaries and pagination, so the builders start from empty state.
       _deletePlane();

        m_rawardRankBookPlane = NGUIComponentFactory.createPanel(m_yesterdayRankingWindow, "yesterdayRankingDetail(Plane)", new Vector3(0f, 0f, -1f), false);
        m_myRawardDetailsBookPlane = NGUIComponentFactory.createPanel(m_myNoteWindow, "myRawardDetails(Plane)", new Vector3(0f, 0f, -1f), false);
        m_todayDetailBookPlane = NGUIComponentFactory.createPanel(m_todayNoteWindow, "todayDetail(Plane)", new Vector3(0f, 0f, -1f), false);
    }

    /// <summary>
    /// Drops all references to page objects, destroys the three book planes along with their pages,
    /// labels and digit sprites, and resets pagination.
    /// </summary>
    private void _deletePlane()
    {
        // Page objects are children of the book planes, so clearing the dictionaries only drops
        // the references; the objects themselves go with the planes.
        if(null != m_rawardRankPageDic)
        {
            m_rawardRankPageDic.Clear();
        }

        if(null != m_myRawardDetailsPageDic)
        {
            m_myRawardDetailsPageDic.Clear();
        }

        if(null != m_todayDetailsPageDic)
        {
            m_todayDetailsPageDic.Clear();
        }

        // Unity's Destroy takes effect at the end of the frame, so the old planes may briefly
        // coexist with newly created ones.
        if(null != m_rawardRankBookPlane)
        {
            UnityEngine.Object.Destroy(m_rawardRankBookPlane);
        }

        if(null != m_myRawardDetailsBookPlane)
        {
            UnityEngine.Object.Destroy(m_myRawardDetailsBookPlane);
        }

        if(null != m_todayDetailBookPlane)
        {
            UnityEngine.Object.Destroy(m_todayDetailBookPlane);
        }

        // Restores page 1 of 1 for every table, matching the empty state before a load.
        m_yesterdayRankPageData.clearData();
        m_myRawardDetailPageData.clearData();
        m_todayDetailPageData.clearData();
    }
    #endregion
}
