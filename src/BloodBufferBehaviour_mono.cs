/*
 * Shows a monster's remaining blood as a child bar that shrinks toward its left edge. Awake caches
 * the bar's original position and scale and hides the object. linkWithMonster subscribes to the
 * monster's state notifications, shows the bar in the healthy color and draws the current value.
 * Blood-change notifications rescale and shift the bar, and a death notification adds a fading
 * component to the whole object.
 */
using UnityEngine;

public class BloodBufferBehaviour_mono : MonoBehaviour,IMonsterStateListener
{
    private const string Name_Blood_Bar = "bloodBuffer_bar";

    private enum HealthStatus
    {
        Normal,
        Weak,
        Dangerous
    }

    private float m_origiScaleY;
    private Vector3 m_barOgrigLocalPos;
    private Vector3 m_barOgrigScale;
    private Transform m_barTransform;

    private Color m_barHealthColor;
    private Color m_barDangerColor;

    private HealthStatus m_healthStatus;
    private MonsterBaseBehaviour_mono m_monsterBehaviour;

    private void Awake()
    {
        // Awake needs the named child; every later method works on this cached transform.
        m_barTransform = this.gameObject.transform.FindChild(Name_Blood_Bar);
        m_barOgrigLocalPos = m_barTransform.localPosition;
        m_barOgrigScale = m_barTransform.localScale;
        m_barHealthColor = new Color(83.0f / 255.0f, 217.0f / 255.0f, 0.0f,1.0f);
        m_barDangerColor = new Color(166.0f / 255.0f, 0.0f, 45.0f / 255.0f, 1.0f);

        UnityUtils.setVisibility(gameObject, false);

       
    }

    public void linkWithMonster(MonsterBaseBehaviour_mono monsterBehaviour)
    {
        m_monsterBehaviour = monsterBehaviour;
        m_monsterBehaviour.addStateListener(this);

        m_healthStatus = HealthStatus.Normal;
        // Linking resets the status and color, so a reused bar starts out healthy again.
        m_barTransform.gameObject.renderer.material.color = m_barHealthColor;
        UnityUtils.setVisibility(gameObject, true);

        _monsterBloodChanged();
    }

    public void monsterStateChanged(MonsterStateChangeCode code)
    {
        switch (code)
        {
            case MonsterStateChangeCode.MonsterBloodChanged:
                _monsterBloodChanged();
                break;

            case MonsterStateChangeCode.MonsterDead:
                _monsterDead();
                break;
        }
    }

    private void _monsterBloodChanged()
    {
        int current = m_monsterBehaviour.currentBloodBuffer;
        int max = m_monsterBehaviour.maxBloodBuffer;

        // Multiplying by 1.0f forces float division: 30 of 90 gives 0.333 rather than integer 0.
        float healthRatio = current * 1.0f / max;

        float bloodBufferWidth = m_barOgrigScale.x * healthRatio;
        m_barTransform.localScale = new Vector3(bloodBufferWidth, m_barOgrigScale.y, m_barOgrigScale.z);
        // Shifting left by half the lost width keeps the left edge fixed for a bar scaled about
        // its center. For example, original width 2 at ratio 0.5 gives width 1, and x moves by
        // -0.5.
        m_barTransform.localPosition = new Vector3(m_barOgrigLocalPos.x - (m_barOgrigScale.x - bloodBufferWidth) / 2, m_barOgrigLocalPos.y, m_barOgrigLocalPos.z);

        // The switch happens once, at a ratio of 0.33 or below. The bar then stays in the danger
        // color even if blood rises, until linkWithMonster resets it.
        if (healthRatio <= 0.33f && m_healthStatus == HealthStatus.Normal)
        {
            m_healthStatus = HealthStatus.Dangerous;
            m_barTransform.gameObject.renderer.material.color = m_barDangerColor;
        }
    }

    private void _monsterDead()
    {
        // A second death notification logs an error instead of adding another fader.
        if (gameObject.GetComponent<GameObjectFading_mono>() != null)
        {
            Debug.LogError("add twice...");
            return;
        }
        gameObject.AddComponent<GameObjectFading_mono>().startFading(true, 0.5f);
    }
}
