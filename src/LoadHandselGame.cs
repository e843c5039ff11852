/*
 * Singleton that switches between the main scene and the handsel bonus scene. StartHandselGame
 * hides the main scene and instantiates the handsel prefab with its behaviour and GUI components.
 * If the prefab is not loaded, it starts a batch load whose batchComplete calls StartHandselGame
 * again. ExitHandselGame restores the main scene, refreshes the coin and handsel displays and
 * tells the server the jackpot is finished. Static fields hold a jackpot list filled by
 * InsertJackpot and consumed by SetCurJackpot.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadHandselGame : IBatchResourceLoadSubscriber
{	
	GameObject m_handselGame = null;
	GameObject m_lightGroup = null;
	GameObject m_assetBatchLoader = null;
	
	public static int s_curID = 0;
	static List<int> s_idList = new List<int>();
	public static uint s_curBonus = 0;
	static List<uint> s_handselBonusList= new List<uint>();
	public static bool s_IsEnable = false;
	public static int[] s_handselCfg;

	/// <summary>
	/// Inserts at the front, and SetCurJackpot reads the front, so the newest jackpot is used
	/// first: inserting A then B yields B, then A.
	/// </summary>
	public static void InsertJackpot(int id, uint bonus){
		s_idList.Insert(0, id);
		s_handselBonusList.Insert(0, bonus);
	}

	/// <summary>
	/// Standalone mode uses a fixed id 0 and bonus 10000 without touching the lists. Otherwise an
	/// entry must already have been inserted, since an empty list throws on index 0.
	/// </summary>
	public static void SetCurJackpot(){
		if(Com.isStandaloneEnabled){
			s_curID = 0;
			s_curBonus = 10000;
			return;
		}
		s_curID = s_idList[0];
		s_curBonus = s_handselBonusList[0];
		s_idList.RemoveAt(0);
		s_handselBonusList.RemoveAt(0);
	}
	public void StartHandselGame(){
		
		// The light group is looked up by name only while unset; disableMainScene deactivates it.
		if(m_lightGroup == null){
			m_lightGroup = GameObject.Find("lightgroup2");
		}
		GameObject handselPrefab = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_HandselScene);
		if( handselPrefab != null){
			disableMainScene();
			m_handselGame = Object.Instantiate(handselPrefab) as GameObject;
			handselBehaviour_mono handsel = m_handselGame.AddComponent<handselBehaviour_mono>();
			HandselGUIImpl_mono gUI = m_handselGame.AddComponent<HandselGUIImpl_mono>();
			gUI.m_handselBehaviour = handsel;
		}else{
			LoadHandselGameRes();
		}
		// Set true even when only loading has started; batchError sets it back to false.
		s_IsEnable = true;
		
	}

	public void LoadHandselGameRes()
	{
		// Only one batch load runs at a time; a call made while loading does nothing.
		if(m_assetBatchLoader != null){
			return;
		}
		m_assetBatchLoader = new GameObject("assetBatchLoader");
		Com.Assert(m_assetBatchLoader != null, "assetBatchLoader == null");
		
		BatchResourceLoader loader = m_assetBatchLoader.AddComponent<BatchResourceLoader>();
		loader.resourceManager = GameKernalObjects.resourceManager;
		loader.startLoad(ForestPartyResLoad.instance.GetAssets(), this);
	}
	
	public void batchComplete()
	{
		// The loader object is removed first so a later load can start, then StartHandselGame is
		// retried with the loaded assets.
		if(m_assetBatchLoader != null){
			Object.Destroy(m_assetBatchLoader);
			m_assetBatchLoader = null;
		}
		StartHandselGame();
		
	}
	
	public void batchStart()
	{
	
	}
	
	public void batchError(string error)
	{
		Debug.LogError(error);
		if(m_assetBatchLoader != null){
			Object.Destroy(m_assetBatchLoader);
			m_assetBatchLoader = null;
		}
		s_IsEnable = false;
	}

	static LoadHandselGame s_instance = null;
	private LoadHandselGame(){}
	public static LoadHandselGame instance{
		get{
			if(s_instance == null){
				s_instance = new LoadHandselGame();
			}
			return s_instance;
		}
	}

	public void ExitHandselGame(){
		s_IsEnable = false;
		enableMainScene();
		GameKernalObjects.s_pullpar.ForceStopStayShowEnd();
		MiscGUITips.instance.ShowJackpotChange();
	}
	void disableMainScene(){
		RenderSettings.fog = false;
		GameKernalObjects.s_mainCamera.enabled = false;
		UnityUtils.setVisibility(GameKernalObjects.s_mainScene, false);
		UnityUtils.setVisibility(GameKernalObjects.s_bulletContainer, false);
		m_lightGroup.SetActive(false);
		WeaponManager.SetActiveAllWeapon(false);
		GameKernalObjects.s_bloodContainer.SetActive(false);
		GameKernalObjects.s_pusherStrike.SetAcitve(false);
		GameKernalObjects.s_zombieRoulette.SetActive(false);
		GameKernalObjects.s_mainGamePanel.SetActive(false);
		GameObject bulletcontain = GameObject.Find("bulletContainer");
		Com.Assert(bulletcontain != null, "bulletContainer == null");
		// Bullets under bulletContainer become kinematic while the main scene is hidden;
		// enableMainScene turns this off again.
		UnityUtils.SetRigidBodyIsKinematic(bulletcontain, true);
		WeaponManager.StopFire = true;
	}
	void enableMainScene(){
		RenderSettings.fog = true;
		if(GameKernalObjects.s_mainCamera!= null){
			GameKernalObjects.s_mainCamera.enabled = true;
		}
		UnityUtils.setVisibility(GameKernalObjects.s_mainScene, true);
		UnityUtils.setVisibility(GameKernalObjects.s_bulletContainer, true);
		if(m_lightGroup != null){
			m_lightGroup.SetActive(true);	
		}
		WeaponManager.SetActiveAllWeapon(true);
		if(GameKernalObjects.s_bloodContainer != null){
			GameKernalObjects.s_bloodContainer.SetActive(true);
		}
		GameKernalObjects.s_pusherStrike.SetAcitve(true);
		GameKernalObjects.s_zombieRoulette.SetActive(true);
		GameKernalObjects.s_mainGamePanel.SetActive(true);
		GameObject bulletcontain = GameObject.Find("bulletContainer");
		Com.Assert(bulletcontain != null, "bulletContainer == null");
		UnityUtils.SetRigidBodyIsKinematic(bulletcontain, false);
		WeaponManager.StopFire = false;
		// The displays are refreshed from the local player's bulletLeft and GameStatics.handsel
		// before the finish packet is sent.
		GameKernalObjects.s_guiImplMgr.m_fundationUI.SetGameCoinShow((ulong)GameStatics.instance.getLocalPlayer().bulletLeft);
		GameKernalObjects.s_guiImplMgr.m_fundationUI.SetHandselShow(GameStatics.instance.handsel);

		sendHandselFinishedToServer();
		GameKernalObjects.s_pullpar.SetlotterySprite();
	}

	void sendHandselFinishedToServer() {
		// Sends the jackpot-finish command on the game channel with nothing added to the package.
		IPCPackageWritter outpkg = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_C_JACKPOT_FINISH);
		GameKernalObjects.remoteConnection.sendRemotePackage(outpkg);
	}
}
