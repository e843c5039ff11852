/*
 * Shows an unsigned number across the digit behaviours, one decimal digit per sprite, padded on
 * the left with zeros.
 */
using UnityEngine;

public class ScrollNumGroupBehaviour : MonoBehaviour {
	public int maxLen;
	public ScrollNumBehaviour[] scrollNumBehaviours;
	
	private ulong m_currentValue;
	
	
	void Awake () {
		m_currentValue = 0;
	}
	
	public ulong currentValue {
		set {
			if (m_currentValue != value) {
				string strvalue = value+"";
				
				// For maxLen 5 and value 42, x is 3 and the digits become 0, 0, 0, 4, 2. A longer
				// number makes x negative, so only its last maxLen digits are shown.
				int x = maxLen - strvalue.Length;
				
				for (int i = 0; i < maxLen; ++i) {
					if (i < x) {
						scrollNumBehaviours[i].currentNum = 0;
					}else {
						scrollNumBehaviours[i].currentNum = int.Parse(strvalue[i - x] + "");
					}
				}
				
				m_currentValue = value;
			}
		}
	}
}
