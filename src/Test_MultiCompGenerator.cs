using UnityEngine;

public class Test_MultiCompGenerator : MonoBehaviour
{

		private ExternalTextureWrapper m_textureWrapper;

		private PlatformInventoryIcon m_inventoryIcon;

		private int w = 0;
		private int h = 0;

		// Use this for initialization
		void Awake ()
		{
		}

		private void Start ()
		{
				// Logs the data folder path on start; the load button does nothing.
				Debug.Log (Application.dataPath);
		}

		// Update is called once per frame
		private void Update ()
		{
		}

		private void OnGUI ()
		{
				if (GUI.Button (new Rect (10, 100, 150, 30), "load")) { 
				}		
		}
}
