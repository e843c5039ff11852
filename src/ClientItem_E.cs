/// <summary>
/// Item ids grouped in blocks: diamonds and coin from 1, stones from 101, card chips from 201.
/// </summary>
public enum ClientItem_E
{
    RedDiamond = 1,
    GreenDiamond = 2,
    BlueDiamond = 3,
    NewYearKCoin = 4,

    GreenStone = 101,
    YellowStone = 102,
    RedStone = 103,
    CardChip10 = 201,
    CardChip50 = 202,
    CardChip100 = 203,
}
