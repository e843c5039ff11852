/*
 * Shows a paged history of scratch-card prize records in an NGUI window. When the window resources
 * finish loading, windowResLoadComplete fetches three atlases and builds the base panel, the
 * background, the close and page buttons and a loading label. onShow then starts the LoadXXX
 * coroutine, which animates the loading text, downloads JSON from URL, parses it into
 * m_LotteryHistoryBookDic, builds one hidden panel per page of ten rows and shows the current
 * page. The page buttons change m_curPageNum only after m_isLoadFinished is set. Hiding the window
 * stops the coroutine and destroys all page panels under m_detailPlane.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class LotteryTicketHistory_mono : WindowBaseBehaviour_mono
{
    /// <summary>
    /// One parsed prize record. Every field starts as an empty string, so getColor's empty check
    /// and the "101" comparison still work when the JSON entry has only four values.
    /// </summary>
    private class LotteryHistoryData
    {
        public string BonusTime;
        public string PlayerName;
        public string BonusName;
        public string Bonus;
        public string BonuID;

        public LotteryHistoryData()
        {
            BonusTime = string.Empty;
            PlayerName = string.Empty;
            BonusName = string.Empty;
            Bonus = string.Empty;
            BonuID = string.Empty;
        }
    }

    /// <summary>
    /// Endpoint fetched by LoadXXX on each show. The response must be JSON with a ScratchCardDetail
    /// key at its root.
    /// </summary>
    private string URL = "http://www.game.example/RankList/CoinPusher/Game/CoinPusherScratchCardRecord.aspx";
    /// <summary>
    /// Parsed records are keyed in arrival order, and createDetailLabel puts key k on page k/10,
    /// row k%10. For example, key 23 lands on the fourth page panel (index 2 in m_pagePlaneDic),
    /// row 3.
    /// </summary>
    private Dictionary<int, LotteryHistoryData> m_LotteryHistoryBookDic = new Dictionary<int, LotteryHistoryData>();

    /// <summary>
    /// Step of the loading animation. changeLoadText cycles it through 0..3 and wraps it back to 0.
    /// </summary>
    private int indexlabel = 0;
    private JsonData m_jsonData = null;
    /// <summary>
    /// Total page count, at least 1. createDetailLabel sets it and destoryPlane resets it.
    /// </summary>
    private int m_pageNum = 1;
    /// <summary>
    /// One-based page shown. apperHistory activates the page panel whose key is m_curPageNum-1.
    /// </summary>
    private int m_curPageNum = 1;

    /// <summary>
    /// Set only after a load succeeds. The page buttons ignore clicks while it is false, so paging
    /// waits until the page panels are built.
    /// </summary>
    private bool m_isLoadFinished = false;
    private GameObject m_lotteryTicketHistoryPlane = null;
    private GameObject m_detailPlane = null;

    private UIAtlas m_lotteryTicketAtlas = null;
    private UIAtlas m_commonAtlas = null;
    private UIAtlas m_rankingAtlas = null;
    private GameObject m_pageLabel = null;

    /// <summary>
    /// Page panels keyed 0..m_pageNum-1. They are children of m_detailPlane, so destroying that
    /// panel removes them and this dictionary is only cleared.
    /// </summary>
    private Dictionary<int, GameObject> m_pagePlaneDic = new Dictionary<int, GameObject>();
    private UILabel m_loadLabel = null;

    protected override int windowID
    {
        get { return (int)WINDOWUI.LotteryTicketHistoryWindow; }
    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.GetComponent<UIAnchor>().depthOffset = -0.3f;//设置UI深度
    }

    void Update()
    {
        // Checked every frame. While the static LoadHandselGame.s_IsEnable flag is set, the window
        // keeps calling hide().
        if (LoadHandselGame.s_IsEnable)
        {
            hide();
        }
    }

    /// <summary>
    /// Each atlas lookup returns early on failure, so the base panel and the widgets below are
    /// built only when all three atlases exist.
    /// </summary>
    protected override void windowResLoadComplete()
    {
        base.windowResLoadComplete();

        m_lotteryTicketAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_LotteryTicket_Wnd);  //获取图像集
        if (null == m_lotteryTicketAtlas)
        {
            Debug.LogError("Error : m_lotteryTicketAtlas Atlas is not found! --- TL");
            return;
        }

        m_commonAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Common);  //获取图像集
        if (null == m_commonAtlas)
        {
            Debug.LogError("Error : m_commonAtlas Atlas is not found! --- TL");
            return;
        }

        m_rankingAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_RANKING);  //获取图像集
        if (null == m_rankingAtlas)
        {
            Debug.LogError("Error : m_rankingAtlas Atlas is not found! --- TL");
            return;
        }

        GameObject tempobj = GameObject.Find("lotteryHistoryWindow");

        if (null == tempobj)
        {
            Debug.LogError("Error : tempobj(lotteryHistoryWindow) isn't find! ---TL");
        }

        // Every widget of the window hangs under this panel, including m_detailPlane, which
        // createPlane makes later.
        m_lotteryTicketHistoryPlane = NGUIComponentFactory.createPanel(tempobj, "topHistoryWindow(Plane)", new Vector3(0, 0, 78), false);

        createSprite();
        createButton();
        createLoadLabel();
    }

    private void createSprite()
    {
        // Background image behind the history rows, placed slightly in front of the base panel at
        // z -0.2.
        UISprite lotteryRewardsSprite = NGUIComponentFactory.createSprite<UISprite>(m_lotteryTicketHistoryPlane, "bgLotteryReward(sprite)",
                                                                                     m_lotteryTicketAtlas, "bgreward", new Vector3(0, 0, -0.2f), UIWidget.Pivot.Center, true).GetComponent<UISprite>();
    }

    private void createButton()
    {
        GameObject closeButton = NGUIComponentFactory.createButton(m_lotteryTicketHistoryPlane, "btnClose", m_commonAtlas, "btnClose", new Vector3(26, 27, 1), new Vector3(211.1f, 201f, -0.5f), true);
        closeButton.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            hide();
        };

        GameObject leftButton = NGUIComponentFactory.createButton(m_lotteryTicketHistoryPlane, "btnLeft", m_rankingAtlas, "leftBut", new Vector3(30, 30, 1), new Vector3(-43f, -203f, -0.5f), true);
        leftButton.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if (!m_isLoadFinished)
            {
                return;
            }

            // Clamped at 1, so clicking left on the first page just redraws page 1.
            m_curPageNum--;

            if (m_curPageNum < 1)
            {
                m_curPageNum = 1;
            }
            apperHistory();
        };

        GameObject rightButton = NGUIComponentFactory.createButton(m_lotteryTicketHistoryPlane, "btnRight", m_rankingAtlas, "rightBut", new Vector3(30, 30, 1), new Vector3(43, -203f, -0.5f), true);
        rightButton.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if (!m_isLoadFinished)
            {
                return;
            }

            // Clamped at m_pageNum. With 3 pages, clicking right on page 3 keeps it at 3 and
            // redraws.
            m_curPageNum++;
            if (m_curPageNum > m_pageNum)
            {
                m_curPageNum = m_pageNum;
            }
            apperHistory();
        };
    }

    private void createLoadLabel()
    {
        m_loadLabel = NGUIComponentFactory.createLabel(m_lotteryTicketHistoryPlane, "loadLabel(label)", GlobalFont.font, new Vector3(0, 0, -0.5f), 0, UIWidget.Pivot.Center,
                                                        15, 0xffffff00, UILabel.Effect.None, 0xff4c2838, true).GetComponent<UILabel>();
        m_loadLabel.text = string.Empty;
    }

    /// <summary>
    /// Run every 0.8 s by InvokeRepeating from LoadXXX. indexlabel goes 0, 1, 2, 3 and then wraps,
    /// adding one dot per step, so the text runs from "loading" to "loading..." every 3.2 s.
    /// </summary>
    private void changeLoadText()
    {
        if (indexlabel > 3)
        {
            indexlabel = 0;
        }

        switch (indexlabel)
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

            default:
                break;
        }

        indexlabel++;
    }

    /// <summary>
    /// Stops the repeating animation and blanks the label. LoadXXX calls it before starting the
    /// animation, so showing the window again doesn't stack a second timer.
    /// </summary>
    private void cancelLoadText()
    {
        if (IsInvoking("changeLoadText"))
        {
            CancelInvoke("changeLoadText");
        }
        m_loadLabel.text = string.Empty;
    }

    protected override void onWindowHideAfter(ObjectFading fading)
    {
        // Stopping by name matches the string-based StartCoroutine in onShow. A download still in
        // flight is abandoned and its result is never parsed.
        StopCoroutine("LoadXXX");

        m_isLoadFinished = false;
        // Destroys the detail panel with all its pages and resets both page counters to 1, so the
        // next show starts on page 1.
        destoryPlane();
        cancelLoadText();
    }

    protected override void onShow()
    {
        StartCoroutine("LoadXXX");
    }

    private IEnumerator LoadXXX()
    {
        m_isLoadFinished = false;
        cancelLoadText();
        InvokeRepeating("changeLoadText", 0.0f, 0.8f);

        // A fresh detail panel is made before the request, replacing any panel left from an
        // earlier show.
        createPlane();

        WWW www = new WWW(URL);
        // Suspends the coroutine until the download finishes or fails.
        yield return www;
        Debug.Log("lotteryTicketHistory: " + URL + " ---TL");

        // On failure, the error text replaces the loading animation and m_isLoadFinished stays
        // false. The page buttons then stay inert until the next show.
        if (null != www.error)
        {
            Debug.LogError(www.error);
            m_loadLabel.text = www.error;
            if (IsInvoking("changeLoadText"))
            {
                CancelInvoke("changeLoadText");
            }
            yield break;
        }

        // Order matters: records must be parsed before createDetailLabel sizes the pages, and the
        // page panels must exist before apperHistory activates one.
        ExplainJson(www.text);

        //创建历史记录
        createDetailLabel();

        //下载完成，取消正在下载字样
        cancelLoadText();

        //显示记录
        apperHistory();

        m_isLoadFinished = true;
    }

    /// <summary>
    /// Parses the response with LitJson. Each ScratchCardDetail entry is read by position: 0 time,
    /// 1 player, 2 prize name, 3 amount, and an optional 4 ID.
    /// </summary>
    private void ExplainJson(string text)
    {
        m_jsonData = JsonMapper.ToObject(text);

        // Cleared so that a reload replaces the old records instead of adding to them.
        m_LotteryHistoryBookDic.Clear();

        if (m_jsonData["ScratchCardDetail"].IsArray)
        {
            for (int i = 0; i < m_jsonData["ScratchCardDetail"].Count; i++)
            {
                List<string> itemList = new List<string>();

                itemList.Clear();

                // Entries with no fields are skipped and leave no gap in the keys.
                if (m_jsonData["ScratchCardDetail"][i].Count > 0)
                {
                    LotteryHistoryData lhd = new LotteryHistoryData();

                    lhd.BonusTime = m_jsonData["ScratchCardDetail"][i][0].ToString();//获奖时间
                    lhd.PlayerName = m_jsonData["ScratchCardDetail"][i][1].ToString();//获奖玩家
                    lhd.BonusName = m_jsonData["ScratchCardDetail"][i][2].ToString();//一等奖，二等奖，三等奖，四等奖，五等奖，谢谢参与
                    lhd.Bonus = m_jsonData["ScratchCardDetail"][i][3].ToString();//可以是具体的金额（金币）数，也可能是类似相应或是谢谢参与的信息。
                    // The ID is read only when the entry has exactly five values. Otherwise BonuID
                    // stays empty and getColor returns white.
                    if (m_jsonData["ScratchCardDetail"][i].Count == 5)
                    {
                        lhd.BonuID = m_jsonData["ScratchCardDetail"][i][4].ToString();//为颜色区分字段，增加若干限制，101颜色根据Bonus字段进行你判定
                    }

                    // The suffix starts with an NGUI colour tag, so the unit word after the amount
                    // is tinted. The 101 records get the ticket word and every other record gets
                    // the coin word.
                    if (lhd.BonuID == "101")
                    {
                        lhd.Bonus += "[ff0045]奖券";
                    }
                    else
                    {
                        lhd.Bonus += "[ffff00]金币"; //获奖金币
                    }

                    // The key is a running count, not the JSON array index. createDetailLabel
                    // relies on keys being contiguous from 0.
                    m_LotteryHistoryBookDic.Add(m_LotteryHistoryBookDic.Count, lhd);
                }
            }
        }
    }

    /// <summary>
    /// Builds every page at once. Each page is a hidden panel holding up to ten row panels, and
    /// each row has four labels (player, prize name, amount, time) at the x positions in xValue.
    /// </summary>
    private void createDetailLabel()
    {
        int CountinPage = 10; //每页个数

        if (null == m_LotteryHistoryBookDic)
        {
            Debug.LogError("Error: m_LotteryHistoryBookDic is NULL ---TL");
            return;
        }

        // With 25 records, 24/10 gives 2, so there are 3 pages. With 10 records the result is 0,
        // so there is 1 page. With 0 records, -1/10 truncates to 0, so there is still 1 page, with
        // no rows.
        int temp = (m_LotteryHistoryBookDic.Count - 1) / CountinPage;
        m_pageNum = ((temp) > 0 ? (temp + 1) : 1);

        float[] xValue = { -163f, -52f, 80f, 225f };
        float yValue = 122f;

        uint textColor = 0xffffffff;
        m_pagePlaneDic.Clear();

        for (int i = 0; i < m_pageNum; i++) //Page
        {
            GameObject pageplane = NGUIComponentFactory.createPanel(m_detailPlane, "Page(plane " + i + ")", Vector3.zero, true);
            pageplane.SetActive(false);
            m_pagePlaneDic.Add(i, pageplane);

            int indexColumn = 0;
            int rowsOnPage = 0;

            // Full pages get ten rows and a last partial page gets Count % 10; with 25 records,
            // page 3 gets 5 rows. With Count 0, page 1 takes the remainder branch and gets 0 rows.
            if ((i + 1) * CountinPage <= m_LotteryHistoryBookDic.Count)
            {
                rowsOnPage = CountinPage;
            }
            else
            {
                rowsOnPage = m_LotteryHistoryBookDic.Count % CountinPage;
            }

            for (int j = 0; j < rowsOnPage; j++) //Row
            {
                // indexColumn equals j because j stays below 10. Each row sits 32.1 units below
                // the one before, starting at y 122.
                indexColumn = j % CountinPage; //列
                GameObject indexRowPlane = NGUIComponentFactory.createPanel(m_pagePlaneDic[i], "indexRow(plane " + j + ")", Vector3.zero, true);

                int indexRow = 0;
                textColor = 0xffffffff;
                UILabel label = NGUIComponentFactory.createLabel(indexRowPlane, "Label" + indexRow, GlobalFont.font,
                                                                  new Vector3(xValue[indexRow], yValue - 32.1f * indexColumn, -0.2f), 0, UIWidget.Pivot.Center,
                                                                  17, textColor, UILabel.Effect.None, 0xff4c2838, true).GetComponent<UILabel>();
                // Records are looked up by the key i*10+j, which assumes keys run 0..Count-1
                // without gaps. ExplainJson skips empty entries and keys the rest by a running
                // count, so a skipped entry leaves no gap.
                label.text = m_LotteryHistoryBookDic[i * CountinPage + j].PlayerName;

                indexRow++;
                // Only the prize-name column is tinted by getColor. The player and time columns
                // stay white, and the amount column uses a fixed colour.
                textColor = getColor(m_LotteryHistoryBookDic[i * CountinPage + j]);
                label = NGUIComponentFactory.createLabel(indexRowPlane, "Label" + indexRow, GlobalFont.font,
                                                          new Vector3(xValue[indexRow], yValue - 32.1f * indexColumn, -0.2f), 0, UIWidget.Pivot.Center,
                                                          17, textColor, UILabel.Effect.None, 0xff4c2838, true).GetComponent<UILabel>();
                label.text = m_LotteryHistoryBookDic[i * CountinPage + j].BonusName;

                indexRow++;
                textColor = 0xffffff00; //金黄色
                // The amount and time columns use a right pivot, so their x values mark the right
                // edge of the text.
                label = NGUIComponentFactory.createLabel(indexRowPlane, "Label" + indexRow, GlobalFont.font,
                                                                  new Vector3(xValue[indexRow], yValue - 32.1f * indexColumn, -0.2f), 0, UIWidget.Pivot.Right,
                                                                  17, textColor, UILabel.Effect.None, 0xff4c2838, true).GetComponent<UILabel>();
                label.text = m_LotteryHistoryBookDic[i * CountinPage + j].Bonus;

                indexRow++;
                textColor = 0xffffffff;
                label = NGUIComponentFactory.createLabel(indexRowPlane, "Label" + indexRow, GlobalFont.font,
                                                                  new Vector3(xValue[indexRow], yValue - 32.1f * indexColumn, -0.2f), 0, UIWidget.Pivot.Right,
                                                                  17, textColor, UILabel.Effect.None, 0xff4c2838, true).GetComponent<UILabel>();
                label.text = m_LotteryHistoryBookDic[i * CountinPage + j].BonusTime;
            }
        }
    }

    /// <summary>
    /// Maps the optional ID to the colour of the prize-name label. An empty ID, or any ID other
    /// than 6, 7, 8 or 101, gives white.
    /// </summary>
    private UInt32 getColor(LotteryHistoryData data)
    {
        UInt32 color = 0xffffffff;
        //背景色
        if (string.Empty != data.BonuID)
        {
            switch (data.BonuID)
            {
                case ("6"): //三等奖 绿色
                    color = 0xff00ff00;//buff是倒序
                    break;

                case ("7"): //四等奖
                    color = 0xffff00ff;//粉色
                    break;

                case ("8"): //五等奖
                    color = 0xff00ffff;//橙色
                    break;

                case ("101"):
                    color = 0xffff0045;//红色
                    break;

                default:
                    color = 0xffffffff; //字体颜色（白色）
                    break;
            }
        }

        return color;
    }

    /// <summary>
    /// Rebuilds the page indicator on each call and destroys the previous one first, so only one
    /// exists. On page 2 of 3 it reads "2/3".
    /// </summary>
    private void _apperPageLabel()
    {
        if (null != m_pageLabel)
        {
            Destroy(m_pageLabel);
            m_pageLabel = null;
        }

        m_pageLabel = NGUIComponentFactory.createLabel(m_detailPlane, "pageLabel(label)", GlobalFont.font, new Vector3(0, -203f, -0.2f), 0, UIWidget.Pivot.Center,
                                                        18, 0xffffffff , UILabel.Effect.None, 0xff4c2838, true);

        UILabel pageLabel = m_pageLabel.GetComponent<UILabel>();
        pageLabel.text = m_curPageNum.ToString() + "/" + m_pageNum.ToString();
    }

    /// <summary>
    /// Shows only the panel for m_curPageNum and refreshes the indicator. It returns at once if
    /// createPlane hasn't yet made m_detailPlane.
    /// </summary>
    void apperHistory()
    {
        if (null == m_detailPlane)
        {
            return;
        }

        if (0 != m_pagePlaneDic.Count)
        {
            // Loops to m_pageNum, which equals the dictionary size once createDetailLabel has run.
            for (int i = 0; i < m_pageNum; i++)
            {
                if (i == m_curPageNum - 1)
                {
                    m_pagePlaneDic[i].SetActive(true);
                }
                else
                {
                    m_pagePlaneDic[i].SetActive(false);
                }
            }
        }
        _apperPageLabel();
    }

    private void createPlane()
    {
        // The old panel is destroyed first and the page counters reset, so repeated shows don't
        // stack panels.
        destoryPlane();
        m_detailPlane = NGUIComponentFactory.createPanel(m_lotteryTicketHistoryPlane, "HistoryDetail(plane)", new Vector3(0, 0, -0.5f), true);
    }

    private void destoryPlane()
    {
        if (null != m_pagePlaneDic)
        {
            m_pagePlaneDic.Clear();
        }

        if (null != m_detailPlane)
        {
            Destroy(m_detailPlane);
            m_detailPlane = null;
        }
        m_curPageNum = 1;
        m_pageNum = 1;
    }

    /// <summary>
    /// Returns the text from the first '{' through the first '}', braces included, copied one
    /// character at a time. For "ab{cd}e", indexstart is 2, indexend is 5 and count is 4, giving
    /// "{cd}".
    /// </summary>
    private string extractBracedText(string str)
    {
        string stringvalue = string.Empty;
        int indexstart = str.IndexOf('{');
        int indexend = str.IndexOf('}');

        int count = indexend - indexstart + 1;
        char[] charvalue = new char[count];
        str.CopyTo(indexstart, charvalue, 0, count);
        for (int i = 0; i < count; i++)
        {
            stringvalue += charvalue[i].ToString();
        }

        return stringvalue;
    }
}
