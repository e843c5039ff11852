/*
 * Moves a pusher back and forth along z on a sine curve each frame and runs queued clearing
 * strokes that reach farther. Normal mode travels between z 17 and 10.5 and returns at double
 * speed. AddClearPushCmd counts requests; startClearPush switches to a deeper stroke to z 4 that
 * begins at the current position and hands back to normal mode at the rear, where the next counted
 * clear starts. Com.PAUSE_STRIKE, set through SetAcitve, halts all movement.
 */
using UnityEngine;

public class PusherStrikeBehaviour_mono : MonoBehaviour {

	private State_E m_state;
	
	private Transform m_transform;
	private Vector3 m_currentPos;
	private float m_backPosZ;
	private float m_normalFrontPosZ;
	private float m_exceedFrontPosZ;
	private float m_normalDistance;
	private float m_exceedDistance;
	private float m_moveDuration;
	private float m_exceedTimeSpot;
	private float m_distanceRate;
	private int m_multiple = 1;


	private enum State_E
	{
		NONE,
		FORWARD
	}

	private enum PusherMoveMode
	{
		Normal,
		Exceed_Clear
	}

	public void SetAcitve(bool acitve)
	{
		Com.PAUSE_STRIKE = !acitve;
	}
	private PusherMoveMode m_moveMode;
	void Awake () 
	{
		m_backPosZ = 17;
		m_exceedFrontPosZ = 4;
		m_normalFrontPosZ = 10.5f;
		m_normalDistance = m_backPosZ - m_normalFrontPosZ;
		m_exceedDistance = m_backPosZ - m_exceedFrontPosZ;
		// 13 / 6.5 = 2; clear mode divides its phase speed by this, so the doubled stroke keeps
		// the same peak speed as normal mode.
		m_distanceRate = m_exceedDistance / m_normalDistance;
		m_moveMode = PusherMoveMode.Normal;
		// Phase -π/2 gives sin -1, so the pusher starts at the rear, z 17.
		m_moveDuration = -Mathf.PI / 2;
		m_exceedTimeSpot = 0;
		m_transform = this.gameObject.transform;
		m_currentPos = m_transform.position;

		m_isPaly = false;
		m_isInitGameCoin = false;
	}

	private bool m_isPaly;
	private bool m_isInitGameCoin;
	public void WaitToInitGameCoin()
	{
		m_isInitGameCoin = true;
	}

	void Update () 
	{
		if(!Com.PAUSE_STRIKE)
			repeatMove();
	}

	//连续清台.
	private int m_clearCount = 0;
	public void AddClearPushCmd()
	{
		// Only the first request starts a stroke; the rest run one after another as each stroke
		// ends.
		m_clearCount++;
		if(m_clearCount > 1)
		{
			//正在冲刺中,只累加次数.
			return;
		}

		startClearPush();
	}

	private void startClearPush()
	{
		if(m_moveMode == PusherMoveMode.Exceed_Clear)
		{
			Debug.LogWarning("PusherMoveMode.Exceed_Clear");
			return;
		}
		ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_PUSH_ALL,-1);
		GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_ClearPush, 10, 0);

		m_moveMode = PusherMoveMode.Exceed_Clear;
		m_moveDuration = 0;
		// Phase on the deep stroke that matches the current z, so there is no jump: z 17 gives
		// -π/2 and z 10.5 gives 0. m_exceedTimeSpot counts phase from the rear, reaching π at the
		// front and 2π back at the rear.
		float factor = Mathf.Asin((m_backPosZ - m_currentPos.z) * 2 / m_exceedDistance - 1);
		m_exceedTimeSpot = factor + Mathf.PI / 2; 
		m_moveDuration = factor;
		AudioManager.instance.PlayAudio("yituidaodishenchu.ogg", 0.0f, false, 0.0f, false);
	}

	private void repeatMove()
	{
		if(m_moveMode == PusherMoveMode.Normal)
		{

			//帧率低的情况下要矫正速度.
			if(Helper_mono.GetFps() < 30 && Helper_mono.GetFps() != 0)
			{
				// For any rate under 30 fps, 60 divided by fps exceeds 2, so the step is always
				// doubled.
				float rate = 60 / Helper_mono.GetFps();
				rate = rate > 2 ? 2 : rate;
				m_moveDuration += Time.deltaTime * 0.6f * rate * m_multiple;
			}
			else
			{
				m_moveDuration += Time.deltaTime * 0.6f * m_multiple;
			}
			float posZ = m_backPosZ - (Mathf.Sin(m_moveDuration) + 1) * 0.5f * m_normalDistance;
			m_currentPos.z = posZ;
			m_transform.position = m_currentPos;

			// Near the front (sin at least 0.97) the return stroke runs at double speed; near the
			// rear the multiple resets and any pending coin sync runs.
			if (m_state == State_E.NONE && Mathf.Sin(m_moveDuration) >= 0.97f)
			{
				m_multiple = 2;
				m_state = State_E.FORWARD;
			}
			if (m_state == State_E.FORWARD && Mathf.Sin(m_moveDuration) <= -0.97f)
			{
				m_multiple = 1;
				m_state = State_E.NONE;
				if(m_isInitGameCoin)
				{
					SyncRestoredBullet.Instance.SyncBulletFromServer();
					m_isInitGameCoin = false;
				}
			}
		}
		else if(m_moveMode == PusherMoveMode.Exceed_Clear)
		{
			float exceedDuration = Time.deltaTime * 0.6f / m_distanceRate;
			m_moveDuration += exceedDuration;
			float posZ = m_backPosZ - (Mathf.Sin(m_moveDuration) + 1) * 0.5f * m_exceedDistance;
			m_currentPos.z = posZ;
			m_transform.position = m_currentPos;

			m_exceedTimeSpot += exceedDuration;


			if (m_exceedTimeSpot >= Mathf.PI && !m_isPaly)
			{
				MiscGUITips.instance.SetLayCoinTipsVisibility(true);
				m_isPaly = true;
				AudioManager.instance.PlayAudio("yituidaodishuohui.ogg", 0.0f, false, 0.0f, false);
			}

			// Phase is now about 3π/2, the rear, so normal mode resumes there without a jump.
			if(m_exceedTimeSpot >= 2 * Mathf.PI)
			{
				if(m_isInitGameCoin)
				{
					SyncRestoredBullet.Instance.SyncBulletFromServer();
					m_isInitGameCoin = false;
				}
				MiscGUITips.instance.SetLayCoinTipsVisibility(false);
				m_clearCount--;
				m_isPaly = false;
				m_moveMode = PusherMoveMode.Normal;
				if(m_clearCount > 0)
				{
					startClearPush();
				}
			}
		}
	}
}
