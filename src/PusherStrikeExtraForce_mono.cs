using UnityEngine;

public class PusherStrikeExtraForce_mono : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision collision)
	{
		// Pushes coins on layer 11 sideways along +X when they touch the arm.
		int layer = collision.gameObject.layer;
		//铜板.
		if(layer == GameResourceDef.Layer_coins)
		{
			collision.gameObject.rigidbody.AddForce(new Vector3(50, 0, 0));
		}
	}
}
