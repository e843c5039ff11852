/*
 * Turns this object to face the main camera every frame, when one exists.
 */
using UnityEngine;

public class AllwayLookAtCam_mono : MonoBehaviour {
	
	void Update () {
		if( Camera.mainCamera!=null )
		{
			transform.LookAt(Camera.mainCamera.transform.position);
		}
	}
}
