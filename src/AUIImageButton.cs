/*
 * Button drawn from one atlas sprite that holds its state images side by side as equal-width
 * frames, in the order normal, hover, pressed, disabled. Mouse listeners on the button itself
 * switch the state. A left release while pressed sends MOUSE_CLICK, which bubbles like any other
 * event.
 */
using UnityEngine;

public class AUIImageButton : AUIDisplayObject
{
    private enum State
    {
        Normal = 0,
        Hover,
        Pressed,
        Disabled
    }

    private AUIAtlas m_atlas;
    private AUIAtlasInnerSprite m_sprite;
    private int m_stateCount;
    private State m_state;
    public AUIImageButton(AUIAtlas atlas, string buttonImageName, int stateCount = 4)
    {
        m_atlas      = atlas;
        m_sprite     = atlas.getSprite(buttonImageName);
        m_stateCount = stateCount;
        // Integer division: a 300-pixel sprite with 3 states gives a 100-pixel-wide button.
        width        = m_sprite.width / stateCount;
        height       = m_sprite.height;

        _makeEnabled();
    }

    public bool enabled
    {
        get
        {
            return m_state != State.Disabled;
        }
        set
        {
            // Acts only when the state really changes, so listeners are never added twice or
            // removed when absent.
            if (value && m_state == State.Disabled)
            {
                _makeEnabled();
            }
            else if (!value && m_state != State.Disabled)
            {
                _makeDisabled();
            }
        }
    }

    // private functions
    private void _makeEnabled()
    {
        m_state = State.Normal;

        addEventListener(AUIEvent.AUIType.MOUSE_IN, _onMouseIn);
        addEventListener(AUIEvent.AUIType.MOUSE_OUT, _onMouseOut);
        addEventListener(AUIEvent.AUIType.MOUSE_LEFT_DOWN, _onMouseDown);
        addEventListener(AUIEvent.AUIType.MOUSE_LEFT_UP, _onMouseUp);
    }

    private void _makeDisabled()
    {
        m_state = State.Disabled;

        removeEventListener(AUIEvent.AUIType.MOUSE_IN, _onMouseIn);
        removeEventListener(AUIEvent.AUIType.MOUSE_OUT, _onMouseOut);
        removeEventListener(AUIEvent.AUIType.MOUSE_LEFT_DOWN, _onMouseDown);
        removeEventListener(AUIEvent.AUIType.MOUSE_LEFT_UP, _onMouseUp);
    }

    // protected functions
    protected override void _render()
    {
        if (!visible)
        {
            return;
        }

        // The UV width is cut to one frame and then shifted by the frame index. When there are
        // fewer frames than a state needs, pressed and disabled fall back to frame 0; with 3
        // frames, disabled shows the normal frame.
        Rect uvRect = m_sprite.uvRect;
        uvRect.width /= m_stateCount;
        switch (m_state)
        {
            case State.Normal:
                {
                    break;
                }
            case State.Hover:
                {
                    uvRect.x += uvRect.width;
                }
                break;
            case State.Pressed:
                {
                    if (m_stateCount > 2)
                    {
                        uvRect.x += uvRect.width * 2;
                    }
                }
                break;
            case State.Disabled:
                {
                    if (m_stateCount > 3)
                    {
                        uvRect.x += uvRect.width * 3;
                    }
                }
                break;
        }

        GUI.DrawTextureWithTexCoords(
            new Rect(m_stageX, m_stageY, width, height),
            m_atlas.atlasTexture,
            uvRect);
    }


    // private functions
    private void _onMouseIn(AUIEvent auiEvent)
    {
        m_state = State.Hover;
    }

    private void _onMouseOut(AUIEvent auiEvent)
    {
        m_state = State.Normal;
    }

    private void _onMouseDown(AUIEvent auiEvent)
    {
        m_state = State.Pressed;
    }

    /// <summary>
    /// Leaving the button after a press resets the state to Normal, so coming back over it and
    /// releasing sends no click.
    /// </summary>
    private void _onMouseUp(AUIEvent auiEvent)
    {
        if (m_state == State.Pressed)
        {
            dispatchEvent(new AUIEvent(AUIEvent.AUIType.MOUSE_CLICK, this));
        }
        // Returns to Hover because the cursor is still over the button. If a click listener
        // disabled the button, the state stays Disabled.
        if (enabled)
        {
            m_state = State.Hover;
        }
    }
}
