/*
 * Tweens a UIAnchor's relativeOffset. Each update computes a point between from and to, using the
 * optional updateFactor in place of the default linear interpolation, and copies its x and y into
 * target.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Internal/Tween Anchor Position")]
public class TweenAnchorOffset : UITweener
{
	public delegate Vector3 UpdateFactor(ref Vector3 from, ref Vector3 to, float factor);
    public UpdateFactor updateFactor;

    //默认状态
	public Vector3 from;

	//目标状态
	public Vector3 to;

	public UIAnchor target;

    protected override void OnUpdate(float factor, bool isFinished)
    {
		if( updateFactor != null )
		{
            offset = updateFactor(ref from, ref to, factor);
        }
        else
        {
            offset = MathUtils.LinearLerp(ref from, ref to, factor);
        }
    }

    /// <summary>
    /// z is dropped, and target must be assigned before the tween runs.
    /// </summary>
    private Vector3 offset { set { Vector2 p = target.relativeOffset; p.x = value.x; p.y = value.y; target.relativeOffset = p; } }
}
