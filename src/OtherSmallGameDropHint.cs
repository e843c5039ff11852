/*
 * Shows a drop hint built from caller-chosen artwork. OnInit creates a hidden outer panel that
 * carries the scale and fade tweens, and an inner bgPanel that carries the spin. SetSprite then
 * places the bg and fore sprites on the inner panel. OnEnter waits 0.2 s, then scales the hint up
 * while the inner panel spins four times; when GameStatics.instance.cellScore is 10, it also may
 * add a text label. After the spin the hint waits 1 s and fades, then the fade's end hides it,
 * destroys the sprites and label, and calls the manager's CurHintFinished.
 */
using System.Collections;
using UnityEngine;


public class OtherSmallGameDropHint:Ihint
{

    GameObject m_centerPanel;
    GameObject m_otherSgHint;
    GameObject m_bg;
    GameObject m_fore;

    private TweenEulerAngles m_tweenAngle;
    private TweenAlpha m_tweenAlpha;
    private TweenScale m_tweenScale;

    private SmallGameHintMgr m_mgr;

    GameObject m_insideLab;

    GameObject m_bgPanel;

    string m_bgName;
    /// <summary>
    /// Must run after OnInit, because the sprites are parented to m_bgPanel, which is made there.
    /// An empty name skips that sprite, and the bg name is kept for WaitToShowInsideTxt.
    /// </summary>
    public override void SetSprite(string bgName, string foreName, UIAtlas atlas)
    {
        if (bgName != string.Empty)
        {
            m_bg = NGUIComponentFactory.createSprite<UISprite>(m_bgPanel, bgName,
                atlas, bgName,
                Vector3.zero, UIWidget.Pivot.Center, true);
        }
        if (foreName != string.Empty)
        {
            m_fore = NGUIComponentFactory.createSprite<UISprite>(m_bgPanel, foreName,
                atlas, foreName,
                Vector3.zero, UIWidget.Pivot.Center, true);
        }
        m_bgName = bgName;
    }
    public override void OnInit(MonoBehaviour mgr)
    {
        m_centerPanel = GameObject.Find("centerPanel");
        m_otherSgHint = NGUIComponentFactory.createPanel(m_centerPanel, "otherSgHint", new Vector3(0, 50, 0), false);
        m_bgPanel = NGUIComponentFactory.createPanel(m_otherSgHint, "bgPanel", new Vector3(0, 0, 0), false);

        m_otherSgHint.SetActive(false);

        m_mgr = (SmallGameHintMgr)mgr;

        m_tweenScale = m_otherSgHint.AddComponent<TweenScale>();
        m_tweenScale.from = Vector3.zero;
        m_tweenScale.to = Vector3.one;
        m_tweenScale.enabled = false;

        // The spin is on the inner bgPanel, so only the bg and fore sprites turn, while scale and
        // fade act on the whole hint, label included.
        m_tweenAngle = m_bgPanel.AddComponent<TweenEulerAngles>();
        m_tweenAngle.onFinishedAndDisabled = OnFinishedTweenAngle;
        m_tweenAngle.from = new Vector3(0, 0, 0);
        m_tweenAngle.to = new Vector3(0, 360 * 4, 0);
        m_tweenAngle.duration = 1.3f;
        m_tweenAngle.enabled = false;

        m_tweenAlpha = m_otherSgHint.AddComponent<TweenAlpha>();
        m_tweenAlpha.from = 1;
        m_tweenAlpha.to = 0;
        m_tweenAlpha.enabled = false;
    }



    /// <summary>
    /// The time argument is not used; timing comes only from the tweens and the fixed waits.
    /// </summary>
    public override void OnEnter(float time)
    {
        StartCoroutine("WaitToStart");
        if (GameStatics.instance.cellScore == 10)
        {
            StartCoroutine("WaitToShowInsideTxt");
        }
    }

    IEnumerator WaitToStart()
    {
        yield return new WaitForSeconds(0.2f);
        m_otherSgHint.SetActive(true);
        m_tweenScale.Reset();
        m_tweenScale.Play(true);
        m_tweenAngle.Reset();
        m_tweenAngle.Play(true);
    }
    IEnumerator WaitToShowInsideTxt()
    {
        // A label left over from an earlier showing is removed before a new one may be made.
        if (m_insideLab != null)
        {
            Destroy(m_insideLab);
        }
        yield return new WaitForSeconds(1f);
        // The label appears 1 s in, and only when the last bg sprite set was named get_inside.
        if (m_bgName == "get_inside")
        {
            m_insideLab = NGUIComponentFactory.createLabel(m_otherSgHint, "insideLab", GlobalFont.font,
                new Vector3(0, -100, 0), 0, UIWidget.Pivot.Center,
                25, 4294967040u, UILabel.Effect.None, 4282927176u, true);
            m_insideLab.GetComponent<UILabel>().text = "2000倍以上房间，进内圈几率翻倍！";
        }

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
        m_tweenAlpha.onFinishedAndDisabled = OnFinishedTweenAlpha;
    }

    void OnFinishedTweenAlpha(UITweener tween)
    {
        // Alpha goes back to 1 for the next showing. The SetSprite sprites and the label are
        // destroyed here, so each showing needs a fresh SetSprite call to have any artwork.
        m_tweenAlpha.alpha = 1;
        m_otherSgHint.SetActive(false);
        Destroy(m_bg);
        Destroy(m_fore);
        Destroy(m_insideLab);
        m_mgr.CurHintFinished();
    }
}
