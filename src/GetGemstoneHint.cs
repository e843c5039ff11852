/*
 * Shows a gemstone drop for a DropItemHintMgr. OnEnter waits for the cornucopia atlas the same way
 * the card-chip hint does, reusing its load subscriber, then builds a panel low on screen with a
 * stone sprite chosen by value and raises it. When the rise ends, a halo fades in and keeps
 * spinning. The waitToDestroy coroutine then removes the halo, shrinks the panel and flies it to
 * the compose button. The button's pulse destroys the hint's object and calls DoNext on the
 * manager.
 */
using UnityEngine;
using System.Collections;

public class GetGemstoneHint : Ihint {
	private DropItemHintMgr m_mgr;
	private GameObject m_composeBtn;
	private UIAtlas m_syntheAtlas;
	private GameObject m_gemstonePanel;
	private int m_countTime;
	private TweenEulerAngles m_te;
	private TweenScale  m_composeBtnTs;

	public GetGemstoneHint(){
	}

	public override void OnInit(MonoBehaviour mgr){
		// The cast means OnInit must be given a DropItemHintMgr.
		m_mgr = (DropItemHintMgr)mgr;
		m_composeBtn = GameObject.Find("Image Button (compose)");
		Com.Assert(m_composeBtn!=null,"composeBtn == null");
	}

	public override void OnEnter(float time){
		m_syntheAtlas = SpriteAtlasManager.instance.getAtlas (GameResourceDef.ID_Atlas_Cornucopia);
		if(m_syntheAtlas==null){
			ResourceItem syntheAtlasItem = GameKernalObjects.getResourceItem(1002);
			GameKernalObjects.resourceManager.load(syntheAtlasItem,new GetCardChipHint.SyntheAtlasLoadSubscriber(this,time));
			return;
		}
		// The panel is created under this hint's own gameObject, so its parent is later destroyed
		// as a whole.
		m_gemstonePanel = NGUIComponentFactory.createPanel(gameObject,"gemstonePanel",new Vector3(0,-400,0),false);
		// The stone is chosen by threshold: 103 or more gives red, 102 gives yellow and 101 gives
		// green. Any value below 101 adds no stone, but the panel still animates.
		if(time>=103){
			NGUIComponentFactory.createSprite<UISprite>(m_gemstonePanel,"RedStone",m_syntheAtlas,"redBaoZhuIcon",new Vector3(80,50,1),new Vector3(0,0,-1),UIWidget.Pivot.Center,false);
		}else if(time>=102){
			NGUIComponentFactory.createSprite<UISprite>(m_gemstonePanel,"YellowStone",m_syntheAtlas,"yelBaoZhuIcon",new Vector3(80,50,1),new Vector3(0,0,-1),UIWidget.Pivot.Center,false);
		}else if(time>=101){
			NGUIComponentFactory.createSprite<UISprite>(m_gemstonePanel,"GreenStone",m_syntheAtlas,"greBaoZhuIcon",new Vector3(80,50,1),new Vector3(0,0,-1),UIWidget.Pivot.Center,false);
		}
		
		// Raises the panel from y=-400 to -150 over 0.9 s; its finish adds the halo.
		TweenPosition tp = m_gemstonePanel.AddComponent<TweenPosition>();
		tp.from = new Vector3(0,-400,0);
		tp.to = new Vector3(0,-150,0);
		tp.duration = 0.9f;
		tp.onFinishedAndDisabled = onFinishedGemstonePanelRise;

		m_countTime=0;
	}

	/// <summary>
	/// Restarts the finished rotation each time, so the halo spins in 3 s turns until it is
	/// destroyed.
	/// </summary>
	void onFinishedTe(UITweener tween){
		tween.Reset();
		tween.Play(true);
	}

	void onFinishedGemstonePanelRise(UITweener tween){
		//绘制透明度渐变圆形
		GameObject circleSprite = NGUIComponentFactory.createSprite<UISprite>(m_gemstonePanel,"circleSprite",GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,"green_halo",new Vector3(),new Vector3(0,0,0),UIWidget.Pivot.Center,true);
		TweenAlpha ta =circleSprite.AddComponent<TweenAlpha>();
		// The halo starts fully transparent and fades in.
		ta.alpha=0;
		ta.from=0;
		ta.to = 1;
		m_te = circleSprite.AddComponent<TweenEulerAngles>();
		m_te.from = new Vector3(0,0,0);
		m_te.to=new Vector3(0, 0, 360);
		m_te.duration = 3;
		m_te.onFinishedAndDisabled = onFinishedTe;
		StartCoroutine("waitToDestroy");
	}

	/// <summary>
	/// Timeline after the rise: the halo holds for 2 s, fades over the next second and is
	/// destroyed. The panel then shrinks to 0.6 in 0.2 s and flies from (0,-150) to (220,-330) in
	/// 0.9 s.
	/// </summary>
	IEnumerator waitToDestroy(){
		yield return new WaitForSeconds(2);

		TweenAlpha ta = m_te.gameObject.AddComponent<TweenAlpha>();
		ta.from = 1;
		ta.to=0;

		yield return new WaitForSeconds(1);
		if(m_te.gameObject!=null){
			Destroy(m_te.gameObject);
		}


		//进制面板下落
		TweenScale ts = m_gemstonePanel.AddComponent<TweenScale>();
		ts.from = new Vector3(1,1,1);
		ts.to = new Vector3(0.6f,0.6f,0.6f);
		ts.duration=0.2f;
		yield return new WaitForSeconds(0.2f);

		TweenPosition tp = m_gemstonePanel.AddComponent<TweenPosition>();
		tp.from = new Vector3(0,-150,0);
		tp.to=new Vector3(220, -330, 0);
		tp.duration = 0.9f;
		tp.onFinishedAndDisabled = onFinishedGemstonePanelFallDown;

	}

	void onFinishedGemstonePanelFallDown(UITweener tween){
		// Enlarges the compose button to 1.4. The stored tween is reversed when the enlarge
		// finishes.
		m_composeBtnTs = m_composeBtn.AddComponent<TweenScale>();
		m_composeBtnTs.from = new Vector3(1,1,1);
		m_composeBtnTs.to = new Vector3(1.4f,1.4f,1.4f);
		m_composeBtnTs.duration = 0.2f;
		m_composeBtnTs.onFinishedAndDisabled = onFinishedComposeBtnEnlarge;
	}

	void onFinishedComposeBtnEnlarge(UITweener tween){
		if(m_gemstonePanel.transform.parent.gameObject!=null){
			// The parent is this hint's gameObject. Destroy is deferred to the end of the frame,
			// so DoNext and the button shrink below still run.
			Destroy(m_gemstonePanel.transform.parent.gameObject);
		}
		m_mgr.DoNext();

		m_composeBtnTs.from = new Vector3(1.4f,1.4f,1.4f);
		m_composeBtnTs.to = new Vector3(1,1,1);
		m_composeBtnTs.duration = 0.2f;
		m_composeBtnTs.Reset();
		m_composeBtnTs.Play(true);
		m_composeBtnTs.onFinishedAndDisabled = onFinishedComposeBtnShrink;
	}

	void onFinishedComposeBtnShrink(UITweener tween){
		// Removes the finished tween so the button does not collect TweenScale components.
		Destroy(tween);
	}

	public override void OnExit (){
	}
}
