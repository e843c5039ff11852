using System;

using UnityEngine;

public class Test_MonsterManager : MonoBehaviour
{
		
		public GameObject m_leftMonster;
		public GameObject m_rightMonster;
		public GameObject m_midMonster;

		/// <summary>
		/// Spawn points are remembered in Start so a destroyed monster is replaced at the same
		/// place.
		/// </summary>
		private Vector3 m_leftPos = Vector3.zero;
		private Vector3 m_rightPos = Vector3.zero;
		private Vector3 m_midPos = Vector3.zero;

		public GameObject[] m_monstersPrefab;

		// Use this for initialization
		void Start ()
		{
				if (m_leftMonster != null) {
						m_leftPos = m_leftMonster.transform.position;
				}

				if (m_rightMonster != null) {
						m_rightPos = m_rightMonster.transform.position;
				}

				if (m_midMonster != null) {
						m_midPos = m_midMonster.transform.position;
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
				// A destroyed monster compares equal to null under Unity's rules, so a new one is
				// spawned on the next frame.
				if (m_leftMonster == null) {
						m_leftMonster = _instanceOne (m_leftPos);
				}

				if (m_rightMonster == null) {
						m_rightMonster = _instanceOne (m_rightPos);
				}

				if (m_midMonster == null) {
						m_midMonster = _instanceOne (m_midPos);
				}
		}

		private GameObject _instanceOne (Vector3 pos)
		{
				// Random.Range with int bounds excludes the upper bound, so index is already below
				// Length; an empty prefab array still fails at the index.
				int index = UnityEngine.Random.Range (0, m_monstersPrefab.Length);
				if( index>=m_monstersPrefab.Length )
				{
					index -= 1;
				}

				GameObject go = GameObject.Instantiate (m_monstersPrefab [index], pos, Quaternion.identity) as GameObject;
				// Each new monster is turned to face the main camera.
				go.transform.LookAt (Camera.main.transform);
				return go;
		}
}
