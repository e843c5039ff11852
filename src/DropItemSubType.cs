/*
 * Dropped item subtypes, each with an explicit code from -1 for None to 18 for Unknown. Because
 * the codes are set by hand, moving lines does not change any value.
 */
using UnityEngine;

public enum DropItemSubType
{
    /// <summary>
    /// None is -1, so a zero value means GoldCoin, not an empty subtype.
    /// </summary>
    DropItemSubType_None = -1,
    DropItemSubType_GoldCoin = 0,
    DropItemSubType_Crystal = 1,
    DropItemSubType_KCoin = 2,
    DropItemSubType_GameCoins = 3,
    DropItemSubType_Exp =  4,
    DropItemSubType_ClearPush = 5,
    DropItemSubType_BarrierUp = 6,
    DropItemSubType_PullparNextLayer = 7,
    DropItemSubType_Jackpot = 8,  //the treasure in the pullpar
    DropItemSubType_SuperCannon = 9,
    DropItemSubType_PullparLastLayer = 10,
    DropItemSubType_FlyCoin = 11,
    DropItemSubType_AutoAttack_10 = 12,
    DropItemSubType_AutoAttack_30 = 13,
    DropItemSubType_DoubleAttack_5 = 14,
    DropItemSubType_DoubleAttack_10 = 15,
    DropItemSubType_BeforeClientItem = 16,
    DropItemSubType_ClientItem = 17,
    DropItemSubType_Unknown = 18,
};
