/*
 * How a drop's worth is measured: by RMB, by coins, or unknown, coded 0 to 2.
 */
using UnityEngine;

public enum DropItemWorthType
{
    DropItemWorthType_ValueByRMB = 0,
    DropItemWorthType_ValueByCoins = 1,
    DropItemWorthType_Unknown = 2,
};
