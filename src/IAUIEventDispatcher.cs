/// <summary>
/// 交互事件
/// </summary>
public interface IAUIEventDispatcher
{
    /// <summary>
    /// 分发交互事件
    /// </summary>
    /// <param name="auiEvent"></param>
    void dispatchEvent(AUIEvent auiEvent);

    /// <summary>
    /// 添加消息监听器
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="eventListener"></param>
    void addEventListener(int eventType, AUIEvent.AUIEventListener eventListener);

    /// <summary>
    /// 移除消息监听器
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="eventListener"></param>
    void removeEventListener(int eventType, AUIEvent.AUIEventListener eventListener);
}
