/*
 * Maps particle IDs read from XML to prefab IDs and spawns particle effects on request. Each
 * PlayParticle overload instantiates the prefab at once when PrefabManager already holds it.
 * Otherwise it queues a load through the resource manager with a ParticleLoadListener that carries
 * the same placement and lifetime, and the listener spawns the effect in the load callback. Every
 * spawned object gets ParticleLifeDetector_mono, so it destroys itself once its particle system
 * stops; a positive time adds a timed destroy. Until initialize has run, every ID is unknown and
 * nothing plays.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 粒子效果管理器
/// </summary>
public class ParticleManager
{
	/// <summary>
	/// Particle ids (particleConfig) of the scratch card's prize effects.
	/// </summary>
	public enum ParticlePackageType
	{
		LOTTERY_BIG_PRIZE = 26,
		LOTTERY_RUHUA = 27,
	}

	/// <summary>
	/// 粒子配置项
	/// </summary>
	private class ParticleConfigItem
	{
		/// <summary>
		/// Key into PrefabManager, which resolves it either to a cached GameObject or to a resource
		/// ID that can be loaded.
		/// </summary>
		public int prefabID;
		
		public ParticleConfigItem(int nPrefabID)
		{
			prefabID = nPrefabID;
		}
	}

	/// <summary>
	/// 粒子资源加载
	/// </summary>
	public class ParticleLoadListener : IResourceLoadSubscriber
	{
		private int m_particleID;
		private Vector3 m_pos;
		private Transform m_parent;
		private Vector3 m_localPos;
		private Vector3 m_localScale;
		private Vector3 m_localRot;
		/// <summary>
		/// When both flags are true, m_isSetPos wins: only the world position is applied and the
		/// local values are ignored.
		/// </summary>
		private bool m_isSetPos;
		private bool m_isSetLocal;
		/// <summary>
		/// Seconds until a forced destroy. Zero or a negative value leaves removal to
		/// ParticleLifeDetector_mono.
		/// </summary>
		private float m_lifeTime;
		
		/// <summary>
		/// Every other field keeps its default: no parent, no placement and lifetime 0. The effect
		/// spawns at the prefab's own transform and lives until its particle system dies.
		/// </summary>
		public ParticleLoadListener(int particleID)
		{
			m_particleID = particleID;
		}

        public ParticleLoadListener(int particleID, bool isSetPos, Vector3 pos, bool isSetlocal, Transform parent, Vector3 localPos, Vector3 localScale, Vector3 localRot, float time)
		{
			m_particleID = particleID;
			m_isSetPos = isSetPos;
			m_isSetLocal = isSetlocal;
			m_parent = parent;
			m_localPos = localPos;
			m_localScale = localScale;
			m_localRot = localRot;
			m_lifeTime = time;
			m_pos = pos;
		}

		public void onLoadStart(ResourceItem item) {}
		
		public void onLoadProgress(ResourceItem item, float progress) {}
		
		/// <summary>
		/// Load failures are dropped here, so an effect whose asset cannot be loaded never appears.
		/// </summary>
		public void onLoadError(ResourceItem item, string error) {}
		
		/// <summary>
		/// A raw-byte result is ignored, and no effect is spawned for it.
		/// </summary>
		public void onLoadEnd(ResourceItem item, byte[] fileBytes) { }

        /// <summary>
        /// ResourceManagerBase calls this overload when the result is an AssetBundle (packed mode).
        /// It spawns the bundle's main asset and applies the stored placement in the same order as
        /// the direct path in PlayParticle.
        /// </summary>
        public void onLoadEnd(ResourceItem item, AssetBundle bundle)
        {
            GameObject obj = Object.Instantiate(bundle.mainAsset) as GameObject;
            obj.AddComponent<ParticleLifeDetector_mono>();
            // Parenting comes first. The parent setter keeps the world position, and local values
            // set afterwards are then relative to the final parent.
            if (m_parent != null)
            {
                obj.transform.parent = m_parent;
            }
            if (m_isSetPos)
            {
                obj.transform.position = m_pos;
            }
            else if (m_isSetLocal)
            {
                obj.transform.localPosition = m_localPos;
                obj.transform.localScale = m_localScale;
                obj.transform.localEulerAngles = m_localRot;
            }
            if (m_lifeTime > 0)
            {
                // The timer counts from this callback, so the time from request to removal is the
                // load time plus m_lifeTime.
                Object.Destroy(obj, m_lifeTime);
            }
        }
		
		/// <summary>
		/// Called when the result is an engine Object: either a cache hit in unpacked mode or a
		/// fresh Resources.LoadAssetAtPath result.
		/// </summary>
		public void onLoadEnd(ResourceItem item, Object obj)
		{
			GameObject particleObj = Object.Instantiate(obj) as GameObject;
			particleObj.AddComponent<ParticleLifeDetector_mono>();
			if (m_parent != null)
			{
				particleObj.transform.parent = m_parent;
			}
			if (m_isSetPos)
			{
				particleObj.transform.position = m_pos;
			}
			else if (m_isSetLocal)
			{
				particleObj.transform.localPosition = m_localPos;
				particleObj.transform.localScale = m_localScale;
				particleObj.transform.localEulerAngles = m_localRot;
			}
			if (m_lifeTime > 0)
            {
				Object.Destroy(particleObj, m_lifeTime);
			}
		}
	}



	/// <summary>
	/// Filled by initialize. PlayParticle silently ignores any ID that is absent here.
	/// </summary>
	private Dictionary<int, ParticleConfigItem> m_configMap;   	// 配置表

    private static readonly ParticleManager c_instance;         // 静态成员变量
	private static readonly byte[] c_staticLocker = new byte[0];

	/// <summary>
	/// Initializes a new instance of the <see cref="ParticleManager"/> class.
	/// </summary>
	private ParticleManager()
	{
		m_configMap = new Dictionary<int, ParticleConfigItem>();
	}

    /// <summary>
    /// A static constructor runs once per type, so exactly one instance exists before instance is
    /// first read.
    /// </summary>
    static ParticleManager() 
    {
        if (null == c_instance) {
            lock (c_staticLocker) {
                if (null == c_instance) {
                    c_instance = new ParticleManager();
                }
            }
        }
    }
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
    public static ParticleManager instance
    {
        get { return c_instance; }
    }
	
	/// <summary>
	/// Initialize the specified xmlDoc.
	/// </summary>
	/// <param name='xmlDoc'>
	/// XML document.
	/// </param>
    public void initialize(XmlDocument xmlDoc)
    {
        // Reads every item element anywhere in the document. Each needs integer particleID and
        // prefabID attributes: a missing attribute throws NullReferenceException, and a
        // non-integer value throws FormatException.
        XmlNodeList nodeLs = xmlDoc.GetElementsByTagName("item");
        foreach (XmlNode node in nodeLs)
        {
			int id = System.Xml.XmlConvert.ToInt32(node.Attributes["particleID"].Value);
			int preID = System.Xml.XmlConvert.ToInt32(node.Attributes["prefabID"].Value);

			// Add throws on a repeated particleID, which includes calling initialize twice with
			// the same document.
			m_configMap.Add(id, new ParticleConfigItem(preID));
        }
    }
	
	/// <summary>
	/// Plaies the particle.
	/// </summary>
	/// <param name='particleID'>
	/// Particle I.
	/// </param>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void PlayParticle(int particleID, float time = -1)
	{
        GameObject particleObj = null;
        // Global switch: with particles off, nothing is spawned or queued. Every overload checks
        // it first.
        if (Com.NO_PARTICLE) {
            return;
        }

		ParticleConfigItem item = null;
		if (m_configMap.TryGetValue(particleID, out item))
		{
			// Non-null only once the prefab's resource is in the resource manager's cache.
			// Otherwise the else branch starts a load, and after that load the next call finds the
			// prefab here.
			GameObject obj = PrefabManager.instance.getPrefab(item.prefabID);

			if (obj != null)
			{				
				particleObj = Object.Instantiate(obj) as GameObject;
                // Ensures the object destroys itself once its particle system is no longer alive,
                // even when no time is given.
                particleObj.AddComponent<ParticleLifeDetector_mono>();

				// With time 2.5, the object is destroyed after 2.5 seconds unless the life
				// detector removes it first; the default -1 skips the timer.
				if (time > 0)
                    Object.Destroy(particleObj, time);
			}
			else
			{
				// Maps the prefab to its resource ID and then to a ResourceItem. If no item is
				// found, the request is dropped.
				ResourceItem resItem = GameKernalObjects.getResourceItem(PrefabManager.instance.getResID(item.prefabID));

				if (resItem != null)
				{
					// Both flags are false and there is no parent, so the listener applies only
					// the lifetime, as the direct path does.
					GameKernalObjects.resourceManager.load(resItem , new ParticleLoadListener(particleID, false, Vector3.zero, false, null, Vector3.zero, Vector3.zero, Vector3.zero, time));	
				}
			}
		}
	}
	
	/// <summary>
	/// Plaies the particle.
	/// </summary>
	/// <param name='particleID'>
	/// Particle I.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void PlayParticle(int particleID, Vector3 pos, float time = -1)
	{
        GameObject particleObj = null;
        if (Com.NO_PARTICLE)
            return;

		ParticleConfigItem item = null;
		if (m_configMap.TryGetValue(particleID, out item))
		{
			GameObject obj = PrefabManager.instance.getPrefab(item.prefabID);
			if (obj != null)
			{
				particleObj = Object.Instantiate(obj) as GameObject;
                particleObj.AddComponent<ParticleLifeDetector_mono>();

                // Set after instantiation, so the prefab's own position is overridden in world
                // space.
                particleObj.transform.position = pos;
                if (time > 0)
                {
                    Object.Destroy(particleObj, time);
                }
			}
			else
			{
				ResourceItem resItem = GameKernalObjects.getResourceItem(PrefabManager.instance.getResID(item.prefabID));
				if (resItem != null)
				{
					// isSetPos true with pos reproduces the direct path. The zero local vectors
					// are ignored because isSetPos wins.
					GameKernalObjects.resourceManager.load(resItem , new ParticleLoadListener(particleID, true, pos, false, null, Vector3.zero, Vector3.zero, Vector3.zero, time));	
				}
			}
		}		
	}
	
	/// <summary>
	/// Plaies the particle.
	/// </summary>
	/// <param name='particleID'>
	/// Particle I.
	/// </param>
	/// <param name='parent'>
	/// Parent.
	/// </param>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void PlayParticle(int particleID, Transform parent, float time = -1)
	{
        GameObject particleObj = null;
        if (Com.NO_PARTICLE)
            return;
            
        ParticleConfigItem item = null;
		if (m_configMap.TryGetValue(particleID, out item))
		{
			GameObject obj = PrefabManager.instance.getPrefab(item.prefabID);
			if (obj != null)
			{
                particleObj = Object.Instantiate(obj) as GameObject;
                particleObj.AddComponent<ParticleLifeDetector_mono>();
                // The parent setter keeps the instantiated world position. The effect stays where
                // the prefab put it and then follows the parent.
                particleObj.transform.parent = parent;
                if (time > 0)
                {
                    Object.Destroy(particleObj, time);
                }
			}
			else
			{
				ResourceItem resItem = GameKernalObjects.getResourceItem(PrefabManager.instance.getResID(item.prefabID));
				if (resItem != null)
				{
                     // Only the parent and lifetime are passed; both placement flags are false.
                     GameKernalObjects.resourceManager.load(resItem, new ParticleLoadListener(particleID, false, Vector3.zero, false, parent, Vector3.zero, Vector3.zero, Vector3.zero, time));
				}
			}
		}		
	}
	
	/// <summary>
	/// Plaies the particle.
	/// </summary>
	/// <param name='particleID'>
	/// Particle I.
	/// </param>
	/// <param name='parent'>
	/// Parent.
	/// </param>
	/// <param name='localPos'>
	/// Local position.
	/// </param>
	/// <param name='localScale'>
	/// Local scale.
	/// </param>
	/// <param name='localRot'>
	/// Local rot.
	/// </param>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void PlayParticle(int particleID, Transform parent, Vector3 localPos, Vector3 localScale, Vector3 localRot, float time = -1)
	{
        GameObject particleObj = null;
        if (Com.NO_PARTICLE)
            return;

        ParticleConfigItem item = null;
		if (m_configMap.TryGetValue(particleID, out item))
		{
			GameObject obj = PrefabManager.instance.getPrefab(item.prefabID);
			if (obj != null)
			{								
                particleObj = Object.Instantiate(obj) as GameObject;
                particleObj.AddComponent<ParticleLifeDetector_mono>();
                particleObj.transform.parent = parent;
                // Applied after parenting, so position, scale and Euler rotation are relative to
                // parent.
                particleObj.transform.localPosition = localPos;
                particleObj.transform.localScale = localScale;
                particleObj.transform.localEulerAngles = localRot;
                if (time > 0)
                {
                    Object.Destroy(particleObj, time);
                }
			}
			else
			{
				ResourceItem resItem = GameKernalObjects.getResourceItem(PrefabManager.instance.getResID(item.prefabID));
				if (resItem != null)
				{
                     // isSetLocal true makes the listener apply the same local values after
                     // parenting.
                     GameKernalObjects.resourceManager.load(resItem, new ParticleLoadListener(particleID, false, Vector3.zero, true, parent, localPos, localScale, localRot, time));
				}
			}
		}
	}
}
