/// <summary>
/// 游戏信息变更监听器
/// </summary>
public interface IGameInfoSubscriber
{
    /// <summary>
    /// param is optional and null by default; typCode names the kind of change at chairID.
    /// </summary>
    void gameInfoChanged(int chairID, GameInfoChangeTypeCode typCode, object param = null);
}
