/*
 * The root container of the display tree, created once in the static constructor and reached
 * through instance. Its bounds always track the screen size. Each update refreshes those bounds,
 * advances every tween through AUITweener.Update, then updates the children. Each render first
 * detects mouse and screen-size changes and then renders the children, so events fire before
 * drawing. Between frames it keeps the last mouse position and the last object the mouse was over.
 */
using UnityEngine;

public class AUIStage : AUIDisplayObjectContainer
{
    private float m_screenW;
    private float m_screenH;
    private float m_previousMouseX;
    private float m_previousMouseY;
    private AUIDisplayObject m_previousMouseHost;


    // singleton
    private static AUIStage m_instance;

    private static readonly AUIStage c_instance;
    private static readonly byte[] c_staticLocker;

    private AUIStage()
    {
        m_previousMouseX = 0;
        m_previousMouseY = 0;

        m_screenH = Screen.height;
        m_screenW = Screen.width;

        m_previousMouseHost = null;

        // The stage is its own stage pointer, as the top of the tree.
        m_stage = this;
        _fixStageBounding();
    }

    // 静态初始化
    static AUIStage()
    {
        c_staticLocker = new byte[0];
        if (c_instance == null)
        {
            lock (c_staticLocker)
            {
                if (c_instance == null)
                {
                    c_instance = new AUIStage();
                }
            }
        }
    }

    #region 事件钩子

    public override void update(float deltaTime)
    {
        _fixStageBounding();
        AUITweener.Update(deltaTime);
        base.update(deltaTime);
    }


    public override void render(float parentStageX, float parentStageY)
    {
        _detectMouseEvent();
        _detectOtherEvent();
        base.render(parentStageX, parentStageY);
    }

    /// <summary>
    /// This is left empty because the stage's bounding rect comes only from _fixStageBounding,
    /// which sets it to the full screen.
    /// </summary>
    protected override void _calcBoundingRect()
    {
        
    }

    #endregion


    #region minor

    void _fixStageBounding()
    {
        m_width = Screen.width;
        m_height = Screen.height;

        m_x = 0;
        m_y = 0;

        m_boundingRect.Set(0, 0, m_width, m_height);
    }


    private void _detectMouseEvent()
    {
        // This reads Event.current, which is why detection runs from render.
        Event mouseEvent = Event.current;

        float mouseX = mouseEvent.mousePosition.x;
        float mouseY = mouseEvent.mousePosition.y;


        // 先检测鼠标移动事件
        _detectMouseMove(mouseX, mouseY, 0, 0);

        // 检测鼠标鼠标进入和离开屏幕事件
        _detectMouseInOut(mouseX, mouseY, m_previousMouseHost);


        // 检测鼠标的其他事件
        _detectOtherMouseEvent(mouseEvent, mouseX, mouseY);
    }


    // mouseDX ，mouseDY 在此处不起作用
    public override bool _detectMouseMove(float mouseStageX, float mouseStageY, float _mouseDx, float _mouseDy)
    {
        // The incoming deltas are ignored and recomputed from the last stored position; e.g.
        // moving from (10,10) to (13,14) gives (3,4). The stored position updates only when the
        // base reports the move as handled, so an unhandled move keeps measuring from the older
        // point.
        float mouseDx = mouseStageX - m_previousMouseX;
        float mouseDy = mouseStageY - m_previousMouseY;
        if (mouseDx == 0 && mouseDy == 0)
        {
            return false;
        }

        if (base._detectMouseMove(mouseStageX, mouseStageY, mouseDx, mouseDy))
        {
            m_previousMouseX = mouseStageX;
            m_previousMouseY = mouseStageY;
            return true;
        }
        return false;
    }


    // 返回鼠标最近经过的地方
    public override AUIDisplayObject _detectMouseInOut(float mouseStageX, float mouseStageY, AUIDisplayObject previousMouseHost)
    {
        // The stage passes its own stored host rather than the argument.
        AUIDisplayObject lastMouseHost = base._detectMouseInOut(mouseStageX, mouseStageY, m_previousMouseHost);
        if (lastMouseHost != null)
        {
            // 查找上一次鼠标所经过的元素是否与本次相同
            if (lastMouseHost != m_previousMouseHost)
            {
                // 替换之前的上一次鼠标元素
                m_previousMouseHost = lastMouseHost;
            }
        }
        else if (m_previousMouseHost != null)
        {
            // 发送鼠标离开屏幕的事件
            m_previousMouseHost._mouseEverIn = false;
            // When nothing under the pointer reports a host, the last host gets MOUSE_OUT and is
            // then forgotten, so the out event fires only once.
            m_previousMouseHost.dispatchEvent(new AUIMouseEvent(AUIEvent.AUIType.MOUSE_OUT, previousMouseHost));
            m_previousMouseHost = null;
        }

        return lastMouseHost;
    }


    private void _detectOtherEvent()
    {
        // This compares against the size stored at construction or at the last change, so
        // ScreenSizeChanged fires once per change.
        if (m_screenW != Screen.width || m_screenH != Screen.height)
        {
            m_screenW = Screen.width;
            m_screenH = Screen.height;
            dispatchEvent(new AUIEvent(AUIEventType.ScreenSizeChanged, this));
        }
    }


    public static AUIStage instance
    {
        get { return c_instance; }
    }

    #endregion
}
