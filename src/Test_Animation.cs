/*
 * Collects the clip names of the legacy Animation component at Start and lists them as buttons in
 * a draggable window. Clicking a button cross-fades to that clip.
 */
using UnityEngine;

public class Test_Animation : MonoBehaviour
{
	string[] m_aniNames;
	Rect m_rect = new Rect(0,0,200,400);

	void Start ()
	{
		if (animation == null)
		{
			Debug.LogError("error.");
		}

		m_aniNames = new string[animation.GetClipCount()];

		if (m_aniNames.Length == 0)
		{
			Debug.LogError("error");
		}

		int index = 0;

		foreach(AnimationState state in animation)
		{
			// This guard keeps writes inside the array, which is sized from GetClipCount.
			if (index>=m_aniNames.Length)
			{
				Debug.LogError("error");
				break;
			}

			m_aniNames[index] = state.name;

			++index;
		}

	}

	void Update ()
	{
		
	}

	void OnGUI()
	{

		// GUI.Window returns the rectangle after any dragging, so storing it keeps the window
		// where the user left it.
		m_rect=GUI.Window(9, m_rect, winFunc, "anilist");
	}

	void winFunc(int id)
	{

		GUILayout.BeginVertical();


		for (int i =0; i < m_aniNames.Length; ++i)
		{
			if (GUILayout.Button(m_aniNames[i]))
			{
				animation.CrossFade(m_aniNames[i]);
				
			}
		}

		GUILayout.EndVertical();

		GUI.DragWindow();

	}
}
