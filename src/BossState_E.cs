/*
 * Boss states, none, ready or leaving, numbered 0 to 2 by declaration order.
 */
using UnityEngine;

public enum BossState_E
{
	NONE,
	READY,
	LEAVE,
}
