/*
 * Drives the gem-combining bar in the left HUD panel. Start builds the gem counters, progress bar,
 * combine buttons, help window and a sliding rank list, and outside callers then report new gem
 * counts, a single gained gem or a combine bonus. changedDiamonds keeps the three counts and, by
 * tiers of 3, 9 and 18, decides whether each combine button shows as a dimmed animation or a
 * clickable button; Update swaps a finished animation for its button. A click sets m_isOpen and
 * sends a combine request, and the bonus display chain started by QuickCollectingBonus clears the
 * flag when its fade-out ends. The rank list is fetched with WWW, parsed from JSON by the nested
 * FoxDiamondRankData and shown as label rows in a clipped, draggable panel.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;
using System.Collections.Generic;

/// <summary>
///  快速宝石合成挂接脚本
/// </summary>
public class QuickCollectingBehaviour_mono : MonoBehaviour, IGameInfoSubscriber
{
    /// <summary>
    /// Each value is the count needed of every color, not only the color in its name, because
    /// requestMix and changedDiamonds compare all three counts against it.
    /// </summary>
    private enum QC_E//宝石合成所需对应颜色的宝石数量
    {
        /// <summary>
        /// Tier for the button at x 134.78, built by createBtn3Ani and createBtn3.
        /// </summary>
        RedDiamond = 3,
        /// <summary>
        /// Tier for the button at x 191.11, built by createBtn9Ani and createBtn9.
        /// </summary>
        GreenDiamond = 9,
        /// <summary>
        /// Top tier; with 3 colors it is also where 54 in changedDiamonds comes from (3 × 18).
        /// </summary>
        BlueDiamond = 18
    }
    //消除宝石合成Bar，记录红绿蓝宝石所有信息
    private GameObject m_quickColPanel;
    /// <summary>
    /// Defaults to 300 and is overwritten in gameInfoChanged for the known cell scores; it only
    /// feeds the two bonus labels.
    /// </summary>
    private int m_maxBonus = 300;
    /// <summary>
    /// The three counts are written only by changedDiamonds and read by requestMix to check a click
    /// before sending.
    /// </summary>
    private int m_curRedDid;
    private int m_curGreenDid;
    private int m_curBlueDid;
    private UIAtlas m_quickCollectingAtlas;
    private UILabel m_redDidLab;
    private UILabel m_greenDidLab;
    private UILabel m_blueDidLab;
    /// <summary>
    /// Set by QuickCollectingBonus just before showBonus, and read later by onFinishedBgMak once
    /// the mask fade-in ends.
    /// </summary>
    private int m_bonus; // 合成获得奖金

    private UISpriteAnimation m_btn3Ani;
    private UISpriteAnimation m_btn9Ani;
    private UISpriteAnimation m_btn18Ani;

    private UIAtlas m_btn3Atlas;
    private UIAtlas m_btn9Atlas;
    private UIAtlas m_btn18Atlas;

    //合成按钮有关变量
    private GameObject m_btn3Panel;
    private GameObject m_btn9Panel;
    private GameObject m_btn18Panel;

    private UISlider m_progressBar;  //三个数量完成进度条

    //当前获得大奖时相关属性
    private GameObject m_bonusPanel;
    private UILabel m_bgBonusLab;
    private UILabel m_helpBonusLab;

    /// <summary>
    /// Guards against overlapping combine requests: a button click sets it and only requestMix (on
    /// a failed check) or obFinishedFadeIn (after the bonus display) clears it.
    /// </summary>
    private bool m_isOpen;//是否正在合锁中
    private TweenColor m_tweenQcBgColor;

    //帮助信息
    GameObject m_helpPanel;

    private GameObject m_quickColBgPanel;

    //排行相关变量
    private string m_rankText;
    /// <summary>
    /// Reused across refreshes; each successful Parse replaces its record list.
    /// </summary>
    private FoxDiamondRankData m_rankData = new FoxDiamondRankData();
    /// <summary>
    /// Holds three labels per rank record (date, name, bonus) so createRankLab can destroy them all
    /// before rebuilding.
    /// </summary>
    private List<GameObject> m_rankLabsList = new List<GameObject>();

    private TweenAlpha m_bgTa;
    private GameObject m_scaleTextPanel;

    private ButtonBaseBehaviour_mono m_rankBtn;
    private GameObject m_rankPanel;
    private TweenPosition m_tweenPos;
    private TweenAlpha m_tweenAlpha;

    private UIPanel m_scrollPanel;
    private UIScrollBar m_vScroll;  // 垂直滚动条	
    /// <summary>
    /// True means the rank panel is slid in at x -5.61; false means it is out at x 178.31.
    /// </summary>
    private bool m_isHide = true; // 排行拉开的向左拉与右拉动作需要状态变量，默认为已经向左拉了

    //帮助
    private ButtonBaseBehaviour_mono m_helpBtn;

    private GameObject m_quickCollectingBg;
    private GameObject m_cellScore10Tips;

    public QuickCollectingBehaviour_mono()
    {
    }

    #region Observer mode

    /// <summary>
    /// On InitSceneRecieved it picks the bonus cap from the table's cell score and writes it to
    /// both bonus labels, so it expects Start to have already created those labels.
    /// </summary>
    public void gameInfoChanged(int chairID, GameInfoChangeTypeCode typCode, object param = null)
    {
        switch (typCode)
        {
            case GameInfoChangeTypeCode.InitSceneRecieved:

                // Cell scores other than the three listed leave m_maxBonus at its current value.
                switch (GameStatics.instance.cellScore)
                {
                    case 10000:
                        m_maxBonus = 300;
                        break;
                    case 2000:
                        m_maxBonus = 60;
                        break;
                    // Colliders are switched off on the background panel first and then switched
                    // back on for the rank and help buttons, so those two stay clickable; this
                    // cell score also gets the hover tip over the background.
                    case 10:
                        m_maxBonus = 300;
                        UnityUtils.SetCollider(m_quickColBgPanel, false);
                        UnityUtils.SetCollider(m_rankBtn.gameObject, true);
                        UnityUtils.SetCollider(m_helpBtn.gameObject, true);
                        createCellScore10Tips();
                        break;
                }
                m_bgBonusLab.text = m_maxBonus.ToString();
                m_helpBonusLab.text = m_maxBonus.ToString();
                break;
        }
    }

    #endregion

    #region Message Methods

    //合成奖励
    public void QuickCollectingBonus(int bonus)
    {
        // The amount is stored before showBonus because the digits are drawn later, in
        // onFinishedBgMak.
        m_bonus = bonus;
        showBonus();
    }

    //收集宝石数改变
    public void PlayerQuickCollectingChanged(int redDid, int greenDid, int blueDid)
    {
        // Counts come in as absolute totals, not deltas; changedDiamonds replaces the stored
        // values.
        changedDiamonds(redDid, greenDid, blueDid);
    }

    /// <summary>
    /// Plays a short gain effect over one gem icon; diamondType indexes the positions array, so 0,
    /// 1 and 2 map to the red, green and blue icon positions and any other value throws.
    /// </summary>
    public void ShowAddOneDid(int diamondType)
    {
        UnityEngine.Vector3[] vectors = new UnityEngine.Vector3[] 
        {
            new UnityEngine.Vector3(130.3687f,158.6526f,2.0f),
            new UnityEngine.Vector3(184.4222f,158.6526f,2.0f),
            new UnityEngine.Vector3(237.7736f,158.6526f,2.0f)
        };
        UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_QC_getDidAni);
        // The effect is parented to the background panel at the same x and y as the gem icon it
        // highlights.
        GameObject ani = NGUIComponentFactory.createSpriteAni(m_quickColBgPanel, "01", new Vector3(38f, 46f, 1.0f), vectors[diamondType], atlas, 6, false, UIWidget.Pivot.Center, true);

        // Destroyed after 2 seconds whatever state the animation is in.
        UnityEngine.Object.Destroy(ani, 2f);

        // The first-time tip is shown once: clearing the flag before Show keeps later gains from
        // showing it again.
        if (TipsConfig.instance.mFtQcTips)
        {
            TipsConfig.instance.mFtQcTips = false;
            GameTips.instance.Show(GameTips.GameTips_E.FtQcTips, NGUIPanelObjects.s_centerPanel, new Vector3(-264.8557f, -80.52795f, 3f), 7);
        }

        AudioManager.instance.PlayAudio("gem2.ogg");
    }

    #endregion

    /// <summary>
    /// Subscribing in Awake, before Start, lets gameInfoChanged receive the init-scene event; the
    /// handler itself uses labels that Start creates.
    /// </summary>
    private void Awake()
    {
        m_isOpen = false;
        m_bonus = 0;
        GameStatics.instance.addGameInfoSubscriber(this);
    }
    private void Start() 
    {
        // All four atlases are loaded before any widget is made, because every sprite, button and
        // animation below takes one of them.
        m_quickCollectingAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_QuickCollecting);
        m_btn3Atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_QC_Btn3Ani);
        m_btn9Atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_QC_Btn9Ani);
        m_btn18Atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_QC_Btn18Ani);

        #region 创建快速宝石合成的面板
        // 创建合成条的容器	
        m_quickColPanel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_leftPanel, "quickColPanel", new Vector3(-603.716f, -293.436f, 0f), false);
        // 创建合成条背景的容器
        m_quickColBgPanel = NGUIComponentFactory.createPanel(m_quickColPanel, "quickColBgPanel", new Vector3(0f, 0f, 0f), false);
        // 合成条背景
        m_quickCollectingBg = NGUIComponentFactory.createSprite<UISprite>(m_quickColBgPanel,
                                                                          "quickCollectingBg",
                                                                          m_quickCollectingAtlas,
                                                                          "quickCollectingBg",
                                                                          new Vector3(184, 128, 6.0f),
                                                                          UIWidget.Pivot.Center,
                                                                          true);

        //帮助按钮
        m_helpBtn = NGUIComponentFactory.createImageButton(
            m_quickColBgPanel,
            "helpBtn", m_quickCollectingAtlas,
            "helpBtn1", "helpBtn2", "helpBtn3",
            new Vector3(19f, 24f, 1.0f),
            new Vector3(260.4395f, 200.0226f, 0.0f),
            null, null, true).AddComponent<ButtonBaseBehaviour_mono>();

        // The mouse call is chosen from the panel's state before it is flipped: a visible panel is
        // about to hide, so the mouse is released, otherwise it is captured.
        m_helpBtn.clickHander = delegate
        {
            if (m_helpPanel.activeSelf)
            {
                GameLogicUtil.ReleaseMouse();
            }
            else
            {
                GameLogicUtil.AddMouse();
            }
            if (m_helpPanel != null)
                m_helpPanel.SetActive(!m_helpPanel.activeSelf);

        };

        //帮助界面
        m_helpPanel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "quickCollectingHelpPanel", new Vector3(0f, 0f, -14f), false);
        NGUIComponentFactory.createSprite<UISprite>(m_helpPanel, "helpText", m_quickCollectingAtlas, "help", new Vector3(0f, 0f, 3f), UIWidget.Pivot.Center, true);
        // The close button always releases the mouse and hides the panel, matching the release
        // branch of the help button toggle.
        NGUIComponentFactory.createButton(m_helpPanel, "btnClose", GameKernalObjects.s_guiImplMgr.m_commonUIAtlas, "btnClose",
                                                                    new Vector3(26, 27, 1.0f), new Vector3(206.192f, 156.2235f, 2.0f), true)
                                                                    .AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate
        {
            GameLogicUtil.ReleaseMouse();
            if (m_helpPanel != null)
                m_helpPanel.SetActive(false);

        };


        // Shows the same m_maxBonus value as m_bgBonusLab; gameInfoChanged sets both together.
        m_helpBonusLab = NGUIComponentFactory.createLabel(m_helpPanel, "MaxBonus", GlobalFont.font, new Vector3(-17.55207f, 73.00826f, 2.0f), (int)UILabel.Alignment.Left, UIWidget.Pivot.Center, 18, 4294967040u, UILabel.Effect.None, 4282927176u, true).GetComponent<UILabel>();

        // The help panel starts hidden so the first help click takes the capture branch.
        m_helpPanel.SetActive(false);

        // 计数红色宝石的图标
        NGUIComponentFactory.createSprite<UISprite>(m_quickColBgPanel, "redDid", m_quickCollectingAtlas, "redDid", new Vector3(130.3687f, 158.6526f, 4f), UIWidget.Pivot.Center, true);
        // 计数红色宝石的数量
        m_redDidLab = NGUIComponentFactory.createLabel(m_quickColBgPanel, "redDidLab", GlobalFont.font, new Vector3(129.869f, 126.3604f, 4f), (int)UILabel.Alignment.Left, UIWidget.Pivot.Center, 15, 4294967040u, UILabel.Effect.None, 4282927176u, true).GetComponent<UILabel>();

        // 计数绿色宝石的图标
        NGUIComponentFactory.createSprite<UISprite>(m_quickColBgPanel, "greenDid", m_quickCollectingAtlas, "greenDid", new Vector3(184.4222f, 158.6526f, 4f), UIWidget.Pivot.Center, true);
        // 计数绿色宝石的数量
        m_greenDidLab = NGUIComponentFactory.createLabel(m_quickColBgPanel, "greenDidLab", GlobalFont.font, new Vector3(183.9223f, 126.3604f, 4f), (int)UILabel.Alignment.Left, UIWidget.Pivot.Center, 15, 4294967040u, UILabel.Effect.None, 4282927176u, true).GetComponent<UILabel>();

        // 计数蓝色宝石的图标
        NGUIComponentFactory.createSprite<UISprite>(m_quickColBgPanel, "blueDid", m_quickCollectingAtlas, "blueDid", new Vector3(237.7736f, 158.6526f, 4f), UIWidget.Pivot.Center, true);
        // 计数蓝色宝石的数量
        m_blueDidLab = NGUIComponentFactory.createLabel(m_quickColBgPanel, "blueDidLab", GlobalFont.font, new Vector3(239.3795f, 126.3604f, 4f), (int)UILabel.Alignment.Left, UIWidget.Pivot.Center, 15, 4294967040u, UILabel.Effect.None, 4282927176u, true).GetComponent<UILabel>();

        // Horizontal fill from the left pivot; changedDiamonds sets its sliderValue between 0 and
        // 1.
        m_progressBar = NGUIComponentFactory.createProgressBar(m_quickColBgPanel,
                                            "progessBar",
                                            new Vector3(1f, 1f, 1f),
                                            new Vector3(101.0873f, 92.66434f, 5f),
                                            new Vector2(166f, 16f),
                                            "processBarBg",
                                            new Vector3(166, 16, 1f),
                                            new Vector3(0f, 0f, 5f),
                                            "processBar",
                                            new Vector3(166, 16, 1f),
                                            new Vector3(0f, 0f, 5f),
                                            m_quickCollectingAtlas,
                                            UIFilledSprite.FillDirection.Horizontal,
                                            UIWidget.Pivot.Left,
                                            false).GetComponent<UISlider>();

        // 当前累计获得的最大宝石积分
        m_bgBonusLab = NGUIComponentFactory.createLabel(m_quickColBgPanel, "MaxBonus", GlobalFont.font, new Vector3(198.6642f, 56.86229f, 2.0f), (int)UILabel.Alignment.Left, UIWidget.Pivot.Center, 18, 4294967040u, UILabel.Effect.None, 4282927176u, true).GetComponent<UILabel>();

        // 创建排行信息
        createRank();

        // 创建合成条背景结束 初始化计数
        changedDiamonds(0, 0, 0);
        #endregion

    }
    /// <summary>
    /// Gives the background sprite hover tips for cell score 10: hovering creates the tip sprite
    /// and leaving destroys it.
    /// </summary>
    private void createCellScore10Tips()
    {
        UnityUtils.SetCollider(m_quickCollectingBg, true);
        var btn = m_quickCollectingBg.GetComponent<ButtonBaseBehaviour_mono>();
        
        // The null check keeps a second call from adding another collider and another set of hover
        // handlers.
        if (btn == null)
        {
            m_quickCollectingBg.AddComponent<BoxCollider>().isTrigger = true;
            btn = m_quickCollectingBg.AddComponent<ButtonBaseBehaviour_mono>();
            // Any tip left from an earlier hover is destroyed first, so at most one tip sprite
            // exists.
            btn.hoverOver = delegate(GameObject target)
            {
                if (m_cellScore10Tips != null)
                {
                    UnityEngine.Object.Destroy(m_cellScore10Tips);
                }

                // The tip is parented to m_quickColPanel, not the background panel.
                m_cellScore10Tips = NGUIComponentFactory.createSprite<UISprite>(m_quickColPanel, "cellScore10Tips", 
                    m_quickCollectingAtlas, "cellScore10Tips",
                    new Vector3(188.1929f, 148.2623f, 0f),
                    UIWidget.Pivot.Center, true);
            };

            btn.hoverOut = delegate(GameObject target)
            {
                if (m_cellScore10Tips != null)
                {
                    UnityEngine.Object.Destroy(m_cellScore10Tips);
                }
            };
        }
    }

    /// <summary>
    /// 创建排行按钮、界面
    /// </summary>
    private void createRank()
    {
        //排行按钮
        m_rankBtn = NGUIComponentFactory.createImageButton(
            m_quickColBgPanel,
            "rankBtn", m_quickCollectingAtlas,
            "qcRankbtn02", "qcRankbtn01", "qcRankbtn03",
            new Vector3(26f, 27f, 1.0f), new Vector3(230.9559f, 202.8306f, 0.0f),
            null, null, true).AddComponent<ButtonBaseBehaviour_mono>();

        // Builds the rank button, the sliding rank window with its close button, then the
        // scrollbar and clipped scroll panel. Clicking the button flips the slide state, plays the
        // slide, and reloads data only when the panel is now out.
        m_rankBtn.clickHander = delegate
        {
            m_isHide = !m_isHide;
            toggleRankPanel();
            if (!m_isHide)
            {
                // Started by method name, so renaming initRank would quietly stop the reload.
                StartCoroutine("initRank");
            }
        };

        //排行界面
        m_rankPanel = NGUIComponentFactory.createPanel(m_quickColPanel, "qcRankingPanel", new Vector3(-5.614258f, 381.8876f, 10f), false);
        // The tween stays disabled until toggleRankPanel or the close button sets its ends and
        // plays it.
        m_tweenPos = m_rankPanel.gameObject.AddComponent<TweenPosition>();
        m_tweenPos.enabled = false;

        NGUIComponentFactory.createSprite<UISprite>(m_rankPanel, "qcRankWin", m_quickCollectingAtlas, "qcRankWin", new Vector3(0f, 0f, 0f), UIWidget.Pivot.Center, true);

        NGUIComponentFactory.createButton(m_rankPanel, "btnClose", GameKernalObjects.s_guiImplMgr.m_commonUIAtlas, "btnClose",
                                                            new Vector3(26, 27, 1.0f), new Vector3(78.28793f, 148.1947f, -1f), true)
                                                            .AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate
        {
            // Closing only does something while the panel is out, and it sets the same slide-in
            // ends as toggleRankPanel's hide branch.
            if (!m_isHide)
            {
                m_isHide = true;

                //排行拉开的向左拉与右拉运动
                m_tweenPos.from = new Vector3(178.3063f, 381.8876f, 10f);
                m_tweenPos.to = new Vector3(-5.614258f, 381.8876f, 10f);
                m_tweenPos.Reset();
                m_tweenPos.Play(true);
            }
        };

        // The scrollbar must exist before createScrollPanelClip, which assigns m_vScroll to the
        // draggable panel.
        createVScroll(); // 创建垂直滚动条	

        createScrollPanelClip();  // 创建滚动面板和滚动边缘控件	
    }

    /// <summary>
    /// 排行拉开的向左拉与右拉运动
    /// </summary>
    private void toggleRankPanel()
    {
        // Reads m_isHide after the caller has already flipped it, so the tween runs toward the new
        // state; Reset followed by Play(true) restarts from the from position even mid-slide.
        if (!m_isHide)
        {
            m_tweenPos.from = new Vector3(-5.614258f, 381.8876f,  10f);
            m_tweenPos.to = new Vector3(178.3063f, 381.8876f, 10f);
        }
        else
        {
            m_tweenPos.from = new Vector3(178.3063f, 381.8876f, 10f);
            m_tweenPos.to = new Vector3(-5.614258f, 381.8876f, 10f);
        }
        m_tweenPos.Reset();
        m_tweenPos.Play(true);
    }

    /// <summary>
    /// 创建滚动面板和滚动边缘控件	
    /// </summary>
    private void createScrollPanelClip()
    {
        // Builds the clipped, draggable area that holds the rank labels, sitting slightly in front
        // of the rank window at z -0.5.
        GameObject gmScrollPanel = NGUIComponentFactory.createPanel(m_rankPanel, "rankScrollPanel", new Vector3(0f, 0f, -0.5f), false);
        m_scrollPanel = gmScrollPanel.GetComponent<UIPanel>();
        m_scrollPanel.clipping = UIDrawCall.Clipping.SoftClip;

        //添加面板拖动功能
        UIDraggablePanel dragPanel = m_scrollPanel.gameObject.AddComponent<UIDraggablePanel>();
        // Dragging the panel moves this scrollbar, so m_vScroll has to be set first.
        dragPanel.verticalScrollBar = m_vScroll;  // 设置垂直滚动条	 
        // A zero x in the drag scale allows only vertical dragging.
        dragPanel.scale = new Vector3(0, 1, 0);// 设置滚动条拖动单位	

        // 设置滚动边缘控件,默认裁切起点坐标为(-width / 2, -height / 2)	X,Y,width,height 	
        m_scrollPanel.clipRange = new Vector4(0, -22.89f, 183.87f, 283.8f);
        // One unit of soft edge on each side of the clip rectangle.
        m_scrollPanel.clipSoftness = new Vector2(1, 1);

        // 通过创建背景精灵，间接扩大滚动控件面板大小使其可以滚动。	
        for (int i = 0; i < 15; i++)
        {
            // Each pass adds two alternating stripes 54 units apart, so y = 205 − 54·k for k =
            // 0..29; 30 stripes × 54 = 1620 units, the same height as 90 label rows × 18, the most
            // Parse keeps.
            var rankBg = NGUIComponentFactory.createSprite<UISprite>(m_scrollPanel.gameObject, "qcRankBg01_" + i,
                m_quickCollectingAtlas, "qcRankBg",
                new Vector3(0f, 205f - 54 * i * 2, 1f),
                UIWidget.Pivot.Center, true);
            // Each stripe gets a trigger collider, like the other hover and click targets in this
            // class.
            rankBg.AddComponent<BoxCollider>().isTrigger = true;

            rankBg = NGUIComponentFactory.createSprite<UISprite>(m_scrollPanel.gameObject, "qcRankBg02_" + i,
                m_quickCollectingAtlas, "qcRankBg02",
                new Vector3(0f, 205f - 54 * (i * 2 + 1), 1f),
                UIWidget.Pivot.Center, true);
            rankBg.AddComponent<BoxCollider>().isTrigger = true;
        }
    }

    /// <summary>
    /// 创建垂直滚动条	
    /// </summary>
    private void createVScroll()
    {
        // Vertical bar parented to the rank window at its right side (x 86.87).
        m_vScroll = NGUIComponentFactory.createScrollBar(m_rankPanel,
                                                       "Vscroll",
                                                       m_quickCollectingAtlas,
                                                       UIScrollBar.Direction.Vertical,
                                                       "qcScrollBg",
                                                       "qcScrollThumb",
                                                       new Vector3(11f, 284f, -0.5f),
                                                       new Vector3(16f, 35f, -0.5f),
                                                       new Vector3(86.8674f, 122.2029f, -0.5f)).GetComponent<UIScrollBar>();
    }

    /// <summary>
    /// 协同定时隐藏排行面板
    /// </summary>
    /// <returns></returns>
    private IEnumerator waitToHideRankPanel()
    {
        // After 20 seconds the panel slides back only if it is still out, so a manual close in the
        // meantime is not reversed.
        yield return new WaitForSeconds(20f);
        if (!m_isHide)
        {
            m_isHide = true;
            toggleRankPanel();
        }
    }

    /// <summary>
    /// 合成宝石 
    /// </summary>
    private void requestMix(QC_E type)
    {
        // The enum values are both the set size and the byte sent, so a set of 9 needs at least 9
        // of each color. When the check fails nothing is sent, and m_isOpen, already set by the
        // click handler, is cleared again.
        if (m_curRedDid < (int)type || m_curGreenDid < (int)type || m_curBlueDid < (int)type)
        {
            m_isOpen = false;
            return;
        }

        // The payload is a single byte, the tier value from QC_E.
        IPCPackageWritter pkgWritter = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_C_MIX_FOX_DIAMONDS);
        pkgWritter.write((byte)type);
        GameKernalObjects.remoteConnection.sendRemotePackage(pkgWritter);
        Debug.Log("quick collecting requested...");
    }

    /// <summary>
    /// 收集宝石变化
    /// </summary>
    private void changedDiamonds(int redDid, int greenDid, int blueDid)
    {

        // Keeps the counts and chooses the tier from the smallest of the three: every branch
        // requires all three counts to reach the threshold. Example: 5, 4, 10 is not all ≥ 9 but
        // is all ≥ 3, so the 3-button plays, the 9 and 18 buttons go back to animations, and max
        // becomes 9.
        m_curRedDid = redDid;
        m_curGreenDid = greenDid;
        m_curBlueDid = blueDid;


        // max is the denominator shown in the labels, one tier above the reached one except at the
        // top: below 3 it is 3, at 3 it is 9, and at 9 or 18 it is 18.
        int max = (int)QC_E.RedDiamond;

        // Only the animations are brightened here; a tier whose button already exists keeps it,
        // because play does nothing to a null animation.
        if (m_curRedDid >= (int)QC_E.BlueDiamond && m_curGreenDid >= (int)QC_E.BlueDiamond && m_curBlueDid >= (int)QC_E.BlueDiamond)
        {
            playBtn18Ani();
            playBtn9Ani();
            playBtn3Ani();
            max = (int)QC_E.BlueDiamond;
        }
        else if (m_curRedDid >= (int)QC_E.GreenDiamond && m_curGreenDid >= (int)QC_E.GreenDiamond && m_curBlueDid >= (int)QC_E.GreenDiamond)
        {
            // Dropping below a tier destroys that tier's button and recreates its dimmed
            // animation; createBtn18Ani returns early if the animation still exists.
            if (m_btn18Panel != null)
            {
                UnityEngine.Object.Destroy(m_btn18Panel);
                m_btn18Panel = null;
            }
            createBtn18Ani();
            playBtn9Ani();
            playBtn3Ani();
            max = (int)QC_E.BlueDiamond;
        }
        else if (m_curRedDid >= (int)QC_E.RedDiamond && m_curGreenDid >= (int)QC_E.RedDiamond && m_curBlueDid >= (int)QC_E.RedDiamond)
        {
            if (m_btn18Panel != null)
            {
                UnityEngine.Object.Destroy(m_btn18Panel);
                m_btn18Panel = null;
            }
            createBtn18Ani();
            if (m_btn9Panel != null)
            {
                UnityEngine.Object.Destroy(m_btn9Panel);
                m_btn9Panel = null;
            }
            createBtn9Ani();
            playBtn3Ani();
            max = (int)QC_E.GreenDiamond;
        }
        else
        {
            // Below 3 of any color, all three buttons revert to dimmed animations and max stays 3.
            if (m_btn18Panel != null)
            {
                UnityEngine.Object.Destroy(m_btn18Panel);
                m_btn18Panel = null;
            }
            createBtn18Ani();
            if (m_btn9Panel != null)
            {
                UnityEngine.Object.Destroy(m_btn9Panel);
                m_btn9Panel = null;
            }
            createBtn9Ani();
            if (m_btn3Panel != null)
            {
                UnityEngine.Object.Destroy(m_btn3Panel);
                m_btn3Panel = null;
            }
            createBtn3Ani();
        }

        // Each count is capped at max before summing. With 5, 4, 10 and max 9: 5 + 4 + 9 = 18, and
        // 18 / 54 ≈ 0.33.
        int red = m_curRedDid >= max ? max : m_curRedDid;
        int green = m_curGreenDid >= max ? max : m_curGreenDid;
        int blue = m_curBlueDid >= max ? max : m_curBlueDid;
        float value = (float)(red + green + blue) / 54.0f;

        // The clamp only matters if the summed counts could exceed 54; with max at most 18 the
        // capped sum is at most 54.
        m_progressBar.sliderValue = value >= 1.0f ? 1.0f : value;

        // Labels show the raw count, not the capped one, so 10 of blue at max 9 reads "10/9".
        m_redDidLab.text = string.Format("{0}/{1}", m_curRedDid, max);
        m_greenDidLab.text = string.Format("{0}/{1}", m_curGreenDid, max);
        m_blueDidLab.text = string.Format("{0}/{1}", m_curBlueDid, max);
    }

    #region 展示获奖画面功能
    //显示宝石合成之后获得的奖励
    private void showBonus()
    {
        // Starts the bonus display chain: mask fade-in, then onFinishedBgMak draws the text,
        // onFinishedTweenScale adds the effect, waitToFadeIn fades out, and obFinishedFadeIn
        // destroys the panel and clears m_isOpen.
        AudioManager.instance.PlayAudio("gem3.ogg");

        // A new panel is created for each bonus; m_bonusPanel is only destroyed at the end of the
        // chain.
        m_bonusPanel = NGUIComponentFactory.createPanel(m_quickColPanel, "showBonus", new Vector3(182.9205f, 126.7296f, 0f), false);

        m_bgTa = NGUIComponentFactory.createSprite<UISprite>(m_bonusPanel, "bgMask", 
            m_quickCollectingAtlas, "bgMask",
            new Vector3(0.5f, 0f, 3f),
            UIWidget.Pivot.Center,
            true).AddComponent<TweenAlpha>();
        // The mask fades in from transparent; its finish callback continues the chain.
        m_bgTa.from = 0f;
        m_bgTa.to = 1f;

        m_bgTa.onFinishedAndDisabled = onFinishedBgMak;
    }

    private void onFinishedBgMak(UITweener tween)
    {
        // Builds the congratulation text, the bonus digits and a trailing sprite, then grows the
        // panel from 0.3 to full scale over 0.5 seconds.
        m_scaleTextPanel = NGUIComponentFactory.createPanel(m_bonusPanel, "scaleTextPanel", Vector3.zero, false);
        NGUIComponentFactory.createSprite<UISprite>(m_scaleTextPanel, "congratulation", m_quickCollectingAtlas, "congratulation",
                                                                        new Vector3(0.5f, 39.90643f, 1f),
                                                                        UIWidget.Pivot.Center, true);
        // Digits are taken from the least significant end with num % 10 and num /= 10, each as a
        // sprite named after the digit in the balance atlas.
        int num = m_bonus;
        int digitCount = MathUtils.GetNumDigits(num);
        int interval = 20;  // 间隔
        // Centers the number using integer arithmetic. For bonus 345: 3 digits, start = 20·3/2 −
        // 10 = 20, so 5 sits at x 20, 4 at 0 and 3 at −20.
        float start = interval * digitCount / 2 - interval / 2; // 从右边开始画   
        for (int i = 0; i < digitCount; ++i)
        {
            int digitValue = num % 10;
            NGUIComponentFactory.createSprite<UISprite>(m_scaleTextPanel, "num" + i.ToString(),
                GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas, digitValue.ToString(),
                                                                           new Vector3(start - interval * i, 0f, 1f),
                                                                           UIWidget.Pivot.Center, true);
            num /= 10;
        }


        NGUIComponentFactory.createSprite<UISprite>(m_scaleTextPanel, "lottery", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas, "lottery",
                                                                           new Vector3(0.5f, -37.97632f, 1f),
                                                                           UIWidget.Pivot.Center, true);

        TweenScale scale = m_scaleTextPanel.AddComponent<TweenScale>();
        scale.from = new Vector3(0.3f, 0.3f, 0.3f);
        scale.to = new Vector3(1f, 1f, 1f);
        scale.duration = 0.5f;
        // When the scale-in ends, onFinishedTweenScale adds the celebration effect.
        scale.onFinishedAndDisabled = onFinishedTweenScale;
    }

    private void onFinishedTweenScale(UITweener tween)
    {
        UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_QC_congratulationAni);
        NGUIComponentFactory.createSpriteAni(m_scaleTextPanel, "01",
                                new Vector3(183, 171, 1f),
                                new Vector3(0.5f, 0f, 2f),
                                atlas,
                                6,
                                true,
                                UIWidget.Pivot.Center, false);

        // Passes the scaled text panel itself so waitToFadeIn fades that object; started by method
        // name like initRank.
        StartCoroutine("waitToFadeIn", tween.gameObject);
    }

    private IEnumerator waitToFadeIn(GameObject obj)
    {
        // The bonus stays fully visible for 3 seconds before fading.
        yield return new WaitForSeconds(3f);

        TweenAlpha ta = obj.AddComponent<TweenAlpha>();
        ta.from = 1f;
        ta.to = 0f;
        ta.Reset();
        ta.Play(true);

        // The end of the text fade, not the mask fade, finishes the chain.
        ta.onFinishedAndDisabled = obFinishedFadeIn;

        m_bgTa.from = 1f;
        m_bgTa.to = 0f;
        // The callback is cleared before the mask reverses, otherwise finishing the fade-out would
        // call onFinishedBgMak again and rebuild the bonus text.
        m_bgTa.onFinishedAndDisabled = null;
        m_bgTa.Reset();
        m_bgTa.Play(true);
    }

    private void obFinishedFadeIn(UITweener tween)
    {
        // Clearing the flag here allows the next combine click only after the full bonus display
        // has ended.
        m_isOpen = false;
        Destroy(m_bonusPanel);

        MiscGUITips.instance.ShowJackpotChange();
    }

    #endregion

    #region 当前宝石合成进度(按钮的显示)

    /// <summary>
    /// Each block swaps a tier's animation for its clickable button once the animation has stopped,
    /// and only while that tier has no button; the hover tip for that animation is hidden too.
    /// </summary>
    void Update()
    {
        if (m_btn18Panel == null && m_btn18Ani != null && !m_btn18Ani.isPlaying)
        {
            Destroy(m_btn18Ani.gameObject);
            m_btn18Ani = null;
            createBtn18();
            GameTips.instance.Hide(GameTips.GameTips_E.Qc18);
        }


        if (m_btn9Panel == null && m_btn9Ani != null && !m_btn9Ani.isPlaying)
        {
            Destroy(m_btn9Ani.gameObject);
            m_btn9Ani = null;
            createBtn9();
            GameTips.instance.Hide(GameTips.GameTips_E.Qc9);
        }


        if (m_btn3Panel == null && m_btn3Ani != null && !m_btn3Ani.isPlaying)
        {
            Destroy(m_btn3Ani.gameObject);
            m_btn3Ani = null;
            createBtn3();
            GameTips.instance.Hide(GameTips.GameTips_E.Qc3);
        }
    }

    /// <summary>
    /// Creates the dimmed (alpha 0.8) animation for the 3-tier slot, with hover tips; the early
    /// return keeps only one at a time.
    /// </summary>
    private void createBtn3Ani()
    {
        if (m_btn3Ani != null)
            return;

        m_btn3Ani = NGUIComponentFactory.createSpriteAni(m_quickColBgPanel, "01",
                    new Vector3(38f, 46f, 1f),
                    new Vector3(134.7829f, 92.66434f, 4f),
                    m_btn3Atlas, 0, false, UIWidget.Pivot.Center, true).GetComponent<UISpriteAnimation>();

        // Dimmed until playBtn3Ani sets alpha to 1.
        m_btn3Ani.gameObject.GetComponent<UISprite>().alpha = 0.8f;
        m_btn3Ani.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        ButtonBaseBehaviour_mono baseBehaviour = m_btn3Ani.gameObject.AddComponent<ButtonBaseBehaviour_mono>();
        baseBehaviour.hoverOver = delegate(GameObject target)
        {
            GameTips.instance.Show(GameTips.GameTips_E.Qc3, m_quickColBgPanel, new Vector3(347.2861f, 149.7285f, 3f), 0f);
        };

        baseBehaviour.hoverOut = delegate(GameObject target)
        {
            GameTips.instance.Hide(GameTips.GameTips_E.Qc3);
        };
    }

    /// <summary>
    /// Same as createBtn3Ani for the 9-tier slot at x 191.11 and tip Qc9.
    /// </summary>
    private void createBtn9Ani()
    {
        if (m_btn9Ani != null)
            return;

        m_btn9Ani = NGUIComponentFactory.createSpriteAni(m_quickColBgPanel, "01",
                     new Vector3(38f, 46f, 1f),
                     new Vector3(191.1118f, 92.66434f, 4f),
                     m_btn9Atlas, 0, false, UIWidget.Pivot.Center, true).GetComponent<UISpriteAnimation>();

        m_btn9Ani.gameObject.GetComponent<UISprite>().alpha = 0.8f;
        m_btn9Ani.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        ButtonBaseBehaviour_mono baseBehaviour = m_btn9Ani.gameObject.AddComponent<ButtonBaseBehaviour_mono>();
        baseBehaviour.hoverOver = delegate(GameObject target)
        {
            GameTips.instance.Show(GameTips.GameTips_E.Qc9, m_quickColBgPanel, new Vector3(347.2861f, 149.7285f, 3f), 0f);
        };

        baseBehaviour.hoverOut = delegate(GameObject target)
        {
            GameTips.instance.Hide(GameTips.GameTips_E.Qc9);
        };
    }

    /// <summary>
    /// Same as createBtn3Ani for the 18-tier slot at x 255.41 and tip Qc18.
    /// </summary>
    private void createBtn18Ani()
    {
        if (m_btn18Ani != null)
            return;

        m_btn18Ani = NGUIComponentFactory.createSpriteAni(m_quickColBgPanel, "01",
                                                      new Vector3(38f, 46f, 1f),
                                                      new Vector3(255.4158f, 92.66434f, 4f),
                                                      m_btn18Atlas, 0, false, UIWidget.Pivot.Center, true).GetComponent<UISpriteAnimation>();

        m_btn18Ani.gameObject.GetComponent<UISprite>().alpha = 0.8f;
        m_btn18Ani.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        ButtonBaseBehaviour_mono baseBehaviour = m_btn18Ani.gameObject.AddComponent<ButtonBaseBehaviour_mono>();
        baseBehaviour.hoverOver = delegate(GameObject target)
        {
            GameTips.instance.Show(GameTips.GameTips_E.Qc18, m_quickColBgPanel, new Vector3(347.2861f, 149.7285f, 3f), 0f);
        };

        baseBehaviour.hoverOut = delegate(GameObject target)
        {
            GameTips.instance.Hide(GameTips.GameTips_E.Qc18);
        };
    }

    //newBar
    private void playBtn3Ani()
    {
        // Brightens the animation and sets 5 frames per second; once it reports it is no longer
        // playing, Update replaces it with the button.
        if (m_btn3Ani != null)
        {
            m_btn3Ani.gameObject.GetComponent<UISprite>().alpha = 1;
            m_btn3Ani.framesPerSecond = 5;
        }
    }

    //newBar  
    private void playBtn9Ani()
    {
        if (m_btn9Ani != null)
        {
            m_btn9Ani.gameObject.GetComponent<UISprite>().alpha = 1;
            m_btn9Ani.framesPerSecond = 5;
        }
    }

    //newBar
    private void playBtn18Ani()
    {
        if (m_btn18Ani != null)
        {
            m_btn18Ani.gameObject.GetComponent<UISprite>().alpha = 1;
            m_btn18Ani.framesPerSecond = 5;
        }
    }

    /// <summary>
    /// 初始红宝石达到了3个时，创建“红宝石”合成3数按钮
    /// </summary>
    private void createBtn3()
    {
        // Builds the clickable 3-tier button in the animation's slot, shows its tip and adds the
        // pulsing mask; the early return keeps one button panel.
        if (m_btn3Panel != null)
            return;

        m_btn3Panel = NGUIComponentFactory.createPanel(m_quickColBgPanel, "btn3Panel", new Vector3(134.7829f, 92.66434f, 0f), false);

        ButtonBaseBehaviour_mono baseBehaviour = NGUIComponentFactory.createButton(m_btn3Panel, "btn3", m_btn3Atlas, "04",
                                                  new Vector3(38f, 46f, 1.0f),
                                                  new Vector3(0f, 0f, 4f),
                                                  true).AddComponent<ButtonBaseBehaviour_mono>();
        // The click is ignored while m_isOpen is set, so only one request is pending at a time.
        baseBehaviour.clickHander = delegate
        {
            if (!m_isOpen)
            {
                m_isOpen = true;
                requestMix(QC_E.RedDiamond);
            }
        };

        // The 7 passed with the tip is also used for the first-time gem tip in ShowAddOneDid.
        GameTips.instance.Show(GameTips.GameTips_E.QcBtn3, m_quickColBgPanel, new Vector3(347.2861f, 70.15036f, 3f), 7);

        createBtnMask(m_btn3Panel);
    }

    /// <summary>
    /// 初始绿宝石达到了9个时，创建“绿宝石”合成9数按钮
    /// </summary>
    private void createBtn9()
    {
        // Same as createBtn3 for the 9-tier button, sending QC_E.GreenDiamond.
        if (m_btn9Panel != null)
            return;

        m_btn9Panel = NGUIComponentFactory.createPanel(m_quickColBgPanel, "btn9Panel", new Vector3(191.1118f, 92.66434f, 0f), false);

        ButtonBaseBehaviour_mono baseBehaviour = NGUIComponentFactory.createButton(m_btn9Panel, "btn9", m_btn9Atlas, "04",
                                                    new Vector3(38f, 46f, 1.0f),
                                                    new Vector3(0f, 0f, 4f),
                                                    true).AddComponent<ButtonBaseBehaviour_mono>();

        baseBehaviour.clickHander = delegate
        {
            if (!m_isOpen)
            {
                m_isOpen = true;
                requestMix(QC_E.GreenDiamond);
            }
        };

        GameTips.instance.Show(GameTips.GameTips_E.QcBtn9, m_quickColBgPanel, new Vector3(347.2861f, 70.15036f, 3f), 7);

        createBtnMask(m_btn9Panel);
    }

    /// <summary>
    /// 初始蓝宝石达到了18个时，创建“蓝宝石”合成18数按钮
    /// </summary>
    private void createBtn18()
    {
        // Same as createBtn3 for the 18-tier button, sending QC_E.BlueDiamond; its tip sits
        // slightly higher, at y 80.53.
        if (m_btn18Panel != null)
            return;

        m_btn18Panel = NGUIComponentFactory.createPanel(m_quickColBgPanel, "btn18Panel", new Vector3(255.4158f, 92.66434f, 0f), false);

        ButtonBaseBehaviour_mono baseBehaviour = NGUIComponentFactory.createButton(m_btn18Panel, "btn18", m_btn18Atlas, "04",
                                                      new Vector3(38f, 46f, 1.0f),
                                                      new Vector3(0f, 0f, 4f),
                                                      true).AddComponent<ButtonBaseBehaviour_mono>();

        baseBehaviour.clickHander = delegate
        {
            if (!m_isOpen)
            {
                m_isOpen = true;
                requestMix(QC_E.BlueDiamond);
            }
        };

        GameTips.instance.Show(GameTips.GameTips_E.QcBtn18, m_quickColBgPanel, new Vector3(347.2861f, 80.53018f, 3f), 7);

        createBtnMask(m_btn18Panel);
    }

    /// <summary>
    /// Adds a mask sprite over the button with an alpha tween from 0 to 1; onFinishedAlphaTween
    /// keeps it pulsing.
    /// </summary>
    void createBtnMask(GameObject btnPanel)
    {
        var ta = NGUIComponentFactory.createSprite<UISprite>(btnPanel,
                                                      "bagMask",
                                                      m_quickCollectingAtlas,
                                                      "bagMask",
                                                      new Vector3(0, 0, 3.5f),
                                                      UIWidget.Pivot.Center,
                                                      true).AddComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.onFinishedAndDisabled = onFinishedAlphaTween;
    }

    /// <summary>
    /// Swaps the tween's ends and replays it, so the mask goes 0→1→0→… for as long as its button
    /// panel exists.
    /// </summary>
    void onFinishedAlphaTween(UITweener tween)
    {
        var ta = (TweenAlpha)tween;
        float tmp = ta.from;
        ta.from = ta.to;
        ta.to = tmp;
        ta.Reset();
        ta.Play(true);
    }
    #endregion

    #region 排行数据
    /// <summary>
    /// 初始化排行数据
    /// </summary>
    /// <returns></returns>
    private IEnumerator initRank()
    {
        // No rank data is loaded for cell score 10; the panel still slides but stays empty.
        if (GameStatics.instance.cellScore != 10)
        {
            // When server info is missing the server ID is an empty string in the query.
            string serverID = string.Empty;
            if (GameStatics.instance.serverInfo != null)
            {
                serverID = GameStatics.instance.serverInfo.wServerID.ToString();
            }
            string url = "http://rank.example/RankList/CoinPusher/Game/CoinPusherGemstoneSynthesisRank.aspx?serverID=" + serverID;
            // In standalone mode a local file replaces the remote request.
            if (Com.isStandaloneEnabled)
            {
                url = "file://F:\\test.htm";
            }
            WWW www = new WWW(url);

            // Waits for the download to finish; parsing runs on the frame it completes.
            yield return www;
            // 分析排行信息
            m_rankText = www.text;
            // If Parse rejects the text, the previous record list is kept and createRankLab
            // redraws the old data.
            m_rankData.Parse(m_rankText);
            createRankLab();
        }
    }

    /// <summary>
    /// 创建排行Labels
    /// </summary>
    private void createRankLab()
    {
        // 清空已存在的Labels
        for (int i = 0; i < m_rankLabsList.Count; i++)
        {
            // DestroyImmediate removes the old labels at once, so the new rows created below with
            // the same names do not overlap them.
            GameObject.DestroyImmediate(m_rankLabsList[i]);
            m_rankLabsList[i] = null;
        }

        m_rankLabsList.Clear();

        // 创建新的Labels
        List<FoxDiamondRankData.RankRecord> recD = m_rankData.GetRankDatas();
        // Null only before any successful Parse; in that case the panel is left with no labels.
        if (recD == null) return;
        for (int i = 0; i < recD.Count; i++)
        {
            // Rows are 18 units apart from y 220.48 downward; each row is date at x −87.2, name at
            // x −49.31 and bonus at x 40.97.
            GameObject lable = NGUIComponentFactory.createLabel(m_scrollPanel.gameObject, "Date" + i, GlobalFont.font, new Vector3(-87.19937f, 220.4797f - 18 * i, -1f), (int)UILabel.Alignment.Left, UIWidget.Pivot.Left, 15, uint.MaxValue, UILabel.Effect.None, 4282927176u, true);
            lable.GetComponent<UILabel>().text = recD[i].date;
            m_rankLabsList.Add(lable);

            lable = NGUIComponentFactory.createLabel(m_scrollPanel.gameObject, "name" + i, GlobalFont.font, new Vector3(-49.31198f, 220.4797f - 18 * i, -1f), (int)UILabel.Alignment.Left, UIWidget.Pivot.Left, 15, uint.MaxValue, UILabel.Effect.None, 4282927176u, true);
            lable.GetComponent<UILabel>().text = recD[i].name;
            m_rankLabsList.Add(lable);

            lable = NGUIComponentFactory.createLabel(m_scrollPanel.gameObject, "bonus" + i, GlobalFont.font, new Vector3(40.96957f, 220.4797f - 18 * i, -1f), (int)UILabel.Alignment.Left, UIWidget.Pivot.Left, 15, uint.MaxValue, UILabel.Effect.None, 4282927176u, true);
            lable.GetComponent<UILabel>().text = recD[i].bonus;
            m_rankLabsList.Add(lable);
        }
    }

    /// <summary>
    /// 狐狸，宝石排行分析类
    /// </summary>
    public class FoxDiamondRankData
    {
        /// <summary>
        /// One display row; all three fields are strings already trimmed for the column widths.
        /// </summary>
        public struct RankRecord
        {
            public string date;
            public string name;
            public string bonus;
        }

        /// <summary>
        /// The parsed JSON of the last successful Parse.
        /// </summary>
        private JsonData m_jsonData;
        /// <summary>
        /// Rebuilt by each accepted Parse; null until then.
        /// </summary>
        private List<RankRecord> m_recList;

        public FoxDiamondRankData()
        {
        }

        /// <summary>
        /// 分析前准备
        /// </summary>
        /// <param name="text"></param>
        public void Parse(string text)
        {
            // Null or empty text is logged and rejected without touching the current list.
            if (text == null)
            {
                Debug.LogError("text == null");
                return;
            }
            else if (text == string.Empty)
            {
                Debug.LogError("text == string.Empty");
                return;
            }


            m_recList = null;
            m_recList = new List<RankRecord>();


            // Expects an object whose "Rank" member is an array of 3-element arrays: date-time,
            // name, bonus.
            m_jsonData = JsonMapper.ToObject(text);

            if (m_jsonData["Rank"].IsArray)
            {
                // Holds the last date shown; the starting text only prevents the first record's
                // date from being blanked.
                string lastDate = "sample";
                for (int i = 0; i < m_jsonData["Rank"].Count; i++)
                {
                    // Entries with any other element count are logged and skipped, and they do not
                    // count toward the 90 limit.
                    if (m_jsonData["Rank"][i].Count == 3)
                    {
                        RankRecord rec;
                        rec = new RankRecord();

                        // 分解时间
                        string time = m_jsonData["Rank"][i][0].ToString();
                        // The text before the first space is kept, then everything up to and
                        // including the first '-' is removed: "YYYY-MM-DD hh:mm" becomes "MM-DD".
                        // Without a '-', IndexOf gives −1 and nothing is removed.
                        string[] dates = time.Split(new char[] { ' ' });
                        rec.date = dates[0];
                        // 只显示月、日的数据
                        rec.date = rec.date.Remove(0, rec.date.IndexOf('-') + 1);
                        #region 相同月、日只显示一次
                        // Consecutive records with the same date show the date only on the first
                        // row of the run.
                        if (lastDate == rec.date)
                        {
                            rec.date = string.Empty; ;
                        }
                        else
                        {
                            lastDate = rec.date;
                        }
                        #endregion


                        // 分解姓名 
                        rec.name = m_jsonData["Rank"][i][1].ToString();
                        // Names longer than 11 characters are cut to 11, and bonus text longer
                        // than 6 to 6.
                        if (rec.name.Length > 11)
                        {
                            rec.name = rec.name.Remove(11);
                        }

                        // 获得的福星数
                        rec.bonus = m_jsonData["Rank"][i][2].ToString();
                        if (rec.bonus.Length > 6)
                        {
                            rec.bonus = rec.bonus.Remove(6);
                        }

                        // 将该条数据加到列表	
                        m_recList.Add(rec);
                        // 最多记录90条数据	
                        if (m_recList.Count >= 90)
                        {
                            // At most 90 records are kept, which matches the height of the stripe
                            // background in createScrollPanelClip.
                            break;
                        }
                    }
                    else
                    {
                        Debug.LogError("parse error.");
                    }
                }
            }
            else
            {
                // A "Rank" value that is not an array leaves an empty list, so createRankLab
                // clears the rows and shows none.
                Debug.LogWarning("no data");
            }

        }

        /// <summary>
        /// 获得横向排行数据
        /// </summary>
        /// <returns>排行记录列表</returns>
        public List<RankRecord> GetRankDatas()
        {
            // Returns the list itself, not a copy; null until the first accepted Parse.
            return m_recList;
        }
    }
    #endregion
}
