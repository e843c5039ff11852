/*
 * Tweens the clip size of the UIPanel on the same object, which Awake looks up. When updateFactor
 * is set, it replaces the linear interpolation between from and to.
 */
using UnityEngine;

/// <summary>
/// 调整uipanel裁剪大小动画效果
/// </summary>
[AddComponentMenu("UiCustom/Tween Clipping")]
public class TweenClipping : UITweener
{
    public delegate Vector3 UpdateFactor(ref Vector3 from, ref Vector3 to, float factor);
    public UpdateFactor updateFactor;

    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
	
	private UIPanel m_uiPanel;
	
	void Awake()
	{
		m_uiPanel = gameObject.GetComponent < UIPanel > ();
	}

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (updateFactor != null)
        {
            clippingSize = updateFactor(ref from, ref to, factor);
        }
        else
        {
            clippingSize = MathUtils.LinearLerp(ref from, ref to, factor);
        }
	}

    /// <summary>
    /// x becomes the clip width and y the clip height; the clip centre is kept and z is unused.
    /// </summary>
    public Vector3 clippingSize { set { Vector4 p =m_uiPanel.clipRange; p.z = value.x; p.w = value.y; m_uiPanel.clipRange = p; } }
}
