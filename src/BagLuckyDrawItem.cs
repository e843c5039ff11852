/*
 * Holds one lucky-draw entry that BagLuckyDrawManager builds from an XML Item node, and hands it
 * back through get-only properties. The lists and cost are stored by reference, so any change a
 * caller makes to them shows through the properties.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagLuckyDrawItem
{
	private int m_id;
	private int m_type;
	private List<SyntheMaterial> m_materials;
	private List<SyntheMaterial> m_resultList;
	private SyntheMaterial m_cost;
	
	public BagLuckyDrawItem(int id, int type, List<SyntheMaterial> materials, List<SyntheMaterial> resultList, SyntheMaterial cost){
		m_id = id;
		m_type = type;
		m_materials = materials;
		m_resultList = resultList;
		m_cost = cost;
	}
	
	public int id{
		get {
			return m_id;
		}
	}
	
	//材料列表
	public List<SyntheMaterial> materials{
		get {
			return m_materials;
		}	
	}
	
	//合成结果
	public List<SyntheMaterial> results{
		get {
			return m_resultList;
		}
	}
	
	//扫荡费用
	public SyntheMaterial cost{
		get {
			return m_cost;
		}
	}
	
	public int type{
		get {
			return m_type;
		}
	}
}
