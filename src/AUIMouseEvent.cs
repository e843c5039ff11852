/*
 * A mouse event that carries the pointer's horizontal and vertical movement. getMouseMoveEvent
 * builds a MOUSE_MOVE event with both deltas filled in, while the public constructor leaves them
 * at zero.
 */
using UnityEngine;

public class AUIMouseEvent : AUIEvent
{
    private float m_mouseDx;
    private float m_mouseDy;




    public AUIMouseEvent(int eventType, AUIDisplayObject targetObject) : base(eventType, targetObject)
    {
    }


    public static AUIMouseEvent getMouseMoveEvent(AUIDisplayObject target, float mouseDx, float mouseDy)
    {
        return new AUIMouseEvent(AUIEvent.AUIType.MOUSE_MOVE, target) {mouseDx = mouseDx, mouseDy = mouseDy};
    }


    public float mouseDx
    {
        get { return m_mouseDx; }
        set { m_mouseDx = value; }
    }

    public float mouseDy
    {
        get { return m_mouseDy; }
        set { m_mouseDy = value; }
    }
}
