/*
 * Builds and drives the bonus wheel screen in NGUI. Start creates the panels, the animal board,
 * the start and help buttons and the digit sprites of the total bonus, then starts a coroutine.
 * After ten seconds the coroutine shows a 9-to-0 countdown, and after ten more it presses start
 * itself. Pressing start, by hand or by the timer, takes effect once: it stops the coroutine and
 * tells the wheel behaviour to rotate to LoadHandselGame.s_curID. While the wheel turns, Update
 * cycles the trunk material's colour. Awake registers the instance in GameKernalObjects, and
 * OnDestroy removes the whole panel tree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 红利Gui实现。
/// </summary>
public class HandselGUIImpl_mono : MonoBehaviour
{
    /// <summary>
    /// Seconds each trunk colour blend takes before the next colour in m_colors becomes the target.
    /// </summary>
    private const float TRANS_TIME = 0.5f;

    private GameObject m_totalHandselPanel;

    /// <summary>
    /// Seconds spent in the current colour blend; reset to zero at each step.
    /// </summary>
    private float m_runTime;
    /// <summary>
    /// Index into m_colors of the current target colour; wraps to 0 after the last entry.
    /// </summary>
    private int m_colorIndex;

    /// <summary>
    /// 红利转盘行为。
    /// </summary>
    public handselBehaviour_mono m_handselBehaviour;

    /// <summary>
    /// 红利面板。
    /// </summary>
    private GameObject m_handselPanel;

    /// <summary>
    /// 中心面板。
    /// </summary>
    private GameObject m_centerPanel;

    /// <summary>
    /// 顶部面板。
    /// </summary>
    private GameObject m_topPanel;

    /// <summary>
    /// 动物图标Sprite。
    /// </summary>
    private List<UISprite> m_handsels;
    /// <summary>
    /// 红利精灵数组长度。
    /// </summary>
    private int m_oldHandselLen;

    /// <summary>
    /// 是否已开始。
    /// </summary>
    private bool m_isStart;

    /// <summary>
    /// 帮助窗口。
    /// </summary>
    private GameObject m_helpWindow;

    /// <summary>
    /// 倒计时面板。
    /// </summary>
    private GameObject m_countDownPanel;

    /// <summary>
    /// Countdown digit sprite whose TweenScale replays once per digit; once the wheel has started
    /// it is faded out and destroyed.
    /// </summary>
    private GameObject m_cdSprite;

    /// <summary>
    /// 倒计时图片索引。
    /// </summary>
    private int m_index;

    /// <summary>
    /// 红利动物图片。
    /// </summary>
    private HandselAnimalGUI m_handselAniGUI;

    /// <summary>
    /// Start Btn Ani
    /// </summary>
    private GameObject m_startBtnAni;

    /// <summary>
    /// Material of the scene object SG_trunk_a2 when found; its colour is tinted while the wheel
    /// spins.
    /// </summary>
    private Material m_trunkMat;

    /// <summary>
    /// 红利图片图集。
    /// </summary>
    private UIAtlas m_handselAtlas;

    /// <summary>
    /// After each step the end colour becomes the new start and the next m_colors entry the new
    /// end: red to yellow, then yellow to green, green to yellow, yellow to red, and so on.
    /// </summary>
    private Color m_startColor = new Color(150f / 255f, 0, 0);
    private Color m_endColor = new Color(150f / 255f, 150f / 255f, 0);
    private Color[] m_colors = new Color[] {
        new Color(150f / 255f, 0, 0),
        new Color(0f, 150f / 255f, 0),
        new Color(150f / 255f, 150f / 255f, 0)
    };
    #region 按钮
    /// <summary>
    /// 按键字符串，start。
    /// </summary>
    private const string Handsel_Start = "Image Button (startBtn)";
    /// <summary>
    /// 按键字符串，help。
    /// </summary>
    private const string Handsel_Help = "Button (winnigs_explain)";
    #endregion

    /// <summary>
    /// Handsel animal Gui. 
    /// </summary>
    public HandselAnimalGUI animalShow
    {
        get { return m_handselAniGUI; }
    }

    private void Awake()
    {
        GameKernalObjects.s_handselGUIImpl = this;
    }

    private void Start()
    {
        m_handselAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_HandselUI);
        Com.Assert(m_handselAtlas != null, "handselAtlas == null");
        GameObject nguiCamera = GameObject.Find("NGUICamera");
        // The panels hang under the NGUICamera object found by name. ShowHandselResult later looks
        // this panel up by its name handselPanel.
        m_handselPanel = NGUIComponentFactory.createPanel(nguiCamera, "handselPanel", new Vector3(0f, 0f, 0f), false);
        m_centerPanel = NGUIComponentFactory.createPanel(m_handselPanel, "centerPanel", new Vector3(0f, 0f, 0f), false);
        m_topPanel = NGUIComponentFactory.createPanel(m_handselPanel, "topPanel", new Vector3(0f, 0f, 0f), false);
        m_topPanel.AddComponent<UIAnchor>().side = UIAnchor.Side.Top;

        #region 动物图片
        m_handselAniGUI = new HandselAnimalGUI();
        // The animal board receives this component and the loaded bonus config.
        m_handselAniGUI.Init(this, LoadHandselGame.s_handselCfg);
        #endregion

        #region 按钮
        GameObject startBtn = NGUIComponentFactory.createImageButton(m_handselPanel,
            Handsel_Start,
            m_handselAtlas,
            "startBtn",
            "startBtn1",
            "startBtn2",
            new Vector3(120f, 81f, 1f), new Vector3(0f, 0f, 0f));
        setButtonBehaviour(startBtn, onBtnStartClick);
        generateStartBtnAni();

        GameObject btn = NGUIComponentFactory.createButton(m_topPanel,
            Handsel_Help,
            m_handselAtlas, "winnigs_explain",
            new Vector3(62f, 62f, 1f),
            new Vector3(-456.2988f, -36.5043f, 3f));
        setButtonBehaviour(btn, onBtnHelpClick);

        m_handsels = new List<UISprite>();
        #endregion

        m_totalHandselPanel = NGUIComponentFactory.createPanel(m_topPanel, "totalHandselPanel", new Vector3(0f, 0f, 0f), false);

        NGUIComponentFactory.createSprite<UISprite>(m_totalHandselPanel,
            "handselNumBg",
            m_handselAtlas,
            "winnigs_total",
            new Vector3(227f, 81, 1),
            new Vector3(400.1396f, -42.12036f, 4f)).GetComponent<UISprite>();

        setHandsel(GameStatics.instance.handsel);

        m_isStart = false;
        // Started by name so that onBtnStartClick can stop it with StopCoroutine under the same
        // name.
        StartCoroutine("waitToAutoStart");

        m_helpWindow = null;

        GameObject trunk = GameObject.Find("SG_trunk_a2");
        if (trunk != null)
        {
            m_trunkMat = trunk.renderer.material;
        }
    }

    /// <summary>
    /// 等待十秒。自动开启。
    /// </summary>
    /// <returns></returns>
    private IEnumerator waitToAutoStart()
    {
        // First wait: after ten seconds, digit 9 appears and scales down from twice its target
        // size, which is (70, 86). onFinishScaled steps the digit each time the tween ends.
        yield return new WaitForSeconds(10);
        m_index = 9;
        m_countDownPanel = NGUIComponentFactory.createPanel(m_handselPanel, "countDownPanel", Vector3.zero, false);
        UIAtlas atlas = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas;
        m_cdSprite = NGUIComponentFactory.createSprite<UISprite>(m_countDownPanel, "num", atlas, m_index.ToString(), new Vector3(0, -75, 0));
        TweenScale Scale = m_cdSprite.AddComponent<TweenScale>();
        Scale.to = new Vector3(35, 43, 0);
        Scale.from = Scale.to * 2;
        Scale.Reset();
        Scale.Play(true);
        Scale.onFinishedAndDisabled = onFinishScaled;

        // Ten more seconds later, if start was not pressed, it is pressed with the button found by
        // name. If that button no longer exists, target is null and only the rotation starts.
        yield return new WaitForSeconds(10);
        if (!m_isStart)
        {
            onBtnStartClick(GameObject.Find(Handsel_Start));
        }
    }

    private void onFinishScaled(UITweener tween)
    {
        // The sprite may not exist yet or may already be gone.
        if (m_cdSprite == null) { return; }
        // Once the wheel has started, the countdown fades out, and the sprite is destroyed after
        // one second instead of showing the next digit.
        if (m_isStart && m_cdSprite != null)
        {
            TweenAlpha alpha = m_cdSprite.AddComponent<TweenAlpha>();
            alpha.from = 1f;
            alpha.to = 0f;
            alpha.Reset();
            alpha.Play(true);
            GameObject.Destroy(m_cdSprite, 1.0f);
            return;
        }

        // Example: after 9 finishes, m_index becomes 8 and sprite "8" is shown with a tick sound.
        // After 0 finishes, m_index is -1 and the tween is not replayed, so the last digit stays.
        m_index --;
        if (m_index < 0) { return; }
        UISprite cdSprite = m_cdSprite.GetComponent<UISprite>();
        cdSprite.sprite = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas.GetSprite(m_index.ToString());
        AudioManager.instance.PlayAudio("daoshu.ogg");
        tween.Reset();
        tween.Play(true);
    }

    private void Update()
    {
        updateChangeMatColor();
    }

    private void updateChangeMatColor()
    {
        // Runs only from the start press until the wheel behaviour reports the rotation finished.
        if (m_isStart && !m_handselBehaviour.m_IsFinishRotate)
        {
            m_runTime += Time.deltaTime;
            // With TRANS_TIME 0.5, at m_runTime 0.25 the colour is halfway between the two.
            // Color.Lerp clamps the factor at 1 when a frame overshoots.
            m_trunkMat.color = Color.Lerp(m_startColor, m_endColor, m_runTime / TRANS_TIME);
            if (m_runTime >= TRANS_TIME)
            {
                m_colorIndex++;
                if (m_colorIndex >= m_colors.Length)
                {
                    m_colorIndex = 0;
                }
                // Time past TRANS_TIME is dropped, so each blend starts again from zero.
                m_runTime = 0f;
                m_startColor = m_endColor;
                m_endColor = m_colors[m_colorIndex];
            }
        }
    }

    /// <summary>
    /// 设置按键行为。
    /// </summary>
    /// <param name="obj">按键对象。</param>
    /// <param name="func">按键处理方法。</param>
    private void setButtonBehaviour(GameObject obj, guiMouseClick func)
    {
        // A null button is only logged, and the screen is still built without that handler.
        if (obj != null)
        {
            ButtonBaseBehaviour_mono beh = obj.AddComponent<ButtonBaseBehaviour_mono>();
            Com.Assert(beh != null, "beh == null");
            beh.clickHander = func;
        }
        else
        {
            Debug.LogError("SetButtonBehaviour error.");
        }
    }

    /// <summary>
    /// 开始按键处理。
    /// </summary>
    /// <param name="target">按键对象。</param>
    private void onBtnStartClick(GameObject target)
    {
        // Keeps a hand press and the auto start from both starting the wheel.
        if (m_isStart) { return; }
        StopCoroutine("waitToAutoStart");
        m_isStart = true;

        // The rotation starts before the null check, so the timer path, which may pass null, still
        // spins the wheel.
        m_handselBehaviour.StartRotate(LoadHandselGame.s_curID);
        if (target == null) { return; }
        TweenAlpha alpha = target.AddComponent<TweenAlpha>();
        alpha.from = 1f;
        alpha.to = 0f;
        // When the fade ends, both the button and its looping animation are destroyed.
        alpha.onFinishedAndDisabled = (tween) =>
        {
            GameObject.Destroy(tween.gameObject);
            GameObject.Destroy(m_startBtnAni);
        };
        alpha.Reset();
        alpha.Play(true);

        m_handselAniGUI.SetLightAniFps(6);
        if (GameStatics.instance.cellScore == 10)
        {
            m_handselAniGUI.SetLightAniFpsZeroByCellScore10();
        }
    }

    /// <summary>
    /// 帮助按键处理。
    /// </summary>
    /// <param name="target">帮助窗口。</param>
    private void onBtnHelpClick(GameObject target)
    {
        // The help window is built on first use and only shown again afterwards; its close button
        // hides it rather than destroying it.
        if (m_helpWindow == null)
        {
            createHelpWindow();
        }
        m_helpWindow.SetActive(true);
    }

    /// <summary>
    /// 创建帮助窗口。
    /// </summary>
    private void createHelpWindow()
    {
        m_helpWindow = NGUIComponentFactory.createPanel(m_handselPanel, "helpWindow", new Vector3(-280f, 50f, 0f), false);
        NGUIComponentFactory.createSprite<UISprite>(m_helpWindow, "helpWindow", m_handselAtlas, "winnigs_help", new Vector3(0.0f, 0.0f, 3.0f));

        GameObject btnClose = NGUIComponentFactory.createButton(m_helpWindow, "btnClose", GameKernalObjects.s_guiImplMgr.m_commonUIAtlas, "btnClose", new Vector3(26f, 27f, 1f), new Vector3(207.7193f, 200.7018f, 2f));

        ButtonBaseBehaviour_mono beh = btnClose.AddComponent<ButtonBaseBehaviour_mono>();
        beh.clickHander = (target) =>
        {
            m_helpWindow.SetActive(false);
        };

    }

    private void OnDestroy()
    {
        // Removes the whole panel tree, including the countdown panel and help window created
        // under it.
        if (m_handselPanel != null)
        {
            GameObject.Destroy(m_handselPanel);
        }
    }

    /// <summary>
    /// 设置总红利。
    /// </summary>
    /// <param name="handsel">红利值。</param>
    private void setHandsel(ulong handsel)
    {
        // Makes one sprite per decimal digit, right-aligned: the last digit sits at x 500.5244 and
        // each earlier digit 22 units further left. Example: 305 gives len 3, with "get3" at
        // 456.5244, "get0" at 478.5244 and "get5" at 500.5244.
        string handselStr = handsel.ToString();
        int len = MathUtils.GetNumDigits((int)handsel);
        for (int i = 0; i < len; ++i)
        {
            NGUIComponentFactory.createSprite<UISprite>(m_totalHandselPanel,
                "handselNum" + i,
                m_handselAtlas,
                "get" + int.Parse(handselStr[i].ToString()),
                new Vector3(24, 33, 1),
                new Vector3(500.5244f - (len - i - 1) * 22, -66.69064f, 3)).GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// 生成开始按钮动画。
    /// </summary>
    private void generateStartBtnAni()
    {
        // If the prefab is missing, no animation is made.
        GameObject prefab = PrefabManager.instance.getPrefab(402);
        if (prefab != null)
        {
            m_startBtnAni = (GameObject)GameObject.Instantiate(prefab);
            // Parented to the handsel panel with unit scale, so its position is in that panel's
            // space.
            m_startBtnAni.transform.parent = m_handselPanel.transform;
            m_startBtnAni.transform.localScale = Vector3.one;
            m_startBtnAni.transform.localPosition = new Vector3(0, -2.808021f, -2);
        }
    }

}
