/*
 * Groups child nodes in an ordered list that sets both drawing and hit priority. Index 0 is drawn
 * first and later children draw on top, while mouse tests run from the last child down and stop at
 * the first hit. Adding or removing a child sets its stage to this container's stage, and setting
 * this container's stage passes it down to every descendant. The container's size comes from its
 * children's rectangles during update rather than being set directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class AUIDisplayObjectContainer : AUIDisplayObject
{
    protected List<AUIDisplayObject> m_children;

    public AUIDisplayObjectContainer()
    {
        m_children = new List<AUIDisplayObject>();
    }

    /// <summary>
    /// A node has only one parent, so it is first detached from any current parent, including this
    /// one, and then appended. Re-adding an existing child therefore moves it to the top.
    /// </summary>
    public void addChild(AUIDisplayObject displayObject)
    {
        if (displayObject.parent != null)
        {
            displayObject.parent.removeChild(displayObject);
        }
        _addDisplayObject(displayObject, numChildren);
        displayObject.parent = this;
        markBoundingDirty();
    }

    public void addChildAt(AUIDisplayObject displayObject, int targetIndex)
    {
        if (displayObject.parent != null)
        {
            displayObject.parent.removeChild(displayObject);
        }

        // Out-of-range indexes are clamped. With 5 children, -2 inserts at 0 and 9 appends at 5,
        // counted after the node is detached from any earlier parent.
        if (targetIndex < 0) { _addDisplayObject(displayObject, 0); }
        else if (targetIndex >= numChildren) { _addDisplayObject(displayObject, numChildren); }
        else { _addDisplayObject(displayObject, targetIndex); }

        displayObject.parent = this;
        markBoundingDirty();
    }

    public bool removeChild(AUIDisplayObject displayObject)
    {
        bool result = _rmvDisplayObject(displayObject);
        if (result)
        {
            displayObject.parent = null;
            markBoundingDirty();
        }
        return result;
    }

    public bool removeChildAt(int targetIndex)
    {
        if (targetIndex < 0 || targetIndex > numChildren - 1) { return false; }

        return removeChild(m_children[targetIndex]);
    }

    /// <summary>
    /// Only reorders the two entries, which changes which one is drawn on top. Nothing happens if
    /// either is not a child.
    /// </summary>
    public void swapChildren(AUIDisplayObject child1, AUIDisplayObject child2)
    {
        int child1Index = m_children.IndexOf(child1);
        int child2Index = m_children.IndexOf(child2);
        if (child1Index < 0 || child2Index < 0) { return; }

        AUIDisplayObject objTmp = m_children[child1Index];
        m_children[child1Index] = m_children[child2Index];
        m_children[child2Index] = objTmp;
    }

    public int numChildren
    {
        get
        {
            return m_children.Count;
        }
    }

    public override AUIStage stage
    {
        get
        {
            return base.stage;
        }

        set
        {
            base.stage = value;
            foreach (AUIDisplayObject child in m_children)
            {
                child.stage = value;
            }
        }
    }

    public AUIDisplayObject getChildAt(int childIndex)
    {
        if (childIndex < 0 || childIndex > m_children.Count - 1) { return null; }
        return m_children[childIndex];
    }

    /// <summary>
    /// Children update first so their rectangles are current before base.update unions them into
    /// this container's rectangle.
    /// </summary>
    public override void update(float deltaTime)
    {
        int count = numChildren;
        for (int i = 0; i < count; ++i)
        {
            m_children[i].update(deltaTime);
        }
        base.update(deltaTime);
    }

    // protected functions
    protected override void _render()
    {
        if (!visible) { return; }

        int count = numChildren;
        for (int i = 0; i < count; ++i)
        {
            m_children[i].render(m_stageX, m_stageY);
        }
    }

    /// <summary>
    /// Unions each child's rectangle shifted by the child's position, then widens the result to
    /// include the local origin. For one child at (-10, 5) sized 20 by 10: min x is -10, min y 5 is
    /// clamped to 0, max x is 10 and max y is 15, giving (-10, 0, 20, 15). With no children the
    /// sentinels all clamp to 0, giving an empty rectangle at the origin.
    /// </summary>
    protected override void _calcBoundingRect()
    {
        float minY = 2.1474836E+09f;
        float minX = 2.1474836E+09f;
        float maxX = -2.1474836E+09f;
        float maxY = -2.1474836E+09f;

        int count = numChildren;
        for (int i = 0; i < count; ++i)
        {
            Rect
            bounding = m_children[i].boudingRect;
            bounding.x += m_children[i].x;
            bounding.y += m_children[i].y;

            if (bounding.x < minX) { minX = bounding.x; }
            if (bounding.y < minY) { minY = bounding.y; }
            if (bounding.x + bounding.width > maxX) { maxX = bounding.x + bounding.width; }
            if (bounding.y + bounding.height > maxY) { maxY = bounding.y + bounding.height; }
        }

        if (minX > 0.0f) { minX = 0.0f; }
        if (minY > 0.0f) { minY = 0.0f; }
        if (maxX < 0.0f) { maxX = 0.0f; }
        if (maxY < 0.0f) { maxY = 0.0f; }

        // Writes the fields directly instead of using the width and height setters, which would
        // mark the rectangle dirty again.
        m_width = maxX - minX;
        m_height = maxY - minY;
        m_boundingRect.Set(minX, minY, width, height);
    }

    public override bool _detectMouseMove(float mouseStageX, float mouseStageY, float mouseDx, float mouseDy)
    {
        if (!visible) { return false; }

        for (int i = numChildren - 1; i >= 0; --i)
        {
            if (m_children[i]._detectMouseMove(mouseStageX, mouseStageY, mouseDx, mouseDy))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The first child that returns a host wins. previousMouseHost is passed down unchanged so that
    /// child can send MOUSE_OUT to it.
    /// </summary>
    public override AUIDisplayObject _detectMouseInOut(float mouseStageX, float mouseStageY, AUIDisplayObject previousMouseHost)
    {
        if (!visible) { return null; }

        for (int i = numChildren - 1; i >= 0; --i)
        {
            AUIDisplayObject mouseHost = m_children[i]._detectMouseInOut(mouseStageX, mouseStageY, previousMouseHost);
            if (mouseHost != null)
            {
                return mouseHost;
            }
        }
        return null;
    }

    public override bool _detectOtherMouseEvent(Event currentEvent, float mouseStageX, float mouseStageY)
    {
        if (!visible) { return false; }

        for (int i = numChildren - 1; i >= 0; --i)
        {
            if (m_children[i]._detectOtherMouseEvent(currentEvent, mouseStageX, mouseStageY))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// List.Insert accepts indexes from 0 to Count inclusive, and the callers' clamping keeps the
    /// index in that range.
    /// </summary>
    private void _addDisplayObject(AUIDisplayObject childObject, int targetIndex)
    {
        m_children.Insert(targetIndex, childObject);
        childObject.stage = stage;
    }

    private bool _rmvDisplayObject(AUIDisplayObject childObject)
    {
        bool result = m_children.Remove(childObject);
        childObject.stage = null;
        return result;
    }
}
