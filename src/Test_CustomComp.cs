/*
 * Turns its object about the world up axis each frame, scaled by frame time.
 */
using UnityEngine;

public class Test_CustomComp : MonoBehaviour
{
	void Update ()
	{
		gameObject.transform.RotateAround (UnityEngine.Vector3.up, Time.deltaTime);			
	}    
}
