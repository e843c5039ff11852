/*
 * Shows one seated player's name, header picture and bullet counts, and animates fade-in, fade-out
 * and moves between seats. A small state machine handles requests: in Idle, a show, hide or move
 * plays at once; otherwise it is queued as an operation plus a parameter. Each completion callback
 * sets the state back to Idle and replays one queued request, so requests run in order, one
 * animation at a time. When a hide finishes with nothing queued, the panel calls hidePlayerEnd on
 * its TablePlayers, which must be set by then.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using static GlobalDef;

public class TablePlayerPanel : GameBehaviour
{
    /// <summary>
    /// Only Idle lets a request play at once; the other three values mean an animation is running.
    /// </summary>
    public enum State
    {
        Idle,
        ShowPlaying,
        HidePlaying,
        Moving
    }

    public enum CachedOperation
    {
        /// <summary>
        /// The shown code never queues None; the callbacks only log it.
        /// </summary>
        None,
        Show,
        Hide,
        Move
    }

    /// <summary>
    /// Set as soon as show or hide is asked for, even if the animation is still queued, so it
    /// reflects the requested visibility and not what is on screen.
    /// </summary>
    private bool m_valid = false;

    private GlobalDef.tagUserData m_userData;

    private UILabel m_lbName;
    private UILabel m_lbCoins;

    private UISprite m_playerHeader;

    private State m_currentState;

    private TablePlayers m_tablePlayers;

    /// <summary>
    /// Two parallel queues that must stay in step: every enqueue adds one entry to each, and each
    /// dequeue takes one from both.
    /// </summary>
    private Queue<CachedOperation> m_cachedOperations;
    private Queue<object> m_cachedParams;

    //UI widgets:

    private ObjectFading m_fading;
    private TweenPosition m_tweenPostion;

    //Data:
    private int m_bulletLeft;
    private int m_bulletSync;


    protected override void Awake()
    {
        base.Awake();

        m_valid = false;
        m_userData = null;
        m_currentState = State.Idle;
        m_cachedOperations = new Queue<CachedOperation>();
        m_cachedParams = new Queue<object>();

        GameObject obj_main = NGUIComponentFactory.createPanel(gameObject, "playerPanel", Vector3.zero, false);
        UIAnchor anchor = obj_main.AddComponent<UIAnchor>();
        anchor.panelContainer = gameObject.GetComponent<UIPanel>();

        // The frame sprite is not stored because nothing changes it after creation.
        NGUIComponentFactory.createSprite<UISprite>(obj_main, "character information",
             m_atlasManager.getAtlas(GameResourceDef.ID_Atlas_FundationUI), "character information",
             new Vector3(112, -28.5f, 32), UIWidget.Pivot.Center, true).GetComponent<UISprite>();

        m_playerHeader = NGUIComponentFactory.createSprite<UISprite>(obj_main, "playerHeader",
             m_atlasManager.getAtlas(GameResourceDef.ID_Atlas_FundationUI), "coon",
             new Vector3(112, -28.5f, 31), UIWidget.Pivot.Center, true).GetComponent<UISprite>();

        m_lbName = NGUIComponentFactory.createLabel(obj_main, "lbName", GlobalFont.font,
            new Vector3(21, -15, 30), 0, UIWidget.Pivot.TopLeft,
             12, 0xFFBEEB30U, UILabel.Effect.Outline, 0xFFB10000U, true).GetComponent<UILabel>();

        m_lbCoins = NGUIComponentFactory.createLabel(obj_main, "lbCoins", GlobalFont.font,
            new Vector3(21, -33, 30), 0, UIWidget.Pivot.TopLeft,
             12, 0xFFD0BD83U, UILabel.Effect.None, 0xFF484848U, true).GetComponent<UILabel>();

        m_fading = gameObject.AddComponent<ObjectFading>();

        m_fading.onShowBefore = onPanelShowBefore;
        m_fading.onShowAfter = onPanelShowAfter;

        m_fading.onHideBefore = onPanelHideBefore;
        m_fading.onHideAfter = onPanelHideAfter;

        TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
        ta.duration = 0.5f;
        ta.from = 0;
        ta.to = 1;
        ta.method = UITweener.Method.EaseInOut;
        ta.updateFactor = MathUtils.CubicAccelerateLerp;
        // ObjectFading runs this 0-to-1 alpha tween on show and the reverse tween on hide, then
        // calls the before and after hooks set above.
        m_fading.addShowTweener(ta);

        TweenAlpha ta2 = gameObject.AddComponent<TweenAlpha>();
        ta2.duration = 0.5f;
        ta2.from = 1;
        ta2.to = 0;
        ta2.method = UITweener.Method.EaseInOut;
        ta2.updateFactor = MathUtils.CubicDecelerateLerp;
        m_fading.addHideTweener(ta2);

        m_tweenPostion = gameObject.AddComponent<TweenPosition>();
        m_tweenPostion.duration = 0.5f;
        m_tweenPostion.method = UITweener.Method.EaseInOut;
        m_tweenPostion.onFinishedAndDisabled = onPanelMoveAfter;
        // Disabled so the move tween does not play until playMoveEffect resets and starts it.
        m_tweenPostion.enabled = false;

        // Stays inactive until the first show, which turns it on in onPanelShowBefore.
        NGUITools.SetActive(gameObject, false);
    }

    public GlobalDef.tagUserData userData { get { return m_userData; } }

    public GameObject headerSprite { get { return m_playerHeader.gameObject; } }

    public TablePlayers tablePlayers
    {
        set
        {
            m_tablePlayers = value;
        }
    }

    public bool valid { get { return m_valid; } }

    public bool isUser(GlobalDef.tagUserData userData)
    {
        // Compares by dwUserID; false when no player is set. The argument must not be null.
        return m_userData != null && m_userData.dwUserID == userData.dwUserID;
    }

    /// <summary>
    /// Either setter rewrites the label as sync/left, so sync 3 with 10 left shows "3/10".
    /// </summary>
    public int bulletLeft
    {
        set
        {
            m_bulletLeft = value;
            _bulletInfoChanged();
        }
    }

    public int bulletSync
    {
        set
        {
            m_bulletSync = value;
            _bulletInfoChanged();
        }
    }


    private void _bulletInfoChanged()
    {
        m_lbCoins.text = string.Format("{0}/{1}", m_bulletSync, m_bulletLeft);
    }


    /// <summary>
    /// Marks the panel valid at once, even if the show waits in the queue.
    /// </summary>
    public void showUser(GlobalDef.tagUserData userData)
    {
        m_valid = true;
        _showUser(userData);
    }

    public void hide()
    {
        m_valid = false;
        _hideUser();
     
    }

    public void move(Vector3 targetPosition)
    {
        if (m_currentState == State.Idle)
        {
            playMoveEffect(targetPosition);
        }
        else
        {
            m_cachedOperations.Enqueue(CachedOperation.Move);
            m_cachedParams.Enqueue(targetPosition);
        }
    }

    /// <summary>
    /// The user data is applied only when the show actually plays, so a queued show keeps the old
    /// labels until its turn.
    /// </summary>
    private void _showUser(GlobalDef.tagUserData userData)
    {
        if (m_currentState == State.Idle)
        {
            Debug.Log(string.Format("TablePlayerPanel[{0}]: showing", gameObject.name));
            setUserData(userData);
            playShowEffect();
        }
        else
        {
            Debug.Log(string.Format("TablePlayerPanel[{0}]: push show into Queue, current State:{1}", gameObject.name, m_currentState));
            m_cachedOperations.Enqueue(CachedOperation.Show);
            m_cachedParams.Enqueue(userData);
        }
    }

    private void _hideUser()
    {
        if (m_currentState == State.Idle)
        {
            Debug.Log(string.Format("TablePlayerPanel[{0}]: hiding", gameObject.name));
            playHideEffect();
        }
        else
        {
            Debug.Log(string.Format("TablePlayerPanel[{0}]: push hide into Queue, current State:{1}", gameObject.name, m_currentState));
            m_cachedOperations.Enqueue(CachedOperation.Hide);
            m_cachedParams.Enqueue(null);
        }
    }

    private void playShowEffect()
    {
        m_currentState = State.ShowPlaying;
        m_fading.show();
    }

    private void playHideEffect()
    {
        m_currentState = State.HidePlaying;
        m_fading.hide();
    }

    private void playMoveEffect(Vector3 targetPosition)
    {
        m_currentState = State.Moving;
        // Starts from the current position, so a move replayed after another move continues from
        // where the last one ended.
        m_tweenPostion.from = gameObject.transform.localPosition;
        m_tweenPostion.to = targetPosition;
        m_tweenPostion.Reset();
        m_tweenPostion.Play(true);
    }


    private void onPanelShowBefore(ObjectFading fading)
    {
        NGUITools.SetActive(gameObject, true);
    }

    private void onPanelShowAfter(ObjectFading fading)
    {
        // Returning to Idle first is required: the replayed request checks for Idle and would be
        // queued again otherwise.
        m_currentState = State.Idle;
        if (m_cachedOperations.Count != 0)
        {
            // Only one request is replayed here; the rest wait for the next completion. With
            // [Hide, Show] queued during a show, the hide plays next and the show follows when
            // that hide ends.
            CachedOperation operation = m_cachedOperations.Dequeue();
            object param = m_cachedParams.Dequeue();
            switch (operation)
            {
                case CachedOperation.Show:
                     // A queued show that follows a show is logged and dropped, along with its
                     // user data.
                     Debug.Log(string.Format("TablePlayerPanel[{0}]: error show after show", gameObject.name));
                    break;
                case CachedOperation.Hide:
                     Debug.Log(string.Format("TablePlayerPanel[{0}]: hide after show", gameObject.name));
                    _hideUser();
                    break;
                case CachedOperation.Move:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: move after show", gameObject.name));
                    move((Vector3)param);
                    break;
                case CachedOperation.None:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: error none after show", gameObject.name));
                    break;
            }
        }
    }

    private void onPanelHideBefore(ObjectFading fading)
    {
    }

    private void onPanelHideAfter(ObjectFading fading)
    {
        // Deactivated before the queue is replayed, so a queued show starts from a hidden panel
        // and reactivates it in onPanelShowBefore.
        NGUITools.SetActive(gameObject, false);

        m_currentState = State.Idle;
        if (m_cachedOperations.Count != 0)
        {

            CachedOperation operation = m_cachedOperations.Dequeue();
            object param = m_cachedParams.Dequeue();
            switch (operation)
            {
                case CachedOperation.Show:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: show after hide", gameObject.name));
                    _showUser(param as GlobalDef.tagUserData);
                    break;
                case CachedOperation.Hide:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: error hide after hide", gameObject.name));
                    break;
                // A move queued behind a hide is applied at once while hidden, then the rest of
                // the queue is drained.
                case CachedOperation.Move:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: move after hide", gameObject.name));
                    gameObject.transform.localPosition = (Vector3)param;
                    // This recursion ends with the empty-queue branch, so hidePlayerEnd still runs
                    // once the moves are applied, unless a queued show plays first.
                    onPanelHideAfter(fading);
                    break;
                case CachedOperation.None:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: error none after hide", gameObject.name));
                    break;
            }
        }
        else
        {
            // Reached only when a hide ends with nothing queued, telling the owner that this panel
            // is free.
            m_tablePlayers.hidePlayerEnd(this);
        }
    }

    private void onPanelMoveAfter(UITweener tweener)
    {
        // Same replay rule as after a show: back to Idle, then at most one queued request runs.
        m_currentState = State.Idle;
        if (m_cachedOperations.Count != 0)
        {

            CachedOperation operation = m_cachedOperations.Dequeue();
            object param = m_cachedParams.Dequeue();
            switch (operation)
            {
                case CachedOperation.Show:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: error show after move", gameObject.name));
                    break;
                case CachedOperation.Hide:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: hide after move", gameObject.name));
                    _hideUser();
                    break;
                case CachedOperation.Move:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: move after move", gameObject.name));
                    move((Vector3)param);
                    break;
                case CachedOperation.None:
                    Debug.Log(string.Format("TablePlayerPanel[{0}]: error none after move", gameObject.name));
                    break;
            }
        }
    }

    /// <summary>
    /// A null player shows "--" in both labels; otherwise the count label resets to "0/0" until the
    /// bullet setters update it.
    /// </summary>
    private void setUserData(GlobalDef.tagUserData userData)
    {
        m_userData = userData;

        if (m_userData != null)
        {
            m_lbName.text = m_userData.szNickName;
            m_lbCoins.text = "0/0";
        }
        else
        {
            m_lbName.text = "--";
            m_lbCoins.text = "--";
        }
    }
}
