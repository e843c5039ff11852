/*
 * Holds five UI atlases assigned in the inspector. On Awake it registers itself as
 * GameKernalObjects.s_gres.
 */
using UnityEngine;

public class Gres : MonoBehaviour {
	
	public UIAtlas m_bottomAtlas;
	public UIAtlas m_topAtlas;
	
	public UIAtlas m_leftAtlas;
	public UIAtlas m_rightAtlas;
	
	public UIAtlas m_loadingAtlas;
	
	void Awake() {
		GameKernalObjects.s_gres = this;
	}
}
