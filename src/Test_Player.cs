/*
 * Runs a test player that sways sideways and shoots toward the mouse. A left or right click fires
 * a bullet, R reloads the current scene, and P toggles the sway. The aim comes from projecting the
 * mouse position through the main camera at depth m_zDis.
 */
using System;

using UnityEngine;

public class Test_Player : MonoBehaviour
{
		public GameObject m_bulletPrefab;

	
		private Vector3 m_currentPos = Vector3.zero;
		private Vector3 m_origiPos = Vector3.zero;
	 
		/// <summary>
		/// Depth in front of the camera, in world units, at which the mouse position is turned into
		/// a world point to aim at.
		/// </summary>
		public float m_zDis;

		private Transform m_transform;
		private float m_moveDuration;

		private bool m_isMoving;

		// Use this for initialization
		void Start ()
		{
				m_transform = gameObject.transform;

				m_origiPos = m_transform.position;

				m_isMoving = true;
		}
	
		// Update is called once per frame
		void Update ()
		{	
				if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonDown (1)) {
						_fire ();
				}

				if (Input.GetKeyDown (KeyCode.R)) {
						Application.LoadLevel (Application.loadedLevelName);
				}

				if (Input.GetKeyDown (KeyCode.P)) {
						m_isMoving = !m_isMoving;
				}

				// m_isMoving being true turns on the side-to-side motion; false snaps back to the
				// starting position.
				if (m_isMoving) {
						updateMove ();
				} else {
						if (m_transform.position != m_origiPos) {
								m_transform.position = m_origiPos;
						}
				}
				
				// Draws the aim direction in the Scene view as a unit-length ray, since the
				// direction is normalized.
				Debug.DrawRay (gameObject.transform.position, _getDirection (gameObject.transform.position), Color.cyan);
		}

		private void _fire ()
		{
				Debug.Log ("fire");
				if (m_bulletPrefab == null) {
						return;
				}

				// Bullets travel at 15 units per second along the normalized aim.
				Vector3 velocity = _getDirection (gameObject.transform.position) * 15f;
				GameObject go = GameObject.Instantiate (m_bulletPrefab, gameObject.transform.position, Quaternion.identity) as GameObject;
				// The bullet prefab must carry a Rigidbody for this line to work.
				go.rigidbody.velocity = velocity;
		}

		private Vector3 _getDirection (Vector3 src)
		{
				Vector3 screenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, m_zDis);
				Vector3 mousePos = Camera.main.ScreenToWorldPoint (screenPoint);

				// If the mouse point coincides with src, Unity's Normalize yields the zero vector
				// and the bullet gets no velocity.
				Vector3 direc = mousePos - src;
				direc.Normalize ();
				return direc;
		}

		private void updateMove ()
		{		
				// The timer keeps accumulating across pauses, so sway resumes at its current phase
				// instead of restarting. X = origin + 2·sin(t), which ranges ±2 with a period of
				// about 6.28 s.
				m_moveDuration += Time.deltaTime;
				float offsetX = Mathf.Sin (m_moveDuration) * 2;

				m_currentPos = m_transform.position;

				m_currentPos.x = offsetX + m_origiPos.x;

				m_transform.position = m_currentPos;
		}
}
