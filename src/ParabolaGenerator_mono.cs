/*
 * Draws a predicted projectile path from this object's position as a thin red line, using three
 * initial-velocity components that on-screen sliders adjust. Every 0.05 seconds calcParabola
 * refills m_parabola with points sampled every 0.025 seconds of simulated time. Between refills,
 * Update copies each stored point into the LineRenderer that Start adds.
 */
using UnityEngine;
using System.Collections;

public class ParabolaGenerator_mono : MonoBehaviour {

	float m_tickDuration;
	Transform m_transform;
	float m_initVelocityX;
	float m_initVelocityY;
	float m_initVelocityZ;
	float m_parambolaSampleRate;
	LineRenderer m_parabolaRender;
	/// <summary>
	/// Holds boxed Vector3 points in sampling order, starting with the object's position at the
	/// last recalculation.
	/// </summary>
	ArrayList m_parabola ;

	// Use this for initialization
	void Awake ()
	{
		m_parabola = new ArrayList() ;
		m_transform = gameObject.transform;
		m_parambolaSampleRate = 0.025f;
		m_initVelocityX = 0f;
		m_initVelocityY = 3.5f;
		m_initVelocityZ = 15f;
	}

	void Start () {
		m_tickDuration = 0;
		// The renderer is created in Start, and Update relies on it, since Unity runs Start before
		// the first Update.
		m_parabolaRender = gameObject.AddComponent<LineRenderer>();
		m_parabolaRender.SetColors(Color.red, Color.red);
		m_parabolaRender.SetWidth(0.002f, 0.002f);
		m_parabolaRender.useWorldSpace = true;
	}
	
	// Update is called once per frame
	void Update () {
		m_tickDuration += Time.deltaTime;

		// Recalculation is throttled, so slider changes show up within 0.05 seconds rather than
		// every frame.
		if (m_tickDuration >= 0.05f) {
			calcParabola ();

			m_tickDuration = 0;
		}

		// The vertex count is set to the list size first so that every SetPosition index below is
		// in range.
		m_parabolaRender.SetVertexCount (m_parabola.Count);
		for (int i = 0; i < m_parabola.Count; ++i) {
			m_parabolaRender.SetPosition(i, (Vector3)m_parabola[i]);
		}
	}

	void calcParabola()
	{
		m_parabola.Clear ();
		float t = 0;
		float x = m_transform.position.x;
		float y = m_transform.position.y;
		float z = m_transform.position.z;
		float yInitedge = y;
		m_parabola.Add (m_transform.position);
		// Sampling stops at the first point at or below y = 0, so the last point sits just under
		// ground level; a start at y <= 0 yields only the starting point.
		while (y>0) {
			t += m_parambolaSampleRate;
			x += m_initVelocityX * m_parambolaSampleRate;
			// Horizontal motion is linear: with the default z velocity of 15, each step advances z
			// by 0.375.
			z += m_initVelocityZ * m_parambolaSampleRate;
			// Height comes from the closed-form formula on total time t, not from adding per-step
			// changes, so rounding does not build up.
			y = yInitedge + m_initVelocityY * t + Physics.gravity.y*t*t*0.5f;
			m_parabola.Add(new Vector3(x,y,z));
		}
	}

	void OnGUI()
	{
		// Each slider is clamped to 0 to 20 and its value is read back on every GUI pass.
		m_initVelocityX = GUI.HorizontalSlider (new Rect (10, 10, 500, 30), m_initVelocityX, 0, 20);
		m_initVelocityY = GUI.HorizontalSlider (new Rect (10, 50, 500, 30), m_initVelocityY, 0, 20);
		m_initVelocityZ = GUI.HorizontalSlider (new Rect (10, 90, 500, 30), m_initVelocityZ, 0, 20);

		GUI.Label (new Rect (520, 10, 100, 30), m_initVelocityX.ToString ());
		GUI.Label (new Rect (520, 50, 100, 30), m_initVelocityY.ToString ());
		GUI.Label (new Rect (520, 90, 100, 30), m_initVelocityZ.ToString ());
	}
}
