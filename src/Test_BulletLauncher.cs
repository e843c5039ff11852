/*
 * Fires copies of coinPrefab from this object's position while Space is held, at most once every
 * 0.1 s. Each copy is launched with a fixed velocity upward and forward.
 */
using UnityEngine;

public class Test_BulletLauncher : MonoBehaviour
{
		public GameObject coinPrefab;

		private Transform m_transform;
		private float m_nextFireTime;
		public float speedY=3.5f;
		public float speedZ=20f;

		// Use this for initialization
		private void Awake ()
		{
				m_transform = gameObject.transform;
				m_nextFireTime = 0;
		}

		// Update is called once per frame
		private void Update ()
		{
				if (canShoot ())
						shootBullet ();

				changeAlpha ();
		}

		private bool canShoot ()
		{
				if (Time.time >= m_nextFireTime && Input.GetKey (KeyCode.Space)) {
						// Pushes the next allowed shot 0.1 s ahead, which limits fire to ten shots
						// per second. A shot at time 2.00 blocks the next one until 2.10.
						m_nextFireTime = Time.time + 0.1f;
						return true;
				}

				return false;
		}

		private void shootBullet ()
		{
				GameObject instance = Instantiate (coinPrefab) as GameObject;
				instance.transform.position = m_transform.position;
				// The velocity is in world axes (Y up, Z forward), not relative to the launcher's
				// rotation. The prefab must carry a Rigidbody for this line to work.
				instance.GetComponent<Rigidbody> ().velocity = new Vector3 (0, speedY, speedZ);
		}

		private void checkMouseState ()
		{
		}

		private void changeAlpha ()
		{
		}
}
