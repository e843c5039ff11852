/*
 * Plays drop-item animations one at a time. PlayRequest starts an item immediately when idle and
 * otherwise queues it. The waitToDoNext coroutine marks the manager idle after a delay and pulls
 * the next request, which re-enters PlayRequest. Awake registers the instance in
 * GameKernalObjects.s_dropProMgr.
 */
using UnityEngine;
using System.Collections;

public class DropProcessManager : GameBehaviour
{
	private bool m_isIdle;
	public enum Direction_E : int
	{
		Front,
		Back
	}
	private RequestQueue m_requestQueue;
	private int m_index;
	private Vector3[] m_backPos = {
		new Vector3(-1.2f,3.0f,1.5f),
		new Vector3(0.0f,3.0f,1.5f),
		new Vector3(1.2f,3.0f,1.5f),
		new Vector3(-1.2f,3.0f,0.0f),
		new Vector3(0.0f,3.0f,1.5f),
		new Vector3(1.2f,3.0f,0.0f),
		new Vector3(-1.2f,3.0f,-1.5f),
		new Vector3(0.0f,3.0f,1.5f),
		new Vector3(1.2f,3.0f,-1.5f)
	};

	private Vector3[] m_frontPos = {
		new Vector3(-0.5f,2.0f,-3.0f),
		new Vector3(0.0f,2.0f,-3.0f),
		new Vector3(0.5f,2.0f,-3.0f),
		new Vector3(-0.5f,2.0f,-2.0f),
		new Vector3(0.0f,2.0f,-2.0f),
		new Vector3(0.5f,2.0f,-2.0f),
		new Vector3(-0.5f,2.0f,-2.5f),
		new Vector3(0.0f,2.0f,-2.5f),
		new Vector3(0.5f,2.0f,-2.5f)
	};
	/// <summary>
	/// With isRand, pos is ignored and the target is the next slot of the front or back table. One
	/// m_index serves both tables and wraps to 0 at 9; for example, m_index 9 uses slot 0 and
	/// leaves the index at 1.
	/// </summary>
	public void PlayRequest(DropItem di, Vector3 pos, bool isRand = true, Direction_E direction = Direction_E.Back){
		if(m_isIdle){
			m_isIdle = false;
			if(isRand){
				if(direction == Direction_E.Front){
					if(m_index >= m_frontPos.Length){
						m_index = 0;
					}
					di.ActDrop(m_frontPos[m_index]);
				}else{
					if(m_index >= m_backPos.Length){
						m_index = 0;
					}
					di.ActDrop(m_backPos[m_index]);
				}
				m_index++;
				// The coroutine is started by name, so renaming waitToDoNext breaks this call;
				// slot drops wait 0.7 s and explicit drops 0.5 s.
				StartCoroutine("waitToDoNext", 0.7f);
			}else{
				di.ActDrop(pos);
				StartCoroutine("waitToDoNext", 0.5f);
			}
		}else{
			m_requestQueue.addRequest(new DropProcessRequest(this, di, pos, isRand,direction));
		}
	}

	/// <summary>
	/// Stores PlayRequest's arguments so a queued drop replays exactly as first requested.
	/// </summary>
	class DropProcessRequest : IRequestCommand
	{
		DropItem m_dropItem;
		DropProcessManager m_mgr;
		bool m_isRand;
		Vector3 m_dropOrig;
		Direction_E m_direction;

		public DropProcessRequest (DropProcessManager mgr, DropItem di, Vector3 dropOrig, bool isRand, Direction_E direction)
		{
			m_mgr = mgr;
			m_dropItem = di;
			m_isRand = isRand;
			m_dropOrig = dropOrig;
			m_direction = direction;
		}
		
		#region IRequestCommand implementation
		public void exec ()
		{
			m_mgr.PlayRequest(m_dropItem, m_dropOrig, m_isRand, m_direction);
		}
		#endregion
	}

	protected override void Awake ()
	{
		base.Awake ();
		GameKernalObjects.s_dropProMgr = this;
		m_isIdle = true;
		m_index = 0;
		m_requestQueue = new RequestQueue();
	}

	IEnumerator waitToDoNext(float time){
		yield return new WaitForSeconds(time);
		m_isIdle = true;
		m_requestQueue.doNextRequest();
	}
}
