/*
 * Shows a prize banner on a fresh panel under "LotteryBigPrize(plane)" when a lottery result
 * arrives, then removes it four seconds later or as soon as the bonus game is entered.
 * showBigPrizeResult replaces any earlier panel, picks an effect by reward type and restarts the
 * removal timer. The RuHua effect needs a resource bundle. If the bundle is not yet loaded, it
 * asks the resource manager to load it and returns, and the nested subscriber calls
 * createRuHuaPrizeEffect again when loading ends. m_prizePlane is the one panel owned here;
 * destroyoing it removes every sprite the effects added.
 */
using UnityEngine;

public class LotteryTicketBigPrizeDisplay_mono : MonoBehaviour {

	#region UI
	private UIAtlas m_lotteryAtlas;
	private UIAtlas m_arrowAtlasAni;
	private GameObject m_topPlane;
	private GameObject m_loveAni;
	private GameObject m_prizePlane;
	
	#endregion
	#region Animation
	private GameObject m_Ani;
	#endregion
	#region Other
	private bool m_isEnterHandle;
	#endregion
	void Awake() {
		
	}
	
	// Use this for initialization
	void Start () {
		m_topPlane = GameObject.Find("LotteryBigPrize(plane)");
		if(null == m_topPlane) {
			Debug.LogError("Error : m_topPlane is NULL");
		}
		m_lotteryAtlas = SpriteAtlasManager.instance.getAtlas((int) SpriteAtlasManager.PackPicName.LOTTERY);
		if(null == m_lotteryAtlas) {
			Debug.LogError("Error : LotteryTicketBigPrizeDisplay_mono : m_lotteryAtlas is null");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Reacts only to the moment LoadHandselGame.s_IsEnable turns true: m_isEnterHandle makes
		// the banner be destroyed once per entry, and the second check re-arms it when the flag
		// drops back to false.
		if(LoadHandselGame.s_IsEnable && !m_isEnterHandle) {
			m_isEnterHandle = true;
			destoryBigPrizeEffect();
		}
		
		if(!LoadHandselGame.s_IsEnable && m_isEnterHandle) {
			m_isEnterHandle = false;
		}
	}
	
	public void showBigPrizeResult(RewardType rewardType, string coinnumber) {
		
		// Clearing the old panel first keeps back-to-back results from stacking banners.
		if (null != m_prizePlane) {
			Destroy(m_prizePlane);
		}
		m_prizePlane = NGUIComponentFactory.createPanel(m_topPlane,
		                                                "m_prizePlane",
		                                                new Vector3(0,0,0),false);
		
		switch (rewardType) {
		case RewardType.GENERAL:			
			creatBigPrizeEffect(coinnumber);			
			break;
		case RewardType.BEST:	
			createSuperPrizeEffect(coinnumber);
			break;
		case RewardType.TEN:
			
			break;
		case RewardType.LOVE:	
			
			break;
		case RewardType.RUHUA37:
			createRuHuaPrizeEffect();
			break;
		}
		
		// Without this cancel, the earlier timer would cut the new banner short: a result at 0 s
		// and another at 3 s would lose the second banner at 4 s instead of 7 s.
		if(IsInvoking("destoryBigPrizeEffect")) {
			CancelInvoke("destoryBigPrizeEffect");
		}
		
		Invoke("destoryBigPrizeEffect", 4f);
	}
	
	#region BigPrizeBehaviour
	/// <summary>
	/// Draws the background at depth 0, the title 28 units up at -1, then the coin digits, and
	/// plays the big-prize particles. The super-prize version below differs only in the title
	/// sprite.
	/// </summary>
	private void creatBigPrizeEffect(string coinnumber) {
		NGUIComponentFactory.createSprite<UISprite>(m_prizePlane, "bigPrizeback",
		                                            m_lotteryAtlas, "bigPrizeback",
		                                            new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);
		NGUIComponentFactory.createSprite<UISprite>(m_prizePlane, "bigPrize",
		                                            m_lotteryAtlas, "bigPrize", new Vector3(0, 28, -1),
		                                            UIWidget.Pivot.Center, true);
		
		ShowNumResult.instance.createNumSprite(m_prizePlane, m_lotteryAtlas, coinnumber, 
		                                       "coin", new Vector3(24, -65, -1), new Vector3(24, 49, 1), "a");

		ParticleManager.instance.PlayParticle((int) ParticleManager.ParticlePackageType.LOTTERY_BIG_PRIZE, -1f);
	}
	
	private void createSuperPrizeEffect(string coinnumber) {
		NGUIComponentFactory.createSprite<UISprite>(m_prizePlane, "bigPrizeback",
		                                            m_lotteryAtlas, "bigPrizeback",
		                                            new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);
		NGUIComponentFactory.createSprite<UISprite>(m_prizePlane, "superPrize",
		                                            m_lotteryAtlas, "superPrize", new Vector3(0, 28, -1),
		                                            UIWidget.Pivot.Center, true);
		
		ShowNumResult.instance.createNumSprite(m_prizePlane, m_lotteryAtlas, coinnumber, 
		                                       "coin", new Vector3(24, -65, -1), new Vector3(24, 49, 1), "a");

		ParticleManager.instance.PlayParticle((int) ParticleManager.ParticlePackageType.LOTTERY_BIG_PRIZE, -1f);
	}
	
	private void createRuHuaPrizeEffect() {
		
		// A null resource means the bundle is not loaded yet. The item is looked up in any case so
		// it can be passed to load.
		object bundle = GameKernalObjects.resourceManager.getResource((int) ResourceManager.BundleAsset.RUHUA_ANI);
		ResourceItem item = GameKernalObjects.getResourceItem((int) ResourceManager.BundleAsset.RUHUA_ANI);
		if(null == bundle) {
			// The four-second removal timer from showBigPrizeResult keeps running while this load
			// is pending.
			GameKernalObjects.resourceManager.load(item, new GetAniResSubscriber(this));
			return;
		}
		UIAtlas ruHuaAtlas = null;
		GameObject go = null;
		
		// With Com.USE_PACK the resource is an AssetBundle whose mainAsset is the prefab;
		// otherwise the resource is the prefab itself. Either way the UIAtlas is taken from it.
		if(Com.USE_PACK) {
			go = (GameObject) ((AssetBundle) bundle).mainAsset;
		} else {
			go = (GameObject) bundle;
		}
		ruHuaAtlas = go.GetComponent<UIAtlas>();
		UISpriteAnimation uiSpriteAni = NGUIComponentFactory.createSpriteAni(m_prizePlane,
		                                                                     "ruHua01", new Vector3(512, 473, 1),
		                                                                     new Vector3(0, -140, -1), 
		                                                                     ruHuaAtlas, 7,
		                                                                     false, UIWidget.Pivot.Center, true).GetComponent<UISpriteAnimation>();
		m_Ani = uiSpriteAni.gameObject;
		// After the first full play, waits one second and then fades the animation through
		// hideAni.
		uiSpriteAni.onFinishedPlayOne = () => {
			Invoke("hideAni", 1f);
		};
		
		ParticleManager.instance.PlayParticle((int) ParticleManager.ParticlePackageType.LOTTERY_RUHUA, -1f);
	}
	
	private void hideAni() {
		
		// Each call adds a new TweenAlpha that fades m_Ani from fully visible to invisible over
		// one second.
		TweenAlpha ta = m_Ani.AddComponent<TweenAlpha>();
		ta.from = 1;
		ta.to = 0;
		ta.duration = 1f;
		ta.Play(true);
	}
	
	/// <summary>
	/// Because of the null check and the nulling, repeat calls from the timer and from Update do
	/// nothing once the panel is gone.
	/// </summary>
	public void destoryBigPrizeEffect() {
		if (null == m_prizePlane) {
			return;
		}
		Destroy(m_prizePlane);
		m_prizePlane = null;
	}
	#endregion

	/// <summary>
	/// Only the AssetBundle and Object completion callbacks act. Both re-enter
	/// createRuHuaPrizeEffect, which fetches the resource again from the resource manager instead
	/// of using the argument passed in.
	/// </summary>
	public class GetAniResSubscriber : IResourceLoadSubscriber {
		
		private LotteryTicketBigPrizeDisplay_mono m_behavior;
		
		public GetAniResSubscriber(LotteryTicketBigPrizeDisplay_mono behavior) {
			m_behavior = behavior;
		}
		
		#region implemented methods of ResourceLoadSubscriber
		public void onLoadStart (ResourceItem item) {
		}

		public void onLoadProgress (ResourceItem item, float progress) {
		}

		public void onLoadError (ResourceItem item, string error) {
		}

		public void onLoadEnd (ResourceItem item, byte[] fileBytes) {
		}

		public void onLoadEnd (ResourceItem item, AssetBundle bundle) {
			m_behavior.createRuHuaPrizeEffect();
		}

		public void onLoadEnd (ResourceItem item, Object obj) {
			m_behavior.createRuHuaPrizeEffect();
		}
		#endregion
	}
}
