/*
 * Shows a bonus result over the existing handselPanel. OnEnter builds a centre panel with a
 * background, the won amount as digit sprites and a label for the win level read from the loaded
 * bonus config. It also adds three copies of an effect prefab and a sound. OnExit destroys that
 * centre panel. OnEnter needs the panel named handselPanel, made by HandselGUIImpl_mono, to exist.
 */
using UnityEngine;
using static GlobalDef;

public class ShowHandselResult
{
    /// <summary>
    /// 红利面板。
    /// </summary>
    private GameObject m_handselPanel;

    /// <summary>
    /// 中心面板。
    /// </summary>
    private GameObject m_centerPanel;

    private UIAtlas m_handselAtlas;

    public ShowHandselResult()
    {
    }

    public void OnEnter(uint handselNum)
    {
        m_handselPanel = GameObject.Find("handselPanel");
        Com.Assert(m_handselPanel != null, "handselPanel == null");
        m_handselAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_HandselUI);
        m_centerPanel = NGUIComponentFactory.createPanel(m_handselPanel, "centerPanel", Vector3.zero, false);
        NGUIComponentFactory.createSprite<UISprite>(m_centerPanel, "getbg", m_handselAtlas, "getbg", new Vector3(0f, 0f, 3f));
        NGUIComponentFactory.createSprite<UISprite>(m_centerPanel, "congratulations", m_handselAtlas, "congratulations", new Vector3(0f, 101f, 0f));

        // Digits are taken from the lowest up and placed right to left, 75 units apart and centred
        // on x 0. Example: 305 gives len 3 and halfLen 225/2 - 75/2 = 112 - 37 = 75 in integer
        // arithmetic, so "get5" sits at x 75, "get0" at 0 and "get3" at -75.
        int len = MathUtils.GetNumDigits((int)handselNum);
        int range = 75;
        float halfLen = range * len / 2 - range / 2;
        for (int i = 0; i < len; ++i)
        {
            uint num = handselNum % 10;
            NGUIComponentFactory.createSprite<UISprite>(m_centerPanel, "num" + i.ToString(), m_handselAtlas, "get" + num.ToString(), new Vector3(halfLen - range * i, 0, 0));
            handselNum = handselNum / 10;
        }

        // Stays GoldCoin when no config is loaded.
        HandselAnimalGUI.Handsel_E winLevel = HandselAnimalGUI.Handsel_E.GoldCoin;
        if (LoadHandselGame.s_handselCfg != null)
        {
            // The config holds three entries per animal, and the win level is the second of them;
            // s_curID is the animal's index from 0, as the wheel and the animal board use it.
            winLevel = (HandselAnimalGUI.Handsel_E)LoadHandselGame.s_handselCfg[LoadHandselGame.s_curID * 3 + 1];
        }
        string winLevelText = "goldCoin";
        // Any other value keeps the goldCoin sprite.
        switch (winLevel)
        {
            case HandselAnimalGUI.Handsel_E.GoldCoin:
                winLevelText = "goldCoin";
                break;
            case HandselAnimalGUI.Handsel_E.Lottery:
                winLevelText = "lottery";
                break;
            case HandselAnimalGUI.Handsel_E.Jackpot:
                winLevelText = "goldtotal";
                break;
        }

        NGUIComponentFactory.createSprite<UISprite>(m_centerPanel, winLevelText, m_handselAtlas, winLevelText, new Vector3(0, -101, 0));

        GameObject prefab = PrefabManager.instance.getPrefab(401);
        Vector3[] posArr = { new Vector3(0, 0, 0), new Vector3(-300f, 0, 0), new Vector3(300f, 0, 0) };
        float[] scaleArr = { 1f, 0.5f, 0.5f };
        // One full-size copy at the centre and two half-size copies 300 units to each side.
        for (int i = 0; i < posArr.Length; ++i)
        {
            GameObject ani = (GameObject)GameObject.Instantiate(prefab);
            ani.transform.parent = m_centerPanel.transform;
            ani.transform.localPosition = posArr[i];
            ani.transform.localScale *= scaleArr[i];
        }

        AudioManager.instance.PlayAudio("r3rdlc.wav");
        // Only rooms with cellScore exactly 10 also get a line promoting the 2000-times rooms.
        if (GameStatics.instance.cellScore == 10)
        {
            GameObject label = NGUIComponentFactory.createLabel(m_centerPanel, "CellScore10Lab", GlobalFont.font, new Vector3(0f, -172.6316f, 0f), 0, UIWidget.Pivot.Center, 20, 0xffffff00, UILabel.Effect.None, 0xff484848);

            label.GetComponent<UILabel>().text = "2000倍以上房间内圈彩金大奖开启60%,30%总彩金大奖,3600万奖券等您拿！";
        }
    }

    /// <summary>
    /// Only the centre panel is removed; handselPanel itself belongs to HandselGUIImpl_mono.
    /// </summary>
    public void OnExit()
    {
        if (m_centerPanel != null)
        {
            GameObject.Destroy(m_centerPanel);
        }
    }
}
