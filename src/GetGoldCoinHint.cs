/*
 * Shows a popup with a number on a spinning coin. OnInit builds a hidden panel holding a coin
 * sprite and three unstarted tweens. OnEnter adds one digit sprite for each decimal digit of the
 * value and starts a coroutine that waits 0.2 s, then scales the panel up and spins it four times.
 * When the spin ends, the hint waits 1 s and fades out. When the fade ends, the panel is hidden,
 * the digits are destroyed and the manager's CurHintFinished is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetGoldCoinHint : Ihint
{
    GameObject m_centerPanel;
    GameObject m_getGoldCoinHint;
    GameObject m_bg;
    GameObject m_fore;

    private TweenEulerAngles m_tweenAngle;
    private TweenAlpha m_tweenAlpha;
    private TweenScale m_tweenScale;

    private SmallGameHintMgr m_mgr;

    private List<GameObject> m_numlist;

    public override void OnInit(MonoBehaviour mgr)
    {
        m_centerPanel = GameObject.Find("centerPanel");
        m_getGoldCoinHint = NGUIComponentFactory.createPanel(m_centerPanel, "GoldCoin", new Vector3(0, 50, 0), false);
        m_getGoldCoinHint.SetActive(false);
        m_mgr = (SmallGameHintMgr)mgr;

        m_bg = NGUIComponentFactory.createSprite<UISprite>(m_getGoldCoinHint, "goldCoin",
            GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "goldCoin",
            Vector3.zero, UIWidget.Pivot.Center, true);
        // Depth -1 keeps the coin drawn behind the digit sprites, which are added later on the
        // same panel.
        m_bg.GetComponent<UISprite>().depth = -1;

        m_tweenScale = m_getGoldCoinHint.AddComponent<TweenScale>();
        m_tweenScale.from = Vector3.zero;
        m_tweenScale.to = Vector3.one;
        m_tweenScale.enabled = false;

        m_tweenAngle = m_getGoldCoinHint.AddComponent<TweenEulerAngles>();
        m_tweenAngle.onFinishedAndDisabled = OnFinishedTweenAngle;
        m_tweenAngle.from = new Vector3(0, 0, 0);
        // Four full turns on Y (1440 degrees) over 1.3 s; its finish callback starts the
        // wait-then-fade step.
        m_tweenAngle.to = new Vector3(0, 360 * 4, 0);
        m_tweenAngle.duration = 1.3f;
        m_tweenAngle.enabled = false;

        m_tweenAlpha = m_getGoldCoinHint.AddComponent<TweenAlpha>();
        m_tweenAlpha.from = 1;
        m_tweenAlpha.to = 0;
        m_tweenAlpha.enabled = false;

        m_numlist = new List<GameObject>();
    }

    public override void OnEnter(float time)
    {
        // The float argument is truncated and shown as the number.
        int score = (int)time;
        int num = MathUtils.GetNumDigits(score);
        float picWidth = 30;
        float picHeight = 32;
        // Digits are taken lowest first and placed right to left around x=0. For example, 123 has
        // three digits, so offset is 30*3/2-15=30: the 3 goes at x=30, the 2 at 0 and the 1 at
        // -30.
        float offset = picWidth * num / 2 - picWidth * 0.5f;
        for (int i = 0; i < num; i++)
        {
            int tempNum = score % 10;
            GameObject temp = NGUIComponentFactory.createSprite<UISprite>(m_getGoldCoinHint, "num" + i,
                GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "pd" + tempNum,
                new Vector3(offset - i * picWidth, - 10, -0.2f),
                UIWidget.Pivot.Center, true);
            temp.transform.localScale = new Vector3(picWidth, picHeight, 1);
            score /= 10;
            m_numlist.Add(temp);
        }
        StartCoroutine("WaitToStart");
    }

    IEnumerator WaitToStart()
    {
        yield return new WaitForSeconds(0.2f);
        m_getGoldCoinHint.SetActive(true);
        m_tweenScale.Reset();
        m_tweenScale.Play(true);
        m_tweenAngle.Reset();
        m_tweenAngle.Play(true);
    }

    void OnFinishedTweenAngle(UITweener tween)
    {
        StartCoroutine("Wait");
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1);
        m_tweenAlpha.Reset();
        m_tweenAlpha.Play(true);
        // The callback is assigned after Play, but it still catches this run's end because the
        // tween finishes on a later frame.
        m_tweenAlpha.onFinishedAndDisabled = OnFinishedTweenAlpha;
    }

    void OnFinishedTweenAlpha(UITweener tween)
    {
        // Alpha is put back to 1 so the next OnEnter is visible, since the fade left it at 0.
        m_tweenAlpha.alpha = 1;
        m_getGoldCoinHint.SetActive(false);
        // Digit sprites belong to one showing, so they are destroyed and the list is cleared
        // before the next OnEnter adds new ones.
        foreach (GameObject temp in m_numlist)
        {
            Destroy(temp);
        }
        m_numlist.Clear();
        m_mgr.CurHintFinished();
    }
}
