/*
 * Camera effect kinds, none, screen hit, shake, fade in and fade out, numbered 0 to 4.
 */
using UnityEngine;

public enum CamEffect_E
{
	NONE,
	HIT_SCREEN,
	SHAKE,
	FADE_IN,
	FADE_OUT,
}
