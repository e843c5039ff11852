/*
 * Keeps a LineRenderer and a list of points that Update copies into it every frame. Update calls
 * calcSpiral once the accumulated m_tickDuration reaches 1, and calcSpiral only empties the list,
 * so the line ends up with no vertices.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpiralGenerator_mono : MonoBehaviour {

	float m_tickDuration;
	public float radiusGrowSpeed = 0.01f;
	public float zSpeed = 0.01f;
	public float circleSpeed = 0.002f;
	public float circleSize = 0.01f;

	LineRenderer m_spiralRender;

	List<Vector3> m_spirals;

	// Use this for initialization
	void Awake () {
		m_tickDuration = 0f;
		m_spiralRender = gameObject.AddComponent<LineRenderer>();
		m_spiralRender.SetColors(Color.red, Color.red);
		m_spiralRender.SetWidth(0.002f, 0.002f);
		m_spiralRender.useWorldSpace = true;
		m_spirals = new List<Vector3>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Time.time is the seconds since startup, so once it passes 1, each frame reaches the
		// threshold.
		m_tickDuration += Time.time;
		if (m_tickDuration >= 1f) {
			m_tickDuration = 0f;
			calcSpiral();
		}
		m_spiralRender.SetVertexCount (m_spirals.Count);
		for (int i = 0; i < m_spirals.Count; ++i) {
			m_spiralRender.SetPosition(i, m_spirals[i]);
		}
	}

	void calcSpiral()
	{
		m_spirals.Clear ();
	}
}
