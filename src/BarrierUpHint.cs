/*
 * Shows a countdown hint on the hint panel. A background and a foreground sprite pop in by
 * shrinking, two ring sprites spin in opposite directions without end, and a centre sprite spins,
 * grows and later fades. OnInit builds every sprite and tween once and hides the panel, and
 * OnEnter turns the starting time into a step count and starts appear, which restarts all tweens.
 * Each time the one-second foreground scale tween ends, OnForeFinished counts m_index down, swaps
 * the foreground sprite through setforeSprite and replays the tween. Once the count drops below
 * zero, the panel hides and the manager is told the hint is done.
 */
using System.Collections;
using UnityEngine;

public class BarrierUpHint: Ihint
{
    //BarrierUp
    private GameObject m_bg;
    private GameObject m_fore;
    private GameObject m_leftRot;
    private GameObject m_rightRot;

    private GameObject m_hintPanel;
    private GameObject m_barrierUpHint;
    private TweenScale m_bgScaleTween;
    private TweenScale m_foreScaleTween;

    private TweenEulerAngles m_leftRotTween;
    private TweenEulerAngles m_rightRotTween;

    /// <summary>
    /// Steps left in the countdown. setforeSprite picks a digit, 'start' or 'prepare' sprite from
    /// this value, and the hint ends once it falls below zero.
    /// </summary>
    private int m_index;

    /// <summary>
    /// Value m_index had when OnEnter ran. setforeSprite uses it to tell a count that began at 6,
    /// where 6 and 5 mean 'prepare' and 'start', from a longer count where 6 and 5 are plain
    /// digits.
    /// </summary>
    private int m_startIndex;

    private UIAtlas m_fundationAtlas;

    private SmallGameHintMgr m_mgr;

	private GameObject m_midHint;
	private TweenAlpha m_midTweenAlpha;
	private TweenEulerAngles m_midTweenAngle;
	private TweenScale m_midTweenScale;


    public override void OnInit(MonoBehaviour mgr)
    {
        m_mgr = (SmallGameHintMgr)mgr;

        m_hintPanel = NGUIPanelObjects.s_hintPanel;

        m_barrierUpHint = NGUIComponentFactory.createPanel(m_hintPanel, "BarrierUpPanel", new Vector3(0, 30, 11), false);

        m_fundationAtlas = SpriteAtlasManager.instance.getAtlas((int)UI_ATLAS.Fundation);

        // Screen.width is an int, so the x offset uses integer division. On a 1024-pixel-wide
        // screen it is -(934/2) = -467, which puts these sprites well left of the panel's centre.
        m_bg = NGUIComponentFactory.createSprite<UISprite>(m_barrierUpHint, "tailgateUp", m_fundationAtlas, "tailgateUp",
		                                       new Vector3(-((Screen.width-90)/2)
		    , -35, 0), UIWidget.Pivot.Center, true);

        m_leftRot = NGUIComponentFactory.createSprite<UISprite>(m_barrierUpHint, "circle ani", m_fundationAtlas, "circle ani", 
		                                            new Vector3(-((Screen.width-90)/2), -20, 0), UIWidget.Pivot.Center, true);
        m_rightRot = NGUIComponentFactory.createSprite<UISprite>(m_barrierUpHint, "circle ani", m_fundationAtlas, "circle ani", 
		                                             new Vector3(-((Screen.width-90)/2), -20, 0), UIWidget.Pivot.Center, true);

        m_fore = NGUIComponentFactory.createSprite<UISprite>(m_barrierUpHint, "prepare", m_fundationAtlas, "prepare", 
		                                             new Vector3(-((Screen.width-90)/2), -20, 0)
		    , UIWidget.Pivot.Center, true);

        m_bgScaleTween = m_bg.AddComponent<TweenScale>();
        m_bgScaleTween.to = new Vector3(91, 108, 1);
        // Each pop starts at 1.5 times the final size, 136.5 by 162, and shrinks to 91 by 108 in a
        // tenth of a second.
        m_bgScaleTween.from = m_bgScaleTween.to * 1.5f;
        m_bgScaleTween.duration = 0.1f;

        m_foreScaleTween = m_fore.AddComponent<TweenScale>();
        m_foreScaleTween.to = new Vector3(55, 27, 1);
        m_foreScaleTween.from = m_foreScaleTween.to * 1.5f;
        m_foreScaleTween.duration = 1.0f;
        m_foreScaleTween.onFinishedAndDisabled = OnForeFinished;

        m_leftRotTween = m_leftRot.AddComponent<TweenEulerAngles>();
        m_leftRotTween.from = new Vector3(0, 0, 0);
        m_leftRotTween.to = new Vector3(0, 0, 360);
        m_leftRotTween.duration=1;
        m_leftRotTween.onFinishedAndDisabled = OnFinishRot;


        m_rightRotTween = m_rightRot.AddComponent<TweenEulerAngles>();
        m_rightRotTween.from = new Vector3(0, 0, 360);
        m_rightRotTween.to = new Vector3(0, 0, 0);
        m_rightRotTween.duration = 1;
        m_rightRotTween.onFinishedAndDisabled = OnFinishRot;

		//mid hint
		m_midHint = NGUIComponentFactory.createSprite<UISprite>(m_barrierUpHint,"get_tailgate up", m_fundationAtlas, "get_tailgate up",
		                                                        Vector3.zero,
		                                                        UIWidget.Pivot.Center, true);


		m_midTweenAlpha = m_midHint.AddComponent<TweenAlpha>();
		m_midTweenAlpha.from = 1.0f;
		m_midTweenAlpha.to = 0;

		m_midTweenAngle = m_midHint.AddComponent<TweenEulerAngles>();
		m_midTweenAngle.from = new Vector3(0,0,0);
		m_midTweenAngle.to = new Vector3(0,1440,0);
		m_midTweenAngle.duration = 1.3f;
		m_midTweenAngle.onFinishedAndDisabled = onMidRotFinished;
		
		
		m_midTweenScale = m_midHint.AddComponent<TweenScale>();
		m_midTweenScale.from = new Vector3(0,0,0);

		m_midTweenScale.to = new Vector3(230,180,0);



        m_barrierUpHint.SetActive(false);

    }

    public override void OnEnter(float time = 1.0f)
    {
        m_barrierUpHint.SetActive(true);

        // The count is one more than the whole part of time. The default 1.0 gives 2, so the
        // foreground shows 2, 1 and 0 and then ends. A time of 10 gives 11, which shows 'prepare',
        // then 'start', then 9 down to 0.
        m_index = (int)(time+1);
        m_startIndex = m_index;

        StartCoroutine("appear");
    }

    public override void OnExit()
    {

    }

    private IEnumerator appear()
    {
        m_bgScaleTween.Reset();
        m_bgScaleTween.Play(true);
        m_foreScaleTween.Reset();
        m_foreScaleTween.Play(true);
        m_leftRotTween.Reset();
        m_leftRotTween.Play(true);
        m_rightRotTween.Reset();
        m_rightRotTween.Play(true);
		// Puts the centre sprite back to full alpha and holds its fade until the spin finishes,
		// since an earlier entry may have left it faded out.
		m_midTweenAlpha.alpha = 1;
		m_midTweenAlpha.enabled = false;
		m_midTweenScale.Reset();
		m_midTweenScale.Play(true);

		m_midTweenAngle.Reset();
		m_midTweenAngle.Play(true);

        setforeSprite();
		yield return 0;
    }

    #region onFinish
    private void OnForeFinished(UITweener tween)
    {
        m_index--;
        if (m_index < 0)
        {
            //finished here
            m_barrierUpHint.SetActive(false);
            m_mgr.CurHintFinished();
            return;
        }

        // The sprite and scale range change before Reset and Play, so the new step animates with
        // its own sizes.
        setforeSprite();
        m_foreScaleTween.Reset();
        m_foreScaleTween.Play(true);
    }


    private void setforeSprite()
    {
        UISprite sp = m_fore.GetComponent<UISprite>();
        // 'prepare' shows at 11, or at 6 only when the count started at 6. With a start of 11, a
        // count of 6 is an ordinary digit.
        if (m_index == 11 || (m_startIndex == 6 && m_index == 6))
        {
            sp.sprite = m_fundationAtlas.GetSprite("prepare");
            m_foreScaleTween.to = new Vector3(54, 27, 1);
            m_foreScaleTween.from = m_foreScaleTween.to * 1.5f;
        }
        else if (m_index == 10 || (m_startIndex == 6 && m_index == 5))
        {
            sp.sprite = m_fundationAtlas.GetSprite("start");
        }
        else
        {
            sp.sprite = m_fundationAtlas.GetSprite(m_index.ToString());

            m_foreScaleTween.to = new Vector3(35, 43, 1);
            m_foreScaleTween.from = m_foreScaleTween.to * 1.4f;

        }

        // The tick sound plays on the last three steps: 2, 1 and 0.
        if(m_index < 3)
        {
            AudioManager.instance.PlayAudio("daoshu.ogg", 0.0f, false, 0.0f, false);
        }

    }

    private void OnFinishRot(UITweener tween)
    {
        // Restarting on every finish makes the rings loop. Both rings share this handler because
        // it acts on the tween passed in.
        tween.Reset();
        tween.Play(true);
    }


	private void onMidRotFinished(UITweener tween)
	{

		StartCoroutine ("waitToFadeMidHint");
	}

	private IEnumerator waitToFadeMidHint()
	{
		yield return new WaitForSeconds(1.0f);
		m_midTweenAlpha.Reset();
		m_midTweenAlpha.Play(true);
	}



    #endregion



}
