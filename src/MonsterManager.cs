/*
 * Parses monster definitions from XML into MonsterConfigItem objects keyed by monster id, and
 * answers prefab and config lookups from that map. It also holds the current boss state and boss
 * type, which are only stored and returned here and are not filled from the XML. initialize has to
 * run before any lookup; until then every lookup finds nothing and returns null or -1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// 怪物管理器。
/// </summary>
public class MonsterManager
{
    private MonsterManager()
    {
        m_configMap = new Dictionary<Int32, MonsterConfigItem>();
    }

    //static instance
    private static readonly MonsterManager c_instance;
    private static readonly byte[] c_staticLocker = new byte[0];
    static MonsterManager()
    {
        if (c_instance == null)
        {
            lock (c_staticLocker)
            {
                if (c_instance == null)
                {
                    c_instance = new MonsterManager();
                }
            }
        }
    }
    //static instance accessor
    public static MonsterManager instance
    {
        get
        {
            return c_instance;
        }
    }

    public void initialize(XmlDocument monsterDoc)
    {
        XmlNodeList nodes = monsterDoc.GetElementsByTagName("monster");

        foreach (XmlNode node in nodes)
        {
            // Each monster element needs id, prefabID, deadAction, deadParticle and scaleFactor
            // attributes. A missing one throws NullReferenceException at .Value, and a non-numeric
            // one makes XmlConvert throw FormatException.
            Int32 id = XmlConvert.ToInt32(node.Attributes["id"].Value);
            Int32 prefabID = XmlConvert.ToInt32(node.Attributes["prefabID"].Value);
            Int32 deadAction = XmlConvert.ToInt32(node.Attributes["deadAction"].Value);
            Int32 deadParticle = XmlConvert.ToInt32(node.Attributes["deadParticle"].Value);
            float scaleFactor = XmlConvert.ToSingle(node.Attributes["scaleFactor"].Value);
            MonsterConfigItem monsterCfg = new MonsterConfigItem(id, prefabID, deadAction, deadParticle, scaleFactor);

            // The appear, idle, hited and dead children are all required: SelectSingleNode returns
            // null for a missing one, and the following SelectNodes call then throws. A child with
            // no ani entries just gives an empty list.
            XmlNode subNode = node.SelectSingleNode("appear");
            foreach (XmlNode subSubNode in subNode.SelectNodes("ani"))
            {
                string name = subSubNode.Attributes["name"].Value;
                // float.Parse uses the invariant culture, like the XmlConvert calls above, so
                // values like "1.5" read the same on every system.
                float speed = float.Parse(subSubNode.Attributes["speed"].Value, CultureInfo.InvariantCulture);
                string sound = subSubNode.Attributes["sound"].Value;
                float delayTime = float.Parse(subSubNode.Attributes["delayTime"].Value, CultureInfo.InvariantCulture);

                MonsterConfigItem.AniCfg aniCfg = new MonsterConfigItem.AniCfg(name, speed, sound, delayTime);
                monsterCfg.m_appearList.Add(aniCfg);
            }

            subNode = node.SelectSingleNode("idle");
            foreach (XmlNode subSubNode in subNode.SelectNodes("ani"))
            {
                string name = subSubNode.Attributes["name"].Value;
                float speed = float.Parse(subSubNode.Attributes["speed"].Value, CultureInfo.InvariantCulture);
                string sound = subSubNode.Attributes["sound"].Value;
                float delayTime = float.Parse(subSubNode.Attributes["delayTime"].Value, CultureInfo.InvariantCulture);

                MonsterConfigItem.AniCfg aniCfg = new MonsterConfigItem.AniCfg(name, speed, sound, delayTime);
                monsterCfg.m_idleList.Add(aniCfg);
            }

            subNode = node.SelectSingleNode("hited");
            foreach (XmlNode subSubNode in subNode.SelectNodes("ani"))
            {
                string name = subSubNode.Attributes["name"].Value;
                float speed = float.Parse(subSubNode.Attributes["speed"].Value, CultureInfo.InvariantCulture);
                string sound = subSubNode.Attributes["sound"].Value;
                float delayTime = float.Parse(subSubNode.Attributes["delayTime"].Value, CultureInfo.InvariantCulture);

                MonsterConfigItem.AniCfg aniCfg = new MonsterConfigItem.AniCfg(name, speed, sound, delayTime);
                monsterCfg.m_hitedList.Add(aniCfg);
            }

            subNode = node.SelectSingleNode("dead");
            foreach (XmlNode subSubNode in subNode.SelectNodes("ani"))
            {
                string name = subSubNode.Attributes["name"].Value;
                float speed = float.Parse(subSubNode.Attributes["speed"].Value, CultureInfo.InvariantCulture);
                string sound = subSubNode.Attributes["sound"].Value;
                float delayTime = float.Parse(subSubNode.Attributes["delayTime"].Value, CultureInfo.InvariantCulture);

                MonsterConfigItem.AniCfg aniCfg = new MonsterConfigItem.AniCfg(name, speed, sound, delayTime);
                monsterCfg.m_deadList.Add(aniCfg);
            }

            // trans elements are optional, and each adds one transition keyed by src followed by
            // des. A repeated src and des pair makes Dictionary.Add throw ArgumentException.
            foreach (XmlNode subNodeItem in node.SelectNodes("trans"))
            {
                string src = subNodeItem.Attributes["src"].Value;
                string des = subNodeItem.Attributes["des"].Value;
                string ani = subNodeItem.Attributes["ani"].Value;

                MonsterConfigItem.TransCfg transCfg = new MonsterConfigItem.TransCfg(src, des, ani);
                monsterCfg.m_transCfgMap.Add(src + des, transCfg);
            }

            // A repeated monster id throws ArgumentException here, before that monster is stored.
            // Calling initialize a second time with the same document therefore throws on its
            // first id.
            m_configMap.Add(id, monsterCfg);
        }
    }

    public int getPrefabID(int monsterID)
    {
        // Returns -1 for an unknown id, so callers must check for it before using the result as a
        // prefab id.
        MonsterConfigItem item = getMonsterConfig(monsterID);
        if (item != null)
            return item.prefabID;
        else
            return -1;
    }


    public MonsterConfigItem getMonsterConfig(int monsterID)
    {
        MonsterConfigItem item = null;
        // TryGetValue leaves item null when the id is absent, so the method returns null instead
        // of throwing.
        m_configMap.TryGetValue(monsterID, out item);
        return item;
    }

    public Boolean IsBoss(Int32 monsterType)
    {
        // Any type number of 100 or more counts as a boss: 99 is not a boss, while 100 and 250
        // are. The check does not consult the loaded configs.
        return monsterType >= 100 ? true : false;
    }

    public BossState_E BossState
    {
        get
        {
            return m_bossState;
        }
        set
        {
            m_bossState = value;
        }
    }
    public MonsterType BossType
    {
        get
        {
            return m_bossType;
        }
        set
        {
            m_bossType = value;
        }
    }

    private Dictionary<Int32, MonsterConfigItem> m_configMap;
    BossState_E m_bossState;
    MonsterType m_bossType;
}
