/*
 * Shows a card-chip reward hint and then hands control back to a SmallGameHintMgr. OnEnter needs
 * the cornucopia atlas first: if it is not cached, OnEnter starts a load and returns, and the
 * nested subscriber calls OnEnter again with the same value once the load ends. After that, a
 * panel showing a background and the number grows and spins. A chain of tween-finish callbacks
 * then cross-fades the number into a chip sprite, shrinks the panel, flies it toward the compose
 * button and pulses that button. The panel, the reused scale tween and the chip sprite name chosen
 * in OnEnter are shared across these steps.
 */
using UnityEngine;
using System.Collections;

public class GetCardChipHint : Ihint {
	private GameObject m_cardChipHintPanel;
	private TweenScale m_ts;
	private GameObject m_composeBtn;
	private UIAtlas m_syntheATlas;
	private UIAtlas m_miscAtlas;
	private SmallGameHintMgr m_mgr;
	private GameObject m_showPanel;
	private string m_cardChipSpriteName;
	private TweenScale  m_composeBtnTs;

	public GetCardChipHint(){
	}

	/// <summary>
	/// The cast means OnInit must be given a SmallGameHintMgr. The compose button is looked up by
	/// name only once, here, and is later the target of the pulse.
	/// </summary>
	public override void OnInit(MonoBehaviour mgr){
		m_mgr = (SmallGameHintMgr)mgr;
		m_composeBtn = GameObject.Find("Image Button (compose)");
		Com.Assert(m_composeBtn!=null,"composeBtn == null");
	}

	public override void OnEnter(float time){
		m_syntheATlas = SpriteAtlasManager.instance.getAtlas (GameResourceDef.ID_Atlas_Cornucopia);
		// When the atlas is missing, nothing is built on this call; the whole method runs again
		// from the top when the subscriber fires.
		if(m_syntheATlas==null){
			ResourceItem syntheAtlasItem = GameKernalObjects.getResourceItem(1002);
			GameKernalObjects.resourceManager.load(syntheAtlasItem,new SyntheAtlasLoadSubscriber(this,time));
			return;
		}
		m_miscAtlas = SpriteAtlasManager.instance.getAtlas (GameResourceDef.ID_Atlas_Misc);

		// Background and digits go on showPanel so they can fade out together. The chip sprite
		// added later sits directly on the outer panel, so that fade leaves it untouched.
		m_cardChipHintPanel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel,"cardChipHintPanel",new Vector3(0,50,0),false);
		m_showPanel = NGUIComponentFactory.createPanel(m_cardChipHintPanel,"showPanel",new Vector3(0,0,0),false);
		GameObject cardChipBg = NGUIComponentFactory.createSprite<UISprite>(m_showPanel,"cardChipBg",m_miscAtlas,"getSyntheElement",new Vector3(0,0,0),UIWidget.Pivot.Center,true);

		// The chip sprite is chosen by threshold. For example, time 120 gives suiPian100, time 70
		// gives suiPian50, and 49 or lower keeps suiPian10.
		m_cardChipSpriteName="suiPian10";
		if (time>=100) {
			m_cardChipSpriteName="suiPian100";
		}else if(time>=50){
			m_cardChipSpriteName="suiPian50";
		}

		// The float is truncated before display, so 57.9 shows as 57.
		createNumSprites((int)time);

		// m_ts is kept in a field because waitToDestroy reuses the same tween later to shrink the
		// panel.
		m_ts = m_cardChipHintPanel.AddComponent<TweenScale>();
		m_cardChipHintPanel.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		m_ts.from = new Vector3(0.1f,0.1f,0.1f);
		m_ts.to = new Vector3(1,1,1);
		m_ts.Reset();
		m_ts.Play(true);


		// Four full turns about Y over 1.3 s. Its finish callback starts every later step, so this
		// tween drives the whole chain.
		TweenEulerAngles te = m_cardChipHintPanel.AddComponent<TweenEulerAngles>();
		te.from = new Vector3(0,0,0);
		te.to=new Vector3(0, 1440, 0);
		te.duration = 1.3f;
		te.onFinishedAndDisabled = onFinishedTa;
		te.Reset();
		te.Play(true);
	}

	/// <summary>
	/// Digits are laid out right to left from the units digit. For num=345: digitNums=3 and
	/// LAST_POS_X=30*3/2-15=30. The 5 goes at x=10, the 4 at -20 and the 3 at -50; the extra -20
	/// shifts the whole number left.
	/// </summary>
	void createNumSprites(int num){
		int digitNums = MathUtils.GetNumDigits (num);
		float PER_WIDTH = 30;
		float CHANGE_WIDTH = 32;
		float LAST_POS_X = PER_WIDTH*digitNums/2-PER_WIDTH/2;
		for(int i=0;i<digitNums;i++){
			int curDigit = num%10;
			GameObject numObj = NGUIComponentFactory.createSprite<UISprite>(m_showPanel,"num"+i,GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,"pd"+curDigit,new Vector3(LAST_POS_X-i*PER_WIDTH-20,-10,-1),UIWidget.Pivot.Center,true);
			// The local scale sets each digit's size to 30 by 32.
			numObj.transform.localScale = new Vector3(PER_WIDTH,CHANGE_WIDTH,1);
			num/=10;
		}
	}

	void onFinishedTa(UITweener tween){
		// The coroutine is started by its name string, so renaming waitToDestroy means changing
		// this string too.
		StartCoroutine("waitToDestroy");
	}

	/// <summary>
	/// Holds for one second, fades showPanel out while the chip sprite fades in, then after another
	/// second shrinks the whole panel to 0.3 scale.
	/// </summary>
	IEnumerator waitToDestroy(){
		yield return new WaitForSeconds(1);

		TweenAlpha ta = m_showPanel.AddComponent<TweenAlpha>();
		ta.from = 1;
		ta.to=0;

		GameObject cardChipSprite = NGUIComponentFactory.createSprite<UISprite>(m_cardChipHintPanel,"cardChip",m_syntheATlas,m_cardChipSpriteName,new Vector3(0,0,0),UIWidget.Pivot.Center,true);
		ta = cardChipSprite.AddComponent<TweenAlpha>();
		// The chip sprite starts fully transparent, so it only appears through the tween.
		ta.alpha=0;
		ta.from=0;
		ta.to = 1;

		yield return new WaitForSeconds(1);
		m_ts.from = new Vector3(1,1,1);
		m_ts.to = new Vector3(0.3f,0.3f,0.3f);
		m_ts.duration=0.3f;
		m_ts.Reset();
		m_ts.Play(true);
		// When the shrink finishes, onFinishedTs starts the flight toward the compose button.
		m_ts.onFinishedAndDisabled = onFinishedTs;
	}


	/// <summary>
	/// Moves the shrunken panel from its creation spot (0,50) to (220,-330), in its parent's space.
	/// </summary>
	void onFinishedTs(UITweener tween){
		TweenPosition te = m_cardChipHintPanel.AddComponent<TweenPosition>();
		te.from = new Vector3(0,50,0);
		te.to=new Vector3(220, -330, 0);
		te.duration = 0.9f;
		te.onFinishedAndDisabled = onFinishedTp;
		te.Reset();
		te.Play(true);



	}

	void onFinishedTp(UITweener tween){
		// m_composeBtnTs is stored so that the enlarge-finished callback can run the same
		// component in reverse.
		m_composeBtnTs = m_composeBtn.AddComponent<TweenScale>();
		m_composeBtnTs.from = new Vector3(1,1,1);
		m_composeBtnTs.to = new Vector3(1.4f,1.4f,1.4f);
		m_composeBtnTs.duration = 0.2f;
		m_composeBtnTs.onFinishedAndDisabled = onFinishedComposeBtnEnlarge;
	}

	/// <summary>
	/// The panel is destroyed and the manager is told at the peak of the pulse, so the next hint
	/// can begin while the button is still shrinking back.
	/// </summary>
	void onFinishedComposeBtnEnlarge(UITweener tween){
		if(m_cardChipHintPanel!=null){
			Destroy(m_cardChipHintPanel);
		}
		m_mgr.CurHintFinished ();

		m_composeBtnTs.from = new Vector3(1.4f,1.4f,1.4f);
		m_composeBtnTs.to = new Vector3(1,1,1);
		m_composeBtnTs.duration = 0.2f;
		m_composeBtnTs.Reset();
		m_composeBtnTs.Play(true);
		m_composeBtnTs.onFinishedAndDisabled = onFinishedComposeBtnShrink;
	}

	void onFinishedComposeBtnShrink(UITweener tween){
		// Removes this tween component from the button, so repeated hints do not pile TweenScale
		// components onto it.
		Destroy(tween);
	}

	public override void OnExit(){
	}

	/// <summary>
	/// Also used by GetGemstoneHint. Only the AssetBundle and Object overloads of onLoadEnd act,
	/// and each one re-enters the hint with the stored time.
	/// </summary>
	public class SyntheAtlasLoadSubscriber:IResourceLoadSubscriber{
		private Ihint m_hint;
		private float m_time;
		public SyntheAtlasLoadSubscriber(Ihint hint,float time){
			m_hint = hint;
			m_time = time;
		}
		public void onLoadStart(ResourceItem item){
		}
		public void onLoadProgress(ResourceItem item,float progress){
		}
		public  void onLoadError(ResourceItem item,string error){
		}
		public void onLoadEnd(ResourceItem item,byte[] fileBytes){
		}
		public void onLoadEnd(ResourceItem item,AssetBundle bundle){
			m_hint.OnEnter(m_time);
		}
		public void onLoadEnd(ResourceItem item,UnityEngine.Object obj){
			m_hint.OnEnter(m_time);
		}
	}
}
