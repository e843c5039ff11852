/*
 * On a collision, or when falling to y = -10 or lower, the bullet spawns particleInstance at its
 * position and attaches ParticleLifeDetector_mono to it. The bullet then destroys itself.
 */
using UnityEngine;

public class Test_BulletBehaviour : MonoBehaviour {

	public GameObject particleInstance;
	Transform m_transform;

	// Use this for initialization
	void Awake ()
	{
		m_transform = gameObject.transform;
	}

	void Update ()
	{
		checkBound();
	}

	void OnCollisionEnter(Collision collision) 
	{
		destroyBullet ();
	}

	void checkBound()
	{
		if (m_transform.position.y <= -10f) 
		{
			destroyBullet();
		}
	}

	void destroyBullet()
	{
		// particleInstance must be assigned. The "as" cast yields null if the clone is not a
		// GameObject.
		GameObject particleObject = Instantiate (particleInstance) as GameObject;
		particleObject.transform.position = m_transform.position;
		particleObject.AddComponent<ParticleLifeDetector_mono> ();
		Destroy (gameObject);
	}
}
