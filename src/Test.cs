/*
 * Hooks three logging delegates onto the ButtonBaseBehaviour_mono on the same object. Each one
 * logs its event name when called.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	void Start()
	{
		// That component must already be on this object, or the assignments below fail on a null
		// reference.
		ButtonBaseBehaviour_mono button = gameObject.GetComponent<ButtonBaseBehaviour_mono>();
		button.hoverOut = delegate (GameObject target)
		{
			Debug.Log("hoverOut");
		};
		button.hoverOver = delegate (GameObject target)
		{
			Debug.Log("hoverOver");
		};
		button.clickHander = delegate (GameObject target)
		{
			Debug.Log("clickHander");
		};
	}
}
