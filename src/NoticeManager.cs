/*
 * Singleton that shows a scrolling notice bar, an update window and a reminder window in NGUI.
 * ShowMessage gives the bar one message at a time and queues the rest as commands. Update, driven
 * by Time.deltaTime, frees the bar after 20 seconds and then runs the next queued command or hides
 * the bar. In rooms with cellScore up to 10, Update also pushes one of five tips through
 * ShowMessage every 180 seconds, in turn. The bar and the windows are built only when both atlases
 * can be fetched, and each window stops firing until it is closed.
 */
using UnityEngine;

public class NoticeManager
{
    #region consts
    /// <summary>
    /// 公告面板滚动持续时间。
    /// </summary>
    private const float DURATION_TIME = 20f;
    #endregion
    /// <summary>
    /// 体验房提示滚动公告时间。
    /// </summary>
    private const float TIPS_DURATION_TIME = 180f;
    /// <summary>
    /// 通用图集。
    /// </summary>
    private UIAtlas m_commonAtlas;
    /// <summary>
    /// 版本更新图集。
    /// </summary>
    private UIAtlas m_funAtlas;
    /// <summary>
    /// 更新窗口。
    /// </summary>
    private GameObject m_updateWindow;
    /// <summary>
    /// 温馨提示窗口。
    /// </summary>
    private GameObject m_becarefulWin;
    /// <summary>
    /// 公告面板。
    /// </summary>
    private GameObject m_noticeBoard;
    /// <summary>
    /// 消息标签。
    /// </summary>
    private UILabel m_msgLabel;
    /// <summary>
    /// 消息队列。
    /// </summary>
    private RequestQueue m_msgQueue;
    /// <summary>
    /// 空闲状态。
    /// </summary>
    private bool m_isIdle;
    /// <summary>
    /// 运行时间。
    /// </summary>
    private float m_runTime;
    /// <summary>
    /// 插值动画。
    /// </summary>
    private TweenPosition m_tweenPos;
    /// <summary>
    /// 体验房提示计数时间。
    /// </summary>
    private float m_tipsCountTime;
    /// <summary>
    /// 体验房提示索引。
    /// </summary>
    private int m_tipsIndex;
    /// <summary>
    /// 体验房提示语。
    /// </summary>
    private string[] m_cellScore10Tips = { 
        "【提示】体验房每日购买代币数量最多为{0}枚,2000倍以上房间可无限畅玩！",
        "【提示】2000倍以上房间开启狐狸宝藏,最高可获得300万奖券！",
        "【提示】2000倍以上房间开启boss模式,飞天猪、大魔术师等,惊喜无限！",
        "【提示】2000倍以上房间内圈彩金大奖开启60%,30%总彩金大奖,3600万奖券等您拿！",
        "【提示】2000倍以上房间,抽奖转盘进内圈几率翻倍！"
    };

    /// <summary>
    /// 消息指令
    /// </summary>
    private class MessageCmd : IRequestCommand
    {
        private string m_msg;

        public MessageCmd(string msg)
        {
            m_msg = msg;
        }

        /// <summary>
        /// Passes the queued text back through the singleton's ShowMessage, which shows it if the
        /// bar is idle and otherwise queues it again.
        /// </summary>
        public void exec()
        {
            instance.ShowMessage(m_msg);
        }
    }

    #region singleton
    /// <summary>
    /// Set once in the static constructor and read through instance.
    /// </summary>
    private static readonly NoticeManager s_instance;
    private static readonly byte[] c_staticLocker = new byte[0];

    /// <summary>
    /// Starts idle, with an empty queue and both timers at zero; the UI objects are built later, on
    /// demand.
    /// </summary>
    private NoticeManager()
    {
        m_msgQueue = new RequestQueue();
        m_isIdle = true;
        m_runTime = 0;
        m_runTime = 0f;
        m_tipsCountTime = 0f;
        m_tipsIndex = 0;
    }

    static NoticeManager()
    {
        if (s_instance == null)
        {
            lock (c_staticLocker)
            {
                if (s_instance == null)
                {
                    s_instance = new NoticeManager();
                }
            }
        }
    }
    #endregion

    #region public
    /// <summary>
    /// 显示更新窗口。
    /// </summary>
    public void ShowUpdateWindw()
    {
        // Fetches both atlases first; if either is missing, no window is built and the call does
        // nothing.
        if (!isResReady()) { return; }

        // An open window is not built twice. Closing destroys it, and Unity then compares it equal
        // to null, so a later call builds it again.
        if (m_updateWindow == null)
        {
            createUpdateWindow();
        }
    }

    /// <summary>
    /// 显示温馨提示窗口。
    /// </summary>
    public void ShowBecarefulWindow()
    {
        if (!isResReady()) { return; }
        if (m_becarefulWin == null)
        {
            createBecareFulWindow();
        }
    }

    /// <summary>
    /// 显示滚动文本。
    /// </summary>
    /// <param name="msg">滚动文本</param>
    public void ShowMessage(string msg)
    {
        // Only an idle bar takes a message at once; a busy bar queues it until Update ends the
        // current 20-second slot.
        if (m_isIdle)
        {
            m_isIdle = false;
            if (m_noticeBoard == null)
            {
                createNoticeBoard();
            }
            else
            {
                SetNoticeActive(true);
            }
            // If createNoticeBoard returned early because an atlas was missing, the message waits
            // in the queue and is tried again when the timer ends.
            if (m_tweenPos == null)
            {
                m_msgQueue.addRequest(new NoticeManager.MessageCmd(msg));
                return;
            }
            // Each restart slides the label again from x = Screen.width / 2 to x 0 over 8 seconds,
            // inside the 20-second slot.
            m_tweenPos.Reset();
            m_tweenPos.Play(true);
            m_msgLabel.text = msg;
        }
        else
        {
            m_msgQueue.addRequest(new NoticeManager.MessageCmd(msg));
        }
    }

    /// <summary>
    /// 公告面板的更新方法。
    /// </summary>
    public void Update()
    {
        // Tips are counted before the idle check, so they keep their 180-second rhythm while
        // messages are running.
        cellScore10TipsUpdate();
        if (m_isIdle) { return; }
        m_runTime += Time.deltaTime;
        // The bar is marked idle before the next command runs, so that command's ShowMessage takes
        // the bar instead of queuing again.
        if (m_runTime >= DURATION_TIME)
        {
            m_isIdle = true;
            m_runTime = 0f;
            if (!m_msgQueue.isEmpty())
            {
                m_msgQueue.doNextRequest();
            }
            else
            {
                // With nothing waiting, the bar is hidden but kept for reuse.
                SetNoticeActive(false);
            }
        }
    }

    /// <summary>
    /// 体验房，初始化炮弹购买的限制值。
    /// </summary>
    /// <param name="max">最大值。</param>
    public void SetNoviceBulletLimitMax(int max)
    {
        // Formats entry 0 in place, so only the first call fills the placeholder; later calls find
        // no {0} left and leave the text as it is.
        m_cellScore10Tips[0] = string.Format(m_cellScore10Tips[0], max);
    }
    #endregion

    #region private
    /// <summary>
    /// 体验房提示公告栏轮播更新。
    /// </summary>
    private void cellScore10TipsUpdate()
    {
        // Only rooms with cellScore 10 or below get tips.
        if (GameStatics.instance.cellScore > 10) { return; }
        m_tipsCountTime += Time.deltaTime;

        if (m_tipsCountTime >= TIPS_DURATION_TIME)
        {
            m_tipsCountTime = 0f;
            // Example: the fifth tip sets m_tipsIndex to 5, which wraps to 0, so the sixth tip,
            // 1080 seconds in, is entry 0 again.
            ShowMessage(m_cellScore10Tips[m_tipsIndex]);
            m_tipsIndex++;
            if (m_tipsIndex >= m_cellScore10Tips.Length)
            {
                m_tipsIndex = 0;
            }
        }
    }

    /// <summary>
    /// 创建更新窗口。
    /// </summary>
    private void createUpdateWindow()
    {
        // Firing is paused while the window is open; both buttons resume it and destroy the
        // window.
        WeaponManager.StopFire = true;
        m_updateWindow = NGUIComponentFactory.createPanel(GameObject.Find(nguiCameraName), "updateWinPanel", Vector3.zero);
        m_updateWindow.AddComponent<UIAnchor>();

        NGUIComponentFactory.createSprite<UISprite>(m_updateWindow, "updateWin", m_funAtlas, "updateWin", Vector3.zero);

        GameObject btnClose = NGUIComponentFactory.createButton(m_updateWindow, "btnClose", m_commonAtlas, "btnClose", new Vector3(26, 27, 1), new Vector3(141.1082f, 68.76638f, -1));

        ButtonBaseBehaviour_mono beh = btnClose.AddComponent<ButtonBaseBehaviour_mono>();
        beh.clickHander = (target) =>
        {
            WeaponManager.StopFire = false;
            GameObject.Destroy(m_updateWindow);
        };

        NGUIComponentFactory.createSprite<UISprite>(m_updateWindow, "updateTips", m_funAtlas, "updateTips", new Vector3(0, 69.43837f, -1));

        NGUIComponentFactory.createSprite<UISprite>(m_updateWindow, "updateText", m_funAtlas, "updateText", new Vector3(0, 0, -1));

        GameObject btnConfirm = NGUIComponentFactory.createButton(m_updateWindow, "btnConfirm", m_funAtlas, "confirmbutton", new Vector3(102, 42, 1), new Vector3(-5.703719f, -54.18325f, -1));
        btnConfirm.AddComponent<ButtonBaseBehaviour_mono>().clickHander = (target) =>
        {
            WeaponManager.StopFire = false;
            GameObject.Destroy(m_updateWindow);
        };
    }

    /// <summary>
    /// 创建温馨提示窗口。
    /// </summary>
    private void createBecareFulWindow()
    {
        // Same layout and firing pause as the update window, but the confirm button also quits the
        // game after closing.
        WeaponManager.StopFire = true;
        m_becarefulWin = NGUIComponentFactory.createPanel(GameObject.Find(nguiCameraName), "BecareFulPanel", new Vector3(0f, 0f, 0f));
        m_becarefulWin.AddComponent<UIAnchor>();

        NGUIComponentFactory.createSprite<UISprite>(m_becarefulWin, "updateWin", m_funAtlas, "updateWin", Vector3.zero);

        GameObject btnClose = NGUIComponentFactory.createButton(m_becarefulWin, "btnClose", m_commonAtlas, "btnClose", new Vector3(26, 27, 1), new Vector3(141.1082f, 68.76638f, -1));

        ButtonBaseBehaviour_mono beh = btnClose.AddComponent<ButtonBaseBehaviour_mono>();
        beh.clickHander = (target) =>
        {
            WeaponManager.StopFire = false;
            GameObject.Destroy(m_becarefulWin);
        };
        NGUIComponentFactory.createSprite<UISprite>(m_becarefulWin, "becareful", m_funAtlas, "becareful", new Vector3(0, 69.43837f, -1));

        NGUIComponentFactory.createSprite<UISprite>(m_becarefulWin, "becarefulText", m_funAtlas, "becarefulText", new Vector3(0, 0, -1));

        GameObject btnConfirm = NGUIComponentFactory.createButton(m_becarefulWin, "outgamebutton", m_funAtlas, "outgamebutton", new Vector3(102, 42, 1), new Vector3(-5.703719f, -54.18325f, -1));
        btnConfirm.AddComponent<ButtonBaseBehaviour_mono>().clickHander = (target) =>
        {
            WeaponManager.StopFire = false;
            GameObject.Destroy(m_becarefulWin);
            GameLogicUtil.QuitGame(true);
        };
    }

    /// <summary>
    /// 初始化资源。
    /// </summary>
    /// <returns></returns>
    private bool isResReady()
    {
        // The atlases are fetched on every call, so ones loaded later are picked up on the next
        // attempt.
        m_commonAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Common);
        m_funAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        if (m_commonAtlas == null || m_funAtlas == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 创建公告面板。
    /// </summary>
    private void createNoticeBoard()
    {
        // Without atlases the bar, label and tween stay null, which ShowMessage checks before
        // playing.
        if (!isResReady()) { return; }

        m_noticeBoard = NGUIComponentFactory.createPanel(GameObject.Find(nguiCameraName), "noticePanel", new Vector3(0, 0, 3));

        m_noticeBoard.AddComponent<UIAnchor>().side = UIAnchor.Side.Top;
        NGUIComponentFactory.createSprite<UISprite>(m_noticeBoard, "noticeBoard", m_funAtlas, "noticeBoard", new Vector3(0, -14.04102f, 4));

        m_msgLabel = NGUIComponentFactory.createLabel(m_noticeBoard, "msgLabel", GlobalFont.font,
            new Vector3(0, -14.04102f, 3), 0, UIWidget.Pivot.Center, 20, 0xffffffff).GetComponent<UILabel>();

        m_tweenPos = m_msgLabel.gameObject.AddComponent<TweenPosition>();
        // Starts half a screen width right of centre and ends at x 0 after 8 seconds.
        m_tweenPos.from = new Vector3(Screen.width / 2, -14.04102f, 3);
        m_tweenPos.to = new Vector3(0f, -14.04102f, 3);
        m_tweenPos.duration = 8f;
        m_tweenPos.onFinishedAndDisabled = onFinishedTweenPos;
    }

    private void onFinishedTweenPos(UITweener tween)
    {

    }

    /// <summary>
    /// 设置公台面板的激活状态。
    /// </summary>
    /// <param name="active">激活状态值</param>
    private void SetNoticeActive(bool active)
    {
        // Does nothing before the bar exists.
        if (m_noticeBoard == null) { return; }
        m_noticeBoard.SetActive(active);
    }

    #endregion

    #region const value
    /// <summary>
    /// Name of the scene object that the bar and windows are parented to.
    /// </summary>
    private string nguiCameraName
    {
        get
        {
            return "NGUICamera";
        }
    }
    #endregion

    #region get-set
    /// <summary>
    /// Set up by the static constructor before first access.
    /// </summary>
    public static NoticeManager instance
    {
        get { return s_instance; }
    }
    #endregion
}
