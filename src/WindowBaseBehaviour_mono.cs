/*
 * Base behaviour for GUI windows that load their assets on first show. show moves a window from
 * Empty to Initializing and starts a BatchResourceLoader. batchComplete then marks it Initialized
 * and replays any show requested in the meantime. Once initialized, show and hide run ObjectFading
 * tweens whose callbacks activate the object and toggle its colliders, while the static counter
 * tracks open windows for mouse handling. Subclasses supply windowID and override the on-hooks.
 */
using System;
using UnityEngine;

public class WindowBaseBehaviour_mono : GameBehaviour, IBatchResourceLoadSubscriber
{
    /// <summary>
    /// Raised by each show and lowered by each hide of an initialized window; IsWinShowing reports
    /// whether it is non-zero.
    /// </summary>
    public static int s_winShowCount = 0;

    protected enum WindowState
    {
        Empty,
        Initializing,
        Initialized
    }

    protected ObjectFading m_fading;

    protected WindowState m_windowState;

    /// <summary>
    /// Remembers a show requested before loading finishes; batchComplete reads it.
    /// </summary>
    protected bool m_showAfterInitialized;

    protected BatchResourceLoader m_assetBatchLoader;

    protected bool m_FirstShow;

    protected Collider[] m_colliders;

    protected override void Awake()
    {
        base.Awake();
        
        m_windowState = WindowState.Empty;
        m_showAfterInitialized = false;

        prepareFading();
        // Registration uses the overridable windowID, which is also the key for the window's asset
        // list.
        GameKernalObjects.guiManager.addWindow(windowID, this);

        gameObject.AddComponent<UIAnchor>();

        m_FirstShow = true;
    }

    private void prepareFading()
    {
        m_fading = gameObject.AddComponent<ObjectFading>();

        m_fading.onShowBefore = onWindowShowBefore;
        m_fading.onShowAfter = onWindowShowAfter;

        m_fading.onHideBefore = onWindowHideBefore;
        m_fading.onHideAfter = onWindowHideAfter;

        //show 动画效果
        TweenAlpha showTweenerAlpha = gameObject.AddComponent<TweenAlpha>();
        // Showing fades alpha from 0 to 1 while scaling from 3 to 1 over 0.5 s; hiding only fades
        // alpha out.
        showTweenerAlpha.duration = 0.5F;
        showTweenerAlpha.from = 0.0F;
        showTweenerAlpha.to = 1.0F;
        showTweenerAlpha.method = UITweener.Method.EaseInOut;
        showTweenerAlpha.updateFactor = MathUtils.CubicDecelerateLerp;
        m_fading.addShowTweener(showTweenerAlpha);

        TweenScale showTwennerScale = gameObject.AddComponent<TweenScale>();
        showTwennerScale.duration = 0.5F;
        showTwennerScale.from = new Vector3(3.0f, 3.0f, 1.0F);
        showTwennerScale.to = new Vector3(1.0f, 1.0F, 1.0F);
        showTwennerScale.method = UITweener.Method.BounceIn;
        showTwennerScale.updateFactor = MathUtils.CubicDecelerateLerp;
        m_fading.addShowTweener(showTwennerScale);

        //hide 动画效果
        TweenAlpha hideTweenerAlpha = gameObject.AddComponent<TweenAlpha>();
        hideTweenerAlpha.duration = 0.5F;
        hideTweenerAlpha.from = 1.0F;
        hideTweenerAlpha.to = 0.0F;
        hideTweenerAlpha.method = UITweener.Method.EaseInOut;
        hideTweenerAlpha.updateFactor = MathUtils.CubicAccelerateLerp;
        m_fading.addHideTweener(hideTweenerAlpha);
    }


    public void show()
    {
        // Repeated calls while the window is shown do nothing.
        if (m_fading.showing)
        {
            return;
        }

        if(m_windowState == WindowState.Initializing)
        {
            m_showAfterInitialized = true;
        }
        else if(m_windowState == WindowState.Initialized)
        {
            m_fading.show();
            // onFirstShow runs once, before the first onShow.
            if (m_FirstShow)
            {
                m_FirstShow = false;
                onFirstShow();
            }

            onShow();

            //调整鼠标显示
            s_winShowCount++;
            GameLogicUtil.AddMouse();
        }
        else if (m_windowState == WindowState.Empty)
        {
            // The flag makes batchComplete call show again once the assets are loaded.
            m_showAfterInitialized = true;
            m_windowState = WindowState.Initializing;
            loadEssRes();
        }
    }

    public void hide()
    {
        if(!m_fading.showing)
        {
            return;
        }

        if (m_windowState == WindowState.Initialized)
        {
            onHide();
            m_fading.hide();

            //调整鼠标显示
            s_winShowCount--;
            GameLogicUtil.ReleaseMouse();
        }
        else
        {
            // Cancels a deferred show for a window that is not yet initialized.
            m_showAfterInitialized = false;
        }
    }

    public void toggle()
    {
        if(m_fading.showing)
        {
            hide();
        }
        else
        {
            show();
        }
    }

    //判断是否有任何窗口正显示
    public static bool IsWinShowing()
    {
        if(s_winShowCount == 0)
        {
            return false;
        }

        return true;
    }

    public bool isHide()
    {
        return !m_fading.showing;
    }

    private void loadEssRes()
    {
        m_assetBatchLoader = gameObject.AddComponent<BatchResourceLoader>();
        m_assetBatchLoader.resourceManager = GameKernalObjects.resourceManager;
        m_assetBatchLoader.startLoad(GameKernalObjects.guiManager.getWindowAssets(windowID, 1), this);
    }

    #region IBatchResourceLoadSubscriber Members

    public void batchStart()
    {

    }

    public void batchError(string error)
    {

    }

    public void batchComplete()
    {
        // The loader component is removed once its batch is done.
        UnityEngine.Object.Destroy(m_assetBatchLoader);

        windowResLoadComplete();

        // Kept inactive so the window stays hidden until onWindowShowBefore reactivates it.
        NGUITools.SetActive( gameObject,false);

        // The state must be Initialized before show is replayed, otherwise show would take the
        // Initializing branch and only set the flag again.
        m_windowState = WindowState.Initialized;

        if (m_showAfterInitialized)
        {
            show();
        }
    }

    #endregion



    private void setCollierStatus(bool argEnabled)
    {
        // GetComponentsInChildren skips inactive children by default, so colliders on inactive
        // children keep their state.
        Collider[] colliders = gameObject.GetComponentsInChildren < Collider > ();

        for( int i=0; i < colliders.Length; ++i)
        {
            colliders[i].enabled = argEnabled;
        }
    }

    virtual protected void windowResLoadComplete()
    {
    }

    virtual protected void onWindowShowBefore(ObjectFading fading)
    {
        NGUITools.SetActive( gameObject, true);
        setCollierStatus(true);
    }

    virtual protected void onWindowShowAfter(ObjectFading fading)
    {
        setCollierStatus(true);
    }

    /// <summary>
    /// Colliders are disabled as the hide tween starts, so the window takes no clicks while fading
    /// out.
    /// </summary>
    virtual protected void onWindowHideBefore(ObjectFading fading)
    {
        setCollierStatus(false);
    }

    virtual protected void onWindowHideAfter(ObjectFading fading)
    {
        NGUITools.SetActive( gameObject, false);
    }

    virtual protected void onShow()
    {
    }

    virtual protected void onHide()
    {

    }

    virtual protected void onFirstShow()
    {
    }

    virtual protected int windowID
    {
        get
        {
            // Subclasses override this. It is read in Awake, so the override must not depend on
            // fields set later.
            return 0;
        }
    }
}
