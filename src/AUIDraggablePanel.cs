/// <summary>
/// Moves itself by the mouse deltas while the left button is held on its background child. Presses,
/// releases, moves and the cursor leaving are all listened for on the background. The drag
/// therefore ends on release or as soon as the cursor leaves the background's rectangle, and moves
/// are only seen while the cursor is over it.
/// </summary>
public class AUIDraggablePanel : AUIDisplayObjectContainer
{
    AUIDisplayObject m_background;
    bool m_backgroundPressed;

    public AUIDraggablePanel(AUIDisplayObject background)
    {
        this.background = background;
        addChild(m_background);
        m_backgroundPressed = false;
    }

    public AUIDisplayObject background
    {
        set
        {
            // Replacing the background moves the four listeners to the new node. The constructor
            // adds the background as a child; this setter does not.
            if (m_background == value) { return; }

            if (m_background != null)
            {
                m_background.removeEventListener(AUIEvent.AUIType.MOUSE_LEFT_DOWN, _bgMouseDown);
                m_background.removeEventListener(AUIEvent.AUIType.MOUSE_MOVE,      _bgMouseMove);
                m_background.removeEventListener(AUIEvent.AUIType.MOUSE_LEFT_UP,   _bgMouseUp);
                m_background.removeEventListener(AUIEvent.AUIType.MOUSE_OUT,       _bgMouseOut);
            }
            m_background = value;
            m_background.addEventListener(AUIEvent.AUIType.MOUSE_LEFT_DOWN, _bgMouseDown);
            m_background.addEventListener(AUIEvent.AUIType.MOUSE_MOVE,      _bgMouseMove);
            m_background.addEventListener(AUIEvent.AUIType.MOUSE_LEFT_UP,   _bgMouseUp);
            m_background.addEventListener(AUIEvent.AUIType.MOUSE_OUT,       _bgMouseOut);
        }
    }

    // event callbacks
    void _bgMouseDown(AUIEvent auiEvent)
    {
        m_backgroundPressed = true;
    }

    void _bgMouseUp(AUIEvent auiEvent)
    {
        m_backgroundPressed = false;
    }

    void _bgMouseMove(AUIEvent auiEvent)
    {
        if (!m_backgroundPressed) { return; }

        // Moving the panel also carries the background, since the background's position is
        // relative to the panel.
        AUIMouseEvent mouseMoveEvent = auiEvent as AUIMouseEvent;
        x += mouseMoveEvent.mouseDx;
        y += mouseMoveEvent.mouseDy;
    }

    void _bgMouseOut(AUIEvent auiEvent)
    {
        if (m_backgroundPressed)
        {
            m_backgroundPressed = false;
        }
    }
}
