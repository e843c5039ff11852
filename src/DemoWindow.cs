/*
 * Builds a draggable demo dialog on first use and shows or hides it on the shared AUIStage. The
 * window property creates the whole tree through _Init, so any member that reads it, including
 * showing, builds the dialog. Showing adds the dialog to the stage at zero alpha and starts a
 * tween whose progress callback sets alpha through MathUtils.CubicAccelerateLerp from 0 toward 1.
 * Closing starts a second tween going the other way, and its finish callback removes the dialog
 * from the stage. Hovering the close button or the image shows a shared prompt label as the top
 * child.
 */
using UnityEngine;

public class DemoWindow : MonoBehaviour
{
    public GameObject demoAtlasPrefab;

    // 弹出对话框
    private AUIDraggablePanel m_container;
    private AUIImageButton    m_button;
    private AUILabel          m_lbPrompt;
    private AUIImage          m_girlImage;
    private AUITweener        m_showTweener;
    private AUITweener        m_hideTweener;

    // public functions
    public void ShowDemoWindow()
    {
        _playShowEffect();
    }

    public void CloseDemoWindow()
    {
        _playCloseEffect();
    }

    public bool showing
    {
        get
        {
            // Being on a stage counts as shown. This stays true while the hide tween changes
            // alpha, until _OnCloseFinished calls removeChild.
            return window.stage != null;
        }
    }

    // <%--- private functions

    void Awake()
    {
        m_container = null;
    }

    AUIDisplayObjectContainer window
    {
        get
        {
            if (m_container == null)
            {
                _Init();
            }
            return m_container;
        }
    }

    void _Init()
    {
        if (m_container != null)
        {
            return;
        }

        AUIAtlas auiAtlas = demoAtlasPrefab.GetComponent<AUIAtlas>();

        // background
        AUIImage background = new AUIScale9GridImage(auiAtlas, "dialog", new Rect(23, 43, 216, 161));

        background.width  = 400.0f;
        background.height = 300.0f;

        // window
        m_container = new AUIDraggablePanel(background);

        // title
        AUILabel title = new AUILabel();
        title.text        = "Title Here";
        title.fontSize    = 14;
        title.fontStyle   = FontStyle.Bold;
        title.outlineColor= Color.blue;
        title.alignment   = TextAnchor.MiddleCenter;
        title.width       = background.width;
        title.height      = 30.0f;
        // The title spans the full background width, so this centring gives x = 0.
        title.x           = (background.width - title.width) * 0.5f;
        title.y           = 5.0f;
        m_container.addChild(title);

        // close button
        m_button = new AUIImageButton(auiAtlas, "btnEmotion", 3);
        // Right-aligns the button 10 pixels in from the background's right edge.
        m_button.x = background.width - m_button.width - 10;
        m_button.y = 10;
        m_button.addEventListener(AUIEvent.AUIType.MOUSE_IN,  _CloseButtonMouseIn);
        m_button.addEventListener(AUIEvent.AUIType.MOUSE_OUT, _CloseButtonMouseOut);
        m_button.addEventListener(AUIEvent.AUIType.MOUSE_CLICK, _CloseButtonClicked);
        m_container.addChild(m_button);

        // girl image
        m_girlImage = new AUIImage(auiAtlas, "guideGirl");
        m_girlImage.x = (background.width - m_girlImage.width) * 0.5f;
        m_girlImage.y = (background.height - m_girlImage.height) * 0.5f;
        m_girlImage.addEventListener(AUIEvent.AUIType.MOUSE_IN,  _GirlImageMouseIn);
        m_girlImage.addEventListener(AUIEvent.AUIType.MOUSE_OUT, _GirlImageMouseOut);
        m_container.addChild(m_girlImage);

        AUISpriteSheet sheetImage = new AUISpriteSheet_Pingpong(auiAtlas, "spriteSheet", 101, 94, 20, 15);
        sheetImage.x = m_girlImage.x + m_girlImage.width * 0.5f - sheetImage.width * 0.5f + 13;
        sheetImage.y = m_girlImage.y + m_girlImage.height - sheetImage.height * 0.5f - 39;
        sheetImage.play(0);
        m_container.addChild(sheetImage);
        // The child order is background, title, button, image, sheet. Swapping puts the sheet
        // below the image, so the image draws on top and is hit-tested first.
        m_container.swapChildren(m_girlImage, sheetImage);

        // star
        StarAnimation starAnimation = new StarAnimation(auiAtlas);
        starAnimation.x = 217.0f;
        starAnimation.y = 201.0f;
        m_container.addChild(starAnimation);

        // update once
        m_container.forceUpdate();

        // centerlize
        m_container.x = (Screen.width  - m_container.width ) * 0.5f;
        m_container.y = (Screen.height - m_container.height) * 0.5f;

        // tweener
        m_showTweener = new AUITweener(0.5f);
        m_showTweener.method = AUITweener.TweenMethod.EaseInOut;
        m_showTweener.onProgress = _OnShowProgress;

        m_hideTweener = new AUITweener(0.5f);
        m_hideTweener.method = AUITweener.TweenMethod.EaseInOut;
        m_hideTweener.onProgress = null;
        m_hideTweener.onProgress = _OnCloseProgress;
        m_hideTweener.onFinishedAndDisabled = _OnCloseFinished;
    }

    // events
    void _CloseButtonMouseIn(AUIEvent auiEvent)
    {
        lbPrompt.text = "You can click here to close window.";
        lbPrompt.x    = m_button.x + m_button.width + 1.0f;
        lbPrompt.y    = m_button.y;
        // addChild detaches the label from this container first, so repeated hovers never add it
        // twice, and appending it makes it the top child.
        m_container.addChild(lbPrompt);
    }

    void _CloseButtonMouseOut(AUIEvent auiEvent)
    {
        m_container.removeChild(lbPrompt);
    }

    void _CloseButtonClicked(AUIEvent auiEvent)
    {
        _playCloseEffect();
    }

    void _GirlImageMouseIn(AUIEvent auiEvent)
    {
        lbPrompt.text = "a cute girl!";
        lbPrompt.x    = m_girlImage.x;
        lbPrompt.y    = m_girlImage.y - m_lbPrompt.height;
        m_container.addChild(lbPrompt);

        // The image shifts up and left by one pixel while hovered and moves back on MOUSE_OUT, so
        // the two handlers must stay balanced.
        m_girlImage.x-=1;
        m_girlImage.y-=1;
    }

    void _GirlImageMouseOut(AUIEvent auiEvent)
    {
        m_container.removeChild(lbPrompt);
        m_girlImage.x+=1;
        m_girlImage.y+=1;
    }

    void _playShowEffect()
    {
        // Alpha is zeroed before the node joins the stage so it starts invisible until the tween
        // raises it.
        window.alpha = 0;
        AUIStage.instance.addChild(window);

        m_showTweener.StartTween();
    }

    void _playCloseEffect()
    {
        // m_hideTweener is created in _Init. StartupEntry reads showing, which builds the window,
        // before it calls CloseDemoWindow, and the close button exists only after _Init.
        m_hideTweener.StartTween();
    }

    void _OnShowProgress(float factor)
    {
        window.alpha = MathUtils.CubicAccelerateLerp(0, 1, factor);
    }

    void _OnCloseProgress(float factor)
    {
        window.alpha = MathUtils.CubicAccelerateLerp(1, 0, factor);
    }

    void _OnCloseFinished(AUITweener tweener)
    {
        AUIStage.instance.removeChild(window);
    }

    /// <summary>
    /// Created once and reused by both hover handlers, which reposition it and set its text each
    /// time.
    /// </summary>
    AUILabel lbPrompt
    {
        get
        {
            if (m_lbPrompt == null)
            {
                m_lbPrompt = new AUILabel();
                m_lbPrompt.fontSize = 12;
                m_lbPrompt.outlineColor = Color.red;
                m_lbPrompt.fontStyle = FontStyle.BoldAndItalic;
                m_lbPrompt.width     = 200;
                m_lbPrompt.height    = 20;
            }
            return m_lbPrompt;
        }
    }
}
