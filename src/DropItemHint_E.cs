/*
 * Drop hint kinds numbered 0 to 11; CNT equals 12, the number of kinds declared before it.
 */
using UnityEngine;

public enum DropItemHint_E
{
    GiftBox1 = 0, // 0
    GiftBox2,   // 1
    GiftBox3,   // 2
    GiftBox4,   // 3
    GiftBox5,   // 4
    GiftBox6,   // 5
    GiftBox8,   // 6
    GiftBox10,  // 7
    SilverBox,  // 8
    GoldBox,    // 9
    NewYearKCoin, // 10
    Gemstone,   // 11
    CNT,        // 12
};
