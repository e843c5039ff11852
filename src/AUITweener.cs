/*
 * A time-based tween that turns elapsed time into an eased factor from 0 to 1 and reports it
 * through onProgress. Active tweens sit in a static list that the static Update advances, and
 * AUIStage.update calls it every frame. StartTween resets the time and registers the tween. Pause
 * freezes it and ReStart resumes it without resetting the time. A tween leaves the list as soon as
 * it reaches END.
 */
using System.Collections.Generic;
using UnityEngine;

public class AUITweener
{
    public delegate void OnFinished(AUITweener tweener);

    public delegate void OnProgress(float factor);

    public enum TweenState
    {
        BEGIN,
        PAUSE,
        END
    }

    public enum TweenMethod
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }

    public OnFinished onFinished;
    public OnFinished onFinishedAndDisabled;
    public OnProgress onProgress;
    public TweenMethod method;

    private float m_duration;
    private float m_durationPassed;

    private TweenState m_state;

    private static List<AUITweener> m_list;

    public AUITweener(float duration)
    {
        m_duration = duration;
        m_durationPassed = 0;

        // A new tween starts in END, so it does not advance until StartTween is called.
        m_state = TweenState.END;
    }


    static AUITweener()
    {
        m_list = new List<AUITweener>();
    }


    public virtual void StartTween()
    {
        m_durationPassed = 0;
        m_state = TweenState.BEGIN;

        // This check stops a restarted tween from being registered twice.
        if (m_list.IndexOf(this) == -1)
        {
            m_list.Add(this);
        }
    }


    public virtual void Pause()
    {
        m_state = TweenState.PAUSE;
    }

    /// <summary>
    /// Once a tween has ended it is no longer in the list, so ReStart alone does not run it again;
    /// StartTween is needed.
    /// </summary>
    public virtual void ReStart()
    {
        m_state = TweenState.BEGIN;
    }

    public TweenState State
    {
        get { return m_state; }
    }


    private void _Update(float deltaT)
    {
        if (m_state == TweenState.END || m_state == TweenState.PAUSE)
        {
            return;
        }

        m_durationPassed += deltaT;


        // 灵活的采样函数
        float factor = _sample(m_durationPassed/m_duration);

        if (factor >= 1)
        {
            factor = 1;
        }

        //回调
        if (onProgress != null)
        {
            onProgress(factor);
        }


        // onFinished runs while the state is still BEGIN, and onFinishedAndDisabled runs after it
        // becomes END.
        if (factor >= 1)
        {
            if (onFinished != null)
            {
                onFinished(this);
            }
            m_state = TweenState.END;

            if (onFinishedAndDisabled != null)
            {
                onFinishedAndDisabled(this);
            }
        }
    }


    private float _sample(float factor)
    {
        // Clamping keeps every curve within 0 to 1, even when time overshoots the duration.
        float val = Mathf.Clamp01(factor);

        if (method == TweenMethod.EaseIn)
        {
            // This curve starts slowly: at 0.5 it gives 1 − sin(π/4) ≈ 0.293.
            val = 1 - Mathf.Sin(0.5f*Mathf.PI*(1 - val));
        }
        else if (method == TweenMethod.EaseOut)
        {
            val = Mathf.Sin(0.5f*Mathf.PI*val);
        }
        else if (method == TweenMethod.EaseInOut)
        {
            // This curve is 0 and 1 at the ends and 0.5 at the midpoint, and it is flat at both
            // ends.
            val = val - Mathf.Sin(val*2f*Mathf.PI)/(2f*Mathf.PI);
        }

        return val;
    }


    public static void Update(float deltaT)
    {
        // Walking backward lets RemoveAt drop ended tweens without skipping the next entry.
        for (int i = m_list.Count - 1; i >= 0; --i)
        {
            m_list[i]._Update(deltaT);
            if (m_list[i].State == TweenState.END)
            {
                m_list.RemoveAt(i);
            }
        }
    }
}
