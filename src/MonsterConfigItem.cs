/*
 * Holds one monster's settings as parsed by MonsterManager.initialize: its ids, dead action and
 * particle, a scale, four animation lists and a transition table. The constructor creates every
 * collection empty so the loader can append to them directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物配置项包。
/// </summary>
public class MonsterConfigItem
{
    public MonsterConfigItem(Int32 id, Int32 prefabID, Int32 deadAction, Int32 deadParticle, float scaleFactor)
    {
        this.id = id;
        this.prefabID = prefabID;
        this.deadAction = deadAction;
        this.deadParticle = deadParticle;
        // A single XML scale value becomes a uniform Vector3, so 1.5 gives (1.5, 1.5, 1.5).
        this.scaleFactor = new Vector3(scaleFactor, scaleFactor, scaleFactor);

        m_appearList = new List<AniCfg>();
        m_idleList = new List<AniCfg>();
        m_hitedList = new List<AniCfg>();
        m_deadList = new List<AniCfg>();
        m_transCfgMap = new Dictionary<string, TransCfg>();
    }

    public Int32 id;
    public Int32 prefabID;
    public Int32 deadAction;
    public Int32 deadParticle;
    public Vector3 scaleFactor;
    /// <summary>
    /// Each list keeps its animations in XML order, as the loader adds them.
    /// </summary>
    public List<AniCfg> m_appearList;
    public List<AniCfg> m_idleList;
    public List<AniCfg> m_hitedList;
    public List<AniCfg> m_deadList;
    /// <summary>
    /// Keys join src and des with no separator, so src "idle" and des "dead" give "idledead", and a
    /// lookup must build its key the same way.
    /// </summary>
    public Dictionary<string, TransCfg> m_transCfgMap;

    public class AniCfg
    {
        public AniCfg(string name, float speed, string sound, float delayTime)
        {
            m_name = name;
            m_speed = speed;
            m_sound = sound;
            m_delayTime = delayTime;
        }
        public float m_speed;
        public string m_name;
        public string m_sound;
        public float m_delayTime;
    }

    public class TransCfg
    {
        public TransCfg(string src, string des, string aniName)
        {
            m_src = src;
            m_des = des;
            m_aniName = aniName;
        }
        public string m_src;
        public string m_des;
        public string m_aniName;
    }
}
