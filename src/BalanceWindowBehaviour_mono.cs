/*
 * Builds and runs the end-of-round settlement window. When its resources load, it creates a
 * background, a vertical scroll bar, a clipped draggable panel of icon-and-count cells for gift
 * boxes, small games and captured animals, and the close, quit and back buttons. Other code hands
 * in records and totals through the setters and then shows the window. onShow fills the counts
 * only when the shared static state is BalReply, dims cells whose count is below one, draws the
 * totals as digit sprites and starts a coroutine that turns leftover bullets into gold coins frame
 * by frame. When that coroutine ends the state becomes BalFinished, which lets the close and back
 * buttons hide the window and lets onHide destroy the digit panels; both buttons then set the
 * state to BalNone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static CMD_Game;

public class BalanceWindowBehaviour_mono :WindowBaseBehaviour_mono
{
    /// <summary>
    /// Slot order of the small-game grid: each value is the cell index that __CreateSgRecord gives
    /// that sprite. CNT is one past the last slot and has no case there, so the grid stops after
    /// ten cells.
    /// </summary>
    enum SG_E
    {
        SUPER_CANNON = 0,
        DOUBLE_ATTACK = 1,
        AUTO_ATTACK = 2,
        PUSHER_CLEAR = 3,
        BARRIER_UP = 4,
        BOSS_SMALL_LION = 5,
        BOSS_BIG_LION = 6,
        BOSS_FLY_PIG = 7,
        SKYFUL_GOLD_COIN = 8,
        JACKPOT = 9,
        CNT = 10
    };

    private UIAtlas m_commonAtlas;
    private UIAtlas m_balanceAtlas;
    private UIPanel m_scrollPanel;
    private UIScrollBar m_vScroll;

    /// <summary>
    /// Record lists handed in through the setters; onShow reads them and skips any list that is
    /// still null, leaving its cells at zero.
    /// </summary>
    private List<GiftBoxRecord> m_monsterGiftBoxRec;
    private List<GiftBoxRecord> m_pullarGiftBoxRec;
    private List<SmallGameRecord> m_smallGameRec;
    private List<MonsterRecord> m_monsterRec;
    /// <summary>
    /// Count labels for each grid in cell order, index-paired with the TweenAlpha list of the same
    /// grid, so m_monsterGiftBoxLab[k] and m_monsterGiftBoxTas[k] belong to one cell.
    /// </summary>
    private List<UILabel> m_monsterGiftBoxLab;
    private List<UILabel> m_pullarGiftBoxLab;
    private List<UILabel> m_sgRecLab;
    private List<UILabel> m_monsterRecLab;

    /// <summary>
    /// Totals drawn as digit sprites by onShow; m_bulletReturn is also multiplied by cellScore for
    /// the equal-value row.
    /// </summary>
    private int m_bulletReturn;
    private int m_winGoldCoin;
    private int m_winCrystal;

    /// <summary>
    /// Panels holding the digit sprites; onShow creates new ones on each show that gets past its
    /// stage check, and onHide destroys them only in the BalFinished stage.
    /// </summary>
    private GameObject m_winGoldCoinPanel;
    private GameObject m_winCrystalPanel;
    private GameObject m_remGcPanel;
    private GameObject m_equalValueGcPanel;

    /// <summary>
    /// Alpha tweens on each cell's icon, replayed by onShow to fade icons in and then dim cells
    /// whose count is below one.
    /// </summary>
    private List<TweenAlpha> m_monsterGiftBoxTas;
    private List<TweenAlpha> m_pullarGiftBoxTas;
    private List<TweenAlpha> m_smallGameTas;
    private List<TweenAlpha> m_monsterTas;

    /// <summary>
    /// Shared by every instance. Awake resets it to BalNone, onShow needs BalReply, the coroutine
    /// sets BalFinished, and the close and back buttons set BalNone again.
    /// </summary>
    static private Balance_E s_BalanceState;

    /// <summary>
    /// Lets code outside the window read or set the settlement stage, for example setting BalReply
    /// before showing so that onShow fills the grids.
    /// </summary>
    static public Balance_E BalanceState
    {
        get
        {
            return s_BalanceState;
        }
        set
        {
            s_BalanceState = value;
        }
    }

    /// <summary>
    /// The setters only store the value; nothing is redrawn until the next onShow, so call them
    /// before showing the window.
    /// </summary>
    public void SetMonsterGiftBoxRec(List<GiftBoxRecord> rec)
    {
        m_monsterGiftBoxRec = rec;
    }

    public void SetPullarGiftBoxRec(List<GiftBoxRecord> rec)
    {
        m_pullarGiftBoxRec = rec;
    }

    public void SetSmallGameRec(List<SmallGameRecord> rec)
    {
        m_smallGameRec = rec;
    }

    public void SetMonsterRec(List<MonsterRecord> rec)
    {
        m_monsterRec = rec;
    }

    public void SetBulletReturn(int val)
    {
        m_bulletReturn = val;
    }

    public void SetWinGoldCoin(int val)
    {
        m_winGoldCoin = val;
    }

    public void SetWinCrystal(int val)
    {
        m_winCrystal = val;
    }

    /// <summary>
    /// Expects a UIAnchor on this GameObject. It also puts the shared state back to BalNone, so a
    /// stage left from an earlier instance does not carry over.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        gameObject.GetComponent<UIAnchor>().depthOffset = -0.35f;
        s_BalanceState = Balance_E.BalNone;
    }

    protected override int windowID
    {
        get
        {
            return GameResourceDef.ID_WND_BALANCE;
        }
    }

    /// <summary>
    /// The atlases are fetched first because every builder draws from them. The scroll bar must
    /// exist before _CreateScrollPanelClip, which hands m_vScroll to the draggable panel; in the
    /// other order the panel would get a null scroll bar.
    /// </summary>
    protected override void windowResLoadComplete()
    {
        base.windowResLoadComplete();
        m_commonAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Common);
        m_balanceAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_BalanceUI);
        _CreateBackground();
        _CreateVScroll();
        _CreateScrollPanelClip();
        _CreateButtonGroup();
    }

    private void _CreateBackground()
    {
        NGUIComponentFactory.createSprite<UISprite>(gameObject, "BalanceBg", m_balanceAtlas, "BalanceBg",
                                           new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);
    }

    /// <summary>
    /// Creates the soft-clipped scroll area and fills it. NGUI reads the clip range as (centre x,
    /// centre y, width, height), so content is shown in a 422.8 by 360.9 window with edges faded by
    /// clipSoftness. A drag scale of (0, 1, 0) lets the panel move only vertically.
    /// </summary>
    private void _CreateScrollPanelClip()
    {
        m_scrollPanel = NGUIComponentFactory.createPanel(gameObject, "balanceScroll",
                                                        new Vector3(-13.01428f, 75.95f, -0.5f), false).GetComponent<UIPanel>();
        m_scrollPanel.clipping = UIDrawCall.Clipping.SoftClip;
        UIDraggablePanel dp = m_scrollPanel.gameObject.AddComponent<UIDraggablePanel>();
        dp.verticalScrollBar = m_vScroll;
        dp.scale = new Vector3(0, 1f, 0);
        m_scrollPanel.clipRange = new Vector4(-17f, -2.949997f, 422.8f, 360.9f);
        m_scrollPanel.clipSoftness = Vector2.one;
        // The two section headers get trigger colliders and UIDragPanelContents so that a drag
        // starting on them scrolls the panel.
        GameObject gb = NGUIComponentFactory.createSprite<UISprite>(m_scrollPanel.gameObject, "giftSettlement", m_balanceAtlas, "gift settlement",
                                  new Vector3(0, 0, -0.5f), UIWidget.Pivot.Center, true);
        gb.AddComponent<BoxCollider>().isTrigger = true;
        gb.AddComponent<UIDragPanelContents>().draggablePanel = dp;
        
        GameObject gb2 = NGUIComponentFactory.createSprite<UISprite>(m_scrollPanel.gameObject, "animalCapture", m_balanceAtlas, "animal capture",
                                  new Vector3(0, -318.7359f, -0.5f), UIWidget.Pivot.Center, true);
        gb2.AddComponent<BoxCollider>().isTrigger = true;
        gb2.AddComponent<UIDragPanelContents>().draggablePanel = dp;
             
        // The grids are parented to m_scrollPanel, so they are built only after it exists.
        __CreateAnimalCaptureRecord();
        __CreateGiftBoxRecord();
        __CreateSgRecord();
    }

    /// <summary>
    /// Lays out the animal grid as three rows of six cells, each an icon with a count label 30
    /// units below it. Cell idx is row*6 + column, and its centre is (oriX + column*interX, oriY -
    /// row*interY); for row 1, column 2, idx 8 is the monkey at (-29.596, -320.772). Only idx 0 to
    /// 13 have sprites, so the method returns at idx 14, leaving 14 cells. onShow relies on this
    /// order when it maps record types to labels.
    /// </summary>
    private void __CreateAnimalCaptureRecord()
    {        
        float oriX = -150.596f;
        float oriY = -245.772f;
        float interX = 60.5f;
        float interY = 75f;

        m_monsterTas = new List<TweenAlpha>();
        m_monsterRecLab = new List<UILabel>();

        for (int i = 0; i < 3; ++i)
        {
            for (int j = 0; j < 6; ++j)
            {                
                int idx =  i*6 + j;
                string spriteName = string.Empty;

                {   //获取怪物对应的spriteName
                    switch (idx)
                    {
                        case 0:
                            {
                                spriteName = "goldMouse";
                            }
                            break;
                        case 1:
                            {
                                spriteName = "ox";
                            }
                            break;
			            case 2:
			                {
                                spriteName = "tiger";
			                }
			                break;
			            case 3:
			                {
                                spriteName = "hare";
			                }
			                break;
			            case 4:
			                {
                                spriteName = "dragon";
			                }
			                break;
			            case 5:
			                {
                                spriteName = "snake";
			                }
			                break;
			            case 6:
			                {
                                spriteName = "horse";
			                }
			                break;
			            case 7:
			                {
                                spriteName = "goat";
			                }
			                break;
			            case 8:
			                {
                                spriteName = "monkey";
			                }
			                break;
			            case 9:
			                {
                                spriteName = "chicken";
			                }
			                break;
			            case 10:
			                {
                                spriteName = "dog";
			                }
			                break;
			            case 11:
			                {
                                spriteName = "pig";
			                }
			                break;
			            case 12:
			                {
                                spriteName = "fox";
			                }
			                break;
			            case 13:
			                {
                                spriteName = "coon";
			                }
			                break;
			            default:
			                {
			                }
			                break;
			        }

			        // Returning ends the whole build, not just this cell, so no later cells are
			        // created.
			        if (spriteName == string.Empty)
			        {
			            //无效怪物,怪物编号超出合法范围
			            return;
			        }
			    }

                // These icons come from the foundation atlas, while the other grids use the
                // balance atlas.
                GameObject gb = NGUIComponentFactory.createSprite<UISprite>(m_scrollPanel.gameObject, spriteName, GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, spriteName,
                                  new Vector3(oriX + j * interX, oriY - i * interY, -2.5f), UIWidget.Pivot.Center, true);
                // Forces every animal icon to 40 by 40 units.
                gb.transform.localScale = new Vector3(40, 40, 1);
                m_monsterTas.Add(gb.AddComponent<TweenAlpha>());

                UILabel lab = NGUIComponentFactory.createLabel(m_scrollPanel.gameObject, "animalNum" + idx.ToString(), GlobalFont.font,
                                new Vector3(oriX + j * interX, oriY - i * interY - 30, -1.5f),
                                0, UIWidget.Pivot.Center, 15, uint.MaxValue, UILabel.Effect.None, uint.MaxValue, false).GetComponent<UILabel>();
                m_monsterRecLab.Add(lab);
            }
        }
    }

    /// <summary>
    /// Lays out the gift-box grid as up to two rows of six, casting idx to DropItemHint_E by value.
    /// Building stops at the first idx whose enum value has no sprite case. onShow writes monster
    /// labels 0 to 7 and pullar labels 0 and 1, so those cells must all be created.
    /// </summary>
    private void __CreateGiftBoxRecord()
    {
        float oriX = -151.632f;
        float oriY = 122.2717f;
        float interX = 61f;
        float interY = 73.59189f;

        m_monsterGiftBoxTas = new List<TweenAlpha>();
        m_pullarGiftBoxTas = new List<TweenAlpha>();
        m_monsterGiftBoxLab = new List<UILabel>();
        m_pullarGiftBoxLab = new List<UILabel>();

        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 6; ++j)
            {
                int idx = i * 6 + j;
                string spriteName = string.Empty;

                {   //获取掉落物父Sprite名称
                    switch ((DropItemHint_E)idx)
                    {
                        case DropItemHint_E.GiftBox1:
                            {
                                spriteName = "giftBox1";
                            }
                            break;
                        case DropItemHint_E.GiftBox2:
                            {
                                spriteName = "giftBox2";
                            }
                            break;
                        case DropItemHint_E.GiftBox3:
                            {
                                spriteName = "giftBox3";
                            }
                            break;
                        case DropItemHint_E.GiftBox4:
                            {
                                spriteName = "giftBox4";
                            }
                            break;
                        case DropItemHint_E.GiftBox5:
                            {
                                spriteName = "giftBox5";
                            }
                            break;
                        case DropItemHint_E.GiftBox6:
                            {
                                spriteName = "giftBox6";
                            }
                            break;
                        case DropItemHint_E.GiftBox8:
                            {
                                spriteName = "giftBox8";
                            }
                            break;
                        case DropItemHint_E.GiftBox10:
                            {
                                spriteName = "giftBox10";
                            }
                            break;
                        case DropItemHint_E.SilverBox:
                            {
                                spriteName = "silverBox";
                            }
                            break;
                        case DropItemHint_E.GoldBox:
                            {
                                spriteName = "glodBox";
                            }
                            break;
                    }

                    if (spriteName == string.Empty)
                    {
                        return;
                    }
                }

                GameObject gb = NGUIComponentFactory.createSprite<UISprite>(m_scrollPanel.gameObject, spriteName, m_balanceAtlas, spriteName,
                                  new Vector3(oriX + j * interX, oriY - i * interY, -2.5f), UIWidget.Pivot.Center, true);
                                  
                UILabel lab = NGUIComponentFactory.createLabel(m_scrollPanel.gameObject, "giftBoxNum" + idx.ToString(), GlobalFont.font,
                                new Vector3(oriX + j * interX, oriY - i * interY - 30, -1.5f),
                                0, UIWidget.Pivot.Center, 15, uint.MaxValue, UILabel.Effect.None, uint.MaxValue, false).GetComponent<UILabel>();
                // Cells with idx below 8 feed the monster lists and the rest feed the pullar
                // lists. Moving this split changes which cells onShow's bucket indexes land on.
                if (idx < 8)
                {
                    m_monsterGiftBoxLab.Add(lab);
                    m_monsterGiftBoxTas.Add(gb.AddComponent<TweenAlpha>());
                }
                else
                {
                    m_pullarGiftBoxTas.Add(gb.AddComponent<TweenAlpha>());
                    m_pullarGiftBoxLab.Add(lab);
                }
            }
        }
    }

    /// <summary>
    /// Lays out the small-game grid the same way, with idx cast to SG_E. Objects are named with an
    /// sg_ prefix before the sprite name. Idx 10 is CNT, which has no case, so the build returns
    /// there with ten cells.
    /// </summary>
    private void __CreateSgRecord()
    {
        float oriX = -151.632f;
        float oriY = -60.5f;
        float interX = 61f;
        float interY = 74f;

        m_smallGameTas = new List<TweenAlpha>();
        m_sgRecLab = new List<UILabel>();

        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 6; ++j)
            {
                int idx = i * 6 + j;
                string spriteName = string.Empty;
                
                {
                    switch ((SG_E)idx)
                    {
                        case SG_E.SUPER_CANNON:
                            {
                                spriteName = "cannon";
                            }
                            break;
                        case SG_E.DOUBLE_ATTACK:
                            {
                                spriteName = "doubleAttack";
                            }
                            break;
                        case SG_E.AUTO_ATTACK:
                            {
                                spriteName = "autoAttack";
                            }
                            break;
                        case SG_E.PUSHER_CLEAR:
                            {
                                spriteName = "pushAll";
                            }
                            break;
                        case SG_E.BARRIER_UP:
                            {
                                spriteName = "barrierUp";
                            }
                            break;
                        case SG_E.BOSS_SMALL_LION:
                            {
                                spriteName = "littleLion";
                            }
                            break;
                        case SG_E.BOSS_BIG_LION:
                            {
                                spriteName = "bigLion"; 
                            }
                            break;
                        case SG_E.BOSS_FLY_PIG:
                            {
                                spriteName = "flyPig";
                            }
                            break;
                        case SG_E.SKYFUL_GOLD_COIN:
                            {
                                spriteName = "skyfullGoldCoin";
                            }
                            break;
                       
                        case SG_E.JACKPOT:
                            {
                                spriteName = "japort";
                            }
                            break;
                    }

                    if (spriteName == string.Empty)
                    {
                        return;
                    }
                }

                GameObject gb = NGUIComponentFactory.createSprite<UISprite>(m_scrollPanel.gameObject, "sg_" + spriteName, m_balanceAtlas, spriteName,
                                  new Vector3(oriX + j * interX, oriY - i * interY, -2.5f), UIWidget.Pivot.Center, true);
                m_smallGameTas.Add(gb.AddComponent<TweenAlpha>());

                UILabel lab = NGUIComponentFactory.createLabel(m_scrollPanel.gameObject, "SmallGame" + idx.ToString(), GlobalFont.font,
                                new Vector3(oriX + j * interX, oriY - i * interY - 30, -1.5f),
                                0, UIWidget.Pivot.Center, 15, uint.MaxValue, UILabel.Effect.None, uint.MaxValue, false).GetComponent<UILabel>();
                m_sgRecLab.Add(lab);
            }
        }
    }

    /// <summary>
    /// Parented to the window rather than the scroll panel, so scrolling the panel does not move or
    /// clip it.
    /// </summary>
    private void _CreateVScroll()
    {
        m_vScroll = NGUIComponentFactory.createScrollBar(gameObject, "Vscroll", m_balanceAtlas,
            UIScrollBar.Direction.Vertical, "vScrollBg", "vScroll", new Vector3(30f, 362f, -0.5f),
            new Vector3(30f, 83f, -0.5f), new Vector3(191.9498f, 255.528f, -0.5f)).GetComponent<UIScrollBar>();
    }

    /// <summary>
    /// The close and back buttons do nothing until the coin conversion has finished (state
    /// BalFinished); then they hide the window and reset the state to BalNone. Quit calls QuitGame
    /// at any stage.
    /// </summary>
    private void _CreateButtonGroup()
    {
        NGUIComponentFactory.createButton(gameObject, "btnClose", m_commonAtlas, "btnClose",
            new Vector3(26, 27, 1), new Vector3(203.384f, 282.5839f, -2.5f), true).
            AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate
            {
                if (s_BalanceState == Balance_E.BalFinished)
                {
                    // The state is reset only after hide(), so an onHide that runs inside hide()
                    // still sees BalFinished and frees the digit panels.
                    hide();
                    s_BalanceState = Balance_E.BalNone;
                }
            };

            NGUIComponentFactory.createButton(gameObject, "btnQuit", m_balanceAtlas, "quitGame",
            new Vector3(130, 50, 1), new Vector3(-105.4438f, -256.6165f, -2.5f), true).
            AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate
            {
                GameLogicUtil.QuitGame(true);
            };

            NGUIComponentFactory.createButton(gameObject, "btnBackGame", m_balanceAtlas, "backGame",
            new Vector3(130, 50, 1), new Vector3(110.916f, -256.6165f, -2.5f), true).
            AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate
            {
                if (s_BalanceState == Balance_E.BalFinished)
                {
                    hide();
                    s_BalanceState = Balance_E.BalNone;
                }
            };

    }

    /// <summary>
    /// Runs only in the BalReply stage; otherwise it returns before base.onShow and nothing is
    /// rebuilt. Each grid goes through the same three steps. Every icon starts a 0.5 to 1 fade-in
    /// and every label is set to "0". Then the records are written into the labels. Finally, any
    /// label still below one gets a 1 to 0.2 fade, so empty cells look dimmed.
    /// </summary>
    protected override void onShow()
    {
        if (s_BalanceState != Balance_E.BalReply)
        {
            return;
        }

        base.onShow();

        for (int j = 0; j < m_monsterGiftBoxLab.Count; ++j)
        {
            m_monsterGiftBoxTas[j].from = 0.5f;
            m_monsterGiftBoxTas[j].to = 1f;
            m_monsterGiftBoxTas[j].Reset();
            m_monsterGiftBoxTas[j].Play(true);
            // Labels must hold a number before the record loops, since some cells are summed with
            // Int32.Parse and all are read back with float.Parse.
            m_monsterGiftBoxLab[j].text = "0";
        }

        if (m_monsterGiftBoxRec != null)
        {
            for (int i = 0; i < m_monsterGiftBoxRec.Count; ++i)
            {
                // Sorts each record into a coin-value bucket by multiples of cellScore, checking
                // the highest bucket first. The extra .001 makes an exact multiple fall into the
                // bucket below. Example: with cellScore 10, a box of 60 coins is under 60.01, so
                // it goes to label 5 and not label 6.
                if (m_monsterGiftBoxRec[i].m_goldCoinCount >= 8.001f * GameStatics.instance.cellScore)
                {
                    // Each bucket shows the count of the last record that fell into it.
                    m_monsterGiftBoxLab[7].text = m_monsterGiftBoxRec[i].m_getCount.ToString();
                }
                else if (m_monsterGiftBoxRec[i].m_goldCoinCount >= 6.001f * GameStatics.instance.cellScore)
                {
                    m_monsterGiftBoxLab[6].text = m_monsterGiftBoxRec[i].m_getCount.ToString();
                }
                else if (m_monsterGiftBoxRec[i].m_goldCoinCount >= 5.001f * GameStatics.instance.cellScore)
                {
                    m_monsterGiftBoxLab[5].text = m_monsterGiftBoxRec[i].m_getCount.ToString();
                }
                else if (m_monsterGiftBoxRec[i].m_goldCoinCount >= 4.001f * GameStatics.instance.cellScore)
                {
                    m_monsterGiftBoxLab[4].text = m_monsterGiftBoxRec[i].m_getCount.ToString();
                }
                else if (m_monsterGiftBoxRec[i].m_goldCoinCount >= 3.001f * GameStatics.instance.cellScore)
                {
                    m_monsterGiftBoxLab[3].text = m_monsterGiftBoxRec[i].m_getCount.ToString();
                }
                else if (m_monsterGiftBoxRec[i].m_goldCoinCount >= 2.001f * GameStatics.instance.cellScore)
                {
                    m_monsterGiftBoxLab[2].text = m_monsterGiftBoxRec[i].m_getCount.ToString();
                }
                else if (m_monsterGiftBoxRec[i].m_goldCoinCount >= 1.001f * GameStatics.instance.cellScore)
                {
                    m_monsterGiftBoxLab[1].text = m_monsterGiftBoxRec[i].m_getCount.ToString();
                }
                else
                {
                    m_monsterGiftBoxLab[0].text = m_monsterGiftBoxRec[i].m_getCount.ToString();
                }
            }
        }

        // Dims every monster gift-box cell whose count stayed below one, replacing the fade-in
        // started above.
        for (int n = 0; n < m_monsterGiftBoxLab.Count; ++n)
        {
            if (float.Parse(m_monsterGiftBoxLab[n].text) < 1)
            {
                m_monsterGiftBoxTas[n].from = 1f;
                m_monsterGiftBoxTas[n].to = 0.2f;
                m_monsterGiftBoxTas[n].Reset();
                m_monsterGiftBoxTas[n].Play(true);
            }
        }

        for (int j = 0; j < m_pullarGiftBoxLab.Count; ++j)
        {
            m_pullarGiftBoxTas[j].from = 0.5f;
            m_pullarGiftBoxTas[j].to = 1f;
            m_pullarGiftBoxTas[j].Reset();
            m_pullarGiftBoxTas[j].Play(true);
            m_pullarGiftBoxLab[j].text = "0";
        }

        if (m_pullarGiftBoxRec != null)
        {
            for (int i = 0; i < m_pullarGiftBoxRec.Count; ++i)
            {
                // Pullar boxes split into two cells by coin value: over 200000 goes to label 1 and
                // anything else to label 0. Counts in a cell are added. For example, records
                // (250000 coins, 2), (100 coins, 3) and (300000 coins, 1) give label 1 = 3 and
                // label 0 = 3.
                if (m_pullarGiftBoxRec[i].m_goldCoinCount > 200000)
                {
                    m_pullarGiftBoxLab[1].text = (System.Int32.Parse(m_pullarGiftBoxLab[1].text) +
                                                                m_pullarGiftBoxRec[i].m_getCount).ToString();
                }
                else
                {
                    m_pullarGiftBoxLab[0].text = (System.Int32.Parse(m_pullarGiftBoxLab[0].text) +
                                                                m_pullarGiftBoxRec[i].m_getCount).ToString();
                }
            }
        }

        for (int n = 0; n < m_pullarGiftBoxLab.Count; ++n)
        {
            if (float.Parse(m_pullarGiftBoxLab[n].text) < 1)
            {
                m_pullarGiftBoxTas[n].from = 1f;
                m_pullarGiftBoxTas[n].to = 0.2f;
                m_pullarGiftBoxTas[n].Reset();
                m_pullarGiftBoxTas[n].Play(true);
            }
        }

        for (int j = 0; j < m_sgRecLab.Count; ++j)
        {
            m_smallGameTas[j].from = 0.5f;
            m_smallGameTas[j].to = 1f;
            m_smallGameTas[j].Reset();
            m_smallGameTas[j].Play(true);
            m_sgRecLab[j].text = "0";
        }

        if (m_smallGameRec != null)
        {
            for (int i = 0; i < m_smallGameRec.Count; ++i)
            {
                // Maps record type codes to small-game cells in SG_E order: 9 to cell 0, 14 and 15
                // summed into cell 1, 12 and 13 summed into cell 2, then 5, 6, 16, 17, 18, 11 and
                // 8 to cells 3 to 9. Single-code cells take the count as given, and a type with no
                // match is ignored.
                if (m_smallGameRec[i].m_type == 9)
                {
                    m_sgRecLab[0].text = m_smallGameRec[i].m_getCount.ToString();
                }
                else if (m_smallGameRec[i].m_type == 14 || m_smallGameRec[i].m_type == 15)
                {
                    m_sgRecLab[1].text = (System.Int32.Parse(m_sgRecLab[1].text) + m_smallGameRec[i].m_getCount).ToString();
                }
                else if (m_smallGameRec[i].m_type == 12 || m_smallGameRec[i].m_type == 13)
                {
                    m_sgRecLab[2].text = (System.Int32.Parse(m_sgRecLab[2].text) + m_smallGameRec[i].m_getCount).ToString();
                }
                else if (m_smallGameRec[i].m_type == 5)
                {
                    m_sgRecLab[3].text = m_smallGameRec[i].m_getCount.ToString();
                }
                else if (m_smallGameRec[i].m_type == 6)
                {
                    m_sgRecLab[4].text = m_smallGameRec[i].m_getCount.ToString();
                }
                else if (m_smallGameRec[i].m_type == 16)
                {
                    m_sgRecLab[5].text = m_smallGameRec[i].m_getCount.ToString();
                }
                else if (m_smallGameRec[i].m_type == 17)
                {
                    m_sgRecLab[6].text = m_smallGameRec[i].m_getCount.ToString();
                }
                else if (m_smallGameRec[i].m_type == 18)
                {
                    m_sgRecLab[7].text = m_smallGameRec[i].m_getCount.ToString();
                }
                else if (m_smallGameRec[i].m_type == 11)
                {
                    m_sgRecLab[8].text = m_smallGameRec[i].m_getCount.ToString();
                }
                else if (m_smallGameRec[i].m_type == 8)
                {
                    m_sgRecLab[9].text = m_smallGameRec[i].m_getCount.ToString();
                }
            }
        }

        for (int n = 0; n < m_sgRecLab.Count; ++n)
        {
            if (float.Parse(m_sgRecLab[n].text) < 1)
            {
                m_smallGameTas[n].from = 1f;
                m_smallGameTas[n].to = 0.2f;
                m_smallGameTas[n].Reset();
                m_smallGameTas[n].Play(true);
            }
        }

        for (int j = 0; j < m_monsterRecLab.Count; ++j)
        {
            m_monsterTas[j].from = 0.5f;
            m_monsterTas[j].to = 1f;
            m_monsterTas[j].Reset();
            m_monsterTas[j].Play(true);
            m_monsterRecLab[j].text = "0";
        }

        if (m_monsterRec != null)
        {
            for (int i = 0; i < m_monsterRec.Count; ++i)
            {
                // Monster types are one-based, so type n fills label n - 1; type 3 fills label 2,
                // the tiger cell. Types above the 14 built cells are skipped.
                if (m_monsterRec[i].m_type - 1 < m_monsterRecLab.Count)
                {
                    m_monsterRecLab[m_monsterRec[i].m_type - 1].text = m_monsterRec[i].m_getCount.ToString();
                }
            }
        }

        for (int n = 0; n < m_monsterRecLab.Count; ++n)
        {
            if (float.Parse(m_monsterRecLab[n].text) < 1)
            {
                m_monsterTas[n].from = 1f;
                m_monsterTas[n].to = 0.2f;
                m_monsterTas[n].Reset();
                m_monsterTas[n].Play(true);
            }
        }

        // A new panel is created on each show that reaches this point; onHide frees it only in the
        // BalFinished stage.
        m_winGoldCoinPanel = NGUIComponentFactory.createPanel(gameObject,"winGoldCoinPanel", Vector3.zero ,false);

        // Each number is drawn one sprite per character, using the character as the sprite name.
        // The start x is moved left by 15 per extra digit, so the last digit always sits at
        // 136.688; for 305 the digits sit at 106.688, 121.688 and 136.688.
        string winGoldCoinStr = m_winGoldCoin.ToString();
        float winOffX = 15f;
        float winOffY = 20f;
        float winX = 136.688f - (winGoldCoinStr.Length - 1) * winOffX;
        for (int i = 0; i < winGoldCoinStr.Length; i++)
        {
            GameObject CoinObj = NGUIComponentFactory.createSprite<UISprite>(m_winGoldCoinPanel, "num" + i, m_balanceAtlas, winGoldCoinStr[i].ToString(),
                                    new Vector3(winX + i * winOffX, -124.264f, -2), UIWidget.Pivot.Center, true);
            // Each digit is scaled to 15 by 20, matching the 15-unit spacing so the digits sit
            // edge to edge.
            CoinObj.transform.localScale = new Vector3(winOffX,winOffY,1);
        }

        m_winCrystalPanel = NGUIComponentFactory.createPanel(gameObject, "winCrystalPanel", Vector3.zero, false);

        string winCrystalStr = m_winCrystal.ToString();
        winX = 136.688f - (winCrystalStr.Length - 1) * winOffX;
        for (int i = 0; i < winCrystalStr.Length; i++)
        {
            GameObject CystalObj = NGUIComponentFactory.createSprite<UISprite>(m_winCrystalPanel, "num" + i, m_balanceAtlas, winCrystalStr[i].ToString(),
                                    new Vector3(winX + i * winOffX, -148.94f, -2), UIWidget.Pivot.Center, true);
            CystalObj.transform.localScale = new Vector3(winOffX, winOffY,1);
        }

        m_remGcPanel = NGUIComponentFactory.createPanel(gameObject, "remGcPanel", Vector3.zero, false);

        string returnCoinStr = m_bulletReturn.ToString();
        // Right-aligned to end at -38.812 on the same row as the equal-value number, which ends at
        // 136.688.
        winX = -38.812f - (returnCoinStr.Length - 1) * winOffX;
        for (int i = 0; i < returnCoinStr.Length; i++)
        {
            GameObject RGCoinObj = NGUIComponentFactory.createSprite<UISprite>(m_remGcPanel, "num" + i, m_balanceAtlas, returnCoinStr[i].ToString(),
                                   new Vector3(winX + i * winOffX, -212.6501f, -2), UIWidget.Pivot.Center, true);
            RGCoinObj.transform.localScale = new Vector3(winOffX, winOffY,1);
        }

        m_equalValueGcPanel = NGUIComponentFactory.createPanel(gameObject, "equalValueGcPanel", Vector3.zero,false);

        // The equal-value figure is the returned bullet count times cellScore; with 120 bullets
        // and cellScore 10 it shows 1200.
        string equalVGcStr = (m_bulletReturn * m_gameStatistic.cellScore).ToString();
        winX = 136.688f - (equalVGcStr.Length - 1) * winOffX;
        for (int i = 0; i < equalVGcStr.Length; i++)
        {
            GameObject EVCoinObj = NGUIComponentFactory.createSprite<UISprite>(m_equalValueGcPanel, "num" + i, m_balanceAtlas, equalVGcStr[i].ToString(),
                                   new Vector3(winX + i * winOffX, -212.6501f, -2), UIWidget.Pivot.Center, true);
            EVCoinObj.transform.localScale = new Vector3(winOffX, winOffY,1);
        }

        // Started last, after the grids and numbers are drawn; only this coroutine moves the state
        // on to BalFinished.
        showBulletReturn();
    }
    
    /// <summary>
    /// Digit panels are destroyed and cleared only in the BalFinished stage; hiding in any other
    /// stage keeps them.
    /// </summary>
    protected override void onHide()
    {
        base.onHide();

        if (s_BalanceState == Balance_E.BalFinished)
        {
            UnityEngine.Object.Destroy(m_winGoldCoinPanel);
            m_winGoldCoinPanel = null;
            UnityEngine.Object.Destroy(m_winCrystalPanel);
            m_winCrystalPanel = null;
            UnityEngine.Object.Destroy(m_remGcPanel);
            m_remGcPanel = null;
            UnityEngine.Object.Destroy(m_equalValueGcPanel);
            m_equalValueGcPanel = null;
        }
    }

    void showBulletReturn()
    {
        // Starts the coroutine by its method name. If showBulletReturnFunc is renamed without
        // changing this string it will not run, and the state never reaches BalFinished.
        StartCoroutine("showBulletReturnFunc");
    }

    /// <summary>
    /// Converts the local player's leftover bullets into gold coins over about 200 frames. The step
    /// is one two-hundredth of the starting count, taken from a float copy so fractions are not
    /// lost. Each frame the float is truncated into player.bulletLeft, and the bullets dropped
    /// times cellScore are added as gold. With 150 bullets the step is 0.75, so frame one gives
    /// 149.25, truncated to 149, adding 1 × cellScore. With no bullets the loop is skipped and the
    /// stage finishes at once.
    /// </summary>
    IEnumerator showBulletReturnFunc()
    {
        //程序自动把子弹费用转换为金币存入玩家账户 
        PlayerInfo player = m_gameStatistic.getLocalPlayer();

        float returnNumEachTime = player.bulletLeft * 1f / 200;
        float bulletLeft = player.bulletLeft;
        GlobalDef.tagUserScore userScore = new GlobalDef.tagUserScore();

        // The snapshot starts from the player's current values. Only lGoldCoin changes in the
        // loop, and the whole snapshot is passed to updateUserScore each frame.
        userScore.lGoldCoin = player.userData.lGoldCoin;
        userScore.lCrystal = player.userData.lCrystal;
        userScore.dKCoin = player.userData.dbKCoin;
        userScore.lGameExp = player.gameExp;

        while (player.bulletLeft > 0)
        {
            bulletLeft -= returnNumEachTime;
            int oldBulletLeft = player.bulletLeft;
            player.bulletLeft = (int)(bulletLeft);
            userScore.lGoldCoin += (oldBulletLeft - player.bulletLeft) * m_gameStatistic.cellScore;       //子弹数金额转换     
            player.updateUserScore(userScore);
            // Yields one frame per step, so the bullet count runs down visibly.
            yield return 0;
        }

        // From here the close and back buttons work and onHide frees the digit panels.
        s_BalanceState = Balance_E.BalFinished;

        // Restarts play by calling RestartPullar, passing false to SetRigidBodyIsKinematic for
        // bulletContainer and clearing PAUSE_STRIKE. Com.Assert checks that bulletContainer exists
        // in the scene.
        GameKernalObjects.s_pullpar.RestartPullar();
        GameObject bulletContainer = GameObject.Find("bulletContainer");
        Com.Assert(bulletContainer != null, "bulletContainer == null");
        UnityUtils.SetRigidBodyIsKinematic(bulletContainer, false);
        Com.PAUSE_STRIKE = false;
    }
}
