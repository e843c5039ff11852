/*
 * Drives a test monster through legacy Animation clips. It shows up, loops its normal clip, plays
 * a hit clip when struck, and plays a death clip when hp reaches zero, then destroys itself.
 * OnHited, called from outside, only lowers hp and raises a flag; the next Update consumes the
 * flag. ESCAPE has no transitions in or out here.
 */
using UnityEngine;

public class Test_Monster : MonoBehaviour
{
		public enum State_E
		{
				SHOW_UP = 0,
				NORMAL,
				HIT,
				DEAD,
				ESCAPE
		}

		public string m_ShowUpAni;
		public string m_NormalAni;
		public string m_HitAni;
		public string m_DeadAni;
		public string m_EscapeAni;

		public float m_Hp;
		public State_E m_state = State_E.SHOW_UP;

		public bool m_isHit;

		// Use this for initialization
		void Start ()
		{
				m_isHit = false;
				ChangeState (m_ShowUpAni, State_E.SHOW_UP);
		}
	
		// Update is called once per frame
		void Update ()
		{
				// The death check runs before the state switch, so death overrides a pending hit.
				// The DEAD guard stops the death clip from restarting every frame.
				if (m_Hp <= 0 && m_state != State_E.DEAD) {
						if( m_Hp<0 )
						{
							Debug.LogWarning("hp: " + m_Hp);
						}
						m_state = State_E.DEAD;
						_PlayAni (m_DeadAni);
				}

				switch (m_state) {
				case State_E.SHOW_UP:
						if (!_IsPlaying (m_ShowUpAni)) {
								ChangeState (m_NormalAni, State_E.NORMAL);
						}
						break;
				case State_E.NORMAL:
						if (m_isHit) {
								m_isHit = false;
								ChangeState (m_HitAni, State_E.HIT);
						} else if (!_IsPlaying (m_NormalAni)) {
								ChangeState (m_NormalAni, State_E.NORMAL);
						}

						break;
				case State_E.HIT:

						// A new hit while already in HIT restarts the hit clip from the beginning.
						if (m_isHit) {
								m_isHit = false;
								ChangeState (m_HitAni, State_E.HIT);
						} else if (!_IsPlaying (m_HitAni)) {
								ChangeState (m_NormalAni, State_E.NORMAL);
						}

						break;
				case State_E.DEAD:
						if (!_IsPlaying (m_DeadAni)) {
								// The object is removed half a second after the death clip
								// finishes.
								Destroy (gameObject, 0.5f);
						}
						break;
				case State_E.ESCAPE:
						break;
				}
		}

		private void ChangeState (string aniName, State_E state)
		{
				_PlayAni (aniName);
				m_state = state;
		}

		private void _PlayAni (string aniName)
		{
				animation.Play (aniName);
		}

		/// <summary>
		/// A clip name missing from the Animation logs an error and counts as not playing, so the
		/// state machine moves on at once. A normalizedTime below 1 means the clip has not reached
		/// its end.
		/// </summary>
		private bool _IsPlaying (string aniName)
		{
				AnimationState ani = animation [aniName];
				if (ani == null) {
						Debug.LogError ("error: " + aniName);
						return false;
				}

				if (ani.normalizedTime < 1f) {
						return true;
				}

				return false;
		}

		/// <summary>
		/// Damage can push hp below zero; Update logs that case as a warning before switching to
		/// DEAD.
		/// </summary>
		public void OnHited (float damage)
		{
				m_isHit = true;
				m_Hp -= damage;
		}
}
