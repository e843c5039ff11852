/*
 * Builds a three-level lookup tree of configuration. An object holds themes by id, each theme
 * carries a model prefab id and holds styles by id, and each style carries a material id. Adding
 * an id that already exists keeps the first entry. A lookup of a missing id at any level returns
 * null.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class GameObjectConfigItem
{
	public int id;
	
	private Dictionary<int, ThemeConfigItem> m_themeMap;
	
	public GameObjectConfigItem(int id)
	{
		this.id = id;
		
		m_themeMap = new Dictionary<int, ThemeConfigItem>();
	}
	
	public void addTheme(int themeID, ThemeConfigItem themeItem)
	{
		if(!m_themeMap.ContainsKey(themeID))
		{
			m_themeMap.Add(themeID, themeItem);
		}
	}
	
	public ThemeConfigItem getTheme(int themeID)
	{
		ThemeConfigItem item = null;
		m_themeMap.TryGetValue(themeID, out item);
		return item;
	}
	
	/// <summary>
	/// Chains the two lookups. For example, getStyle(2, 5) returns null when theme 2 is absent,
	/// without touching any style map. It also returns null when theme 2 exists but has no style 5.
	/// </summary>
	public StyleConfigItem getStyle(int themeID, int styleID)
	{
		StyleConfigItem style = null;
		
		ThemeConfigItem theme = getTheme(themeID);
		if(theme != null)
		{
			style = theme.getStyle(styleID);
		}
		
		return style;
	}
}

public class ThemeConfigItem
{ 
	public int id;
	
	public int modelPrefabID;
	
	private Dictionary<int, StyleConfigItem> m_styleMap;
	
	public ThemeConfigItem(int id, int modelPrefabID)
	{
		this.id = id;
		this.modelPrefabID = modelPrefabID;
		
		m_styleMap = new Dictionary<int, StyleConfigItem>();
	}
	
	public void addStyle(int styleID, StyleConfigItem styleItem)
	{
		if(!m_styleMap.ContainsKey(styleID))
		{
			m_styleMap.Add(styleID, styleItem);
		}
	}
	
	public StyleConfigItem getStyle(int styleID)
	{
		StyleConfigItem item = null;
		m_styleMap.TryGetValue(styleID, out item);
		return item;
	}
}

public class StyleConfigItem
{ 
	public int id;
	
	public int materialID;
	
	public StyleConfigItem(int id, int materialID)
	{
		this.id = id;
		this.materialID = materialID;
	}
}
