/*
 * Runs a scratch-ticket panel: Awake builds its NGUI panels, buttons, tweens and labels, and
 * Update drives a small state machine. A scrape starts from a button or a drag, passes level and
 * gold checks, disables the buttons and sends a request. Outside code then calls
 * receiveMessageFromServers and receiveAfter, which run the animation, result popup and end report
 * through chained coroutines. Ten and hundred runs repeat the request through the
 * m_isCanAskMessage flag polled in repeatAsk and add totals to the shared RewardData.
 * getLotteryToggle opens and closes the feature, and LoadHandselGame.s_IsEnable hides the window
 * and delays results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Other code reaches the instance through the static instance property. As an IGameInfoSubscriber
/// it hears experience changes, which are used to create the level guide.
/// </summary>
public class LotteryTicketBehaviour_mono : MonoBehaviour, IGameInfoSubscriber
{
    /// <summary>
    /// Set by repeatAsk before each repeated request. It is false when the player's gold has
    /// dropped below m_MixGoldLimit, and disposeHandselCondition uses it to end a ten or hundred
    /// run with its summary.
    /// </summary>
    private bool m_enoughMoney = false;

    /// <summary>
    /// Minimum level from LevelConstraint needed to scrape. Below it getRankAndCoin shows the grade
    /// tip, and createLotteryTicketGuide creates the guide.
    /// </summary>
    private const int wRankLimit = 3;
    private const int m_GoldLimit = 300000;       
    /// <summary>
    /// Minimum gold, checked before a scrape starts and again before every repeated request of a
    /// ten or hundred run; a player with 299999 gold is refused.
    /// </summary>
    private const int m_MixGoldLimit = 300000;  

    /// <summary>
    /// Last computed level. It starts at the limit, so if no local player is found
    /// createLotteryTicketGuide creates no guide.
    /// </summary>
    private int m_wRank = 3;     
    /// <summary>
    /// Gold read from the local player's userData, refreshed in getRankAndCoin and in repeatAsk.
    /// </summary>
    private int m_GoldCoin = 400000;

    private GameObject m_lotteryTicketObject = null;
    private GameObject m_topLotteryTicketPlane = null;
    private UIAtlas m_lotteryTicketAtlas = null;
    private UIAtlas m_animalHeadAtlas = null;
    private UIAtlas m_animalScrapeAtlas = null;
    private UIAtlas m_scrapeLotteryAtlas = null;
    private UIAtlas m_rewardAniLongAtlas = null;
    private UIAtlas m_rewardAniShortAtlas = null;
    private UIAtlas m_lotteryHandredAniAtlas = null;

    private GameObject m_LotteryNextTopPlane = null;
    private TweenPosition m_lotteryNextTopPos = null;
    /// <summary>
    /// Slide endpoints of the main panel. The tween moves it 192 units along x between these two
    /// points, and onFinishedNextLotteryPlane swaps from and to after each slide so the next Play
    /// goes the other way.
    /// </summary>
    private Vector3 m_posMainPlaneLeft = new Vector3(415.0f, -231.0f, 2.0f);
    private Vector3 m_posMainPlaneRight = new Vector3(607.0f, -231.0f, 2.0f);
    /// <summary>
    /// True while the main panel sits at the left position with its main plane active;
    /// toggleLotteryFunction slides it away on close only when this is set.
    /// </summary>
    private bool m_mainSurfaceOpen = true;
    /// <summary>
    /// Guards createTips so only one tip panel exists at a time. A tip requested while another is
    /// showing is dropped, not queued.
    /// </summary>
    private bool m_isTheSameTips = false;
    private GameObject m_LotteryTicketMainPlane = null;
    private GameObject m_tipPlane = null;
    private UILabel m_surplusSecondTip = null;
    private UILabel m_surplusOfTen = null;
    private UILabel m_surplusOfHundred = null;
    private GameObject m_LotteryMark = null;
    private GameObject m_lotteryTicketAreaPlane = null;
    private GameObject m_scrapeOneButton = null;
    private GameObject m_scrapeTenButton = null;
    private GameObject m_scrapeHundredButton = null;
    private GameObject m_lotteryScrapeAni = null;
    private GameObject m_rewardEffectAni = null;
    private GameObject m_emptyBtn = null;

    private GameObject m_lotterTicketConfigPlane = null;
    private TweenPosition m_lotterTicketConfigPlanePos = null;
    /// <summary>
    /// Rest positions of the config panel; opening moves it 297 units up, from y 127 to y 424.
    /// </summary>
    private Vector3 m_ConfigPosDown = new Vector3(0.0f, 127.0f, 0.0f);
    private Vector3 m_ConfigPosTop = new Vector3(0.0f, 424.0f, 0.0f);
    private GameObject m_btnLotteryConfigUP = null;
    private GameObject m_btnLotteryConfigDOWN = null;
    /// <summary>
    /// Debounces the config UP and DOWN buttons. It is cleared on click and set again in
    /// onFinishedLotteryConfigPos, so clicks during the 0.5 second slide are ignored.
    /// </summary>
    private bool m_btnConfigIsCanUse = true;
    private GameObject m_vScrollMainPlane = null;
    private TweenAlpha m_vScrollMainPlaneAlpha = null;
    private UIPanel m_vScrollPlaneMono = null;
    private UIScrollBar m_vScroll = null;
    /// <summary>
    /// Static, like m_isMouseDown and m_isReLink, so that the static IsRunning can read it; true
    /// while the help panel is visible.
    /// </summary>
    private static bool m_isDeclareSurface = false;
    private GameObject m_declarePlane = null;
    private GameObject m_lotteryResultPlane = null;
    /// <summary>
    /// Makes the single-scrape branch of appearResult run only once per ticket;
    /// destoryScrapeLotteryResultSurface resets it.
    /// </summary>
    private bool m_isAppearResultOne = false;
    /// <summary>
    /// True while a result popup exists. createTips then places scrape tips at y 240 instead of y
    /// 136, so they sit clear of the popup.
    /// </summary>
    private bool m_isShowResult = false;
    /// <summary>
    /// Set once the guide exists, so later experience changes never create a second guide.
    /// </summary>
    private bool isLoadGuide = false;

    /// <summary>
    /// Request flag polled by repeatAsk every frame. It is set to ask the server for the next draw
    /// of a ten or hundred run, and cleared once that request is sent or the run ends.
    /// </summary>
    private bool m_isCanAskMessage = false;
    /// <summary>
    /// Records whether the window is at its normal place, so disposeHandselCondition moves it only
    /// when LoadHandselGame.s_IsEnable changes, not on every frame.
    /// </summary>
    private bool m_disappearTicketWindow = true;

    /// <summary>
    /// Assigned in Awake; if several instances wake, the last one is returned.
    /// </summary>
    private static LotteryTicketBehaviour_mono m_instance = null;

    /// <summary>
    /// Chooses which panel and position createTips builds. TIPWILLCLOSE stays up for 6 seconds and
    /// every other tip for 3.
    /// </summary>
    private enum TipType
    {
        TIPNO = 0,
        TIPWILLCLOSE,
        TIPMAINTAIN,
        TIPGRADE,
        TIPNOCOIN,
        TIPWAIT,
        TIPNOCOIN2,
    }
    private TipType m_tip = TipType.TIPNO;

    /// <summary>
    /// Scrape state machine. MAINTAIN means closed and ENABLESCRAPE means idle and ready. The ONE
    /// states are single scrapes started by a drag or the button, and the TENS and HUNDRED states
    /// are repeated runs counted down in m_surplusTimes.
    /// </summary>
    private enum ScrapeLotteryState
    {
        INTIAL = 0,
        MAINTAIN,
        WAITMANUALONE,
        WAITAUTOONE,
        WAITAUTOTEN,
        ENABLESCRAPE,
        MANUALSCRAPEONE,
        AUTOSCRAPEONE,
        AUTOSCRAPETENS,
        AUTOSCRAPEHUNDRED,
    }
    /// <summary>
    /// Static so that IsTenScrape can read it. It starts at MAINTAIN, so nothing can be scraped
    /// until getLotteryToggle(1) leads through OPEN to ENABLESCRAPE.
    /// </summary>
    private static ScrapeLotteryState m_scrapeLotteryState = ScrapeLotteryState.MAINTAIN;
    /// <summary>
    /// Draws left in a ten or hundred run. It is set to 10 or 100 on click and decremented per draw
    /// in waitForScrapeEnd or receiveAfter; if it is still above zero at the summary, the run
    /// stopped early.
    /// </summary>
    private int m_surplusTimes = 0;

    /// <summary>
    /// Pending open or close request from getLotteryToggle, consumed by toggleLotteryFunction;
    /// POINTLESS means nothing is pending. A close passes through WAITCLOSE and becomes COLSE once
    /// the current ticket is done.
    /// </summary>
    private enum LotteyToggleState
    {
        POINTLESS = 0,
        WAITCLOSE,
        COLSE,
        OPEN,
    }
    private LotteyToggleState m_toggle = LotteyToggleState.POINTLESS;

    private LT_ManualOperation_mono m_manualOperation = null;
    /// <summary>
    /// True until the first drag on a ready ticket starts a manual scrape. restoreLottetyState sets
    /// it again, so further drags on the same ticket start nothing.
    /// </summary>
    private bool m_isMouseFirstOperate = true;
    /// <summary>
    /// Static for IsRunning; true between mouse down and mouse up on the scrape area.
    /// </summary>
    private static bool m_isMouseDown = false;
    /// <summary>
    /// Static for IsRunning; true while the popup made by lotteryAgainLink is open.
    /// </summary>
    private static bool m_isReLink = false;
    
    private LotteryTicketHistory_mono m_ltHistoryWnd = null;

    /// <summary>
    /// Highlight sprites and the factor label made by lightPrizeAnimalHead. destoryLightSprite
    /// destroys them together before each repeated request.
    /// </summary>
    private List< GameObject > m_lightSpriteList = new List<GameObject>();
    /// <summary>
    /// Head sprites of the current ticket, rebuilt in receiveAfter. Key 0 is the target animal and
    /// keys 1 to 6 are the six shown animals in grid order; lightPrizeAnimalHead reads positions
    /// from here.
    /// </summary>
    private Dictionary<int, GameObject> m_animalSpriteDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Exists only for low-level players. While it exists, ten and hundred scrapes are refused and
    /// single scrapes are handed to the guide instead of the server.
    /// </summary>
    private LotteryTicketGuide m_lotteryGuide = null;
    private LotteryTicketBigPrizeDisplay_mono m_lotteryBigPrize = null;

    /// <summary>
    /// Read through IsScrapeing. It is set when a draw request is sent and cleared when AAA
    /// finishes showing the result.
    /// </summary>
    private bool m_isScrapeing = false;
    /// <summary>
    /// Latched true while LoadHandselGame.s_IsEnable is set. While it is true, the scrape
    /// coroutines skip appearResult and leave it to disposeHandselCondition, which runs once the
    /// flag drops.
    /// </summary>
    private bool m_isEntryHandsel = false;

    /// <summary>
    /// Lets toggleLotteryFunction start the will-close tip only once per close request; it is set
    /// again when the close or an open is applied.
    /// </summary>
    private bool m_isShowWillCloseTip = true;
    /// <summary>
    /// Arms the countdown in scrapeOneCostTime only once; it is false while createSurplusTimeTips
    /// is scheduled.
    /// </summary>
    private bool m_toggleInvoking = true;
    /// <summary>
    /// Seconds shown by the manual-scrape countdown. It counts down from 4 to 0, and then the
    /// scrape is finished automatically.
    /// </summary>
    private int m_surplusSecond = 4;

    /// <summary>
    /// Result of the latest draw plus running totals for a ten or hundred run; restoreLottetyState
    /// calls clear() between tickets.
    /// </summary>
    private class RewardData
    {
        public RewardType rewardGrade;
        public float rewardFactor;
        public int rewardEqualNums;
        public int rewardTimes;
        public int rewardMoney;
        /// <summary>
        /// Sum of rewardMoney times rewardFactor over every draw since the last clear.
        /// </summary>
        public uint rewardTotalMoney;
        public int rewardQuan;
        /// <summary>
        /// Sum of rewardQuan over every draw since the last clear.
        /// </summary>
        public uint rewardTotalQuan;
        public int aimAnimalId;
        /// <summary>
        /// The six animal ids shown on the ticket; receiveMessageFromServers replaces this array
        /// with the caller's.
        /// </summary>
        public int [] showAnimalIds;
        public RewardData()
        {
            rewardGrade = RewardType.NOREREWARD;
            rewardFactor = 0.0f;
            rewardEqualNums = 0;
            rewardTimes = 0;
            rewardMoney = 0;
            rewardTotalMoney = 0;
            rewardQuan = 0;
            rewardTotalQuan = 0;
            aimAnimalId = 0;
            showAnimalIds = new int[ 6 ];
        }
        /// <summary>
        /// Zeroes every field but keeps the array, writing zeros into its six slots. Because
        /// receiveMessageFromServers stores the caller's array by reference, those zeros land in
        /// that caller's array.
        /// </summary>
        public void clear()
        {
            rewardGrade = RewardType.NOREREWARD;
            rewardFactor = 0.0f;
            rewardEqualNums = 0;
            rewardTimes = 0;
            rewardMoney = 0;
            rewardTotalMoney = 0;
            rewardQuan = 0;
            rewardTotalQuan = 0;
            aimAnimalId = 0;

            for (int i = 0; i < 6; ++i)
            {
                showAnimalIds[i] = 0;
            }
        }
    }
    private RewardData m_rewardData = new RewardData();

    public static LotteryTicketBehaviour_mono instance
    {
        get
        {
            return m_instance;
        }
    }

    public bool IsScrapeing
    {
        get
        {
            return m_isScrapeing;
        }
    }

    /// <summary>
    /// Only experience changes for the local player's chair matter. Each one retries
    /// createLotteryTicketGuide, which builds the guide at most once and only below the level
    /// limit.
    /// </summary>
    public void gameInfoChanged( int chairID, GameInfoChangeTypeCode typCode, object param )
    {
        switch (typCode)
        {
            case GameInfoChangeTypeCode.GameExpChanged:
                if (chairID == GameStatics.instance.mechairID)
                {
                    createLotteryTicketGuide();
                }
                break;
        }
    }

    /// <summary>
    /// Sets the singleton first, then builds the whole UI, and subscribes last, so experience
    /// notifications only arrive once the panels exist.
    /// </summary>
    private void Awake()
    {
        m_instance = this;

        windowResLoadComplete();

        GameStatics.instance.addGameInfoSubscriber(this);
    }

    /// <summary>
    /// Each frame, in this order: apply a pending open or close, send a flagged repeat request,
    /// react to changes of LoadHandselGame.s_IsEnable, then run the manual-scrape countdown.
    /// </summary>
    private void Update()
    {
        toggleLotteryFunction();
        repeatAsk();
        disposeHandselCondition();
        scrapeOneCostTime();
    }

    /// <summary>
    /// Sends the next request of a ten or hundred run. Single scrapes send their request directly
    /// in createScrapeOneBehaviour, so their states are left out here.
    /// </summary>
    private void repeatAsk()
    {
        if (m_isCanAskMessage &&
            (m_scrapeLotteryState != ScrapeLotteryState.MANUALSCRAPEONE) &&
            (m_scrapeLotteryState != ScrapeLotteryState.AUTOSCRAPEONE))
        {
            // Removes the previous draw's highlights and resets the scratch layer before the next
            // draw arrives.
            destoryLightSprite();
            m_manualOperation.ReSet();
            m_isCanAskMessage = false;

            // Gold is checked again before every repeated draw, not only when the run starts.
            m_GoldCoin = GameStatics.instance.getLocalPlayer().userData.lGoldCoin;

            // Out of gold mid-run: the run ends with m_surplusTimes still above zero, so the
            // summary adds the noCoin sprite. While LoadHandselGame.s_IsEnable is set the summary
            // waits, and disposeHandselCondition shows it later using m_enoughMoney.
            if (m_GoldCoin < m_MixGoldLimit)
            {
                m_enoughMoney = false;
                if (! LoadHandselGame.s_IsEnable)
                {
                    m_manualOperation.ChangeTransparent();
                    lightPrizeAnimalHead(m_rewardData);
                    StartCoroutine("appearResult");
                }
            }
            else
            {
				m_enoughMoney = true;
                askMessageFromServers();
            }
        }
    }

    /// <summary>
    /// Hides the ticket window while LoadHandselGame.s_IsEnable is set, and finishes any scrape
    /// whose result display was put off during that time.
    /// </summary>
    private void disposeHandselCondition()
    {
        //天降彩金显示
        if (LoadHandselGame.s_IsEnable && m_disappearTicketWindow)
        {
            m_disappearTicketWindow = false;
            // Moving the window 1000 units right, rather than deactivating it, keeps this
            // component's Update and coroutines running.
            m_lotteryTicketObject.transform.localPosition = new Vector3(1000.0f, 0.0f, 0.0f);
        }
        else if (! LoadHandselGame.s_IsEnable && ! m_disappearTicketWindow)
        {
            m_disappearTicketWindow = true;
            m_lotteryTicketObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }

        //设置天降彩金进入标志位
        if (LoadHandselGame.s_IsEnable && !m_isEntryHandsel)
        {
            m_isEntryHandsel = true;
        }

        //结束天降彩金后的处理
        if (!LoadHandselGame.s_IsEnable && m_isEntryHandsel)
        {
            m_isEntryHandsel = false;
            // On leaving, an auto single scrape still needs its result. A ten or hundred run needs
            // its summary only if it ended by running out of draws or gold; a run with draws left
            // goes on through repeatAsk, because receiveAfter kept m_isCanAskMessage set.
            switch (m_scrapeLotteryState)
            {
                case ScrapeLotteryState.AUTOSCRAPEONE:
                    StartCoroutine("appearResult");
                    break;
                case ScrapeLotteryState.AUTOSCRAPETENS:
                case ScrapeLotteryState.AUTOSCRAPEHUNDRED:
                    if (m_surplusTimes <= 0 || !m_enoughMoney)
                    {
                        m_manualOperation.ChangeTransparent();
                        lightPrizeAnimalHead(m_rewardData);
                        StartCoroutine("appearResult");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Loads every atlas before any building step, since all the create methods below draw sprites
    /// from these fields.
    /// </summary>
    protected void windowResLoadComplete()
    {
        m_lotteryTicketObject = this.gameObject;
        m_topLotteryTicketPlane = NGUIComponentFactory.createPanel(m_lotteryTicketObject, "LotteryTicket(panel)", new Vector3(0.0f, 0.0f, 20.0f), false);

        m_lotteryTicketAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_LotteryTicket_Wnd);
        m_animalHeadAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        m_animalScrapeAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_LotteryScrapeAni);
        m_scrapeLotteryAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_ScrapeLottery);
        m_rewardAniLongAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_RewardAni1);
        m_rewardAniShortAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_RewardAni2);
        m_lotteryHandredAniAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_HandredAni);

        createLotteryTicketMainSurface();
        createLotteryHistoryWindow();
        createLotteryTicketBigPrize();
    }

    /// <summary>
    /// Shows the final result of a ticket. A single scrape lights the heads, reports the end to the
    /// server and waits for AAA before the guide's congratulation. A run sets the grade to TEN or
    /// HUNDRED, so createResultScrapeDetail shows the run totals, and starts AAA without waiting.
    /// </summary>
    IEnumerator appearResult()
    {
        switch (m_scrapeLotteryState)
        {
            case ScrapeLotteryState.MANUALSCRAPEONE:
            case ScrapeLotteryState.AUTOSCRAPEONE:
                // The manual finish handler, waitForTimeONE and disposeHandselCondition can all
                // reach this point; the flag keeps one ticket's result from being shown twice.
                if (m_isAppearResultOne)
                {
                    yield break;
                }
                else
                {
                    m_isAppearResultOne = true;
                    lightPrizeAnimalHead(m_rewardData);
                    reportScrapeEnd();                    
                    yield return StartCoroutine("AAA");
                    if (null != m_lotteryGuide)
                    {
                        m_lotteryGuide.showCongratulate();
                    }
                }
                break;

            case ScrapeLotteryState.AUTOSCRAPETENS:
                m_rewardData.rewardGrade = RewardType.TEN;
                StartCoroutine("AAA");
                break;
            case ScrapeLotteryState.AUTOSCRAPEHUNDRED:
                m_rewardData.rewardGrade = RewardType.HUNDRED;
                StartCoroutine("AAA");
                break;
        }
    }

    /// <summary>
    /// Builds the result popup, holds it, then returns the machine to ENABLESCRAPE. A NOREREWARD or
    /// SMALL result is removed at once. Any other grade, including run summaries, stays until the
    /// empty button or the next scrape click calls clickClear.
    /// </summary>
    IEnumerator AAA()
    {
        if (m_scrapeLotteryState == ScrapeLotteryState.AUTOSCRAPETENS ||
            m_scrapeLotteryState == ScrapeLotteryState.AUTOSCRAPEHUNDRED)
        {
            createResultSurface();
            yield return new WaitForSeconds(2.0f);
            activateBtn();
        }
        else
        {
            createResultSurface();
            // A SMALL single prize is held for 5 seconds with the buttons still disabled;
            // restoreLottetyState below enables them again together with the cleanup.
            if (m_rewardData.rewardGrade == RewardType.SMALL)
            {
                yield return new WaitForSeconds(5.0f);
            }
            else
            {
                yield return new WaitForSeconds(2.0f);
                activateBtn();
            }
        }

        // Set before the cleanup, so any button clicked from now on passes the ENABLESCRAPE check.
        m_scrapeLotteryState = ScrapeLotteryState.ENABLESCRAPE;

        if (m_rewardData.rewardGrade == RewardType.NOREREWARD || m_rewardData.rewardGrade == RewardType.SMALL)
        {
            restoreLottetyState();
        }
        else
        {
            // Covers the ticket with the invisible empty button, so a click on it dismisses the
            // result through clickClear.
            m_emptyBtn.SetActive(true);
        }

        m_isScrapeing = false;
    }

    /// <summary>
    /// Returns the ticket to a blank ready state. It destroys the popup, the effect and the scrape
    /// area, resets the scratch layer and clears all reward data, run totals included. A close
    /// waiting on this ticket becomes COLSE, so toggleLotteryFunction applies it on the next frame.
    /// </summary>
    private void restoreLottetyState()
    {
        destoryScrapeLotteryResultSurface(m_lotteryResultPlane);
        m_manualOperation.ReSet();
        destroyAnimation(ref m_rewardEffectAni);
        destroyLotteryScrapeAreaPlane();
		
        if(m_toggle == LotteyToggleState.WAITCLOSE)
        {
           m_toggle = LotteyToggleState.COLSE;
        }

        m_rewardData.clear();
        m_isCanAskMessage = false;
        m_isEntryHandsel = false;
        m_isMouseFirstOperate = true;
        m_LotteryMark.SetActive(false);
        activateBtn();
    }

    /// <summary>
    /// Shows one tip under m_tipPlane for a few seconds, using the sprite named tipsName from the
    /// ticket atlas. Callers set m_tip before starting it, because m_tip picks the panel position
    /// and how long it stays.
    /// </summary>
    private IEnumerator createTips(string tipsName)
    {
        if (m_isTheSameTips)
        {
            yield break;
        }
        else
        {
            m_isTheSameTips = true;
        }

        GameObject tempPlane = null;
        // The will-close, maintenance and second no-coin tips share position (-138, 5); the grade
        // tip is centred.
        switch (m_tip)
        {
            case TipType.TIPGRADE:
                tempPlane = NGUIComponentFactory.createPanel(m_tipPlane, "tipsPlane(Grade)", new Vector3(0.0f, 0.0f, -4.0f), false);
                break;
            case TipType.TIPNOCOIN2:
                tempPlane = NGUIComponentFactory.createPanel(m_tipPlane, "tipsPlane(Coin2)", new Vector3(-138.0f, 5.0f, -4.0f), false);
                break;
            case TipType.TIPNOCOIN:           
            case TipType.TIPWAIT:
                // Scrape tips are suppressed in the auto states, so the wait tip from
                // createWhichTips only appears during a manual scrape. The guard is released
                // before leaving.
                if (m_scrapeLotteryState == ScrapeLotteryState.AUTOSCRAPETENS ||
                    m_scrapeLotteryState == ScrapeLotteryState.AUTOSCRAPEONE ||
                    m_scrapeLotteryState == ScrapeLotteryState.AUTOSCRAPEHUNDRED)
                {
                    m_isTheSameTips = false;
                    yield break;
                }
                    
                if (m_isShowResult)
                {
                    tempPlane = NGUIComponentFactory.createPanel(m_tipPlane, "tipsPlane(scrape)", new Vector3(0.0f, 240.0f, -1.0f), false);
                }
                else
                {
                    tempPlane = NGUIComponentFactory.createPanel(m_tipPlane, "tipsPlane(scrape)", new Vector3(0.0f, 136.0f, -1.0f), false);
                }
                BoxCollider scrapeTips_boxColloder = NGUIComponentFactory.createSprite<UISprite>( tempPlane,
                                                                                                "tips(bg)", m_lotteryTicketAtlas, 
                                                                                                "BB", new Vector3( 0.0f, 0.0f, 0.0f),
                                                                                                UIWidget.Pivot.Center,
                                                                                                true ).AddComponent<BoxCollider>();
                scrapeTips_boxColloder.isTrigger = true;
                break;
            case TipType.TIPMAINTAIN:
                tempPlane = NGUIComponentFactory.createPanel(m_tipPlane, "tipsPlane(maintain)", new Vector3(-138.0f, 5.0f, -4.0f), false);
                break;
            case TipType.TIPWILLCLOSE:
                tempPlane = NGUIComponentFactory.createPanel(m_tipPlane, "tipsPlane(willColse)", new Vector3(-138.0f, 5.0f, -4.0f), false);
                break;
        }

        BoxCollider boxColloder = NGUIComponentFactory.createSprite<UISprite>( tempPlane, tipsName,
                                                                            m_lotteryTicketAtlas, tipsName,
                                                                            new Vector3( 0.0f, 0.0f, -1.0f ),
                                                                            UIWidget.Pivot.Center,
                                                                            true ).AddComponent<BoxCollider>();
        boxColloder.isTrigger = true;

        // After a will-close tip, the close is applied at once if the machine is idle. Otherwise
        // restoreLottetyState turns WAITCLOSE into COLSE when the current ticket ends.
        if (m_tip == TipType.TIPWILLCLOSE)
        {
            yield return new WaitForSeconds(6.0f);
            m_tip = TipType.TIPNO;
            Destroy(tempPlane);
            if (m_scrapeLotteryState == ScrapeLotteryState.ENABLESCRAPE)
            {
                m_toggle = LotteyToggleState.COLSE;
            }
          
        }
        else
        {
            yield return new WaitForSeconds(3.0f);
            m_tip = TipType.TIPNO;
            Destroy(tempPlane);
        }      

        // Released only after the tip panel is destroyed, so the next tip starts only once this
        // one is gone.
        m_isTheSameTips = false;
    }

    /// <summary>
    /// Builds the sliding container and its children in order: the tip layer, the main plane, its
    /// background and buttons, then the count labels, which need the ten and hundred buttons to
    /// exist already, and finally the config surface.
    /// </summary>
    private void createLotteryTicketMainSurface()
    {
        m_LotteryNextTopPlane = NGUIComponentFactory.createPanel(m_topLotteryTicketPlane,
            "LotteryNextTop(panel)", m_posMainPlaneLeft, false);

        // The tween starts disabled and only runs when apperNextTopPlane or resetNextTopPlane
        // calls Reset and Play.
        m_lotteryNextTopPos = m_LotteryNextTopPlane.AddComponent< TweenPosition >();
        m_lotteryNextTopPos.from = m_posMainPlaneLeft;
        m_lotteryNextTopPos.to = m_posMainPlaneRight;
        m_lotteryNextTopPos.duration = 0.5f;
        m_lotteryNextTopPos.onFinished = this.onFinishedNextLotteryPlane;
        m_lotteryNextTopPos.enabled = false;

        m_tipPlane = NGUIComponentFactory.createPanel(m_LotteryNextTopPlane, "m_tipPlane(plane)", new Vector3(0.0f, 0.0f, 0.0f), false);

        m_LotteryTicketMainPlane = NGUIComponentFactory.createPanel(m_LotteryNextTopPlane,
            "LotteryMainPlane(plane)", Vector3.zero, false);

        createLotteryTicketMainPlaneBackSprite();
        createLotteryTicketMainPlaneButton();
        createBtnTip();

        createLotteryConfigSurface();
    }

    /// <summary>
    /// Creates the ticket background, the mark sprite that restoreLottetyState hides, and the
    /// countdown label that createSurplusTimeTips fills.
    /// </summary>
    private void createLotteryTicketMainPlaneBackSprite()
    {
        //购买区域
        BoxCollider m_bgLotteryMainBoxCollider = NGUIComponentFactory.createSprite<UISprite>(
            m_LotteryTicketMainPlane, "bgLotteryMain(down)",m_lotteryTicketAtlas,"down",
            new Vector3(0.0f, 0.0f, 0.0f), UIWidget.Pivot.Center, true ).AddComponent<BoxCollider>();
        m_bgLotteryMainBoxCollider.isTrigger = true;
        m_bgLotteryMainBoxCollider.center = new Vector3(0.0f, 0.0f, -0.0f);

        m_bgLotteryMainBoxCollider.gameObject.AddComponent<ButtonBaseBehaviour_mono>().clickHander = (GameObject target) => {
            Debug.Log("Log : m_bgLotteryMainBoxCollider : clickHander");
        };

        m_LotteryMark = NGUIComponentFactory.createSprite<UISprite>(m_LotteryTicketMainPlane, "bgLotteryMark(mark1)", m_lotteryTicketAtlas,
                                                                    "mark1", new Vector3(0.0f, 0.0f, -0.1f), UIWidget.Pivot.Center, true);
        m_LotteryMark.SetActive(false);

        m_surplusSecondTip = NGUIComponentFactory.createLabel ( m_LotteryTicketMainPlane, "surplusSecond(tip)",
                                                                GlobalFont.font,new Vector3( -62.0f, 50.0f, -3.0f ), 0,
                                                                UIWidget.Pivot.Center, 15, 0xff00ff00, UILabel.Effect.None, 0xff484848, false ).GetComponent< UILabel >();
        m_surplusSecondTip.text = string.Empty;

   }

    /// <summary>
    /// Creates the remaining-draw counters drawn on the ten and hundred buttons; showSurplusTimes
    /// fills them and activateBtn empties them. It must run after
    /// createLotteryTicketMainPlaneButton.
    /// </summary>
    private void createBtnTip()
    {
        m_surplusOfTen = NGUIComponentFactory.createLabel ( m_scrapeTenButton, "surplusOfTen(tip)",
                                                            GlobalFont.font,new Vector3( 23.0f, 0.0f, -1.0f ), 0,
                                                            UIWidget.Pivot.Center, 15, 0xffffd320, UILabel.Effect.None, 0xff484848, false ).GetComponent< UILabel >();
        m_surplusOfTen.text = string.Empty;

        m_surplusOfHundred = NGUIComponentFactory.createLabel ( m_scrapeHundredButton, "surplusOfHundred(tip)",
                                                                GlobalFont.font,new Vector3( 23.0f, 0.0f, -1.0f ), 0,
                                                                UIWidget.Pivot.Center, 15, 0xffffd320, UILabel.Effect.None, 0xff484848, false ).GetComponent< UILabel >();
        m_surplusOfHundred.text = string.Empty;
    }

    /// <summary>
    /// Puts the scratch layer on the drag area. When the layer reports it is finished, the layer
    /// turns transparent and the result is shown.
    /// </summary>
    private void addManualOperation( GameObject gameobj )
    {
        if( null != gameobj )
        {
            m_manualOperation = gameobj.AddComponent< LT_ManualOperation_mono >();
            m_manualOperation.finishedHander = () => {
                m_manualOperation.ChangeTransparent();
                StartCoroutine("appearResult");
            };
        }
    }

    /// <summary>
    /// Creates the right-side slide button, the empty dismissal button, the drag area for manual
    /// scrapes, and the one, ten and hundred buttons.
    /// </summary>
    private void createLotteryTicketMainPlaneButton()
    {
        //右侧按钮
        GameObject m_btnLotteryMianButton = NGUIComponentFactory.createImageButton(m_LotteryNextTopPlane, "ibtnRightSide(ibtn)", m_lotteryTicketAtlas,
                                                        "btnright2", "btnright1", "btnright3",
                                                        new Vector3(43.0f, 72.0f, 1.0f), new Vector3(-106.9f, 35.4f, 1.0f), null, null, true);
        m_btnLotteryMianButton.AddComponent<ButtonBaseBehaviour_mono>().clickHander =
            (GameObject target) =>
            {
                btnRightRightSideClick();
            };

        // Created here in the main plane; it stays hidden until AAA keeps a result on screen.
        createEmptyButton();

        //一刮轨迹区域
        GameObject m_lotteryOneButtonArea = NGUIComponentFactory.createSprite<UISprite>( m_LotteryTicketMainPlane,
                                                                                                   "oneControl(Control)", m_scrapeLotteryAtlas,
                                                                                                   "wihteMask", new Vector3( 0.0f, 8.5f, -3.0f ),
                                                                                                   UIWidget.Pivot.Center, true );
        BoxCollider controlBox = m_lotteryOneButtonArea.AddComponent<BoxCollider>();
        controlBox.isTrigger = true;
        controlBox.center = new Vector3(0.0f, 0.1f, 0.0f);
        // The collider covers 0.9 by 0.6 of the sprite's local size, moved 0.1 up, so only part of
        // the sprite takes drags.
        controlBox.size = new Vector3(0.9f, 0.6f, 1.0f);

        addManualOperation(m_lotteryOneButtonArea);
        var temp = m_lotteryOneButtonArea.AddComponent<ButtonBaseBehaviour_mono>();
        temp.dragHander =
            (GameObject target, Vector2 curDelta) => {
                btnOneControlDrag();
            };
        // The press state is kept for the static IsRunning.
        temp.mouseDownHander =
            (GameObject target, Vector2 curPos) => {
                m_isMouseDown = true;
            };
        temp.mouseUpHander =
            (GameObject target, Vector2 curPos) => {
                m_isMouseDown = false;
            };
        // Hovering over the scrape area swaps the cursor, and leaving restores the game cursor.
        temp.hoverOver = (GameObject target) =>
            {
                MiscGUITips.instance.SetLotteryCursor();
            };
        temp.hoverOut = (GameObject target) =>
            {
                MiscGUITips.instance.SetGameCursor();
            };

        //一刮
        m_scrapeOneButton = NGUIComponentFactory.createImageButton(m_LotteryTicketMainPlane, "oneButton(ibtn)", m_lotteryTicketAtlas,
                                              "btnone2", "btnone1", "btnone3",
                                              new Vector3(91.0f, 24.0f, 1.0f), new Vector3(-41.0f, -33.0f, -3.0f), null, null, true);
        m_scrapeOneButton.AddComponent< ButtonBaseBehaviour_mono >().clickHander =
            (GameObject target) =>
            {
                btnOneButtonClick();
            };

        //十连
        m_scrapeTenButton = NGUIComponentFactory.createImageButton(m_LotteryTicketMainPlane, "tenButton(ibtn)", m_lotteryTicketAtlas,
                                                "btnten2", "btnten1", "btnten3",
                                                new Vector3(79.0f, 24.0f, 1.0f), new Vector3(45.0f, -33.0f, -3.0f), null, null, true);
        m_scrapeTenButton.AddComponent< ButtonBaseBehaviour_mono >().clickHander =
            (GameObject target) =>
            {
                btnTenButtonClick();
            };

        //百刮
        m_scrapeHundredButton = NGUIComponentFactory.createImageButton(m_LotteryTicketMainPlane, "hundredButton(ibtn)", m_lotteryTicketAtlas,
                                                  "btnHundred2", "btnHundred1", "btnHundred3",
                                                  new Vector3(79.0f, 24.0f, 1.0f), new Vector3(45.0f, -59.0f, -3.0f), null, null, true);
        m_scrapeHundredButton.AddComponent< ButtonBaseBehaviour_mono >().clickHander =
            (GameObject target) =>
            {
                btnHundredButtonClick();
            };
    }

    /// <summary>
    /// Creates an invisible clickable area, scaled to 255 by 95 and placed at z -5 in front of the
    /// ticket, that dismisses a result kept on screen.
    /// </summary>
    private void createEmptyButton()
    {
        m_emptyBtn = new GameObject( "emptyBtn" );
        m_emptyBtn.layer = (int)UILAYER.UI;
        m_emptyBtn.transform.parent = m_LotteryTicketMainPlane.transform;
        m_emptyBtn.transform.localPosition = new Vector3(0.0f, 22.0f, -5.0f);
        m_emptyBtn.transform.localScale = new Vector3(255.0f, 95.0f, 1.0f);
        BoxCollider boxcollider = m_emptyBtn.AddComponent<BoxCollider>();
        boxcollider.isTrigger = true;
        m_emptyBtn.AddComponent<ButtonBaseBehaviour_mono>().clickHander =
            ( GameObject target ) =>
            {
                clickClear();
            };

        m_emptyBtn.SetActive(false);
    }

    /// <summary>
    /// Clears only the results that AAA kept on screen, meaning any grade except NOREREWARD and
    /// SMALL. The scrape buttons call this first, so starting a new scrape removes the old result.
    /// </summary>
    private void clickClear()
    {
        if (m_rewardData.rewardGrade != RewardType.NOREREWARD && m_rewardData.rewardGrade != RewardType.SMALL)
        {
            restoreLottetyState();
            m_emptyBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Slides the main panel only when the machine is idle with no pending toggle, and never before
    /// the guide is over; otherwise createWhichTips explains why.
    /// </summary>
    private void btnRightRightSideClick()
    {
        if (null != m_lotteryGuide && !m_lotteryGuide.GuideOver)
        {
            return;
        }

        if (m_scrapeLotteryState == ScrapeLotteryState.ENABLESCRAPE &&
            m_toggle == LotteyToggleState.POINTLESS)
        {
            apperNextTopPlane();
        }
        else
        {
            createWhichTips();
        }
    }

    /// <summary>
    /// A drag starts a manual scrape only on the first drag of a ready ticket. With a guide that is
    /// neither over nor congratulating, the scrape goes to the guide, with no checks and no
    /// request. Otherwise level and gold are checked and the request is sent at once.
    /// </summary>
    private void btnOneControlDrag()
    {
        if (m_isMouseFirstOperate
            &&m_scrapeLotteryState == ScrapeLotteryState.ENABLESCRAPE
            && m_toggle == LotteyToggleState.POINTLESS)
        {
            if (null != m_lotteryGuide)
            {
                if (! m_lotteryGuide.GuideOver && !m_lotteryGuide.GuideCongratulate)
                {
                    shieldBtn();
                    m_scrapeLotteryState = ScrapeLotteryState.MANUALSCRAPEONE;
                    m_lotteryGuide.guideScrapeLottery();
                    Debug.Log("Log : LotteryTicketGuide,btnOneControlDrag ---TL");
                }
                else
                {
                    // A guide that is over or congratulating blocks the drag; the early return
                    // also leaves m_isMouseFirstOperate set.
                    m_scrapeLotteryState = ScrapeLotteryState.ENABLESCRAPE;
                    return;
                }
            }
            else
            {
                if (!getRankAndCoin())
                {
                    return;
                }
                else
                {
                    m_scrapeLotteryState = ScrapeLotteryState.MANUALSCRAPEONE;
                    shieldBtn();
                    m_isCanAskMessage = true;
                    createScrapeOneBehaviour();
                }
            }

            m_isMouseFirstOperate = false;
        }
        else
        {
            // A drag while the feature is closed shows the maintenance tip; drags in other states
            // are ignored.
            switch (m_scrapeLotteryState)
            {
                case ScrapeLotteryState.MAINTAIN:
                    m_tip = TipType.TIPMAINTAIN;
                    StartCoroutine("createTips", "maintain");
                    break;
            }
        }

    }

    /// <summary>
    /// Uses the same entry checks as the drag, but starts an automatic single scrape, which
    /// receiveAfter animates through waitForTimeONE.
    /// </summary>
    public void btnOneButtonClick()
    {
        if (m_scrapeLotteryState == ScrapeLotteryState.ENABLESCRAPE && m_toggle == LotteyToggleState.POINTLESS)
        {
            clickClear();

            if (null != m_lotteryGuide)
            {
                // With a guide present this only checks GuideCongratulate, not GuideOver, so the
                // one button stays with the guide until it reaches its congratulation.
                if (!m_lotteryGuide.GuideCongratulate)
                {
                    m_scrapeLotteryState = ScrapeLotteryState.AUTOSCRAPEONE;
                    shieldBtn();
                    m_lotteryGuide.guideScrapeLottery();
                    Debug.Log("Log : LotteryTicketGuide,btnOneButtonClick ---TL");
                }
                else
                {
                    m_scrapeLotteryState = ScrapeLotteryState.ENABLESCRAPE;
                    return;
                }
            }
            else
            {
                if (! getRankAndCoin())
                {
                    return;
                }
                else
                {
                    m_scrapeLotteryState = ScrapeLotteryState.AUTOSCRAPEONE;
                    shieldBtn();
                    m_isCanAskMessage = true;
                    createScrapeOneBehaviour();
                }
            }        
        }
        else
        {
            createWhichTips();
        }
    }

    /// <summary>
    /// Starts a run of ten draws. No request is sent here: setting m_isCanAskMessage lets repeatAsk
    /// send it on the next Update, after its own gold check.
    /// </summary>
    private void btnTenButtonClick()
    {
        if (m_scrapeLotteryState == ScrapeLotteryState.ENABLESCRAPE && m_toggle == LotteyToggleState.POINTLESS)
        {
            clickClear();

            // Runs are refused while a guide exists.
            if (null != m_lotteryGuide)
            {
                Debug.Log("Log : LotteryTicketGuide,btnTenButtonClick ---TL");
                return;
            }
            else
            {
                if (! getRankAndCoin())
                {
                    return;
                }

                m_isCanAskMessage = true;
                m_scrapeLotteryState = ScrapeLotteryState.AUTOSCRAPETENS;
                m_surplusTimes = 10;
                shieldBtn();
            }           
        }
        else
        {
            createWhichTips();
        }
    }

    /// <summary>
    /// Same flow as btnTenButtonClick, with 100 draws and the hundred state, which commScrapeAction
    /// gives its own animation.
    /// </summary>
    private void btnHundredButtonClick()
    {
        if (m_scrapeLotteryState == ScrapeLotteryState.ENABLESCRAPE && m_toggle == LotteyToggleState.POINTLESS)
        {
            clickClear();

            // Runs are refused while a guide exists.
            if (null != m_lotteryGuide)
            {
                Debug.Log("Log : LotteryTicketGuide,btnTenButtonClick ---TL");
                return;
            }
            else
            {
                if (!getRankAndCoin())
                {
                    return;
                }

                m_isCanAskMessage = true;
                m_scrapeLotteryState = ScrapeLotteryState.AUTOSCRAPEHUNDRED;
                m_surplusTimes = 100;
                shieldBtn();
            }        
        }
        else
        {
            createWhichTips();
        }
    }

    /// <summary>
    /// Reads level and gold from the local player and shows the matching tip when either falls
    /// short. Level is checked first, so a player below both limits sees only the grade tip; level
    /// 2 fails the limit of 3.
    /// </summary>
    private bool getRankAndCoin()
    {
        m_wRank = LevelConstraint.instance.getLevelByExp(GameStatics.instance.getLocalPlayer().gameExp);
        m_GoldCoin = GameStatics.instance.getLocalPlayer().userData.lGoldCoin;

        //验证等级
        if (m_wRank < wRankLimit)
        {
            m_tip = TipType.TIPGRADE;
            StartCoroutine("createTips", "tipGrade");
            return false;
        }

        //验证金钱
        if (m_GoldCoin < m_MixGoldLimit)
        {
            m_tip = TipType.TIPNOCOIN2;
            StartCoroutine("createTips", "tipNoCoin2");
            return false;
        }
        //开始一刮
        return true;
    }

    /// <summary>
    /// Picks the tip for a refused click: maintenance when closed, wait during any scrape. In
    /// ENABLESCRAPE with a pending toggle no tip is shown.
    /// </summary>
    private void createWhichTips()
    {
        switch (m_scrapeLotteryState)
        {
            case ScrapeLotteryState.MAINTAIN:
                m_tip = TipType.TIPMAINTAIN;
                StartCoroutine( "createTips", "maintain");
                break;
            case ScrapeLotteryState.MANUALSCRAPEONE:
            case ScrapeLotteryState.AUTOSCRAPEONE:
            case ScrapeLotteryState.AUTOSCRAPETENS:
            case ScrapeLotteryState.AUTOSCRAPEHUNDRED:
                m_tip = TipType.TIPWAIT;
                StartCoroutine( "createTips", "tipWait" );
                break;
        }

    }

    /// <summary>
    /// Runs after each slide. A slide that started from the left went right, so the main plane is
    /// hidden and from/to are swapped to return. Any other start, including the current-position
    /// start set by resetNextTopPlane, counts as a return and restores left-to-right.
    /// </summary>
    private void onFinishedNextLotteryPlane(UITweener tweener)
    {
        if (m_lotteryNextTopPos.from == m_posMainPlaneLeft)
        {
            m_lotteryNextTopPos.from = m_posMainPlaneRight;
            m_lotteryNextTopPos.to = m_posMainPlaneLeft;
            m_LotteryTicketMainPlane.SetActive(false);
            m_mainSurfaceOpen = false;
        }
        else
        {
            m_lotteryNextTopPos.from = m_posMainPlaneLeft;
            m_lotteryNextTopPos.to = m_posMainPlaneRight;
            m_mainSurfaceOpen = true;
        }
    }

    /// <summary>
    /// Before sliding out, the config surface is collapsed. Before sliding back, the main plane is
    /// activated again so it is visible while it moves.
    /// </summary>
    private void apperNextTopPlane()
    {
        if (m_lotteryNextTopPos.from == m_posMainPlaneLeft)
        {
            resetConfigSurfaceState();
        }
        else
        {
            m_LotteryTicketMainPlane.SetActive(true);
        }

        // Reset rewinds the tween, so Play runs the whole slide with the from and to values now
        // set.
        m_lotteryNextTopPos.Reset();
        m_lotteryNextTopPos.Play(true);
    }

    /// <summary>
    /// Collapses the config surface and brings the panel back to the left from wherever it is, even
    /// mid-slide; a panel already at the left is left alone.
    /// </summary>
    public void resetNextTopPlane()
    {
        resetConfigSurfaceState();

        if ( m_lotteryNextTopPos.gameObject.transform.localPosition != m_posMainPlaneLeft )
        {
            m_LotteryTicketMainPlane.SetActive(true);
            m_lotteryNextTopPos.from = m_lotteryNextTopPos.gameObject.transform.localPosition;
            m_lotteryNextTopPos.to = m_posMainPlaneLeft;
            m_lotteryNextTopPos.Reset();
            m_lotteryNextTopPos.Play(true);
        }
    }

    /// <summary>
    /// Greys out all three scrape buttons for the current scrape state, each with a sprite chosen
    /// per state; states other than the four scrape states change nothing.
    /// </summary>
    private void shieldBtn()
    {
        switch(m_scrapeLotteryState)
        {
            case ScrapeLotteryState.AUTOSCRAPETENS:
                UnityUtils.SetImageButtonInvalid(m_scrapeOneButton.GetComponent< UIImageButton >(), "btnone3");
                UnityUtils.SetImageButtonInvalid(m_scrapeTenButton.GetComponent<UIImageButton>(), "btnten4");
                UnityUtils.SetImageButtonInvalid(m_scrapeHundredButton.GetComponent<UIImageButton>(), "btnHundred3");
                break;
            case ScrapeLotteryState.AUTOSCRAPEONE:
                UnityUtils.SetImageButtonInvalid(m_scrapeOneButton.GetComponent<UIImageButton>(), "btnone4");
                UnityUtils.SetImageButtonInvalid(m_scrapeTenButton.GetComponent<UIImageButton>(), "btnten3");
                UnityUtils.SetImageButtonInvalid(m_scrapeHundredButton.GetComponent<UIImageButton>(), "btnHundred3");
                break;
            case ScrapeLotteryState.MANUALSCRAPEONE:
                UnityUtils.SetImageButtonInvalid(m_scrapeOneButton.GetComponent<UIImageButton>(), "btnone3");
                UnityUtils.SetImageButtonInvalid(m_scrapeTenButton.GetComponent<UIImageButton>(), "btnten3");
                UnityUtils.SetImageButtonInvalid(m_scrapeHundredButton.GetComponent<UIImageButton>(), "btnHundred3");
                break;
            case ScrapeLotteryState.AUTOSCRAPEHUNDRED:
                UnityUtils.SetImageButtonInvalid(m_scrapeOneButton.GetComponent<UIImageButton>(), "btnone3");
                UnityUtils.SetImageButtonInvalid(m_scrapeTenButton.GetComponent<UIImageButton>(), "btnten3");
                UnityUtils.SetImageButtonInvalid(m_scrapeHundredButton.GetComponent<UIImageButton>(), "btnten4");
                break;
        }
    }

    /// <summary>
    /// Clears the draw counters and restores the normal, hover and pressed sprites of the three
    /// scrape buttons.
    /// </summary>
    private void activateBtn()
    {
        m_surplusOfTen.text = string.Empty;
        m_surplusOfHundred.text = string.Empty;
        UnityUtils.SetImageButtonValid( m_scrapeOneButton.GetComponent< UIImageButton >(), "btnone2", "btnone1", "btnone3");
        UnityUtils.SetImageButtonValid( m_scrapeTenButton.GetComponent< UIImageButton >(), "btnten2", "btnten1", "btnten3");
        UnityUtils.SetImageButtonValid( m_scrapeHundredButton.GetComponent< UIImageButton >(), "btnHundred2", "btnHundred1", "btnHundred3");
    }

    /// <summary>
    /// The config panel is a child of the main plane. It slides between m_ConfigPosDown and
    /// m_ConfigPosTop and carries the fading scroll list; both tweens start disabled.
    /// </summary>
    private void createLotteryConfigSurface()
    {
        m_lotterTicketConfigPlane = NGUIComponentFactory.createPanel( m_LotteryTicketMainPlane, "LotterConfig(panel)", m_ConfigPosDown, false );
        m_lotterTicketConfigPlanePos = m_lotterTicketConfigPlane.AddComponent<TweenPosition>();
        m_lotterTicketConfigPlanePos.from = m_ConfigPosDown;
        m_lotterTicketConfigPlanePos.to = m_ConfigPosTop;
        m_lotterTicketConfigPlanePos.duration = 0.5f;
        m_lotterTicketConfigPlanePos.onFinished = this.onFinishedLotteryConfigPos;
        m_lotterTicketConfigPlanePos.enabled = false;

        createLotteryConfigBackSprite();
        createScrollSurface();
        createLotteryConfigButton();
    }

    private void createLotteryConfigBackSprite()
    {
        BoxCollider m_lotteryConfigBoxCollider = NGUIComponentFactory.createSprite<UISprite>( m_lotterTicketConfigPlane, "bgConfigMain(sprite)", m_lotteryTicketAtlas,
                                                                                                "top", new Vector3( 0.0f, 0.0f, -0.5f ),
                                                                                                UIWidget.Pivot.Center, true ).AddComponent< BoxCollider >();
        m_lotteryConfigBoxCollider.isTrigger = true;
    }

    private void createLotteryConfigButton()
    {
        //UP按钮
        m_btnLotteryConfigUP = NGUIComponentFactory.createImageButton( m_lotterTicketConfigPlane, "btnConfigUP(btn)", m_lotteryTicketAtlas,
                                                                    "btnpopup2", "btnpopup1", "btnpopup3",
                                                                    new Vector3( 106.0f, 47.0f, 1.0f ), new Vector3(0.0f, -18.0f, -1.0f ), null, null, true );
        m_btnLotteryConfigUP.AddComponent< ButtonBaseBehaviour_mono >().clickHander =
            ( GameObject target ) =>
            {
                // While the guide is in its congratulation step, this button also completes the
                // guide before the usual slide.
                if( null != m_lotteryGuide && m_lotteryGuide.GuideCongratulate)
                {
                    m_lotteryGuide.onBtnCompleteClick();
                }

                if( m_btnConfigIsCanUse )
                {
                    m_btnConfigIsCanUse = false;
                    // The scroll list is activated before the slide, so its alpha fade can be
                    // seen.
                    m_vScrollMainPlane.SetActive( true );
                    apperLotteryConfigSurface();
                }
            };
        m_btnLotteryConfigUP.SetActive( true );

        //DOWN按钮
        m_btnLotteryConfigDOWN = NGUIComponentFactory.createImageButton( m_lotterTicketConfigPlane, "btnConfigDown(btn)", m_lotteryTicketAtlas,
                                          "btnpopdown2", "btnpopdown1", "btnpopdown3",
                                          new Vector3( 106.0f, 47.0f, 1.0f ), new Vector3( -0.0f, -18.0f, -1.0f ), null, null, true );
        m_btnLotteryConfigDOWN.AddComponent< ButtonBaseBehaviour_mono >().clickHander =
            ( GameObject target ) =>
            {
                if( m_btnConfigIsCanUse )
                {
                    m_btnConfigIsCanUse = false;
                    m_vScrollMainPlane.SetActive( true );
                    apperLotteryConfigSurface();
                }
            };
        // Only one of UP and DOWN is visible at a time; onFinishedLotteryConfigPos swaps them
        // after each slide.
        m_btnLotteryConfigDOWN.SetActive( false );

        //帮助
        GameObject btnConfigHelp = NGUIComponentFactory.createImageButton( m_lotterTicketConfigPlane, "btnConfigHelp(btn)", m_lotteryTicketAtlas,
                                                                     "btnhelp2", "btnhelp1", "btnhelp3",
                                                                     new Vector3( 29.0f, 30.0f, 1.0f ),
                                                                     new Vector3(79.0f, -34.0f, -1.0f ), null, null, true );
        btnConfigHelp.AddComponent< ButtonBaseBehaviour_mono >().clickHander =
            ( GameObject target ) =>
            {
                createLotteryDeclareSurface();
            };

        //中奖Table
        GameObject m_btnLotterySurprise = NGUIComponentFactory.createImageButton( m_lotterTicketConfigPlane, "btnSurprise(btn)", m_lotteryTicketAtlas,
                                                                            "btnsurprise2", "btnsurprise1", "btnsurprise3",
                                                                            new Vector3( 29.0f, 30.0f, 1.0f ),
                                                                            new Vector3( -79.0f, -34.0f, -1.0f ), null, null, true );
        m_btnLotterySurprise.AddComponent< ButtonBaseBehaviour_mono >().clickHander =
            ( GameObject target ) =>
            {
                if( null != m_ltHistoryWnd )
                {
                    m_ltHistoryWnd.toggle();
                }
            };
    }

    /// <summary>
    /// Sets up the reverse move after each slide. After going up, the next move is down, the list
    /// fades from 1 to 0 over 0.5 s, and DOWN is shown. After coming down, the next move is up, the
    /// list fades from 0 to 1 over 0.45 s and is hidden, and UP is shown.
    /// </summary>
    private void onFinishedLotteryConfigPos(UITweener tweener)
    {
        if (m_lotterTicketConfigPlanePos.to == m_ConfigPosTop)
        {
            m_lotterTicketConfigPlanePos.enabled = false;
            m_lotterTicketConfigPlanePos.from = m_ConfigPosTop;
            m_lotterTicketConfigPlanePos.to = m_ConfigPosDown;
            m_vScrollMainPlaneAlpha.enabled = false;
            m_vScrollMainPlaneAlpha.from = 1.0f;
            m_vScrollMainPlaneAlpha.to = 0.0f;
            m_vScrollMainPlaneAlpha.duration = 0.5f;
            m_btnLotteryConfigUP.SetActive(false);
            m_btnLotteryConfigDOWN.SetActive(true);
            m_btnConfigIsCanUse = true;
        }
        else
        {
            m_lotterTicketConfigPlanePos.enabled = false;
            m_lotterTicketConfigPlanePos.from = m_ConfigPosDown;
            m_lotterTicketConfigPlanePos.to = m_ConfigPosTop;
            m_vScrollMainPlaneAlpha.enabled = false;
            m_vScrollMainPlaneAlpha.from = 0.0f;
            m_vScrollMainPlaneAlpha.to = 1.0f;
            m_vScrollMainPlaneAlpha.duration = 0.45f;
            m_vScrollMainPlane.SetActive(false);
            m_btnLotteryConfigUP.SetActive(true);
            m_btnLotteryConfigDOWN.SetActive(false);
            m_btnConfigIsCanUse = true;
        }
    }

    /// <summary>
    /// Plays both tweens from the start with whatever from and to values they hold at that moment.
    /// </summary>
    private void apperLotteryConfigSurface()
    {
        m_lotterTicketConfigPlanePos.enabled = true;
        m_lotterTicketConfigPlanePos.Reset();
        m_lotterTicketConfigPlanePos.Play(true);
        m_vScrollMainPlaneAlpha.enabled = true;
        m_vScrollMainPlaneAlpha.Reset();
        m_vScrollMainPlaneAlpha.Play(true);
    }

    /// <summary>
    /// If the config surface is not already down, collapses it from its current position.
    /// onFinishedLotteryConfigPos then finds to equal to the down position and restores the normal
    /// up move.
    /// </summary>
    private void resetConfigSurfaceState()
    {
        if ( m_lotterTicketConfigPlanePos.gameObject.transform.localPosition != m_ConfigPosDown )
        {
            m_lotterTicketConfigPlanePos.from = m_lotterTicketConfigPlanePos.gameObject.transform.localPosition;
            m_lotterTicketConfigPlanePos.to = m_ConfigPosDown;
            apperLotteryConfigSurface();
        }
    }

    /// <summary>
    /// Builds a soft-clipped draggable panel with a vertical scroll bar; the drag scale of zero on
    /// x and z allows vertical dragging only. The prize-table sprite is placed well below so that
    /// it scrolls into the clip window.
    /// </summary>
    private void createScrollSurface()
    {
        m_vScrollMainPlane = NGUIComponentFactory.createPanel( m_lotterTicketConfigPlane, "vScrollMainPlane(panel)", new Vector3( 0.0f, -0.0f, -0.1f ), false );
        m_vScrollMainPlaneAlpha = m_vScrollMainPlane.AddComponent<TweenAlpha>();
        m_vScrollMainPlaneAlpha.from = 0.0f;
        m_vScrollMainPlaneAlpha.to = 1.0f;
        m_vScrollMainPlaneAlpha.duration = 0.45f;
        m_vScrollMainPlaneAlpha.enabled = false;

        m_vScroll =
            NGUIComponentFactory.createScrollBar
                                    ( m_vScrollMainPlane, "Vscroll", m_lotteryTicketAtlas,
                                                    UIScrollBar.Direction.Vertical, "vScrollBg", "vScroll",
                                                    new Vector3( 17.0f, 253.0f, -0.1f ),
                                                    new Vector3( 17.0f, 35.0f, -0.2f ),
                                                    new Vector3( 85.0f, -96.0f, -1.0f) ).GetComponent< UIScrollBar >();

        m_vScrollPlaneMono = NGUIComponentFactory.createPanel( m_vScrollMainPlane, "vScrollPlane(panel)", new Vector3( 0.0f, 0.0f, -0.0f ), false ).GetComponent< UIPanel >();
        m_vScrollPlaneMono.clipping = UIDrawCall.Clipping.SoftClip;
        UIDraggablePanel dragablePanel = m_vScrollPlaneMono.gameObject.AddComponent< UIDraggablePanel >();
        dragablePanel.verticalScrollBar = m_vScroll;
        dragablePanel.scale = new Vector3(0, 1, 0);
        // NGUI clip range: centre (0, -200), 187 wide and 310 tall.
        m_vScrollPlaneMono.clipRange = new Vector4(0, -200, 187, 310);
        m_vScrollPlaneMono.clipSoftness = Vector2.one;

        BoxCollider m_vScrollBoxCollider = NGUIComponentFactory.createSprite<UISprite>( m_vScrollPlaneMono.gameObject, "ConfigMiddel(sprite)", m_lotteryTicketAtlas,
                                                                                        "middle", new Vector3( 0.0f, -359.0f, 0.0f ),
                                                                                        UIWidget.Pivot.Center, true ).AddComponent< BoxCollider >();
        m_vScrollBoxCollider.isTrigger = true;
        m_vScrollBoxCollider.size = new Vector3(1.3f, 1.0f, 1.0f);

        m_vScrollMainPlane.SetActive( false );
    }

    /// <summary>
    /// Fills the prize table labels. bonusGrade must hold keys 1 to 7, since each is read through
    /// the indexer; keys 1 to 5 become green labels in the left column at y -299, -331 and on down
    /// to -427. Each factor in listFactor becomes a centred label from y -499 down in steps of 32.
    /// </summary>
    public void createScrollDetail(Dictionary<int, int> bonusGrade, Dictionary<int, List<int>> dicAnimalID, List<float> listFactor )
    {
        if (null == bonusGrade || null == dicAnimalID || null == listFactor)
        {
            Debug.LogError("Error: parameter is null ---TL");
            return;
        }

        Vector3 vector3_left = new Vector3( -5.0f, -299.0f, -0.3f );
        Vector3 vector3_right = new Vector3( -10.0f, -138.0f, -0.3f );
        Vector3 vector3_middle = new Vector3( 54.0f, -499.0f, -0.3f );
        UILabel label = null;
        uint m_rankColor = 0xffffffff;
        string tempStr = string.Empty;

        //down
        for( int i = 1; i < 8; ++i )
        {
            tempStr = string.Empty;
            // The value is read before the column is chosen, so key 7 must exist even when it is
            // not drawn.
            tempStr = bonusGrade[ i ].ToString();

            if( i >= 1 && i < 6 )
            {
                m_rankColor = 0xff00ff00;
                label = NGUIComponentFactory.createLabel( m_vScrollPlaneMono.gameObject, "Label" + tempStr, GlobalFont.font, vector3_left, 0, UIWidget.Pivot.Left, 15, m_rankColor, UILabel.Effect.None, 0xff484848, true ).GetComponent< UILabel >();
                label.text = tempStr;

                vector3_left.y -= 32.0f;
            }
            else if( i >= 6 && i < bonusGrade.Count )
            {
                m_rankColor = 0xffffd320;
                label = NGUIComponentFactory.createLabel( m_vScrollPlaneMono.gameObject, "Label" + tempStr, GlobalFont.font, vector3_right, 0, UIWidget.Pivot.Left, 15, m_rankColor, UILabel.Effect.None, 0xffff0000, true ).GetComponent< UILabel >();
                label.text = tempStr;

                vector3_right.y -= 64.0f;
            }
        }

        //middle
        for( int i = 0; i < listFactor.Count; ++i )
        {
            tempStr = string.Empty;
            tempStr = listFactor[ i ].ToString();
            m_rankColor = 0xff00ff00;
            label = NGUIComponentFactory.createLabel( m_vScrollPlaneMono.gameObject, "Label" + tempStr, GlobalFont.font, vector3_middle, 0, UIWidget.Pivot.Center, 15, m_rankColor, UILabel.Effect.None, 0xff484848, true ).GetComponent< UILabel >();
            label.text = tempStr;

            vector3_middle.y -= 32.0f;
        }
    }

    /// <summary>
    /// Shows or hides the help panel, creating it on first use; m_isDeclareSurface follows its
    /// visibility for IsRunning. The close button destroys the panel, so the next click builds a
    /// new one.
    /// </summary>
    private void createLotteryDeclareSurface()
    {
        if (null != m_declarePlane)
        {
            m_declarePlane.SetActive(!m_declarePlane.activeInHierarchy);
            if (m_declarePlane.activeInHierarchy)
            {
                m_isDeclareSurface = true;
            }
            else
            {
                m_isDeclareSurface = false;
            }
            return;
        }

        m_isDeclareSurface = true;
        m_declarePlane = NGUIComponentFactory.createPanel( m_topLotteryTicketPlane, "LotteryDeclare(panel)", new Vector3( 0.0f, 0.0f, -10.0f ), false );
        NGUIComponentFactory.createSprite<UISprite>( m_declarePlane, "bgLotteryDeclare(sprite)", m_lotteryTicketAtlas,
                                                                        "helpSprite", new Vector3( 0.0f, 0.0f, 0.0f ),
                                                                        UIWidget.Pivot.Center, true );

        UIAtlas atlasbtn = SpriteAtlasManager.instance.getAtlas(ISingleSpriteAtlas.ATLAS_IDs.UI_LIGHT01);
        NGUIComponentFactory.createButton( m_declarePlane, "btnClose(btn)", atlasbtn, "btnClose", new Vector3( 29.0f, 30.0f, 1.0f ), new Vector3( 172.0f, 235.0f, -0.1f ), true ).AddComponent< ButtonBaseBehaviour_mono >().clickHander =
            ( GameObject target ) =>
            {
                m_isDeclareSurface = false;
                Destroy( m_declarePlane );
                m_declarePlane = null;
            };
    }

    /// <summary>
    /// Builds the result popup at y 130 while it is inactive, fills it, then activates it and plays
    /// a scale from 0.3 to 1 over 0.2 s, so its contents appear together with the tween.
    /// </summary>
    private void createResultSurface()
    {
        m_isShowResult = true;
        m_lotteryResultPlane = NGUIComponentFactory.createPanel( m_LotteryTicketMainPlane, "LotteryResult(panel)", new Vector3( 0.0f, 130.0f, -2.0f ), false );
        m_lotteryResultPlane.SetActive( false );
        //背部
        BoxCollider m_bgResultBoxCollider = NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane,
                                                                                        "BB", m_lotteryTicketAtlas,
                                                                                        "BB", new Vector3( 0.0f, 0.0f, 0.0f ),
                                                                                        UIWidget.Pivot.Center, true ).AddComponent<BoxCollider>();
        m_bgResultBoxCollider.isTrigger = true;

        TweenScale tweenscale = m_lotteryResultPlane.AddComponent< TweenScale >();
        tweenscale.from = new Vector3( 0.3f,0.3f,0.3f );
        tweenscale.to = new Vector3( 1.0f,1.0f,1.0f );
        tweenscale.duration = 0.2f;

        createResultScrapeDetail( m_lotteryResultPlane );
        m_lotteryResultPlane.SetActive( true );
        tweenscale.Play( true );
    }

    private void createResultScrapeDetail( GameObject parant )
    {
        // Single-draw amount, truncated by the int cast: 1000 x 2.5 gives 2500, and 333 x 1.5 =
        // 499.5 gives 499.
        int  rewardmoney = (int) ( m_rewardData.rewardMoney * m_rewardData.rewardFactor );
        string temp = rewardmoney.ToString();
        string temp1 = m_rewardData.rewardQuan.ToString();

        switch(m_rewardData.rewardGrade)
        {
            case RewardType.NOREREWARD:
                NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "regret", m_lotteryTicketAtlas,
                                                                            "regret", new Vector3( 0.0f, 0.0f, 0.0f ),
                                                                            UIWidget.Pivot.Center, true );
                break;
            case RewardType.SMALL:
                NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "common3", m_lotteryTicketAtlas,
                                                                            "common3", new Vector3( 0.0f, 0.0f, 0.0f ),
                                                                            UIWidget.Pivot.Center, true );

                // A SMALL prize also shows the sum itself, for example "1000x2.5", above the
                // amount.
                string tempScore = m_rewardData.rewardMoney.ToString() + "x" + m_rewardData.rewardFactor;
                ShowNumResult.instance.createNumSprite(m_lotteryResultPlane,m_lotteryTicketAtlas,tempScore, "common1", new Vector3(0, 31, -1), new Vector3(10, 17, 1), "s");
                ShowNumResult.instance.createNumSprite(m_lotteryResultPlane,m_lotteryTicketAtlas,temp, "common22", new Vector3(0, -34, -1), new Vector3(14, 25, 1), "b");
                AudioManager.instance.PlayAudio ("ggldi.ogg", 0, false, 0, false);
                break;
            case RewardType.GENERAL:
                NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "soso", m_lotteryTicketAtlas,
                                                                            "soso", new Vector3( 0.0f, 15.0f, 0.0f ),
                                                                            UIWidget.Pivot.Center, true );
                ShowNumResult.instance.createNumSprite(m_lotteryResultPlane,m_lotteryTicketAtlas,temp, "common22", new Vector3(0, -35, -1), new Vector3(14, 25, 1), "b");
                createAnimation( m_LotteryTicketMainPlane,
                                m_rewardAniShortAtlas, ref m_rewardEffectAni, 10, 1.0f,
                                "01", new Vector3( -15.0f, 160.0f, -5.0f ), new Vector3( 256.0f, 233.0f, 1.0f ), true );
                AudioManager.instance.PlayAudio ("gglgao.ogg", 0, false, 0, false);
                break;
            case RewardType.BEST:
                NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "best", m_lotteryTicketAtlas,
                                                                            "best", new Vector3( 0.0f, 15.0f, 0.0f ),
                                                                            UIWidget.Pivot.Center, true );
                ShowNumResult.instance.createNumSprite(m_lotteryResultPlane,m_lotteryTicketAtlas,temp, "common22", new Vector3(0, -35, -1), new Vector3(14, 25, 1), "b");
                createAnimation( m_LotteryTicketMainPlane,
                                m_rewardAniLongAtlas, ref m_rewardEffectAni, 18, 1.0f,
                                "01", new Vector3( -5.0f, 160.0f, -5.0f ), new Vector3( 300.0f, 320.0f, 1.0f ), true );
            AudioManager.instance.PlayAudio ("gglgao.ogg", 0, false, 0, false);
                break;
            case RewardType.TEN:
                // m_surplusTimes above zero means the run stopped before its last draw, as when
                // repeatAsk found too little gold.
                if( m_surplusTimes > 0 )
                {
                    NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "noCoin", m_lotteryTicketAtlas,
                                                                                             "noCoin", new Vector3( 0.0f, 63.0f, 0.0f ),
                                                                                             UIWidget.Pivot.Center, true );
                }

                NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "Ten1", m_lotteryTicketAtlas,
                                                                        "Ten1", new Vector3( 0.0f, 29.0f, 0.0f ),
                                                                        UIWidget.Pivot.Center, true );

                // Run summaries show the accumulated totals instead of the last draw.
                temp = m_rewardData.rewardTotalMoney.ToString();
                ShowNumResult.instance.createNumSprite(m_lotteryResultPlane,m_lotteryTicketAtlas,temp, "common22", new Vector3(0, 0, -1), new Vector3(14, 25, 1), "b");
                // A zero rewardTotalQuan is shown with the Ten4 sprite instead of a number.
                if (m_rewardData.rewardTotalQuan == 0)
                {
                  NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "Ten4", m_lotteryTicketAtlas,
                                                                          "Ten4", new Vector3( 0.0f, -35.0f, 0.0f ),
                                                                          UIWidget.Pivot.Center, true );
                }
                else
                {
                  temp1 = m_rewardData.rewardTotalQuan.ToString();
                  ShowNumResult.instance.createNumSprite(m_lotteryResultPlane,m_lotteryTicketAtlas,temp1, "common33", new Vector3(0, -31, -1), new Vector3(14, 25, 1), "b");
                }
                AudioManager.instance.PlayAudio ("gglgao.ogg", 0, false, 0, false);
                break;
            case RewardType.HUNDRED:
                if( m_surplusTimes > 0 )
                {
                    NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "noCoin", m_lotteryTicketAtlas,
                                                                                             "noCoin", new Vector3( 0.0f, 63.0f, 0.0f ),
                                                                                             UIWidget.Pivot.Center, true );
                }

                NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "hundred1", m_lotteryTicketAtlas,
                                                                        "hundred1", new Vector3( 0.0f, 29.0f, 0.0f ),
                                                                        UIWidget.Pivot.Center, true );

                temp = m_rewardData.rewardTotalMoney.ToString();
                ShowNumResult.instance.createNumSprite(m_lotteryResultPlane,m_lotteryTicketAtlas,temp, "common22", new Vector3(0, 0, -1), new Vector3(14, 25, 1), "b");
                if (m_rewardData.rewardTotalQuan == 0)
                {
                  NGUIComponentFactory.createSprite<UISprite>( m_lotteryResultPlane, "Ten4", m_lotteryTicketAtlas,
                                                                          "Ten4", new Vector3( 0.0f, -35.0f, 0.0f ),
                                                                          UIWidget.Pivot.Center, true );
                }
                else
                {
                  temp1 = m_rewardData.rewardTotalQuan.ToString();
                  ShowNumResult.instance.createNumSprite(m_lotteryResultPlane,m_lotteryTicketAtlas,temp1, "common33", new Vector3(0, -31, -1), new Vector3(14, 25, 1), "b");
                }
                AudioManager.instance.PlayAudio ("gglgao.ogg", 0, false, 0, false);
                break;
            case RewardType.RUHUA37:
                NGUIComponentFactory.createSprite<UISprite>(m_lotteryResultPlane, "ruHua", m_lotteryTicketAtlas,
                                                                            "ruHua", new Vector3(0.0f, 15.0f, 0.0f),
                                                                            UIWidget.Pivot.Center, true);
                ShowNumResult.instance.createNumSprite(m_lotteryResultPlane, m_lotteryTicketAtlas, temp1, "common33", new Vector3(0, -35, -1), new Vector3(14, 25, 1), "b");
                AudioManager.instance.PlayAudio("orang01.wav", 0, false, 0, false);
                break;
        }

        // temp holds the single-draw amount, or the run total for TEN and HUNDRED.
        m_lotteryBigPrize.showBigPrizeResult(m_rewardData.rewardGrade, temp);
    }

    /// <summary>
    /// Clears the result flags, destroys the popup and the reward effect, and stops the result
    /// sounds and the big-prize effect.
    /// </summary>
    private void destoryScrapeLotteryResultSurface( GameObject objplane )
    {
        m_isAppearResultOne = false;
        m_isShowResult = false;
        if (null != objplane)
        {
            Destroy( objplane );
            objplane = null;
        }

        if (null != m_rewardEffectAni)
        {
            Destroy(m_rewardEffectAni);
            m_rewardEffectAni = null;
        }

        if( AudioManager.instance.IsPlaying( "gglgao.ogg", false ) )
        {
            AudioManager.instance.StopAudio( "gglgao.ogg", 0 );
        }

        if( AudioManager.instance.IsPlaying( "ggldi.ogg", false ) )
        {
            AudioManager.instance.StopAudio( "ggldi.ogg", 0 );
        }

        if (AudioManager.instance.IsPlaying("love.ogg", false))
        {
           AudioManager.instance.StopAudio("love.ogg", 0);
        }

        m_lotteryBigPrize.destoryBigPrizeEffect();
    }

    /// <summary>
    /// Maps an animal id to its sprite name in the head atlas, and an unknown id to an empty name;
    /// ids 12 and 102 share one sprite.
    /// </summary>
    private string checkNameFromAnimalId( int id )
    {
        string animalName = string.Empty;
        switch( id )
        {
            case 1:  animalName = "goldMouse";		            break;
            case 2:  animalName = "ox";			                break;
            case 3:  animalName = "tiger";		                break;
            case 4:  animalName = "hare";		                break;
            case 5:  animalName = "dragon";		                break;
            case 6:  animalName = "snake";		                break;
            case 7:  animalName = "horse";		                break;
            case 8:  animalName = "goat";		                break;
            case 9:  animalName = "monkey";		                break;
            case 10: animalName = "chicken";	                break;
            case 11: animalName = "dog";		                break;
            case 12: animalName = "pig";		                break;
			case 13: animalName = "fox";		                break;
			case 14: animalName = "coon";		                break;
			case 15: animalName = "panther";		             break;
			case 100: animalName = "smallLion";		            break;
			case 101: animalName = "bigLion";		             break;
			case 102: animalName = "pig";		                 break;
			case 103: animalName = "goldHorse";		             break;
			case 200:animalName = "orang";
                break;
        }

        return animalName;
    }

    /// <summary>
    /// Maps the server grade: 0 is NOREREWARD, 1 to 5 SMALL, 6 GENERAL, 7 BEST and 8 RUHUA37; any
    /// other value falls back to SMALL.
    /// </summary>
    private RewardType assessPrizeGrade( int bonusId )
    {
        RewardType rewardtype = RewardType.SMALL;

        switch( bonusId )
        {
            // 未中奖
            case 0:
                rewardtype = RewardType.NOREREWARD;
                break;

            // 小奖
            case 1:
			case 5:
			case 3:
			case 2:
			case 4:
                rewardtype = RewardType.SMALL;
                break;

            // 中奖
            case 6:
                rewardtype = RewardType.GENERAL;
                break;

            // 大奖
            case 7:
                rewardtype = RewardType.BEST;
                break;
			
			case 8:
				rewardtype = RewardType.RUHUA37;
				break;
        }

        return rewardtype;
    }

    /// <summary>
    /// Marks the result on the ticket: the factor label, a big highlight on the target head, and,
    /// when at least one animal matched, small highlights on the shown heads. It needs receiveAfter
    /// to have filled m_animalSpriteDic first.
    /// </summary>
    private void lightPrizeAnimalHead(RewardData rewardData)
    {
        if( null == rewardData.showAnimalIds || m_animalSpriteDic.Count == 0 )
        {
            Debug.LogError( "Error : Array(showAnimalIds) is NULL ! ---TL" );
            return;
        }

        if( null == m_animalSpriteDic || m_animalSpriteDic.Count == 0 )
        {
            Debug.LogError( "Error : m_animalSpriteDic hava no Data ! ---TL" );
            return;
        }

        GameObject label = NGUIComponentFactory.createLabel( m_lotteryTicketAreaPlane, "Label", GlobalFont.font, new Vector3( -61.0f, -18.0f, -0.5f ), 0, UIWidget.Pivot.Center, 15, 0xff00ff00, UILabel.Effect.None, 0xff484848, true );
        UILabel labelMono = label.GetComponent< UILabel >();
        string str = "X" + m_rewardData.rewardFactor;
        // For target animal 200 the factor label is left empty.
        if( m_rewardData.aimAnimalId == 200 )
        {
            str = string.Empty;
        }
        labelMono.text = str;
        m_lightSpriteList.Add( label );

        createLightSprite( m_animalSpriteDic[ 0 ].transform.localPosition, "lightBig1", new Vector3( 52.0f, 52.0f, 1.0f ) );

        // With no matching animals, only the label and the target highlight are shown.
        if( m_rewardData.rewardEqualNums <= 0 )
        {
            return;
        }

        int i = 0;
        for( i = 0; i < 6; ++i )
        {
            // Id 15, and id 103 unless the target is 200, always get the lightB1 highlight; a head
            // can get both this highlight and the lightS1 one below.
            if( rewardData.showAnimalIds[ i ] == 15 || 
                ( ( rewardData.showAnimalIds[ i ] == 103 && rewardData.aimAnimalId != 200 ) ) )
            {
                createLightSprite( m_animalSpriteDic[ i + 1 ].transform.localPosition, "lightB1", new Vector3( 43.0f, 43.0f, 1.0f ) );
            }

            if( rewardData.aimAnimalId==rewardData.showAnimalIds[ i ])
            {
                createLightSprite( m_animalSpriteDic[ i + 1 ].transform.localPosition, "lightS1", new Vector3( 43.0f, 43.0f, 1.0f ) );
            }
        }
    }

    /// <summary>
    /// Adds a highlight 0.5 units in front of the head that pulses between alpha 1 and 0.5; it is
    /// tracked in m_lightSpriteList so it can be destroyed later.
    /// </summary>
    private void createLightSprite( Vector3 pos, string spriteName, Vector3 scale )
    {
        GameObject lightSprite = NGUIComponentFactory.createSprite<UISprite>( m_lotteryTicketAreaPlane, "light(" + spriteName + ")", m_lotteryTicketAtlas, spriteName, scale,
            new Vector3( pos.x, pos.y, pos.z - 0.5f ), UIWidget.Pivot.Center, false );
        TweenAlpha tempTweenAlpha = lightSprite.AddComponent< TweenAlpha >();
        tempTweenAlpha.from = 1.0f;
        tempTweenAlpha.to = 0.5f;
        tempTweenAlpha.duration = 0.5f;
        tempTweenAlpha.onFinished = _OnFinishedLotMaskTweenAlpha;
        m_lightSpriteList.Add( lightSprite );
    }

    /// <summary>
    /// Makes the highlight pulse for as long as it exists, by swapping from and to and replaying
    /// after each half-second run; only destoryLightSprite stops it.
    /// </summary>
    void _OnFinishedLotMaskTweenAlpha( UITweener tween )
    {
        TweenAlpha temp = tween as TweenAlpha;
        if( null == temp )
        {
            return;
        }

        if( temp.from == 1.0f )
        {
            temp.from = 0.5f;
            temp.to = 1.0f;
        }
        else
        {
            temp.from = 1.0f;
            temp.to = 0.5f;
        }
        temp.Reset();
        temp.Play(true);
    }

    /// <summary>
    /// Destroys every highlight and label made for the last draw and empties the list.
    /// </summary>
    private void destoryLightSprite()
    {
        if( null == m_lightSpriteList || m_lightSpriteList.Count == 0 )
        {
            return;
        }

        foreach( GameObject temp in m_lightSpriteList )
        {
            Destroy( temp );
        }

        m_lightSpriteList.Clear();
    }

    /// <summary>
    /// Marks a scrape as running and sends the draw request. The answer comes back through
    /// receiveMessageFromServers and then receiveAfter, which are called from outside.
    /// </summary>
    private void askMessageFromServers()
    {
		m_isScrapeing = true;
        IRemoteConnection conn = GameKernalObjects.remoteConnection;
        IPCPackageWritter pkgWriter = new IPCPackageWritter( (int)MessageCode.PCNGM_MAIN_USER_INFO, (int)MessageCode.PCNSUB_GETBOUNTY );
        conn.sendRemotePackage( pkgWriter );
    }

    /// <summary>
    /// Stores one draw. With Quans equal to 1, Bonus counts as rewardQuan and money is zero;
    /// otherwise it counts as rewardMoney. showAnimalIds must hold at least six entries, because
    /// receiveAfter and lightPrizeAnimalHead read indexes 0 to 5.
    /// </summary>
    public void receiveMessageFromServers( int bonusGrade, float bonusFactor, int Bonus, int Quans, int numOfAnimal, int aimAnimalId, int[] showAnimalIds )
    {
        m_isCanAskMessage = false;

        m_rewardData.rewardGrade = assessPrizeGrade( bonusGrade );
        m_rewardData.rewardFactor = bonusFactor;

        if (Quans == 1)
        {
            m_rewardData.rewardMoney = 0;
            m_rewardData.rewardQuan = Bonus;
        }
        else
        {
            m_rewardData.rewardQuan = 0;
            m_rewardData.rewardMoney = Bonus;
        }

        m_rewardData.rewardEqualNums = numOfAnimal;      
        m_rewardData.aimAnimalId = aimAnimalId;
        m_rewardData.showAnimalIds = showAnimalIds;

        if( m_rewardData.rewardEqualNums > 0 )
        {
            // rewardTimes counts the draws that matched at least one animal.
            m_rewardData.rewardTimes++;
        }

        // Each draw's product is truncated before it is added: two draws of 333 x 1.5 add 499
        // each, for a total of 998.
        m_rewardData.rewardTotalMoney += (uint) ( m_rewardData.rewardMoney * m_rewardData.rewardFactor );
        m_rewardData.rewardTotalQuan += (uint)m_rewardData.rewardQuan;
    }

    /// <summary>
    /// Rebuilds the ticket face for the stored draw, then continues by state. A manual scrape opens
    /// the scratch layer and an auto single scrape animates. A run either animates through
    /// waitForScrapeEnd, or, while m_isEntryHandsel is set, skips the animation, counts the draw
    /// and flags the next request.
    /// </summary>
    public void receiveAfter()
    {
        destroyLotteryScrapeAreaPlane();
        if( null == m_lotteryTicketAreaPlane )
        {
            m_lotteryTicketAreaPlane = NGUIComponentFactory.createPanel( m_LotteryTicketMainPlane, "lotteryTicketScrapeArea(panel)", new Vector3( 0.0f, 9.5f, -2.0f ), false );
        }

        Vector3 vector3 = new Vector3( -10.0f, 31.0f, 0.0f );

        m_animalSpriteDic.Clear();
        
        //createlogo
		string animalLogoName = string.Empty;
		animalLogoName = checkNameFromAnimalId(m_rewardData.aimAnimalId);
        GameObject animalsSprite0 = NGUIComponentFactory.createSprite<UISprite>( m_lotteryTicketAreaPlane, "name " + animalLogoName, m_animalHeadAtlas,
                                                                                    animalLogoName, new Vector3( 40.0f, 40.0f, 1.0f ),
                                                                                    new Vector3( -62.0f, 11.0f, 0.0f ), UIWidget.Pivot.Center, false );
        m_animalSpriteDic.Add( 0, animalsSprite0 );

        //创建动物
		for( int i = 0; i < 6; ++i )
        {
            animalLogoName = checkNameFromAnimalId( m_rewardData.showAnimalIds[ i ] );

            // Six heads in a 3 by 2 grid, 37 units apart, from (-10, 31); index 4 sits in column
            // 1, row 1, at (27, -6).
            GameObject animalsSprite =  NGUIComponentFactory.createSprite<UISprite>( m_lotteryTicketAreaPlane, "name " + animalLogoName, m_animalHeadAtlas, animalLogoName,
                new Vector3( 35.0f, 35.0f, 1.0f ), new Vector3( vector3.x + 37.0f * ( i % 3 ), vector3.y - 37.0f * ( i / 3 ), vector3.z ), UIWidget.Pivot.Center, false );

            m_animalSpriteDic.Add( i + 1, animalsSprite );
        }

        switch( m_scrapeLotteryState )
        {
            case ScrapeLotteryState.MANUALSCRAPEONE:
                m_manualOperation.Open();
                break;

            case ScrapeLotteryState.AUTOSCRAPEONE:
                StartCoroutine( "waitForTimeONE" );
                break;

            case ScrapeLotteryState.AUTOSCRAPETENS:
            case ScrapeLotteryState.AUTOSCRAPEHUNDRED:
                // Nothing is shown while LoadHandselGame.s_IsEnable is set, so the draw is counted
                // and reported at once and repeatAsk fetches the next one.
                if( m_isEntryHandsel )
                {
                    m_isCanAskMessage = true;
                    m_surplusTimes--;
                    showSurplusTimes();

                    // After the last draw no further request is flagged; disposeHandselCondition
                    // shows the summary once the flag drops.
                    if (m_surplusTimes <= 0)
                    {
                        m_isCanAskMessage = false;
                    }

                    reportScrapeEnd();
                }
                else
                {
                    StartCoroutine("waitForScrapeEnd");
                    break;
                }
                break;
        }
    }

    /// <summary>
    /// Tells the server that the current draw has been shown.
    /// </summary>
    private void reportScrapeEnd()
    {
        IRemoteConnection conn = GameKernalObjects.remoteConnection;
        IPCPackageWritter pkgWriter = new IPCPackageWritter((int)MessageCode.PCNGM_MAIN_USER_INFO, (int)MessageCode.PCNSUB_GETBOUNTY_END);
        conn.sendRemotePackage(pkgWriter);
    }

    /// <summary>
    /// Auto single scrape: plays the animation, then shows the result, unless m_isEntryHandsel is
    /// set; in that case disposeHandselCondition calls appearResult later.
    /// </summary>
    IEnumerator waitForTimeONE()
    {
		yield return StartCoroutine( "commScrapeAction" );
        if (!m_isEntryHandsel)
        {
            StartCoroutine("appearResult");
        }
    }

    /// <summary>
    /// One visible draw of a run. It counts the draw, animates, highlights, reports and shows the
    /// popup for 4 s on GENERAL, BEST or RUHUA37 and 1 s otherwise, then flags the next request.
    /// </summary>
    IEnumerator waitForScrapeEnd()
    {
        // Decremented before animating, so the counter shows the draws left after this one: 10
        // becomes 9 on the first draw.
        m_surplusTimes--;
        showSurplusTimes();
		yield return StartCoroutine( "commScrapeAction" );
        lightPrizeAnimalHead(m_rewardData);
        reportScrapeEnd();
        createResultSurface();
        if (m_rewardData.rewardGrade == RewardType.GENERAL ||
            m_rewardData.rewardGrade == RewardType.BEST || m_rewardData.rewardGrade == RewardType.RUHUA37)
        {
            yield return new WaitForSeconds(4.0f);
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
        }

        destoryScrapeLotteryResultSurface( m_lotteryResultPlane );
        m_isCanAskMessage = true;

        // After the last draw the flag is cleared again and the summary follows, unless
        // m_isEntryHandsel defers it.
        if( m_surplusTimes <= 0 )
        {
            m_isCanAskMessage = false;
            if (!m_isEntryHandsel)
            {
                StartCoroutine("appearResult");
            }
        }
    }

    /// <summary>
    /// Writes the remaining-draw count onto the button of the running run type; other states write
    /// nothing.
    /// </summary>
    private void showSurplusTimes()
    {
        switch(m_scrapeLotteryState)
        {
            case ScrapeLotteryState.AUTOSCRAPETENS:
                m_surplusOfTen.text = m_surplusTimes.ToString();
                break;
            case ScrapeLotteryState.AUTOSCRAPEHUNDRED:
                m_surplusOfHundred.text = m_surplusTimes.ToString();
                break;
        }
    }

    /// <summary>
    /// Shared scrape animation. It makes the scratch layer transparent and loops the scratch sound,
    /// then plays a 10-frame animation for 0.6 s in hundred runs or a 21-frame one for 1 s
    /// otherwise; destroyAnimation stops both the animation and the sound.
    /// </summary>
    IEnumerator commScrapeAction()
    {
        m_manualOperation.ChangeTransparent();
		AudioManager.instance.PlayAudio( "ggk.ogg", 0, true, 0, false );
        if( m_scrapeLotteryState == ScrapeLotteryState.AUTOSCRAPEHUNDRED )
        {
            createAnimation( m_LotteryTicketMainPlane,
                            m_lotteryHandredAniAtlas, ref m_lotteryScrapeAni, 10, 1.0f, "handredAni01",
                new Vector3( -10.0f, 7.0f, -3.0f ), new Vector3( 255.0f, 192.0f, 1.0f ) );

            yield return new WaitForSeconds(0.6f);
        }
        else
        {
            createAnimation( m_LotteryTicketMainPlane,
                 m_animalScrapeAtlas, ref m_lotteryScrapeAni, 21, 1.0f, "Z01",
                             new Vector3( 0.0f, 8.5f, -3.0f ), new Vector3( 193.0f, 137.0f, 1.0f ) );

            yield return new WaitForSeconds(1.0f);
        }
		
        destroyAnimation( ref m_lotteryScrapeAni );
    }

    /// <summary>
    /// 创建序列帧动画(无自动销毁功能)
    /// </summary>
    /// <param name="parant">动画所在的父节点</param>
    /// <param name="aniAtlas">动画存放的图集</param>
    /// <param name="aniObj">动画对象(如果没有该对象传递null对象进来,否则会delete掉该对象)</param>
    /// <param name="frames">所有动画帧数</param>
    private void createAnimation(GameObject parant, UIAtlas aniAtlas, ref GameObject aniObj,
                                        int frames, float times, string firstSpriteName, Vector3 position, Vector3 scale, bool isloop = false)
    {
        // Any animation already in aniObj is destroyed first, so one field never holds two live
        // animations.
        if (null != aniObj)
        {
            Destroy( aniObj );
            aniObj = null;
        }

        // Frames divided by times, rounded up: 21 frames with times 2.0 gives 10.5 + 1 = 11.5,
        // cast to 11. Every call here passes 1.0, so the frame count stays unchanged.
        int iframe = (int)( frames % times == 0 ? frames / times : ( frames / times ) + 1 );
        aniObj = NGUIComponentFactory.createSpriteAni( parant, firstSpriteName,
                                                        scale, position, aniAtlas, iframe, isloop, UIWidget.Pivot.Center, true );
    }

    /// <summary>
    /// 销毁动画
    /// </summary>
    /// <param name="aniObj">动画对象</param>
    private void destroyAnimation( ref GameObject aniObj )
    {
        if (null != aniObj)
        {
            Destroy( aniObj );
            aniObj = null;
        }

        // Also stops the looping scratch sound started by commScrapeAction.
        if( AudioManager.instance.IsPlaying( "ggk.ogg", false ) )
        {
            AudioManager.instance.StopAudio( "ggk.ogg", 0 );
        }
    }

    private void destroyLotteryScrapeAreaPlane()
    {
        if (null != m_lotteryTicketAreaPlane)
        {
            Destroy(m_lotteryTicketAreaPlane);
            m_lotteryTicketAreaPlane = null;
        }
    }

    /// <summary>
    /// Sends the single-scrape request directly and clears the request flag that the caller set.
    /// </summary>
    private void createScrapeOneBehaviour()
    {
        askMessageFromServers();
        m_isCanAskMessage = false;
    }

    private void createLotteryHistoryWindow()
    {
        m_ltHistoryWnd = NGUIComponentFactory.createPanel( m_topLotteryTicketPlane, "lotteryHistoryWindow", new Vector3( 0.0f, 0.0f, 2.0f ), true ).AddComponent< LotteryTicketHistory_mono >();
    }

    /// <summary>
    /// Open or close request: 0 asks to close an open feature and 1 to open a closed one. It is
    /// ignored while another request is pending or when the feature is already in the requested
    /// state.
    /// </summary>
    public void getLotteryToggle( int toggle )
    {
        switch( toggle )
        {
            case 0:
                if ( m_toggle == LotteyToggleState.POINTLESS && m_scrapeLotteryState != ScrapeLotteryState.MAINTAIN)
                {
                    m_toggle = LotteyToggleState.WAITCLOSE;
                }
                break;
            case 1:
                if (m_toggle == LotteyToggleState.POINTLESS && m_scrapeLotteryState == ScrapeLotteryState.MAINTAIN)
                {
                    m_toggle = LotteyToggleState.OPEN;
                }
                break;
        }
    }

    /// <summary>
    /// Shows a popup with the bonus after reconnecting. An isCrystal of 0 uses the common22 digits
    /// used for money amounts; otherwise it uses the common33 digits used for rewardQuan.
    /// m_isReLink stays true until the popup's close button is clicked.
    /// </summary>
    public void lotteryAgainLink( int bonus, int isCrystal )
    {
        m_isReLink = true;
        GameObject tempDeclarePlane = NGUIComponentFactory.createPanel( m_topLotteryTicketPlane, "LotteryDeclare(panel)", new Vector3( 0.0f, 140.0f, -0.0f ), false );
        string temp = "common33";
        if (isCrystal == 0)
        {
            temp = "common22";
        }

        ShowNumResult.instance.createNumSprite(tempDeclarePlane, m_lotteryTicketAtlas, bonus.ToString(), temp, new Vector3(20, -28, -1), new Vector3(14, 25, 1), "b");
        NGUIComponentFactory.createSprite<UISprite>( tempDeclarePlane,
                                "lostline(sprite)", m_lotteryTicketAtlas,
                                "lostline", new Vector3( 0.0f, 0.0f, 0.0f ),
                                UIWidget.Pivot.Center, true );
        UIAtlas atlasbtn = SpriteAtlasManager.instance.getAtlas(ISingleSpriteAtlas.ATLAS_IDs.UI_LIGHT01);
        NGUIComponentFactory.createButton( tempDeclarePlane, "btnClose(btn)", atlasbtn, "btnClose", new Vector3( 29.0f, 30.0f, 1.0f ), new Vector3( 130.0f, -26.0f, -0.1f ), true ).AddComponent< ButtonBaseBehaviour_mono >().clickHander =
            ( GameObject target ) =>
            {
                m_isReLink = false;
                Destroy( tempDeclarePlane );
                tempDeclarePlane = null;
            };
    }

    /// <summary>
    /// Applies toggle requests. WAITCLOSE only shows the will-close tip, once; COLSE is set later
    /// by createTips or restoreLottetyState. COLSE slides the panel away if it is open and idle and
    /// then sets MAINTAIN, and OPEN sets ENABLESCRAPE.
    /// </summary>
    private void toggleLotteryFunction()
    {
        switch (m_toggle)
        {
            case LotteyToggleState.WAITCLOSE:
                if (m_isShowWillCloseTip && !m_isTheSameTips)
                {
                    m_isShowWillCloseTip = false;
                    m_tip = TipType.TIPWILLCLOSE;
                    StartCoroutine("createTips", "willClose");
                }
                break;
            case LotteyToggleState.COLSE:
                m_toggle = LotteyToggleState.POINTLESS;
                if (m_mainSurfaceOpen && m_scrapeLotteryState == ScrapeLotteryState.ENABLESCRAPE)
                {
                    apperNextTopPlane();
                }
                // Set after the slide check, because the slide should only happen from
                // ENABLESCRAPE.
                m_scrapeLotteryState = ScrapeLotteryState.MAINTAIN;
                m_isShowWillCloseTip = true;
                break;
            case LotteyToggleState.OPEN:
                m_isShowWillCloseTip = true;
                m_toggle = LotteyToggleState.POINTLESS;
                m_scrapeLotteryState = ScrapeLotteryState.ENABLESCRAPE;
                break;
        }
    }

    /// <summary>
    /// Non-short-circuit OR of three static flags: true while the scrape area is held down, the
    /// help panel is open, or the reconnect popup is open.
    /// </summary>
    public static bool IsRunning()
    {
        return m_isMouseDown | m_isDeclareSurface | m_isReLink;
    }

    /// <summary>
    /// Only ten-draw runs count; a hundred-draw run returns false.
    /// </summary>
    public static bool IsTenScrape()
    {
        return m_scrapeLotteryState == ScrapeLotteryState.AUTOSCRAPETENS;
    }

    /// <summary>
    /// Finishes a manual scrape that is left untouched. In any other state, or once the player
    /// scratches, the layer turns transparent or m_isEntryHandsel is set, the countdown is
    /// cancelled and reset. Otherwise, 5 s after arming the label shows 4s, then 3s, 2s, 1s and 0s
    /// a second apart, and at 10 s the scrape is finished.
    /// </summary>
    private void scrapeOneCostTime()
    {
        if( null == m_manualOperation )
        {
            return;
        }

        if( m_scrapeLotteryState != ScrapeLotteryState.MANUALSCRAPEONE
            || m_manualOperation.IsScratch() || m_manualOperation.IsmTransparent() || m_isEntryHandsel )
        {
            if( IsInvoking( "createSurplusTimeTips" ) )
            {
                CancelInvoke( "createSurplusTimeTips" );
            }
            m_toggleInvoking = true;
            m_surplusSecond = 4;
            m_surplusSecondTip.text = string.Empty;

            if( IsInvoking( "createSurplusTimeTips" ) )
            {
                CancelInvoke( "createSurplusTimeTips" );
            }

            return;
        }
        else
        {
            // m_toggleInvoking keeps Update from scheduling the countdown again on every frame.
            if( m_toggleInvoking  )
            {
                m_toggleInvoking = false;
                InvokeRepeating( "createSurplusTimeTips", 5.0f, 1.0f );
            }
        }
    }

    /// <summary>
    /// Each tick shows the counter and decrements it. Once it is below zero, the repeat stops, the
    /// counter goes back to 4 and the scratch layer is finished.
    /// </summary>
    private void createSurplusTimeTips()
    {
        if( m_surplusSecond >= 0 )
        {
            m_surplusSecondTip.text = m_surplusSecond.ToString() + "s";
            m_surplusSecond--;
        }
        else
        {
            CancelInvoke("createSurplusTimeTips");
            m_surplusSecond = 4;
            m_manualOperation.Finished();
        }
    }

    /// <summary>
    /// Creates the guide once, and only for players below the level limit. If no local player is
    /// found, the previous m_wRank decides.
    /// </summary>
    private void createLotteryTicketGuide()
    {
        if (isLoadGuide)
        {
            return;
        }
        var player = GameStatics.instance.getLocalPlayer();
        if (player != null)
        {
            m_wRank = LevelConstraint.instance.getLevelByExp(player.gameExp);
        }
        if (m_wRank < wRankLimit)
        {
            m_lotteryGuide = NGUIComponentFactory.createPanel( m_LotteryNextTopPlane, "lotteryGuide(plane)",
                                                                new Vector3( 0.0f, 0.0f, -5.0f ), false ).AddComponent< LotteryTicketGuide >();
            isLoadGuide = true;
        }
    }

    /// <summary>
    /// Creates the big-prize display on the top panel; createResultScrapeDetail and
    /// destoryScrapeLotteryResultSurface call it for every result.
    /// </summary>
    private void createLotteryTicketBigPrize()
    {
        m_lotteryBigPrize = NGUIComponentFactory.createPanel( m_topLotteryTicketPlane, "LotteryBigPrize(plane)", new Vector3( 0.0f, 75.0f, -200.0f ), true ).AddComponent<LotteryTicketBigPrizeDisplay_mono>();
        if( null == m_lotteryBigPrize )
        {
            Debug.LogError( "Error : m_lotteryBigPrize is null" );
        }
    }
}
