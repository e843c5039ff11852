/// <summary>
/// 炮弹购买窗口的定义
/// </summary>
public interface IBulletBuyWindow
{
    /// <summary>
    /// 炮弹的开销不足
    /// </summary>
    void buyBulletCostNotEnough(GlobalDef.PriceType priceType);
}
