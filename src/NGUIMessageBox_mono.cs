/*
 * A message box window built in code once its base window has loaded its resources. The caller
 * first supplies title, content, button mode, handlers and captions through setProperties.
 * windowResLoadComplete then lays out a background, a title, a content label and one or two image
 * buttons with NGUIComponentFactory. Art and layout come from virtual properties that subclasses
 * override. A click runs the button's handler, if any, and hides the window, and once the hide
 * finishes the object is destroyed.
 */
using UnityEngine;

public class NGUIMessageBox_mono : WindowBaseBehaviour_mono {
	public enum MessageBoxButtonMode {
		OK,
		OKCancel,
	};
	
	protected string m_title;
	protected string m_content;
	protected MessageBoxButtonMode m_buttonMode;
	
	protected guiMouseClick m_okHandler;
	protected string m_okTitle;
	
	protected guiMouseClick m_cancelHandler;
	protected string m_cancelTitle;
	
	protected GameObject m_background;
	protected GameObject m_titleLabel;
	protected GameObject m_contentLabel;
	protected GameObject m_buttonOk;
	protected GameObject m_buttonCancel;


	protected override void Awake()
	{
		base.Awake ();
		// A UIAnchor must be on this object: GetComponent returns null without one, and the
		// assignment then throws.
		gameObject.GetComponent<UIAnchor>().depthOffset=-1;
	}
	/// <summary>
	/// Only stores the values. They take effect when windowResLoadComplete builds the widgets, so
	/// calling this afterwards does not change a box already built.
	/// </summary>
	public void setProperties(string title,  
	                           string content, 
	                           MessageBoxButtonMode buttonMode,
	                           guiMouseClick okHandler,
	                           string okTitle,
	                           guiMouseClick cancelHandler,
	                           string cancelTitle
	                           ) {
		m_title = title;
		m_content = content;
		m_buttonMode = buttonMode;
		m_okHandler = okHandler;
		m_okTitle = okTitle;
		m_cancelHandler = cancelHandler;
		m_cancelTitle = cancelTitle;
	}
	
	protected override int windowID {
		get { return WindowID.WND_MESSAGE_BOX;}
	}
	
	/// <summary>
	/// The background must be built first, because buildTitle and buildContent read its scale to
	/// place and size their labels.
	/// </summary>
	protected override void windowResLoadComplete(){
		base.windowResLoadComplete();
		buildBackground();
		buildTitle();
		buildContent();
		buildButtons();
	}
	
	protected  override void onWindowHideAfter(ObjectFading fading){
		base.onWindowHideAfter (fading);
		// Destroying the object only after the hide completes lets the fade play out, and it means
		// a hidden box is never shown again.
		Object.Destroy(gameObject);
	}
	
	protected virtual void buildBackground() {
		m_background = NGUIComponentFactory.createSprite<UISlicedSprite>(gameObject, "messageBoxBackground",
		                                                                 assetAtlas, backgroundSpriteName,
		                                                                 backgroundSpriteScale, Vector3.zero);
		NGUITools.AddWidgetCollider(m_background);
	}
	
	protected virtual void buildTitle() {
		Vector3 bgScale = m_background.transform.localScale;
		float titleLabelFontSize = 12;
		// Places the title near the top edge. With a background 200 high, y = (200 - 12) * 0.5 =
		// 94, and the Top pivot puts the label's top 6 units below the edge at 100.
		Vector3 titleLabelPosition = new Vector3(0, (bgScale.y - titleLabelFontSize) * 0.5f, -1);
		m_titleLabel = NGUIComponentFactory.createLabel(gameObject, "lbTitle",
		                                                GlobalFont.font,titleLabelPosition, 0,
		                                                UIWidget.Pivot.Top, 12, 0xFFFFFFFF, UILabel.Effect.Outline);
		m_titleLabel.GetComponent<UILabel>().text = m_title;
	}
	
	
	protected virtual void buildContent() {
		int width = (int)(m_background.transform.localScale.x - 30);
		Vector2 size = GlobalFont.font.CalculatePrintedSize(m_content, false, UIFont.SymbolStyle.None);
		// The content wraps within the background width minus 30. The printed size is multiplied
		// by 12, createLabel's default label scale, before comparing it with that width. A
		// 330-wide background gives width 300, and text 20 units wide becomes 240, which fits and
		// is centered. Wider text gets a Left pivot at -width / 2 so it wraps inside the box.
		bool centerPos = size.x * 12 < width;
		
		m_contentLabel = NGUIComponentFactory.createLabel(gameObject,
		                                                  "lbMainContent",
		                                                  GlobalFont.font,
		                                                  centerPos ? new Vector3(0, 25, -1) : new Vector3(-width * 0.5f, 25, -1),
		                                                  width,
		                                                  centerPos ? UIWidget.Pivot.Center : UIWidget.Pivot.Left);
		m_contentLabel.GetComponent<UILabel>().text = m_content;
	}
	
	protected virtual void buildButtons() {
		Vector3 pos = okButtonPosition;
		if (m_buttonMode == MessageBoxButtonMode.OKCancel) {
			// The hover and pressed sprite names are the base name with "_1" and "_2" appended,
			// all looked up in assetAtlas.
			m_buttonCancel = NGUIComponentFactory.createImageButton(gameObject,
			                                                        "messageBoxBtnCancel",
			                                                        assetAtlas,
			                                                        cancelButtonSpriteName,
			                                                        cancelButtonSpriteName + "_1",
			                                                        cancelButtonSpriteName + "_2",
			                                                        cancelButtonScale,
			                                                        cancelButtonPosition,
			                                                        GlobalFont.font,
			                                                        m_cancelTitle,
			                                                        false);
			m_buttonCancel.AddComponent<ButtonBaseBehaviour_mono>().clickHander = cancelClick;
		} else {
			// In OK-only mode the OK button's x is replaced with 0.5, near the center. Its y and z
			// still come from okButtonPosition.
			pos.x = 0.5f;
		}
		
		m_buttonOk = NGUIComponentFactory.createImageButton(gameObject,
		                                                    "messageBoxBtnOK",
		                                                    assetAtlas,
		                                                    okButtonSpriteName,
		                                                    okButtonSpriteName + "_1",
		                                                    okButtonSpriteName + "_2",
		                                                    okButtonScale,
		                                                    pos,
		                                                    GlobalFont.font,
		                                                    m_okTitle,
		                                                    false);
		m_buttonOk.AddComponent<ButtonBaseBehaviour_mono>().clickHander = okClick;
	}
	
	/// <summary>
	/// The handler runs before hide(), so it sees the box still showing. A null handler just closes
	/// the box.
	/// </summary>
	protected virtual void okClick(GameObject target) {
		if (m_okHandler != null) {
			m_okHandler(target);
		}
		hide();
	}
	
	protected virtual void cancelClick(GameObject target) {
		if (m_cancelHandler != null) {
			m_cancelHandler(target);
		}
		hide();
	}
	
	/// <summary>
	/// Subclasses override these properties to supply the atlas, sprite names, scales and
	/// positions. The defaults return null, empty names and zero vectors.
	/// </summary>
	protected virtual UIAtlas assetAtlas {
		get {return null;}
	}
	
	protected virtual string backgroundSpriteName {
		get { return string.Empty; }
	}
	
	protected virtual Vector3 backgroundSpriteScale {
		get {return Vector3.zero;}
	}

	protected virtual string okButtonSpriteName {
		get { return string.Empty; }
	}
	
	protected virtual Vector3 okButtonScale {
		get {return Vector3.zero;}
	}
	
	protected virtual Vector3 okButtonPosition {
		get {return Vector3.zero;}
	}
	
	protected virtual string cancelButtonSpriteName {
		get { return string.Empty; }
	}
	
	protected virtual Vector3 cancelButtonScale {
		get {return Vector3.zero;}
	}
	
	protected virtual Vector3 cancelButtonPosition {
		get {return Vector3.zero;}
	}
}
