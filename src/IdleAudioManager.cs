/*
 * Plays an idle sound from a randomly chosen registered monster every three seconds, unless
 * LoadHandselGame.s_IsEnable is set. Other code adds and removes the monsters. The class is not a
 * MonoBehaviour, so the timer only advances when something calls Update. Init and Reset both
 * restart the countdown.
 */
using UnityEngine;
using System.Collections.Generic;

// 怪物空置时播放闲置音效管理器
public class IdleAudioManager {
	/// <summary>
	/// Seconds between idle sounds; with a deltaTime of 0.02, about 150 Update calls reach it.
	/// </summary>
	private const float		GAPS_TIME = 3.0f;
	
	private List<GameObject>m_curMonsterList;
	private float			m_runTime;
	
	private static readonly IdleAudioManager s_instance;		// 静态成员变量
	private static readonly byte[] c_staticLocker = new byte[0];

	private IdleAudioManager() {
		m_curMonsterList = new List<GameObject>();
	}
	
	static IdleAudioManager() {
		if (null == s_instance) {
			lock (c_staticLocker) {
				if (null == s_instance) {
					s_instance = new IdleAudioManager();
				}
			}
		}
	}
	
	public static IdleAudioManager instance { get { return s_instance; } }

	// 初始化
	public void Init() {
		m_runTime = 0.0f;
	}
	
	// 添加怪物
	public void AddMonster(GameObject monster) {
		m_curMonsterList.Add(monster);
	}
	
	// 删除怪物
	public void RemoveMonster(GameObject monster) {
		m_curMonsterList.Remove(monster);
	}
	
	// 刷新
	public void Reset() {
		m_runTime = 0.0f;
	}
	
	public void Update() {
		m_runTime += Time.deltaTime;
		if (m_runTime >= GAPS_TIME) {
			// The timer goes back to zero rather than dropping by 3, so any time past the
			// threshold is lost. It restarts even when the sound is suppressed.
			m_runTime = 0.0f;
			if (!LoadHandselGame.s_IsEnable) {
				randPlayAudio();
			}
		}
	}
	
	// 随机播放怪物说话
	private void randPlayAudio() {
		if (m_curMonsterList.Count > 0) {
			// The int Random.Range excludes its upper bound, so posID is a valid index; three
			// monsters give 0, 1 or 2.
			int posID = UnityEngine.Random.Range(0, m_curMonsterList.Count);
			// In Unity a destroyed GameObject compares equal to null, so a slot whose object is
			// gone is skipped and nothing plays this round.
			if (null != m_curMonsterList[posID]) {
				Com.Assert(null != m_curMonsterList[posID], "null");
				MonsterBaseBehaviour_mono monster = m_curMonsterList[posID].GetComponent<MonsterBaseBehaviour_mono>();
				Com.Assert(null != monster, "monster == null");
				// posID is reused to pick one entry of this monster's idle list; that entry's
				// sound and delay go to AudioManager.
				posID = UnityEngine.Random.Range(0, monster.configItem.m_idleList.Count);
				Com.Assert(posID < monster.configItem.m_idleList.Count,"rand error.");
				AudioManager.instance.PlayAudio(monster.configItem.m_idleList[posID].m_sound,
										monster.configItem.m_idleList[posID].m_delayTime);
			}
		}
	}
}
