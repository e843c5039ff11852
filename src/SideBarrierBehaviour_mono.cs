/*
 * Raises a barrier from a fixed low height to a fixed high height with a position tween, holds it
 * up for a requested time, then lowers it again. The private state runs Stay_Bottom, Moving_Up,
 * Stay_Up, Moving_Down and back. The tween's finish callback and a wait coroutine move it from one
 * state to the next. A rise asked for while the barrier is not at the bottom is queued as a
 * BarrierUpRequest, and the queue is served when a stay ends or the barrier is back down. Awake
 * builds the tween and the queue, so it must run before startMove.
 */
using UnityEngine;
using System.Collections;

public class SideBarrierBehaviour_mono : MonoBehaviour {

	private enum BarrierState 
	{
		Stay_Bottom,
		Moving_Up,
		Stay_Up,
		Moving_Down
	}

	private Transform			    m_transform;
	private Vector3				    m_bottomPos;
	private Vector3				    m_upPos;
    private float                   m_stayDuration;
	private GameObject			    m_particle;
	private BarrierState		    m_barrierState;
	private TweenPosition		    m_posTween;
    private RequestQueue            m_barrierUpQueue;

	//请求上升的请求命令对象
	private class BarrierUpRequest : IRequestCommand 
	{
		private float					m_stayDuration;
		private SideBarrierBehaviour_mono		m_barrier;

		public BarrierUpRequest(float stayDuration, SideBarrierBehaviour_mono barrier)
		{
			m_stayDuration = stayDuration;
			m_barrier = barrier;
		}

        /// <summary>
        /// Runs from the queue: at the top it extends the stay by another full duration, and at the
        /// bottom it starts a new rise; in either moving state it does nothing.
        /// </summary>
        public void exec()
        {
            if (m_barrier.m_barrierState == BarrierState.Stay_Up)
            {
                Debug.Log("Cached Request: Stay for another duration!");
                m_barrier._stayOnTop(m_stayDuration);
            }
            else if (m_barrier.m_barrierState == BarrierState.Stay_Bottom)
            {
                Debug.Log("Cached Request: from bottom to up!");
                m_barrier.startMove(m_stayDuration);
            }
        }
	};


    //------------- public interfaces ---------------

    //设置障碍墙开始动作
    public void startMove(float stayDuration)
    {
        if (m_barrierState == BarrierState.Stay_Bottom)
        {
            //提示minimap
            GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_BarrierUp, stayDuration);

            // Kept for _barrierMovingEnd, which starts the stay only once the rise has finished.
            m_stayDuration = stayDuration;
            m_barrierState = BarrierState.Moving_Up;
            m_posTween.Reset();
            m_posTween.from = m_bottomPos;
            m_posTween.to = m_upPos;
            m_posTween.Play(true);

            AudioManager.instance.PlayAudio("dangbanshengqi.ogg");
            if (m_particle != null)
            {
                m_particle.SetActive(true);
            }
        }
        else
        {
            // A call made while moving or staying up is queued rather than dropped; one made
            // during Stay_Up runs when the current stay ends.
            m_barrierUpQueue.addRequest(new BarrierUpRequest(stayDuration, this));
        }
    }

    //--------------- implements -------------------

    void Awake()
    {
        m_transform = gameObject.transform;

        // Only y is replaced, so both ends keep the x and z the barrier was placed at.
        m_bottomPos = m_transform.position;
        m_bottomPos.y = -4.0f;

        m_upPos = m_transform.position;
        m_upPos.y = 0.3835421f;

        m_barrierState = BarrierState.Stay_Bottom;

        m_barrierUpQueue = new RequestQueue();

        m_posTween = gameObject.AddComponent(typeof(TweenPosition)) as TweenPosition;
        m_posTween.duration = 2f;
        m_posTween.method = UITweener.Method.EaseInOut;
        // Disabled so nothing moves until startMove plays it.
        m_posTween.enabled = false;

        // The moving states end only in this finish callback, so each tween run advances the state
        // by exactly one step.
        m_posTween.onFinishedAndDisabled = _barrierMovingEnd;

        m_transform.localPosition = m_bottomPos;

        m_particle = GameObject.Find("Double_fire_a");
        if (m_particle != null)
        {
            m_particle.SetActive(false);
        }
    }

    private void _barrierMovingEnd(UITweener tweener)
    {
        if (m_barrierState == BarrierState.Moving_Up)
        {
            m_barrierState = BarrierState.Stay_Up;
            _stayOnTop(m_stayDuration);
        }
        else if (m_barrierState == BarrierState.Moving_Down)
        {
            if (m_particle != null)
            {
                m_particle.SetActive(false);
            }
            m_barrierState = BarrierState.Stay_Bottom;
            // Back at Stay_Bottom, a queued request now calls startMove and the barrier rises
            // again.
            m_barrierUpQueue.doNextRequest();
        }
    }

    private void _stayOnTop(float stayDuration)
    {
        StartCoroutine(_stayStillOnTop(stayDuration));
    }

    private IEnumerator _stayStillOnTop(float stayDuration)
    {
        //在最高点停留stayDuration时长
        yield return new WaitForSeconds(stayDuration);

        //如果缓存队列中有开启请求，则直接执行
        if (m_barrierUpQueue.requestCount() > 0)
        {
            // The state is still Stay_Up here, so the request's exec restarts this wait instead of
            // lowering the barrier.
            m_barrierUpQueue.doNextRequest();
        }
        else
        {
            m_barrierState = BarrierState.Moving_Down;
            m_posTween.from = m_transform.position;
            m_posTween.to = m_bottomPos;
            m_posTween.Reset();
            m_posTween.Play(true);

            AudioManager.instance.PlayAudio("dangbanfangxia.ogg");
        }
    }


}
