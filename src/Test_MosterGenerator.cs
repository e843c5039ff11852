/*
 * Places copies of the monster prefab around a ring under this object, advancing one slot per
 * button press. The ring has twelve slots on a radius of 0.25, and each copy is turned to face
 * outward. Start zeroes the friction on this object's collider and on a barrier found by name.
 */
using UnityEngine;

public class Test_MosterGenerator : MonoBehaviour
{		
		private int m_idleSlot;
		private int m_slotCount;
		private float m_rouletteR;
		private float m_monsterY;

		public GameObject monster;
		private Transform m_transform;

		// Use this for initialization
		private void Awake ()
		{
				m_idleSlot = 0;
				m_slotCount = 12;
				m_rouletteR = 0.25f;
				m_monsterY = 0.01f;
				m_transform = gameObject.transform;
		}

		void Start ()
		{
				// An object with this exact name must exist in the scene for the friction setup to
				// proceed.
				GameObject barrier = GameObject.Find ("pfSideBarrier");
				barrier.collider.material.dynamicFriction = 0;
				barrier.collider.material.staticFriction = 0;

				gameObject.collider.material.dynamicFriction = 0;
				gameObject.collider.material.staticFriction = 0;
				gameObject.collider.material.staticFriction2 = 0;
				gameObject.collider.material.staticFriction2 = 0;
		}

		// Update is called once per frame
		private void Update ()
		{
		}

		private void OnGUI ()
		{
				if (GUI.Button (new Rect (230, 10, 100, 20), "NextMonster")) {
						// The slot advances before placing, so the first press uses slot 1, and
						// slot 11 wraps to 0.
						m_idleSlot = (m_idleSlot + 1) % m_slotCount;
						placeMonster ();
				}
		}
		
		private void placeMonster ()
		{
				GameObject go = GameObject.Instantiate (monster) as GameObject;
				go.transform.parent = m_transform;

				// The angle is 2π·slot/12. Slot 3 gives π/2, so localX = 0.25 and localZ = 0. Sin
				// feeds X and Cos feeds Z, so slot 0 sits on local +Z and slots step toward +X.
				float radtain = 2 * m_idleSlot * Mathf.PI / m_slotCount;

				float localX = m_rouletteR * Mathf.Sin (radtain);
				float localZ = m_rouletteR * Mathf.Cos (radtain);

				go.transform.localPosition = new Vector3 (localX, m_monsterY, localZ);

				// The yaw equals the slot angle in degrees (slot 3 gives 90°), which turns the
				// prefab's forward axis to point away from the ring's centre.
				Vector3 euler = new Vector3 (0, radtain * Mathf.Rad2Deg, 0);
				go.transform.localEulerAngles = euler;

				// The prefab must carry MonsterBaseBehaviour_mono, and each new copy is put
				// straight into its Idle state.
				go.GetComponent<MonsterBaseBehaviour_mono> ().changeState (MonsterState.Idle);
				
		}
}
