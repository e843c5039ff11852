/*
 * Scrolls one digit sprite vertically with a TweenPosition, moving one movingStep per unit of
 * change. While a scroll is running it keeps only the latest new value for later.
 */
using UnityEngine;

public class ScrollNumBehaviour : MonoBehaviour {
	public float movingStep = 19;
	public float scrollSpeed = 180;
	
	private int m_furtherNum;
	private bool m_furtherNumSet;
	
	private int m_currentNum;
	private TweenPosition m_tweenPosition;
	
	void Awake () {
		m_currentNum = 0;
		
		m_tweenPosition = gameObject.AddComponent<TweenPosition>();
		m_tweenPosition.method = UITweener.Method.BounceIn;
		m_tweenPosition.enabled = false;
		m_tweenPosition.onFinishedAndDisabled = this.scrollFinished;
		
		m_furtherNumSet = false;
	}
	
	public int currentNum {
		set {
			if (m_tweenPosition.enabled) {
				m_furtherNumSet = true;
				m_furtherNum = value;
			} else if (m_currentNum != value) {
				// Distance and duration grow with the change. Going from 3 to 7 with a step of 19
				// moves the sprite up 76 units over 76 / 180 ≈ 0.42 s, and a decrease gives a
				// negative distance. m_currentNum is updated as soon as the tween starts.
				float d = (value - m_currentNum) * movingStep;
				Vector3 v = gameObject.transform.localPosition;
				m_tweenPosition.from = v;
				m_tweenPosition.to = new Vector3(v.x, v.y + d, v.z);
				m_tweenPosition.duration = Mathf.Abs(d / scrollSpeed);
				m_tweenPosition.Reset();
				m_tweenPosition.Play(true);
				m_currentNum = value;
			}
		}
	}
	
	void scrollFinished(UITweener tweener) {
		// Applies the last value set during the scroll, which starts a new scroll if it differs.
		if (m_furtherNumSet) {
			m_furtherNumSet = false;
			currentNum = m_furtherNum;
		}
	}
}
