using UnityEngine;


/// <summary>
/// Destroys its GameObject once m_time seconds have passed since Start.
/// </summary>
public class DestroySelfByTime : MonoBehaviour {

	public float m_time;
	private float m_runTime;

	// Use this for initialization
	void Start () {
		m_runTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		m_runTime += Time.deltaTime;
		if(m_runTime >= m_time){
			Destroy(gameObject);
		}
	}
} 
