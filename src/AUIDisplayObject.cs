/*
 * Base node of a retained UI tree that is drawn with Unity's immediate-mode GUI. Each node keeps a
 * position relative to its parent, a size and a local bounding rectangle. Changes mark that
 * rectangle dirty up the parent chain, and update recomputes it. render turns local positions into
 * stage positions, applies rotation, scale and alpha around the drawing in _render, and caches the
 * stage position that later mouse hit tests use. Events run this node's own listeners and then
 * bubble to each ancestor in turn.
 */
using UnityEngine;

public class AUIDisplayObject : IAUIEventDispatcher
{
    // protected members
    protected float             m_x;
    protected float             m_y;
    /// <summary>
    /// Absolute position written by the latest render; hit tests compare the mouse against it, so
    /// they only give correct results after the node has been rendered at least once.
    /// </summary>
    protected float             m_stageX;
    protected float             m_stageY;
    protected float             m_width;
    protected float             m_height;
    /// <summary>
    /// Rectangle in the node's own local space. A leaf's is (0, 0, width, height); a container's is
    /// the union of its children.
    /// </summary>
    protected Rect              m_boundingRect;
    protected bool              m_boundingRectDirty;
    protected bool              m_visible;
    private   AUIDisplayObjectContainer m_parent;
    private   AUIEventDispatcher m_eventDispatcher;
    /// <summary>
    /// True while this node is the current mouse host, so MOUSE_IN is sent once on entry rather
    /// than on every move.
    /// </summary>
    private   bool              m_mouseEverIn;
    private   float             m_alpha;
    private   float             m_scale;
    private   float             m_rotation;
    protected AUIStage          m_stage;

    // public functions
    public AUIDisplayObject()
    {
        m_x = 0;
        m_y = 0;
        m_stageX = 0;
        m_stageY = 0;
        m_width = 0;
        m_height = 0;
        m_boundingRect.Set(0, 0, 0, 0);
        m_boundingRectDirty = false;
        m_visible = true;
        m_parent = null;
        m_eventDispatcher = new AUIEventDispatcher();
        m_mouseEverIn = false;
        m_alpha = 1.0f;
        m_scale = 1.0f;
        m_rotation = 0.0f;
        m_stage    = null;
    }

    public float x
    {
        get
        {
            return m_x;
        }
        set
        {
            // Moving a node leaves its own local rectangle unchanged but shifts it inside the
            // parent's rectangle, so only the parent is marked dirty.
            m_x = value;
            if (parent != null) { parent.markBoundingDirty(); }
        }
    }

    public float y
    {
        get
        {
            return m_y;
        }
        set
        {
            m_y = value;
            if (parent != null) { parent.markBoundingDirty(); }
        }
    }

    public virtual float width
    {
        get
        {
            return m_width;
        }
        set
        {
            m_width = value;
            markBoundingDirty();
        }
    }

    public virtual float height
    {
        get
        {
            return m_height;
        }
        set
        {
            m_height = value;
            markBoundingDirty();
        }
    }

    public Rect boudingRect
    {
        get
        {
            return m_boundingRect;
        }
    }

    public bool visible
    {
        get
        {
            return m_visible;
        }
        set
        {
            m_visible = value;
        }
    }

    public AUIDisplayObjectContainer parent
    {
        get
        {
            return m_parent;
        }
        set
        {
            m_parent = value;
        }
    }

    public float alpha
    {
        get
        {
            return m_alpha;
        }
        set
        {
            m_alpha = Mathf.Clamp01(value);
        }
    }

    public float scale
    {
        get
        {
            return m_scale;
        }
        set
        {
            m_scale = value;
        }
    }

    public float rotation
    {
        get
        {
            return m_rotation;
        }
        set
        {
            m_rotation = value;
        }
    }

    public virtual AUIStage stage
    {
        get
        {
            return m_stage;
        }
        set
        {
            // Only transitions between no stage and a stage fire events: null to non-null sends
            // ADDED_TO_STAGE, and non-null to null sends REMOVED_FROM_STAGE. A switch between two
            // non-null stages sends nothing.
            AUIStage previousStage = m_stage;
            m_stage = value;
            if (previousStage == null && m_stage != null)
            {
                dispatchEvent(new AUIEvent(AUIEvent.AUIType.ADDED_TO_STAGE, this));
            }
            else if (previousStage != null && m_stage == null)
            {
                dispatchEvent(new AUIEvent(AUIEvent.AUIType.REMOVED_FROM_STAGE, this));
            }
        }
    }
    /// <summary>
    /// Flags this node, then walks the parent chain and flags each ancestor, so the next update
    /// recomputes every rectangle that may contain this one.
    /// </summary>
    public void   markBoundingDirty()
    {
        m_boundingRectDirty = true;
        if (parent != null) { parent.markBoundingDirty(); }
    }

    public virtual void update(float deltaTime)
    {
        if (m_boundingRectDirty)
        {
            m_boundingRectDirty = false;
            _calcBoundingRect();
        }
    }

    public virtual void forceUpdate()
    {
        update(0);
    }

    /// <summary>
    /// The stage position is the parent's stage position plus the local offset. For example, a
    /// parent at (100, 50) with x = 10 and y = 20 gives (110, 70).
    /// </summary>
    public virtual void render(float parentStageX, float parentStageY)
    {
        m_stageX = parentStageX + m_x;
        m_stageY = parentStageY + m_y;

        // The pivot is the centre of the local rectangle moved into stage space, so rotation and
        // scale act about the node's visual centre.
        Vector2 pivot = m_boundingRect.center;
        pivot.x += m_stageX;
        pivot.y += m_stageY;
        GUIUtility.RotateAroundPivot(m_rotation, pivot);
        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), pivot);

        // Effective alpha multiplies this node's alpha by its direct parent's alpha only.
        // GUI.color is restored afterwards so siblings are not tinted.
        Color originColor = GUI.color;
        Color tmpColor = GUI.color;
        tmpColor.a = parent == null ? alpha : (parent.alpha * alpha);
        GUI.color  = tmpColor;
        _render();
        GUI.color  = originColor;

        // Undoes the scale first and then the rotation, the reverse of the order applied, which
        // returns the GUI matrix to its prior state for the next node.
        GUIUtility.ScaleAroundPivot(new Vector2(1.0f / scale, 1.0f / scale), pivot);
        GUIUtility.RotateAroundPivot(-m_rotation, pivot);
    }

    /// <summary>
    /// Sets currentTarget to this node and runs its own listeners. It then calls the parent's
    /// dispatchEvent, which resets currentTarget to the parent; target stays the original node
    /// throughout.
    /// </summary>
    public void dispatchEvent(AUIEvent auiEvent)
    {
        auiEvent.currentTarget = this;
        m_eventDispatcher.dispatchEvent(auiEvent);
        if (parent != null)
        {
            parent.dispatchEvent(auiEvent);
        }
    }

    public void addEventListener(int eventType, AUIEvent.AUIEventListener eventListener)
    {
        m_eventDispatcher.addEventListener(eventType, eventListener);
    }

    public void removeEventListener(int eventType, AUIEvent.AUIEventListener eventListener)
    {
        m_eventDispatcher.removeEventListener(eventType, eventListener);
    }

    // protected functions
    protected virtual void _render()
    {
        if (!visible) { return; }
    }

    protected virtual void _calcBoundingRect()
    {
        m_boundingRect.Set(0, 0, m_width, m_height);
    }

    // return next mouse host priority
    public virtual bool _detectMouseMove(float mouseStageX, float mouseStageY, float mouseDx, float mouseDy)
    {
        // Returns true once this node is under the mouse and has sent MOUSE_MOVE with the movement
        // deltas, which tells the caller to stop searching.
        if (!visible) { return false; }

        if (_isMouseOver(mouseStageX, mouseStageY))
        {
            dispatchEvent(AUIMouseEvent.getMouseMoveEvent(this, mouseDx, mouseDy));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the node under the mouse, or null. On first entry it clears the previous host's flag
    /// and sends that host MOUSE_OUT before sending MOUSE_IN here. If this node is already the
    /// host, nothing is sent.
    /// </summary>
    public virtual AUIDisplayObject _detectMouseInOut(float mouseStageX, float mouseStageY, AUIDisplayObject previousMouseHost)
    {
        if (!visible) { return null; }

        if (_isMouseOver(mouseStageX, mouseStageY))
        {
            if (!_mouseEverIn)
            {
                if (previousMouseHost != null)
                {
                    previousMouseHost._mouseEverIn = false;
                    previousMouseHost.dispatchEvent(new AUIMouseEvent(AUIEvent.AUIType.MOUSE_OUT, previousMouseHost));
                }
                _mouseEverIn = true;
                dispatchEvent(new AUIMouseEvent(AUIEvent.AUIType.MOUSE_IN, this));
            }
            return this;
        }

        return null;
    }

    /// <summary>
    /// Any node under the mouse counts as handling the event and returns true, even for event types
    /// or buttons that are not matched below. Button 0 is the left button and 1 the right. A click
    /// count of 1 sends a down event and 2 sends a double-click event, with no separate down event
    /// for the second press.
    /// </summary>
    public virtual bool _detectOtherMouseEvent(Event currentEvent, float mouseStageX, float mouseStageY)
    {
        if (!visible || !_isMouseOver(mouseStageX, mouseStageY)) { return false; }

        switch (currentEvent.type)
        {
            case EventType.MouseDown:
                {
                    if (currentEvent.button == 0)
                    {
                        if (currentEvent.clickCount == 1)
                        {
                            dispatchEvent(new AUIMouseEvent(AUIEvent.AUIType.MOUSE_LEFT_DOWN, this));
                        }
                        else if (currentEvent.clickCount == 2)
                        {
                            dispatchEvent(new AUIMouseEvent(AUIEvent.AUIType.MOUSE_LEFT_DBLCLICK, this));
                        }
                    }
                    else if (currentEvent.button == 1)
                    {
                        if (currentEvent.clickCount == 1)
                        {
                            dispatchEvent(new AUIMouseEvent(AUIEvent.AUIType.MOUSE_RIGHT_DOWN, this));
                        }
                        else if (currentEvent.clickCount == 2)
                        {
                            dispatchEvent(new AUIMouseEvent(AUIEvent.AUIType.MOUSE_RIGHT_DBLCLICK, this));
                        }
                    }
                }
                break;
            case EventType.MouseUp:
                {
                    if (currentEvent.button == 0)
                    {
                        dispatchEvent(new AUIMouseEvent(AUIEvent.AUIType.MOUSE_LEFT_UP, this));
                    }
                    else if (currentEvent.button == 1)
                    {
                        dispatchEvent(new AUIMouseEvent(AUIEvent.AUIType.MOUSE_RIGHT_UP, this));
                    }
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Half-open test against the stage position and size: with stage x 10 and width 100, mouse x
    /// 10 is inside and 110 is not. Rotation and scale are not taken into account.
    /// </summary>
    private bool _isMouseOver(float mouseStageX, float mouseStageY)
    {
        return mouseStageX >= m_stageX && mouseStageX < m_stageX + m_width
            && mouseStageY >= m_stageY && mouseStageY < m_stageY + m_height;
    }

    public bool _mouseEverIn
    {
        set
        {
            m_mouseEverIn = value;
        }
        get
        {
            return m_mouseEverIn;
        }
    }
}
