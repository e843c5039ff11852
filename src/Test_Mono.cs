/*
 * Draws a button; pressing it activates the assigned object and starts its GetItemAniBehaviour
 * animation with a null argument.
 */
using UnityEngine;

public class Test_Mono : MonoBehaviour {

	public GameObject m_aniItemGet;

	void OnGUI()
	{
		if (GUI.Button (new Rect (10, 10, 100, 25), "Animate")) {
			m_aniItemGet.SetActive(true);
			m_aniItemGet.GetComponent<GetItemAniBehaviour>().Play(null);
		}
	}
}
