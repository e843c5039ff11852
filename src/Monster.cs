/*
 * Monster life states from standby to destroy, and monster types: 0 for normal, 100 upward for
 * bosses.
 */
using UnityEngine;

public enum MonsterState
{
    Standby,
    Appear,
    Idle,
    HitStruggle,
    Dead,
    Destroy,
};

public enum MonsterType
{
    NORMAL_MONSTER = 0,
    BOSS_LITTLE_LION = 100,    //小狮子
    BOSS_BIG_LION = 101,        //大狮子
    BOSS_FLY_PIG = 102,         //飞猪
    BOSS_GOLD_HORSE = 103,      // 金马
    BOSS_GOLD_MOUSE = 104,      // 金鼠
};
