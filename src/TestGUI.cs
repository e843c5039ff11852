/*
 * Draws a 100-pixel textured button with the assigned skin on every GUI pass and logs when it is
 * clicked.
 */
using UnityEngine;

public class TestGUI : MonoBehaviour
{
	public Texture2D m_tex;
	public GUISkin m_skin;

	void Start ()
	{

	}

	void Update ()
	{
	}

	void OnGUI ()
	{
		GUI.skin = m_skin;

		if (GUI.Button(new Rect(100, 100, 100, 100), m_tex))
		{
			Debug.Log("hahahaha");
		}
	}
}
