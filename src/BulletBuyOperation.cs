/*
 * Sends a bullet purchase to the remote side. buyBullet writes the count and then the price type
 * as two ints into a game-command package. It sends the package over the connection kept from
 * construction and then plays a coin sound.
 */
using static GlobalDef;

/// <summary>
/// 炮弹购买器。
/// </summary>
public class BulletBuyOperation
{
    private readonly IRemoteConnection m_connection;

    /// <summary>
    /// 构造函数。
    /// </summary>
    /// <param name="gameStatics">游戏静态场景。</param>
    /// <param name="connection">远程连接对象。</param>
    public BulletBuyOperation(GameStatics gameStatics, IRemoteConnection connection)
    {
        m_connection = connection;
    }

    /// <summary>
    /// 购买炮弹。
    /// </summary>
    /// <param name="bulletCount">子弹数量。</param>
    public void buyBullet(GlobalDef.PriceType priceType, int bulletCount)
    {
        IPCPackageWritter pkg = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_GF_BUY_BULLET_CS);
        pkg.writer.Write(bulletCount);
        pkg.writer.Write((int)priceType);
        m_connection.sendRemotePackage(pkg);
        AudioManager.instance.PlayAudio("getcoin.wav");
    }
}
