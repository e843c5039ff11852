/*
 * Shows a running count of collected coins in a small panel that rises, waits and fades, then
 * resets for the next batch. AddCoin updates the count and its two digit sprites and, from the
 * NONE state, starts appear. The end of the position tween starts stay, which after two seconds
 * starts disAppear. The end of the single-digit fade calls onSingleFadingFinish, which returns the
 * state to NONE. Coins added during DISAPPEAR wait in m_nextCoins and are replayed after the
 * reset, and a background ring pulses when the count changes, with m_pulsedCoins keeping pulses
 * from overlapping.
 */
using UnityEngine;
using System.Collections;

public class DropCoinHintManager : MonoBehaviour {
    /// <summary>
    /// The state moves from NONE to APPEAR, STAY and DISAPPEAR and back to NONE; only NONE and
    /// DISAPPEAR change what AddCoin does.
    /// </summary>
    public enum State_E
    {
        NONE,
        APPEAR,
        STAY,
        DISAPPEAR
    }

    GameObject m_coinPanel;
    GameObject m_background;
    GameObject m_singleDigit;
    GameObject m_tensDigit;
    GameObject m_backgroundText;

    TweenPosition m_fadingPos;
    TweenAlpha m_bgFadingAlpha;
    TweenScale m_bgFadingScale;
    TweenAlpha m_singleFadingAlpha;
    TweenAlpha m_tensFadingAlpha;
    TweenAlpha m_bgTextFadingAlpha;

    State_E m_state;
    /// <summary>
    /// m_curCoins is the count on screen, m_nextCoins holds coins added while fading out, and
    /// m_pulsedCoins is the count the last ring pulse was started for.
    /// </summary>
    int m_curCoins;
    int m_nextCoins;

    int m_pulsedCoins;
    void Awake()
    {
        // Registering in Awake lets other objects find this instance, but AddCoin needs the panel
        // that Start builds, so it must not be called before Start has run.
        GameKernalObjects.s_dropCoinHintMgr = this;
    }
    void Start()
    {
        UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        m_coinPanel = NGUIComponentFactory.createPanel(GameKernalObjects.s_mainGamePanel, "dropCoinHintPanel",
            new Vector3(-Screen.width/4,-Screen.height/1.5f,0), true);
        m_background = NGUIComponentFactory.createSprite<UISprite>(m_coinPanel,"background",atlas,"blue_aperture",new Vector3(0,0,1), UIWidget.Pivot.Center, true);
        m_backgroundText = NGUIComponentFactory.createSprite<UISprite>(m_coinPanel,"textBg",atlas,"get game coins", new Vector3(0, 0, 1), UIWidget.Pivot.Center, true);
        m_singleDigit = NGUIComponentFactory.createSprite<UISprite>(m_coinPanel,"singleDigit",GameKernalObjects.s_gres.m_topAtlas,"0",new Vector3(15,20,1),Vector3.zero,UIWidget.Pivot.Center,true);
        m_tensDigit = NGUIComponentFactory.createSprite<UISprite>(m_coinPanel, "tensDigit", GameKernalObjects.s_gres.m_topAtlas, "0", new Vector3(15, 20, 1), Vector3.zero, UIWidget.Pivot.Center, true);

        m_fadingPos = m_coinPanel.AddComponent<TweenPosition>();
        // Screen.width / 6 and Screen.height / 2 use integer division; at 1280 x 720 the panel
        // rises from (-213, -360) to (-213, -200) over two seconds.
        m_fadingPos.from = new Vector3(-Screen.width/6,-Screen.height/2,0);
        m_fadingPos.to = new Vector3(-Screen.width/6,-(Screen.height/3.6f),0);
        m_fadingPos.duration = 2f;
        // The end of this rise is what moves the state on to STAY.
        m_fadingPos.onFinishedAndDisabled = onPosFadingFinish;
        m_fadingPos.enabled = false;
        
        m_bgFadingAlpha = m_background.AddComponent<TweenAlpha>();
        m_bgFadingAlpha.from = 1f;
        m_bgFadingAlpha.to = 0f;
        m_bgFadingAlpha.onFinishedAndDisabled = onBgFadingFinish;
        m_bgFadingAlpha.enabled = false;
        m_bgFadingScale = m_background.AddComponent<TweenScale>();
        m_bgFadingScale.from = Vector3.zero;
        // The ring grows from zero to 300 while fading from 1 to 0, giving one pulse per play.
        m_bgFadingScale.to = new Vector3(300f, 300f, 0f);
        m_bgFadingScale.enabled = false;

        m_singleFadingAlpha = m_singleDigit.AddComponent<TweenAlpha>();
        m_singleFadingAlpha.from = 1f;
        m_singleFadingAlpha.to = 0f;
        // Only the single-digit fade has an end callback; disAppear always plays it, so its end
        // marks the end of the whole fade-out.
        m_singleFadingAlpha.onFinishedAndDisabled = onSingleFadingFinish;
        m_singleFadingAlpha.enabled = false;
        m_tensFadingAlpha = m_tensDigit.AddComponent<TweenAlpha>();
        m_tensFadingAlpha.from = 1f;
        m_tensFadingAlpha.to = 0f;
        m_tensFadingAlpha.enabled = false;

        m_bgTextFadingAlpha = m_backgroundText.AddComponent<TweenAlpha>();
        m_bgTextFadingAlpha.from = 1f;
        m_bgTextFadingAlpha.to = 0f;
        m_bgTextFadingAlpha.enabled = false;

        m_state = State_E.NONE;

        m_curCoins = 0;
        m_nextCoins = 0;
    }

    public void AddCoin(int coin = 1)
    {
        // New coins are not added to the count while it fades out; they wait in m_nextCoins until
        // onSingleFadingFinish replays them.
        if (m_state == State_E.DISAPPEAR)
        {
            m_nextCoins += coin;
            return;
        }
        if(!m_coinPanel.activeSelf)
        {
            m_coinPanel.SetActive(true);
        }
        AudioManager.instance.PlayAudio("jiangliUIshuzi.ogg", 0f, false, 0f, false);
        m_curCoins += coin;
        // Only the first coin after a reset starts appear, and m_pulsedCoins is set to the count
        // so the check at the end of this method does not pulse a second time.
        if (m_state == State_E.NONE&& m_curCoins > 0)
        {
            m_state = State_E.APPEAR;
            m_pulsedCoins = m_curCoins;
            StartCoroutine("appear");
        }
        // Example: 37 coins gives singleNum 7 and tensNum 3, so sprite "3" sits at x = -8 and "7"
        // at x = 8; with 5 coins the tens sprite is hidden and "5" is centred.
        int singleNum = m_curCoins % 10;
        int tensNum = m_curCoins/10;
        if (tensNum==0)
        {
            m_tensDigit.SetActive(false);
            m_singleDigit.transform.localPosition = Vector3.zero;
        }
        else
        {
            if (!m_tensDigit.activeSelf)
                m_tensDigit.SetActive(true);
            UISprite tenSPrite = m_tensDigit.GetComponent<UISprite>();
            tenSPrite.sprite = tenSPrite.atlas.GetSprite(tensNum.ToString());
            m_tensDigit.transform.localScale = new Vector3(15, 20, 1);
            m_tensDigit.transform.localPosition = new Vector3(-8, 0, 0);
            m_singleDigit.transform.localPosition = new Vector3(8, 0, 0);
        }
        UISprite sSprite = m_singleDigit.GetComponent<UISprite>();
        sSprite.sprite = sSprite.atlas.GetSprite(singleNum.ToString());
        m_singleDigit.transform.localScale = new Vector3(15, 20, 1);

        // If the count changed and no pulse is running, a pulse starts now; if one is running,
        // onBgFadingFinish sees the changed count when it ends and pulses again, so rapid coins
        // merge into one pulse per tween.
        if(m_pulsedCoins!=m_curCoins && !m_bgFadingAlpha.enabled)
            onBgFadingFinish(null);
    }

    private void onBgFadingFinish(UITweener tweener)
    {
        if (m_pulsedCoins!=m_curCoins)
        {
            AudioManager.instance.PlayAudio("jiangliUIguangquanxiaoguo.ogg", 0f, false, 0f, false);
            m_pulsedCoins = m_curCoins;
            m_bgFadingAlpha.Reset();
            m_bgFadingAlpha.Play(true);
            m_bgFadingScale.Reset();
            m_bgFadingScale.Play(true);
        }
    }
    private void onPosFadingFinish(UITweener tweener)
    {
        StartCoroutine("stay");
    }
    private void onSingleFadingFinish(UITweener tweener)
    {
        m_state = State_E.NONE;
        // The panel goes back to its start position, and the fades left every alpha at 0, so each
        // is set back to 1 and its tween disabled before the panel is hidden.
        m_fadingPos.position = m_fadingPos.from;
        m_singleFadingAlpha.alpha = 1f;
        m_tensFadingAlpha.alpha = 1f;
        m_bgTextFadingAlpha.alpha = 1f;
        m_bgTextFadingAlpha.enabled = false;
        m_singleFadingAlpha.enabled = false;
        m_tensFadingAlpha.enabled = false;
        m_coinPanel.SetActive(false);
        // The count is cleared and the state is already NONE, so AddCoin treats the held coins as
        // a new batch and starts appear again; it does not touch m_nextCoins in that state, so
        // clearing it afterwards is safe.
        m_curCoins = 0;
        if (m_nextCoins>0)
        {
            AddCoin(m_nextCoins);
            m_nextCoins = 0;
        }
    }
    IEnumerator appear()
    {
        AudioManager.instance.PlayAudio("jiangliUIchuxian.ogg", 0f, false, 0f, false);
        m_state = State_E.APPEAR;
        m_fadingPos.enabled = true;
        m_fadingPos.Reset();
        m_fadingPos.Play(true);
        m_bgFadingAlpha.enabled = true;
        m_bgFadingAlpha.Reset();
        m_bgFadingAlpha.Play(true);
        m_bgFadingScale.enabled = true;
        m_bgFadingScale.Reset();
        m_bgFadingScale.Play(true);
        yield return 0;
    }
    IEnumerator stay()
    {
        m_state = State_E.STAY;
        // STAY lasts two seconds, and AddCoin still raises the count and pulses the ring during
        // it.
        yield return new WaitForSeconds(2);
        StartCoroutine("disAppear");
    }
    IEnumerator disAppear()
    {
        m_state = State_E.DISAPPEAR;
        m_bgTextFadingAlpha.Reset();
        m_bgTextFadingAlpha.Play(true);
        m_singleFadingAlpha.Reset();
        m_singleFadingAlpha.Play(true);
        // The tens digit fades only when it is shown, which is for counts of 10 or more.
        if (m_tensDigit.activeSelf)
        {
            m_tensFadingAlpha.Reset();
            m_tensFadingAlpha.Play(true);
        }
        yield return 0;
    }
}
