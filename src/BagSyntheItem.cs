/*
 * Holds one synthesis recipe: the materials it consumes, the single material it yields and the
 * materials handed back when it fails, together with an id and a type. All values are set once in
 * the constructor and read through get-only properties.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagSyntheItem
{
	private int m_id;
	private int m_type;
	//合成材料
	private List<SyntheMaterial> m_materials;
	//合成结果
	private SyntheMaterial m_result;
	//失败退还材料
	private List<SyntheMaterial> m_reclaimMatsWhenFailed;
	
	public  BagSyntheItem(int argId, int argType, List<SyntheMaterial> argMaterials, SyntheMaterial argResult, List<SyntheMaterial> argReclaimMatsWhenFailed){
		m_id = argId;
		m_type = argType;
		m_materials = argMaterials;
		m_result = argResult;
		m_reclaimMatsWhenFailed = argReclaimMatsWhenFailed;
	}
	
	//获得合成结果
	public SyntheMaterial syntheResult{
		get {
			return m_result;
		}
	}
	
	//获得合成用料
	public List<SyntheMaterial> materials{
		get {
			return m_materials;
		}
	}
	
	//失败退还的材料
	public List<SyntheMaterial> reclaimMatsWhenFailed{
		get {
			return m_reclaimMatsWhenFailed;
		}
	}
	
	public int id{
		get {
			return m_id;
		}
	}
	
	public int type{
		get {
			return m_type;
		}
	}
}
