/*
 * Loads the smelter synthesis configuration from an XML document into two static maps: categories
 * by id and items by id. Each "category" element supplies layout values (positions, scale, offsets
 * and a scale factor) that are parsed into a SyntheSmelterCategory. Each of its child "item"
 * elements becomes a SyntheSmelterItem, stored both in that category's list and in the global item
 * map. Every item parses a formula string into SyntheSmelterElement id/count pairs, and a
 * three-part synthetic string into result fields. Lookups log an error and return null or an empty
 * string when an id is missing.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


public class SyntheSmelterItemsManager {
	
	/// <summary>
	/// Both maps are static and never cleared, so a second Initialize that contains any id already
	/// loaded throws from Add.
	/// </summary>
	static Dictionary<int, SyntheSmelterCategory> s_syntheSmelterCatMap = new Dictionary<int, SyntheSmelterCategory>();
	static Dictionary<int, SyntheSmelterItem> s_syntheItemMap = new Dictionary<int, SyntheSmelterItem> ();

	public static void Initialize(XmlDocument doc)
	{
		parse (doc);
	}
	
	public static SyntheSmelterCategory GetCategory(int id)
	{
		SyntheSmelterCategory cat = null;
		
		// Logs an error and returns null for an unknown id, so callers must check for null.
		if (!s_syntheSmelterCatMap.TryGetValue (id, out cat))
		{
			Debug.LogError("GetCategory Error.");
		}	
		
		return cat;
	}
	
	public static SyntheSmelterItem GetItemById(int id)
	{
		SyntheSmelterItem item = null;
		
		if (!s_syntheItemMap.TryGetValue (id, out item))
		{
			Debug.LogError("not contain key: " + id);	
		}
		
		return item;
	}
	
	public static string GetItemNameById(int id)
	{
		SyntheSmelterItem item;
		
		if (!s_syntheItemMap.TryGetValue (id, out item))
		{
			Debug.LogError("not contain key: " + id);	
			return string.Empty;
		}
		
		return item.Name;
	}
	
	public static string GetItemSpriteNameById(int id)
	{
		SyntheSmelterItem item;
		
		if (!s_syntheItemMap.TryGetValue (id, out item))
		{
			Debug.LogError("not contain key: " + id);	
			return string.Empty;
		}
		
		return item.SpriteName;
		
	}
			
    private static void parse(XmlDocument doc) {
		Com.Assert (doc != null, "doc == null (SyntheSmelterItemsManager)");
		
		XmlNodeList nodeList = doc.GetElementsByTagName ("category");
		
		foreach (XmlNode node in nodeList) {


			// int.Parse throws on an id that is not an integer, and any missing attribute below
			// throws when .Value is read on null.
			int catId = int.Parse (node.Attributes ["id"].Value);
			
			string catName = node.Attributes ["name"].Value;
			
			string catCatPos = node.Attributes ["categoryPos"].Value;
			string catPosStr = node.Attributes ["itemStartPos"].Value;
			string catScaleStr = node.Attributes ["originScale"].Value;
			string catXoffsetStr = node.Attributes ["xoffset"].Value;
			string catYoffsetStr = node.Attributes ["yoffset"].Value;
			string scaleFactorStr = node.Attributes ["scaleFactor"].Value;

			// The arguments map categoryPos to the constructor's originPos, itemStartPos to
			// itemStartPos, and originScale to originScale.
			SyntheSmelterCategory cate = new SyntheSmelterCategory(catId, catName, catCatPos,  catPosStr, catScaleStr, catXoffsetStr, catYoffsetStr, scaleFactorStr);

			// SelectNodes("item") takes only the direct "item" children of this category.
			XmlNodeList itemNodeList = node.SelectNodes("item");
			foreach (XmlNode itemNode in itemNodeList)
			{
				XmlAttributeCollection col =   itemNode.Attributes;
								
				int id = XmlConvert.ToInt32(col["id"].Value);	

				string name = col["name"].Value;
				string spriteName = col["spriteName"].Value;
				string formula = col["formula"].Value;
				string synthetic = col["synthetic"].Value;

				SyntheSmelterItem item = new SyntheSmelterItem(id, name, spriteName, formula, synthetic);
					
				//add synthesized item to item list
				cate.AddItem(item);
				//add to global item map
				s_syntheItemMap.Add(id, item);
			}
			
			// A category is registered only after all its items parse. If one item throws, the
			// items added before it stay in the item map without their category.
			s_syntheSmelterCatMap.Add(catId, cate);
		}

    }
}


public class SyntheSmelterCategory {
	int m_id;
	string m_name;
	List<SyntheSmelterItem> m_itemsList;
	
	Vector3 m_originScale;
	Vector3 m_originPos;
	Vector3 m_itemStartPos;
	
	float m_xoffset;
	float m_yoffset;
	
	float m_scaleFactor;
		
	public SyntheSmelterCategory(int id, string name, string originPos, string itemStartPos, string originScale, string xoffset,string yoffset, string scaleFactor)
	{
		m_itemsList = new List<SyntheSmelterItem>();
		
		m_id = id;
		m_name = name;
		
		// A failed TryParse sets the field to 0 and only logs an error, so construction goes on
		// with that value.
		if (!float.TryParse (xoffset, NumberStyles.Float, CultureInfo.InvariantCulture, out m_xoffset)) {
			Debug.LogError("TryParse error");	
		}
		
		
		if (!float.TryParse (yoffset, NumberStyles.Float, CultureInfo.InvariantCulture, out m_yoffset)) {
			Debug.LogError("TryParse error");	
		}
		
		
		if (!float.TryParse (scaleFactor, NumberStyles.Float, CultureInfo.InvariantCulture, out m_scaleFactor)) {
			Debug.LogError("TryParse error");	
		}
		
		
		// Vector parse failures are also only logged; construction continues either way.
		if (!UnityUtils.ParseVector3(originPos, out m_originPos))
		{
			Debug.LogError("ParseVector3 error");	
		}
		
		if (!UnityUtils.ParseVector3(itemStartPos, out m_itemStartPos))
		{
			Debug.LogError("ParseVector3 error");	
		}

		if (!UnityUtils.ParseVector3(originScale, out m_originScale))
		{
			Debug.LogError("ParseVector3 error");	
		}
	}
	
	public List<SyntheSmelterItem> GetItems()
	{
		return m_itemsList;
	}
	
	public void AddItem(SyntheSmelterItem item)
	{
		m_itemsList.Add(item);
	}
	
	
	public Vector3 OriginPos{
		get{return m_originPos;}
	}
	
	public Vector3 ItemStartPos
	{
		get{return m_itemStartPos;}
	}
	
	public Vector3 OriginScale{
		get{return m_originScale;}
	}
	
	public float ScaleFactor{
		get{return m_scaleFactor;}
	}
	
	public float Xoffset{
		get{return m_xoffset;}
	}
	
	public float Yoffset{
		get{return m_yoffset;}
	}
	
	public int Id{
		get{return m_id;}
	}
	
	public string Name{
		get{return m_name;}
	}
	
}

public class SyntheSmelterItem
{
	int m_formulaId;
	
	string m_name;
	string m_spriteName;
	
	int m_syntheticIsProp;
	int m_syntheticId;
	int m_syntheticNum;
	
	List<SyntheSmelterElement> m_elementsList;
	
	public SyntheSmelterItem(int id, string name, string spriteName, string formula, string synthetic)
	{	
		// The XML item id is stored as the formula id.
		m_formulaId = id;
		m_name = name;
		m_spriteName = spriteName;
		
		m_elementsList = new List<SyntheSmelterElement>();
		
		praseFormula(formula);
		praseSynthetic(synthetic);
	}
	
	public List<SyntheSmelterElement> GetElements()
	{
		return m_elementsList;
	}

	public int FormulaId{
		get{return m_formulaId;}
	}	
	
	public string Name
	{
		get{return m_name;}
	}
	
	public string SpriteName
	{
		get{return m_spriteName;}
	}
	
	public int SyntheticID{
		get{return m_syntheticId;}
	}	
	
	public int SyntheticIsProp{
		get{return m_syntheticIsProp;}
	}
		
	public int SyntheticNum{
		get{return m_syntheticNum;}
	}	
	
	private void praseFormula(string formula)
	{	
		
		// A null or empty formula leaves the element list empty.
		if(formula == null){
			return;
		}
		
		if(formula == string.Empty){
			return;
		}
		
		// For example, "101:2,102:1" yields the elements (101, 2) and (102, 1). An entry such as
		// "103" or "x:1" is logged and skipped, and the rest are kept.
		string[] elements = formula.Split (',');
		
		for (int i = 0; i < elements.Length; i++)
		{
			string[] ele = elements [i].Split (':');
			
			if (ele.Length != 2)
			{
				Debug.LogError("config error : " + elements[i]);	
				continue;
			}

			int id = 0;
			int count = 0;
			if (!int.TryParse(ele [0], out id))
			{
				Debug.LogError("config error : " + ele[0]);	
				continue;
			}
						
			if (!int.TryParse(ele [1], out count))
			{
				Debug.LogError("config error : " + ele[1]);	
				continue;
			}
			
			m_elementsList.Add(new SyntheSmelterElement(id, count));
		}
	}
	
	private void praseSynthetic(String synthetic)
	{
		// Expects exactly three colon-separated integers; for example, "1:2005:3" gives
		// SyntheticIsProp 1, SyntheticID 2005 and SyntheticNum 3.
		string[] p = synthetic.Split (':');
		
		if (p.Length != 3)
		{
			Debug.LogError("config error : " + synthetic);	
			return;
		}
		
		// At the first failed parse the method logs and returns. TryParse sets that field to 0,
		// and the fields after it keep their default of 0.
		if (!int.TryParse(p[0], out m_syntheticIsProp))
		{
			Debug.LogError("config error : " + p[0]);	
			return;
		}
		
		if (!int.TryParse(p[1], out m_syntheticId))
		{
			Debug.LogError("config error : " + p[1]);	
			return;
		}
		
		if (!int.TryParse(p[2], out m_syntheticNum))
		{
			Debug.LogError("config error : " + p[2]);	
			return;
		}

	}//end parseSynthetic
	
}


public class SyntheSmelterElement
{
	int m_id;
	int m_count;
	
	public SyntheSmelterElement(int id, int count)
	{
		
		m_id = id;
		m_count = count;
	}
	
	public int Id{
		get{return m_id;}
	}
	
	public int Count{
		get{return m_count;}
	}	
}
