/*
 * Spins this object with an AUITweener when a button is pressed. Each progress factor is mapped to
 * a Z rotation between 0 and 1080 degrees, while Y stays fixed at 180. Update drives all tweens
 * through the static AUITweener.Update.
 */
using UnityEngine;

public class Test_btnFadingAction_mono : MonoBehaviour {

	private AUITweener m_tweenRotation;
	private float m_angleFrom = 0;
	private float m_angleTo = 1080;

	// Use this for initialization
	void Awake () {
		m_tweenRotation = new AUITweener (5);
		m_tweenRotation.onProgress = _onProgress;
		m_tweenRotation.method = AUITweener.TweenMethod.EaseInOut;
	}

	void OnGUI()
	{
		if (GUI.Button (new Rect (100, 100, 50, 50), "Rotation")) {
			m_tweenRotation.StartTween();
		}
	}
	
	// Update is called once per frame
	void Update () {
		AUITweener.Update(Time.deltaTime);
	}

	private void _onProgress(float factor)
	 {
		// Only the span is used, so a factor of 0.5 gives a Z angle of 540 degrees. m_angleFrom is
		// not added as an offset.
		float angle = m_angleTo - m_angleFrom;
		gameObject.transform.localEulerAngles = new Vector3 (0, 180, angle * factor);
	}
}
