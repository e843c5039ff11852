using UnityEngine;

public class ParticleLifeDetector_mono : MonoBehaviour
{
    private ParticleSystem m_ps;

	// Use this for initialization
	void Awake ()
	{
        m_ps = gameObject.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update ()
	{
        // With no ParticleSystem the detector switches itself off and never destroys the object.
        if (m_ps == null)
        {
            enabled = false;
            return;
        }

        // AliveParticleCount实测会占用CPU时间, 故直接调用IsAlive()
        if (m_ps.IsAlive() == false)
        {
			// Removes the whole object once IsAlive reports false.
			Destroy(gameObject);
		}
	}
}
