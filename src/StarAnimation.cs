/*
 * Pulses a star and its background, with both children centred on the container's origin. Each
 * update sets their alpha from the sine and cosine of Time.time, so the two peak at different
 * times, and scale follows alpha clamped to 0.1 through 1. At time 0 the star has alpha 0.5 and
 * scale 0.5, and the background has alpha 1 and scale 1.
 */
using UnityEngine;

public class StarAnimation : AUIDisplayObjectContainer
{
    AUIImage m_star;
    AUIImage m_bg;

    public StarAnimation(AUIAtlas atlas)
    {
        m_bg = new AUIImage(atlas, "starBg");
        m_bg.x = -m_bg.width * 0.5f;
        m_bg.y = -m_bg.height * 0.5f;
        addChild(m_bg);

        m_star = new AUIImage(atlas, "star");
        m_star.x = -m_star.width * 0.5f;
        m_star.y = -m_star.height * 0.5f;
        addChild(m_star);
    }

    public override void update(float deltaTime)
    {
        base.update(deltaTime);

        m_star.alpha = (Mathf.Sin(Time.time) + 1) * 0.5f;
        m_star.scale = Mathf.Clamp(m_star.alpha, 0.1f, 1.0f) ;

        m_bg.alpha = (Mathf.Cos(Time.time) + 1) * 0.5f;
        m_bg.scale = Mathf.Clamp(m_bg.alpha, 0.1f, 1.0f);
    }

    protected override void _render()
    {
        base._render();
    }
}
