/*
 * Handles the bullet side of a hit test. The first collision with a Test_Monster deals m_force
 * damage and spawns an effect at the bullet's position for two seconds. Entering a trigger named
 * "destroyCoin" removes the bullet.
 */
using UnityEngine;

public class Test_OnHit : MonoBehaviour
{
		public GameObject m_effPrefab;
		private bool m_firstHit;

		public float m_force = 20f;
		public float m_liftTime = 15f;

		// Use this for initialization
		void Start ()
		{
				m_firstHit = false;
		}
	
		// Update is called once per frame
		void Update ()
		{	
		}

		void OnTriggerEnter (Collider other)
		{		
				if (other.gameObject.name == "destroyCoin") {
						Destroy (this.gameObject);
				}
		}

		void OnCollisionEnter (Collision collisionInfo)
		{
				Debug.LogWarning ("OnCollisionEnter:  " + collisionInfo.collider.gameObject.name);
				
				Test_Monster monster = collisionInfo.collider.gameObject.GetComponent<Test_Monster> ();
				// m_firstHit lets only the first monster contact count. Later bounces are still
				// logged but deal no damage.
				if (monster != null && !m_firstHit) {
						m_firstHit = true;
						monster.OnHited (m_force); 

						//播放特效
						_playEffect(gameObject.transform.position);
				}
		}

		private void _playEffect (Vector3 pos)
		{
				if (m_effPrefab == null) {
						return;
				}

				// The effect takes the prefab's own local rotation and is destroyed two seconds
				// after spawning.
				GameObject effObj = Instantiate (m_effPrefab, pos, m_effPrefab.transform.localRotation) as GameObject;
				if (effObj != null) {
						Destroy(effObj, 2);
				}
		}
}
