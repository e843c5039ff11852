/*
 * Draws a toggleable, draggable debug window through Unity's immediate-mode GUI, and keeps the log
 * text it shows in the DebugMsg singleton. Each OnGUI pass draws the window only while toggle()
 * has turned it on, but drawInfoOnScreen runs on every pass either way. Inside the window a
 * two-tab toolbar picks what is drawn. Tab 0 is the log view, which reads DebugMsg and can clear
 * it, and any other tab goes to drawOtherContents. Subclasses fill in the virtual hooks, and
 * initGUI runs once at the end of Awake, after the default rects are set.
 */
using UnityEngine;

/*
	挂在MainScene上的中间层，
	界面绘制是在DebugWindow中实现的。
*/

public class DebugWindow_mono : MonoBehaviour{
	
	public DebugWindow_mono(){}
	
	private bool m_bShowDebugWindow ;
	private Rect m_debugWndRect ;
	private int m_debugWndID;

	protected int m_toolBarIndex ;
	protected Rect m_toolbarRect ;
	private Rect m_groupRect ;
	protected string[] m_toolbarTitles = new string[]{
		"log",
		"buy",
	};

	private Vector2 m_scrollOffset ;
	private Rect m_scrollViewRect ;
	private Rect m_msgTextRect ;
	private Rect m_clearLogRect ;
	
	private GUIStyle m_logTextStyle ;

	void Awake () {
		m_bShowDebugWindow = false ;
		m_debugWndRect = new Rect(150,10,500,410);
		m_debugWndID = 1;
		m_groupRect = new Rect(0, 30, 490,360);
		m_toolBarIndex = 0 ;
		m_scrollOffset = new Vector2(0f,0f);
		m_scrollViewRect = new Rect(10f, 20f, 480f, 310f);
		// Height starts at 0 and is set again from the measured log text each time showLog runs.
		m_msgTextRect = new Rect(0f,0f,460f,0f);
		m_clearLogRect = new Rect(10,340,60,20);
		
		// m_toolbarRect is not assigned in this class, so it keeps its default value unless
		// initGUI sets it.
		initGUI();

	}
	
	public void toggle(){
		m_bShowDebugWindow = !m_bShowDebugWindow ;
	}
	
	protected virtual void initGUI(){
		
	}
	
	protected virtual void drawOtherContents(){
		
	}
	
	
	protected virtual void drawInfoOnScreen(){}
	void OnGUI(){
		if(m_bShowDebugWindow){
			// GUI.Window returns the rect after any drag, so storing it back keeps the window
			// where the user left it.
			m_debugWndRect = GUI.Window(m_debugWndID,m_debugWndRect,debugWindowFunc, "DebugWindow");
		}
		
		drawInfoOnScreen() ;

	}
	
	private void debugWindowFunc(int windowID){
		m_toolBarIndex = GUI.Toolbar(m_toolbarRect, m_toolBarIndex, m_toolbarTitles);
		GUI.BeginGroup(m_groupRect);
		
		if(m_toolBarIndex == 0){
			showLog();

		}else{
			drawOtherContents();
		}
		
		GUI.EndGroup();
		// With no argument, the whole window area acts as a drag handle.
		GUI.DragWindow();
	}

	private void showLog(){
		if(m_logTextStyle == null){
			m_logTextStyle = new GUIStyle(GameKernalObjects.dynamicTextStyle);
			m_logTextStyle.normal.textColor = Color.yellow ;
			m_logTextStyle.wordWrap = true ;
			
		}
		
		string msg = DebugMsg.instance.getMessage() ;
		// The text is wrapped at the content width of 460 to get the content height. For example,
		// text that measures 900 pixels tall is taller than the 310-pixel view, so the scroll view
		// can scroll through it.
		float textHeight  = m_logTextStyle.CalcHeight( new GUIContent(msg), m_msgTextRect.width ) ;
		m_msgTextRect.height = textHeight ;
		m_scrollOffset = GUI.BeginScrollView( m_scrollViewRect, m_scrollOffset, m_msgTextRect, false,false);
		
		GUI.TextArea(m_msgTextRect, msg, m_logTextStyle);
		
		GUI.EndScrollView();
			
		if( GUI.Button( m_clearLogRect, "clearlog" ) ){
			DebugMsg.instance.reset();
		}
	}
	
	private void showBulletBuy(){
		
	}
}; // endof class

/*
	debug全消息
*/
public class DebugMsg {
	private DebugMsg() {
		m_appendTimes = 0 ;
		m_msg = new System.Text.StringBuilder() ;
	}

	private static readonly DebugMsg c_instance ;
	private static readonly byte[] c_staticLocker = new byte[0];
	static DebugMsg(){
		if(c_instance == null)
		{
			lock(c_staticLocker){
				if(c_instance == null){
					c_instance = new DebugMsg();
				}
			}
		}
	}

	public static DebugMsg instance{
		get{return c_instance;}
	}

	public void reset(){
		m_appendTimes = 0 ;
		// Setting Length to 0 empties the builder in place instead of allocating a new one.
		m_msg.Length = 0 ;	
	}

	public void appendMessage( string msg ){
		// This caps the buffer at 250 messages: the 251st append finds the count at 250, clears
		// everything, and becomes message 1.
		if( m_appendTimes >= m_maxAppendTimes )
			reset() ;

		m_appendTimes++ ;
		m_msg.Append(msg) ;
		m_msg.Append("\n");
		m_msg.Append("\n");
	}
	
	public string getMessage(){
		return m_msg.ToString();	
	}

	//非线程安全
	private const int m_maxAppendTimes = 250 ;
	private int m_appendTimes ;
	private System.Text.StringBuilder m_msg ;

} ;
