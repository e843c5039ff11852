/*
 * Declares the reasons a bullet is destroyed, recycling or the coin pool, and three quality
 * grades.
 */
using UnityEngine;

public enum BulletDestroyReason
{
    recyle_as_bullet,
    goto_coin_pool,
};

public enum Quality_E
{
    NORMAL,
    GOOD,
    BEAUTIFUL,
}
