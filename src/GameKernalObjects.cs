/*
 * Acts as a global registry of scene-wide managers and objects, reached from anywhere through
 * static fields. Every slot starts null, so readers depend on the code that assigns them having
 * run first. Three slots are wrapped in plain get/set properties over private fields. A static
 * dictionary maps resource ids to ResourceItem entries for the life of the process.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameKernalObjects
{
		public static ZombieRoulette s_zombieRoulette = null;
	
		public static Pullpar s_pullpar = null;
		
		public static PusherStrikeBehaviour_mono s_pusherStrike = null;
		
		public static WeaponManager s_weaponMgr = null;
	
		public static CamEffectMgr s_camEffectMgr = null;
		
		public static SmallGameHintMgr s_smallGameHintsMgr = null;
	
		public static DropCoinHintManager s_dropCoinHintMgr = null;
		
		public static BossHintManager s_bossHintMgr = null;		
		
		public static DropItemHintMgr s_dropItemHintMgr = null;
	
		public static Gres s_gres = null;
	
		public static GameObject s_bulletContainer = null;
	
		public static GameObject s_mainScene = null;
	
		public static GameObject s_bloodContainer = null;
		
		public static GUIManagerImpl_mono s_guiImplMgr = null;
	
		public static HandselGUIImpl_mono s_handselGUIImpl = null;

		public static GameObject s_mainGamePanel = null;

		public static DropProcessManager s_dropProMgr = null;

		public static Camera s_mainCamera = null;

		private static ResourceManagerBase m_resMgr = null;

		private static GameConnectionBase m_connection = null;

		private static GUIManagerBase_mono m_guiMgr = null;

		/// <summary>
		/// Keyed by resource id. It is static and nothing here removes entries, so items stay
		/// registered until the process ends.
		/// </summary>
		private static Dictionary<int, ResourceItem> m_resourceItemMap = new Dictionary<int, ResourceItem> ();
	
		private static GUIStyle m_dynamicTextStyle = null;

		public static ResourceManagerBase resourceManager {
				get {
						return m_resMgr;
				}
				set {
						m_resMgr = value;
				}
		}

		public static GameConnectionBase remoteConnection {
				get {
						return m_connection;
				}
				set {
						m_connection = value;
				}
		}

		public static GUIManagerBase_mono guiManager {
				get {
						return m_guiMgr;
				}
				set {
						m_guiMgr = value;
				}
		}
	
		/// <summary>
		/// The first registration for an id wins. A later call with the same id is silently ignored
		/// rather than replacing the entry or throwing.
		/// </summary>
		public static void addResourceItem (int resourceId, ResourceItem item)
		{
				if (!m_resourceItemMap.ContainsKey (resourceId)) {
						m_resourceItemMap.Add (resourceId, item);
				}
		}
	
		/// <summary>
		/// Returns null for an unknown id instead of throwing, so callers must null-check the
		/// result.
		/// </summary>
		public static ResourceItem getResourceItem (int resourceId)
		{
				ResourceItem item = null;
				m_resourceItemMap.TryGetValue (resourceId, out item);
				return item;
		}
	
		/// <summary>
		/// SplashViewBase_mono copies this style when it first draws its prompt, so it should be
		/// assigned before a splash view becomes visible.
		/// </summary>
		public static GUIStyle dynamicTextStyle {
				get {
						return m_dynamicTextStyle;
				}
				set {
						m_dynamicTextStyle = value;
				}
		}
}
