/*
 * Flashes the launcher's material between its starting colour and red for a timed double attack.
 * OnEnter starts the timer, and each OnUpdate advances a 0.3-second fade toward red and then back.
 * Once the duration has passed, the original colour is restored and IsFinish turns true.
 */
using UnityEngine;

public class DoubleAttack {
  private GameObject m_bulletLancher;
  private Color m_beginColor;
  private Color m_endColor;
  private Color m_curColor;
  private float m_runTime;
  private float m_time;
  private float m_startTime;
  private bool m_isFinish;
  private const float m_cycTime = 0.3f;
  private bool m_fadingToEndColor;

  public void Init(GameObject obj) {
    m_bulletLancher = obj;
    m_beginColor = m_bulletLancher.renderer.material.color;
    m_endColor = Color.red;
  }

  public void OnEnter(float time) {
    m_curColor = m_beginColor;
    m_time = time;
    m_startTime = Time.time;
    m_runTime = 0;
    m_isFinish = false;
    m_fadingToEndColor = true;
  }

  public void OnUpdate() {
    if (m_isFinish) {
      return;
    }

    if (Time.time - m_startTime >= m_time) {
      m_isFinish = true;
      m_bulletLancher.renderer.material.color = m_beginColor;
    } else {
      m_runTime += Time.deltaTime;
      // Half-cycle trace: 0.15 s into a fade gives a Lerp factor of 0.5. The frame that passes 0.3
      // s only flips the direction and resets the clock, so it reapplies the previous colour.
      if (m_fadingToEndColor) {
        if (m_runTime <= m_cycTime) {
          m_curColor = Color.Lerp(m_beginColor, m_endColor, m_runTime / m_cycTime);
        } else {
          m_fadingToEndColor = false;
          m_runTime = 0;
        }
      } else {
        if (m_runTime < m_cycTime) {
          m_curColor = Color.Lerp(m_endColor, m_beginColor, m_runTime / m_cycTime);
        } else {
          m_fadingToEndColor = true;
          m_runTime = 0;
        }
      }
      m_bulletLancher.renderer.material.color = m_curColor;
    }
  }

  public bool IsFinish() {
    return m_isFinish;
  }

  public void OnExit() { }
}
