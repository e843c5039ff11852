/*
 * Starts a looping idle animation picked at random from the monster config.
 */
using UnityEngine;

public class HandselMonster_mono : MonoBehaviour {

	private enum State_E:int{
		NONE = 0,
		IDLE,
		JACLPORT,
	}

	MonsterConfigItem m_cfg;
	State_E m_state = State_E.NONE;
	public void Init(MonsterConfigItem cfg){
		m_cfg = cfg;
		m_state = State_E.IDLE;
		// With an empty list it logs and returns, still IDLE with no animation; otherwise the
		// index runs from 0 to Count-1.
		if (m_cfg.m_idleList.Count <=0){
			Debug.LogError("error");
			return;
		}
		int i = Random.Range(0, m_cfg.m_idleList.Count);
		string name = m_cfg.m_idleList[i].m_name;
		animation[name].wrapMode = WrapMode.Loop;
		gameObject.animation.Play(name);
	}

	// Update is called once per frame
	void Update () {
		if(m_state == State_E.NONE){
			return;
		}
	}
}
