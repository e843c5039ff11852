using UnityEngine;

/// <summary>
/// 游戏的获取状态.
/// </summary>
public enum GameViewState
{
    /// <summary>
    /// 空闲状态，不做任何事
    /// </summary>
    idle,

    /// <summary>
    /// 创建连接
    /// </summary>
    create_connection,

    /// <summary>
    /// 加载基础资源，比如 scene.xml, scene.prefab, player.prefab等
    /// </summary>
    load_essential_res,

    /// <summary>
    /// 等待场景信息发送完毕
    /// </summary>
    waiting_for_scene,

    /// <summary>
    /// 游戏中
    /// </summary>
    playing
};
