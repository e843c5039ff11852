/*
 * A developer overlay: OnGUI draws a draggable window of key hints and an FPS label when their
 * flags are set. updateFps counts frames and, after at least a second of real time, stores frames
 * per second in a static field that GetFps exposes. captureScreenShot writes numbered PNG files
 * into a folder derived from Application.dataPath.
 */
using UnityEngine;
using System.IO;

public class Helper_mono : MonoBehaviour {
	bool m_isShowHelper = false;
	bool m_isShowFPS = false;
	Rect m_helperRect = new Rect(100, 100, 200, 400);
	int m_frame = 0;
	float m_lastTime = 0f;
	/// <summary>
	/// Static so that GetFps can be read without an instance; Awake resets it to 0.
	/// </summary>
	static int s_fps = 0;
	int m_screenshotIndex = 0;
	GameObject m_uiRoot;
	GameObject m_monsterContainer;
	bool m_activeMonster = true;
	
	void Awake()
	{
		m_isShowHelper = false;
		m_isShowFPS = false;
		m_frame = 0;
		s_fps = 0;
		m_lastTime = Time.realtimeSinceStartup;
		m_screenshotIndex = 0;
		m_uiRoot = GameObject.Find("NGUIRoot");
		m_activeMonster = true;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public static int GetFps(){
		return s_fps;	
	}

	void OnGUI()
	{
		if(m_isShowHelper)
		{
			// GUI.Window returns the rectangle after any drag, so storing it keeps the window
			// where the user left it.
			m_helperRect = GUI.Window(99, m_helperRect, HelperWinFunc, "Helper");
		}
		
		if(m_isShowFPS)
		{
		    GUI.Label(new Rect(50, 100, 50, 50),"FPS: " + s_fps.ToString());
		}
	}
	
	void updateFps()
	{
		++m_frame;
		float elapseTime = Time.realtimeSinceStartup - m_lastTime;
		if(elapseTime >= 1.0)
		{
			// Uses real time, so changes to Time.timeScale do not skew it; for example 62 frames
			// over 1.02 s gives 60 after truncation.
			s_fps = (int)((m_frame) / elapseTime);
			m_frame = 0;
			m_lastTime = Time.realtimeSinceStartup;
		}
	}
	
	void HelperWinFunc(int winId)
	{
		GUI.skin.font = GameKernalObjects.dynamicTextStyle.font;
		GUILayout.BeginVertical();
		GUILayout.Label("P: 暂停");
		GUILayout.Label("speed: " + Time.timeScale);
		GUILayout.Label("+: 加速");
		GUILayout.Label("-: 减速");
		GUILayout.Label("f: FPS");
		GUILayout.Label("g: 开/关GUI");
		GUILayout.Label("a: 自动打");
		GUILayout.Label("r: 轮盘旋转");
		GUILayout.Label("m: 金币发射器移动");
		GUILayout.Label("F2: 截屏");
		GUILayout.Label("H: 隐藏怪物");
		GUILayout.EndVertical();
		
		GUI.DragWindow();
	}
	
	void captureScreenShot()
	{
		// Replace swaps every occurrence of Assets in the path, not only the last segment.
		string folder = Application.dataPath.Replace("Assets", "Pictures");
		if(!Directory.Exists(folder))
		{
			Directory.CreateDirectory(folder);
		}
		string filename = folder + "/" + m_screenshotIndex.ToString() + ".png";
		// Any existing file with the same index is deleted first, so a restarted index overwrites
		// earlier shots.
		if(File.Exists(filename))
		{
			File.Delete(filename);
		}
		Application.CaptureScreenshot(filename, 1);
		++m_screenshotIndex;
	}
}
