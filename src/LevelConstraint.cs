/*
 * Loads level rules and experience thresholds from two XML documents and answers level questions
 * from them. initliaze must run first. It appends one LevelConstraintConfig per Item of the first
 * document, in document order, and builds a threshold list whose index is the level: level 0 is
 * fixed at 0 experience, followed by each Item's expr value. The lookup methods scan these lists
 * in order, so both documents must list their items in ascending order.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// 等级约束。
/// </summary>
internal class LevelConstraint
{
	private LevelConstraint()
	{
		m_configList = new ArrayList();
		m_levelExpList = new ArrayList();
	}
	
	//static instance
	private static readonly LevelConstraint c_instance;
	private static readonly byte[] c_staticLocker = new byte[0];
	static LevelConstraint()
	{
		if (c_instance == null) {
			lock (c_staticLocker) {
				if (c_instance == null) {
					c_instance = new LevelConstraint();
				}
			}
		}
	}
	//static instance accessor
	public static LevelConstraint instance
	{
		get
		{
			return c_instance;
		}
	}
	
	public void initliaze(XmlDocument doc, XmlDocument levelExpDoc)
	{
		XmlNodeList nodes = doc.GetElementsByTagName("Item");
		foreach (XmlNode node in nodes) {
			// A missing attribute makes the indexer return null and .Value throw
			// NullReferenceException, and a non-numeric value makes XmlConvert throw
			// FormatException. Either way, loading stops with the earlier items already added.
			uint topLevel = XmlConvert.ToUInt32(node.Attributes["topLevel"].Value);
			int topLaucher = XmlConvert.ToInt32(node.Attributes["topLauncher"].Value);
			int launcherEffect = XmlConvert.ToInt32(node.Attributes["launcherEffect"].Value);
			int synthFormulas = XmlConvert.ToInt32(node.Attributes["synthFormulas"].Value);
			string description = node.Attributes["description"].Value;
			m_configList.Add(new LevelConstraintConfig(topLevel, topLaucher, launcherEffect, synthFormulas, description));
		}
		
		// Seeding 0 makes index equal level. A second call to initliaze appends another copy to
		// both lists.
		m_levelExpList.Add(0);
		nodes = levelExpDoc.GetElementsByTagName("Item");
		foreach (XmlNode node in nodes) {
			m_levelExpList.Add(XmlConvert.ToInt32(node.Attributes["expr"].Value));
		}
	}
	
	public LevelConstraintConfig getConstaint(uint gameLevel)
	{
		foreach (LevelConstraintConfig item in m_configList) {
			// Returns the first config whose topLevel is at least gameLevel. With topLevels 10 and
			// 20, level 15 gets the second config and level 25 gets null.
			if (gameLevel <= item.topLevel) {
				return item;
			}
		}
		return null;
	}
	
	public int getLevelByExp(int exp)
	{
		// Walks down from the top threshold. With thresholds 0, 100 and 250, exp 120 gives level 1
		// and exp 300 gives level 2. Negative exp matches nothing and falls through to 0.
		for (int i = m_levelExpList.Count - 1; i >= 0; i--) {
			if (exp >= (int)(m_levelExpList[i])) {
				return i;
			}
		}
		return 0;
	}
	public float getPercentOfThisLevel(int exp, out bool lastLevel)
	{
		lastLevel = false;
		int maxLevelIndex = m_levelExpList.Count-1;
		for (int i = maxLevelIndex; i >= 0; i--) {
			int curLevelExp = (int)(m_levelExpList[i]);
			if (exp >= curLevelExp) {
				// The highest level has no next threshold, so progress is reported as full and
				// lastLevel is set.
				if (i == maxLevelIndex) {
					lastLevel = true;
					return 1.0f;
				} else {
					// Computes the fraction of the way to the next threshold: exp 120 between 100
					// and 250 gives 20 / 150 = 0.133. Two equal neighbouring thresholds give a
					// float division by zero, which yields infinity or NaN instead of throwing.
					return (exp - curLevelExp) * 1.0f / ((int)(m_levelExpList[i + 1]) - curLevelExp);
				}
			}
		}
		return 0;
	}
	
	public int getExpDiffToNextLevel(int exp, out bool lastLevel)
	{
		lastLevel = false;
		int maxLevelIndex = m_levelExpList.Count-1;
		for (int i = maxLevelIndex; i >= 0; i--) {
			int curLevelExp = (int)(m_levelExpList[i]);
			if (exp >= curLevelExp) {
				if (i == maxLevelIndex) {
					lastLevel = true;
					return 0;
				} else {
					// Returns the experience still needed: 250 - 120 = 130 for the example above,
					// and 0 at the top level.
					return (int)(m_levelExpList[i + 1]) - exp;
				}
			}
		}
		return 0;
	}
	
	private ArrayList m_configList;
	private ArrayList m_levelExpList;
}

/// <summary>
/// An immutable record of one Item row; its readonly fields are set only in the constructor.
/// </summary>
public class LevelConstraintConfig
{
	public LevelConstraintConfig(uint varTopLevel, int varTopLauncher, int varLauncherEffect, int varSynthFormulas, string varDescription)
	{
		m_topLevel = varTopLevel;
		m_topLauncher = varTopLauncher;
		m_launcherEffect = varLauncherEffect;
		m_synthFormulas = varSynthFormulas;
		m_description = varDescription;
	}
	
	public uint topLevel {
		get {
			return m_topLevel;
		}
	}
	
	public int topLauncher {
		get {
			return m_topLauncher;
		}
	}
	
	public bool launcherEffectEnabled(int effect)
	{
		// effect is tested as a bit mask: a stored value of 6 with effect 4 gives true, and with
		// effect 1 gives false.
		return 0 != (m_launcherEffect & effect);
	}
	
	public int synthFormula {
		get {
			return m_synthFormulas;
		}
	}
	
	public string description {
		get {
			return m_description;
		}
	}
	
	private readonly uint m_topLevel;
	private readonly int m_topLauncher;
	private readonly int m_launcherEffect;
	private readonly int m_synthFormulas;
	private readonly string m_description;
}
