/*
 * Moves an NGUI element in two full turns of a circle of radius radiaus while z blends from from.z
 * to to.z.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Spiral Position")]
public class DropItemSpiralTweener : TweenPosition
{
	public float radiaus;
	private bool circleCenterInited = false;
	private Vector3 cachedCircleCenter;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		float zOffset = from.z * (1-factor) + to.z * factor;
		float radian = factor * 4f *Mathf.PI;
		
		float offsetX = - Mathf.Sin(radian) * radiaus;
		float offsetY = - Mathf.Cos(radian) * radiaus;

		if (!circleCenterInited)
		{
			circleCenterInited = true;
			// The center is set once, one radius above from, so factor 0 and factor 1 both land on
			// (from.x, from.y).
			cachedCircleCenter.Set(from.x, from.y + radiaus, 0);
		}

		cachedTransform.localPosition = new Vector3(cachedCircleCenter.x+offsetX, cachedCircleCenter.y+offsetY, zOffset);
	}
}
