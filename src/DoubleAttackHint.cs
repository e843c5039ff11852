/*
 * Shows a countdown overlay for a double-attack round: a background sprite, two counter-rotating
 * rings, a foreground sprite that steps through "prepare", "start" and digit sprites, and a centre
 * sprite that spins in and later fades. OnInit builds the sprites and tweens once and hides the
 * panel. OnEnter shows the panel, sets the step count and starts appear, which restarts the
 * tweens. Each end of the one-second foreground tween calls OnForeFinished, which lowers m_index
 * and either shows the next sprite or hides the panel and reports back to the SmallGameHintMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoubleAttackHint : Ihint
{
    GameObject m_bg;
    GameObject m_fore;
    GameObject m_leftRot;
    GameObject m_rightRot;
    GameObject m_hintPanel;
    GameObject m_doubleAttackHint;

    TweenScale m_bgScaleTween;
    TweenScale m_foreScaleTween;
    TweenEulerAngles m_leftRotTween;
    TweenEulerAngles m_rightRotTween;

    /// <summary>
    /// m_index counts the foreground steps still to show; it is set in OnEnter and lowered only in
    /// OnForeFinished.
    /// </summary>
    int m_index, m_startIndex;
    UIAtlas m_fundationAtlas;
    SmallGameHintMgr m_mgr;
    GameObject m_midHint;
    TweenAlpha m_midTweenAlpha;
    TweenEulerAngles m_midTweenAngle;
    TweenScale m_midTweenScale;
    public DoubleAttackHint()
    {

    }
    public override void OnInit(MonoBehaviour mgr)
    {
        // The cast expects the caller to pass its SmallGameHintMgr; OnForeFinished later calls
        // CurHintFinished on it.
        m_mgr = (SmallGameHintMgr)mgr;
        m_hintPanel = NGUIPanelObjects.s_hintPanel;
        m_doubleAttackHint = NGUIComponentFactory.createPanel(m_hintPanel, "doubleAttack", new Vector3(0f, 30f, 11f), false);
        m_fundationAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        // Screen.width is an int, so the x offset uses integer division: at a width of 1280 it is
        // -(1190)/2 = -595, the same x for all four of these sprites.
        m_bg = NGUIComponentFactory.createSprite<UISprite>(m_doubleAttackHint, "powerX2", m_fundationAtlas, "powerX2", new Vector3(-(Screen.width-90) / 2, -35, 0), UIWidget.Pivot.Center, true);
        m_leftRot = NGUIComponentFactory.createSprite<UISprite>(m_doubleAttackHint, "circle ani", m_fundationAtlas, "circle ani", new Vector3(-(Screen.width-90) / 2, -20, 0), UIWidget.Pivot.Center, true);
        m_rightRot = NGUIComponentFactory.createSprite<UISprite>(m_doubleAttackHint, "circle ani", m_fundationAtlas, "circle ani", new Vector3(-(Screen.width - 90) / 2, -20, 0), UIWidget.Pivot.Center, true);
        m_fore = NGUIComponentFactory.createSprite<UISprite>(m_doubleAttackHint, "prepare", m_fundationAtlas, "prepare", new Vector3(-(Screen.width - 90) / 2, -20, 0), UIWidget.Pivot.Center, true);
        //tween
        //bg
        m_bgScaleTween = m_bg.AddComponent<TweenScale>();
        m_bgScaleTween.to = new Vector3(91, 108, 1);
        // from = to * 1.5 gives (136.5, 162, 1.5), so the background snaps down from one and a
        // half times its size to its resting size in 0.1 s.
        m_bgScaleTween.from = m_bgScaleTween.to * 1.5f;
        m_bgScaleTween.duration = 0.1f;
        //fore
        m_foreScaleTween = m_fore.AddComponent<TweenScale>();
        m_foreScaleTween.to = new Vector3(55, 27, 1);
        m_foreScaleTween.from = m_foreScaleTween.to * 1.5f;
        m_foreScaleTween.duration = 1f;
        // Each end of this one-second tween drives one countdown step, so this tween is the clock
        // for the whole hint.
        m_foreScaleTween.onFinishedAndDisabled = OnForeFinished;
        //leftrot
        m_leftRotTween = m_leftRot.AddComponent<TweenEulerAngles>();
        m_leftRotTween.from = new Vector3(0, 0, 0);
        m_leftRotTween.to = new Vector3(0, 0, 360);
        m_leftRotTween.duration = 1f;
        // The two rings turn in opposite directions, one turn per second each, and OnFinishRot
        // restarts them so they keep looping while the panel is active.
        m_leftRotTween.onFinishedAndDisabled = OnFinishRot;
        //rightrot
        m_rightRotTween = m_rightRot.AddComponent<TweenEulerAngles>();
        m_rightRotTween.from = new Vector3(0, 0, 360);
        m_rightRotTween.to = new Vector3(0, 0, 0);
        m_rightRotTween.duration = 1f;
        m_rightRotTween.onFinishedAndDisabled = OnFinishRot;

        m_midHint= NGUIComponentFactory.createSprite<UISprite>(m_doubleAttackHint, "get_powerX2", m_fundationAtlas, "get_powerX2", Vector3.zero, UIWidget.Pivot.Center, true);
        m_midTweenAlpha = m_midHint.AddComponent<TweenAlpha>();
        m_midTweenAlpha.from = 1f;
        m_midTweenAlpha.to = 0f;
        m_midTweenAngle = m_midHint.AddComponent<TweenEulerAngles>();
        m_midTweenAngle.from = new Vector3(0f, 0f, 0f);
        // 1440 degrees about the y axis is four full turns in 1.3 s; when the turn ends,
        // onMidRotFinished waits one second and then fades the centre sprite out.
        m_midTweenAngle.to = new Vector3(0f,1440f,0f);
        m_midTweenAngle.duration = 1.3f;
        m_midTweenAngle.onFinishedAndDisabled = onMidRotFinished;
        m_midTweenScale = m_midHint.AddComponent<TweenScale>();
        m_midTweenScale.from = new Vector3(0f, 0f, 0f);
        m_midTweenScale.to = new Vector3(230f, 180f, 0f);

        // The panel stays hidden until OnEnter, and tweens on an inactive object do not update.
        m_doubleAttackHint.SetActive(false);
    }
    public override void OnEnter(float time = 1f)
    {
        m_doubleAttackHint.SetActive(true);
        // Example: time 10 gives m_index 11, shown as "prepare", "start", then digits 9 down to 0,
        // twelve one-second steps in all; time 5 gives 6 and seven steps.
        m_index = (int)(time + 1f);
        // m_startIndex keeps the starting count so setforeSprite can tell a short countdown (6) from
        // the long one (11).
        m_startIndex = m_index;
        // StartCoroutine takes the method name as a string, so renaming appear breaks this call
        // without a compile error.
        StartCoroutine("appear");

		if ( TipsConfig.instance.mFtSgCountdown )
		{
			// The flag is cleared before the tip is shown, so the tip appears once until something
			// sets the flag again.
			TipsConfig.instance.mFtSgCountdown = false;
			GameTips.instance.Show( GameTips.GameTips_E.FtSgCountDown, NGUIPanelObjects.s_centerPanel, new Vector3( -387.5037f,-26.676f,-0.5f),7f );
		}
    }
    public override void OnExit()
    {
    }
    IEnumerator appear()
    {
        m_bgScaleTween.Reset();
        m_bgScaleTween.Play(true);
        m_foreScaleTween.Reset();
        m_foreScaleTween.Play(true);
        m_leftRotTween.Reset();
        m_leftRotTween.Play(true);
        m_rightRotTween.Reset();
        m_rightRotTween.Play(true);
        // The alpha is set to 1 and its tween disabled so the centre sprite stays fully visible
        // while it spins; waitToFadeMidHint restarts the fade later.
        m_midTweenAlpha.alpha = 1f;
        m_midTweenAlpha.enabled = false;
        m_midTweenScale.Reset();
        m_midTweenScale.Play(true);
        m_midTweenAngle.Reset();
        m_midTweenAngle.Play(true);
        setforeSprite();
        yield return 0;
    }
    private void OnForeFinished(UITweener tween)
    {
        m_index--;
        // Index 0 is still shown, so the hint only ends once the count drops below zero.
        if (m_index < 0)
        {
            m_doubleAttackHint.SetActive(false);
            m_mgr.CurHintFinished();
        }
        else
        {
            setforeSprite();
            m_foreScaleTween.Reset();
            m_foreScaleTween.Play(true);
        }
    }
    private void setforeSprite()
    {
        UISprite sprite = m_fore.GetComponent<UISprite>();
        // With any starting count other than 11 or 6 neither test matches and every step shows a
        // digit sprite named by m_index; for example, the default time 1 gives a start of 2 and
        // shows "2", "1", "0".
        if (m_index == 11||(m_startIndex==6&&m_index==6))
        {
            sprite.sprite = m_fundationAtlas.GetSprite("prepare");
            m_foreScaleTween.to = new Vector3(54, 27, 1);
            m_foreScaleTween.from = m_foreScaleTween.to * 1.5f;
        }
        else if (m_index == 10 || (m_startIndex == 6 && m_index == 5))
        {
            // This branch keeps the tween sizes that the "prepare" step set, since "prepare"
            // always comes just before it.
            sprite.sprite = m_fundationAtlas.GetSprite("start");
        }
        else
        {
            sprite.sprite = m_fundationAtlas.GetSprite(m_index.ToString());
            // Digit sprites use their own size and a smaller start factor, shrinking from (49,
            // 60.2, 1.4) to (35, 43, 1).
            m_foreScaleTween.to = new Vector3(35, 43, 1);
            m_foreScaleTween.from = m_foreScaleTween.to * 1.4f;
        }

        // The sound plays on the last three steps, indices 2, 1 and 0.
        if (m_index < 3)
            AudioManager.instance.PlayAudio("daoshu.ogg", 0f, false, 0f, false);
    }
    private void OnFinishRot(UITweener tween)
    {
        // Both rings share this callback, and whichever tween ended is replayed from its start.
        tween.Reset();
        tween.Play(true);
    }
    private void onMidRotFinished(UITweener tween)
    {
        StartCoroutine("waitToFadeMidHint");
    }
    private IEnumerator waitToFadeMidHint()
    {
        // The pause holds the centre sprite at full alpha before its fade from 1 to 0.
        yield return new WaitForSeconds(1f);
        m_midTweenAlpha.Reset();
        m_midTweenAlpha.Play(true);
    }
}
