/*
 * Pullpar layers numbered 1 to 3, and reward kinds from none (0) upward in declared order.
 */
using UnityEngine;
using LitJson;

public enum PullarLayer_E
{
	OutLayer = 1,
	MidLayer = 2,
	ThirdLayer = 3,
}

public enum RewardType
{
    NOREREWARD = 0,
    SMALL,
    GENERAL,
    BEST,
    TEN,
    LOVE,
    HUNDRED,
    RUHUA37,
}
