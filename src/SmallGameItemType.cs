/// <summary>
/// Client items whose drop shows the card chip hint.
/// </summary>
public class SmallGameItemType
{
    public const int SMALLGAME_ITEM_CHIP_AQUARIUM = (int)ClientItem_E.CardChip10;
    public const int SMALLGAME_ITEM_CHIP_E9 = (int)ClientItem_E.CardChip50;
    public const int SMALLGAME_ITEM_CHIP_EDDIE = (int)ClientItem_E.CardChip100;
}

/// <summary>
/// Item types above KEY_EXP are client items; BULLET is the game coins.
/// </summary>
public enum CUSTOM_ITEM
{
    BULLET = DropItemSubType.DropItemSubType_GameCoins,
    KEY_EXP = DropItemSubType.DropItemSubType_Exp,
}

/// <summary>
/// The box a pullpar coin drop shows: the silver box (model 3000) for 0, the gold box otherwise.
/// </summary>
public class Box
{
    public enum BoxType
    {
        BOX_SILVER_BOX = 0,
    }
}

public class RawBoss
{
    public const int kingLion = (int)MonsterType.BOSS_BIG_LION;
}

public enum ANCHOR_METHOD
{
    UPPER_LEFT = 0,
}
