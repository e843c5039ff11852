/*
 * Draws one message window with Unity's immediate-mode GUI. show stores the texts, handlers and
 * button mode, calcMessageInfo settles the button layout, and each OnGUI pass draws the window.
 * Clicking a button calls its handler, if one is set, with the matching button value, then
 * destroys the whole GameObject.
 */
using UnityEngine;

public class MessageBox_mono : MonoBehaviour {
	string m_title;
	string m_content;
	MessageBoxButtonMode m_buttonMode;
	
	string m_okTitle;
	MessageButtonClick m_OKClickHandler;
	
	string m_cancelTitle;
	MessageButtonClick m_CancelClickHandler;
	
	Rect m_windowRect;
	Rect m_labelRect;
	Rect m_okButtonRect;
	Rect m_cancelButtonRect;
	GUIStyle m_contentStyle;
	bool m_bShowCancel;
	
	
	static int WINDOW_W = 300;
	static int WINDOW_H = 130;
	
	void Awake()
	{
		m_title = string.Empty;
		m_content = string.Empty;
		m_buttonMode = MessageBoxButtonMode.MB_BUTTON_OK;
		m_okTitle = "Ok";
		m_OKClickHandler = null;
		m_cancelTitle = "Cancel";
		m_CancelClickHandler = null;
		
		// Centres a 300 by 130 window; on a 1280 by 720 screen its corner sits at 490, 295.
		m_windowRect = new Rect((Screen.width - WINDOW_W) * 0.5f, (Screen.height - WINDOW_H) * 0.5f, WINDOW_W, WINDOW_H);
		// The label keeps a 10-pixel margin and leaves 60 pixels below for the buttons, so it is
		// 280 by 70. The buttons start at y 90 and sit 15 pixels either side of centre, OK at x 35
		// and Cancel at x 165.
		m_labelRect = new Rect(10, 10, WINDOW_W - 20, WINDOW_H - 30 - 30);
		m_okButtonRect = new Rect(WINDOW_W * 0.5f - 100 - 15.0f, m_labelRect.y + m_labelRect.height + 10f, 100, 25);
		m_cancelButtonRect = new Rect(WINDOW_W * 0.5f + 15f, m_labelRect.y + m_labelRect.height + 10f, 100, 25);
		
		m_contentStyle = null;
		
		m_bShowCancel = false;
	}
	
	void OnGUI()
	{
		if(m_contentStyle == null)
		{
			// Built on the first OnGUI pass from the shared dynamic text style, then reused.
			m_contentStyle = new GUIStyle(GameKernalObjects.dynamicTextStyle);
			m_contentStyle.wordWrap = true;
			m_contentStyle.alignment = TextAnchor.MiddleCenter;
		}

		// Each box uses its own instance id as the window id.
		m_windowRect = GUI.Window(GetInstanceID(), m_windowRect, windowFunc, m_title);
	}
	
	public void show(string title, 
					string content, 
					MessageBoxButtonMode buttonMode, 
					string okTitle, 
					MessageButtonClick okHandler, 
					string cancelTitle, 
					MessageButtonClick cancelHandler)
	{	
		m_title = title;
		m_content = content;
		m_buttonMode = buttonMode;
		m_okTitle = okTitle;
		m_OKClickHandler = okHandler;
		m_cancelTitle = cancelTitle;
		m_CancelClickHandler = cancelHandler;
		
		calcMessageInfo();
	}
	
	void calcMessageInfo()
	{
		// Tests the cancel flag as a bit of the mode; without it the OK button moves to x 100, so
		// the single button sits in the middle.
		if((m_buttonMode & MessageBoxButtonMode.MB_BUTTON_CANCEL) == 0)
		{
			m_okButtonRect.x = (WINDOW_W - 100) * 0.5f;
			m_bShowCancel = false;
		}
		else
		{
			m_bShowCancel = true;
		}
	}

	void windowFunc(int windowID)
	{
		GUI.Label(m_labelRect, m_content, m_contentStyle);
		
		if(GUI.Button(m_okButtonRect, m_okTitle))
		{
			if(m_OKClickHandler != null)
			{
				m_OKClickHandler(MessageBoxButtonMode.MB_BUTTON_OK);
			}
			
			// Destroy is deferred until the end of the frame, so the rest of this window pass,
			// including DragWindow, still runs.
			Component.Destroy(this.gameObject);
		}
		
		if(m_bShowCancel)
		{
			if(GUI.Button(m_cancelButtonRect, m_cancelTitle))
			{
				if(m_CancelClickHandler != null)
				{
					m_CancelClickHandler(MessageBoxButtonMode.MB_BUTTON_CANCEL);
				}
			
				Component.Destroy(this.gameObject);
			}
		}
		
		GUI.DragWindow();
	}
}
