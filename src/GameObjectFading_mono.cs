/*
 * Fades every Renderer under its GameObject between opaque and transparent over a set duration,
 * then removes itself. startFading records each shader, swaps in a transparent one and sets alpha
 * to 1. Update eases alpha every frame, and _endFading restores the shaders, hides the object
 * after a fade-out and destroys the component.
 */
using UnityEngine;
using System.Collections;

public class GameObjectFading_mono : MonoBehaviour
{
	bool m_processing;
	private bool m_fadingOut;
	float m_startTime;
	float m_duration;
	ArrayList m_oldShaders;
	
	void Awake()
	{
		m_processing = false;
		m_fadingOut = true;
		m_startTime = 0;
		m_duration = 1f;
		m_oldShaders = new ArrayList();
	}
	
	void Update()
	{
		if(!m_processing)
			return;
		
		// Progress runs from 0 to 1; with a duration of 2 and 0.5 s elapsed, tRate is 0.25.
		float   tRate   = (Time.time - m_startTime) / m_duration;
		
		if (tRate >= 1.0f) {
			// _endFading runs before this frame's alpha write, so alpha is still set once with
			// tRate at or above 1.
			_endFading();
		}
		
		float value = MathUtils.QuadraticDecelerateLerp(m_fadingOut ? 1f : 0f, m_fadingOut ? 0f : 1f, tRate);
		Renderer[] children = this.gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer child in children)
		{
			Color color = child.material.color;
			color.a = value;
			child.material.color = color;
		}
	}
	
	public void startFading(bool fadingOut, float duration)
	{
		this.m_fadingOut = fadingOut;
		this.m_duration = duration;
		this.m_startTime = Time.time;
		m_oldShaders.Clear();
		Renderer[] children = this.gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer child in children)
		{
			m_oldShaders.Add(child.material.shader);
			child.material.shader = Shader.Find("Transparent/Diffuse"); 
			Color color = child.material.color;
			color.a = 1f;
			child.material.color = color;
		}
		
		m_processing = true;
	}
	
	void _endFading()
	{
		m_processing = false;
		Renderer[] children = this.gameObject.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < children.Length; ++i)
		{
			// Shaders are matched back by index, which relies on GetComponentsInChildren returning
			// the same renderers in the same order as when startFading recorded them.
			children[i].material.shader = m_oldShaders[i] as Shader;
		}
		
		if(m_fadingOut)
		{
			UnityUtils.setVisibility(this.gameObject, false);
		}
		
		Component.Destroy(this);
	}
}
