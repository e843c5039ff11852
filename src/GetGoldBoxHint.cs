/*
 * Plays a gold-box drop animation as a standalone MonoBehaviour. SetTableDropBehaviour must be
 * called before the panel finishes rising, because onFinishedTP reads the target item's count and
 * subtype. Play plays a sound and looks up the animation atlas. If it is not loaded yet, Play
 * starts a load and the nested subscriber calls Play again. Otherwise a panel with a sprite
 * animation rises, gets the amount and currency sprites, holds for three seconds, fades and is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetGoldBoxHint : MonoBehaviour {
	private TabledDropItemBehaviour m_tableDropBehaviour;

	public void SetTableDropBehaviour(TabledDropItemBehaviour behaviour){
		m_tableDropBehaviour = behaviour;
	}

	public void Play(){
		AudioManager.instance.PlayAudio("baoxiangdiaoluoC.ogg",0.0f,false,0.0f,false);
		// res is null until the animation atlas has been loaded once.
		object res = GameKernalObjects.resourceManager.getResource(GameResourceDef.ID_Resource_GetGoldBoxAniAtlas);
		ResourceItem aniResItem =GameKernalObjects.getResourceItem(GameResourceDef.ID_Resource_GetGoldBoxAniAtlas);
		if (res==null) {
			GameKernalObjects.resourceManager.load (aniResItem,new GetGoldBoxAniResSubscriber(this));
			return;
		}
		UIAtlas ani=null;
		GameObject atlasPrefab=null;
		// When USE_PACK is set, the resource is an AssetBundle whose main asset is the atlas
		// prefab; otherwise it is the prefab itself.
		if(Com.USE_PACK){
			atlasPrefab = (GameObject)((AssetBundle)res).mainAsset;
		}
		else{
			atlasPrefab = (GameObject)res;
		}
		ani = atlasPrefab.GetComponent<UIAtlas>();


		//面板上升
		GameObject panel = NGUIComponentFactory.createPanel(gameObject,"getGoldBoxPanel",new Vector3(0,-400,0),false);
		UISpriteAnimation spriteAni = null;
		if(ani!=null){
			GameObject obj = NGUIComponentFactory.createSpriteAni(panel,"01",new Vector3(125,107,1),new Vector3(0,0,3),ani,8,true,UIWidget.Pivot.Center,true);
			spriteAni = obj.GetComponent<UISpriteAnimation>();
			// After the first full play, later loops start at index 4. The handler unhooks itself,
			// so this runs only once.
			spriteAni.onFinishedPlayOne = ()=> {
				spriteAni.startIndex = 4;
				spriteAni.onFinishedPlayOne = null;
			};
		}


		
		// Rises from y=-400 to -155 over 2 s; the finish draws the number.
		TweenPosition tp = panel.AddComponent<TweenPosition>();
		tp.from = new Vector3(0,-400,3);
		tp.to = new Vector3(0,-155,3);
		tp.duration = 2.0f;
		tp.onFinishedAndDisabled = onFinishedTP;
	}

	void onFinishedTP(UITweener tween){
		//绘制数字
		GameObject numPanel = NGUIComponentFactory.createPanel(tween.gameObject,"numPanel",new Vector3(0,0,0),false);
		// PER_WIDTH is an int, so LAST_POS_X uses integer division. With 3 digits it is
		// 20*3/2-10=20, giving digits at 20, 0 and -20. With 2 digits it is 10, giving 10 and -10.
		int curNum = (int)m_tableDropBehaviour.targetItem.realCount;
		int digitNums = MathUtils.GetNumDigits (curNum);
		int PER_WIDTH = 20;
		int LAST_POS_X = PER_WIDTH*digitNums/2-PER_WIDTH/2;
		string moneyName = string.Empty;
		// The crystal subtype shows the lottery sprite; every other subtype shows goldCoin.
		if(m_tableDropBehaviour.targetItem.subType == DropItemSubType.DropItemSubType_Crystal){
			moneyName = "lottery";
		}else{
			moneyName = "goldCoin";
		}
		//贷币
		NGUIComponentFactory.createSprite<UISprite>(numPanel,"postfix",GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas,moneyName,new Vector3(0,-30,1),UIWidget.Pivot.Center,true);
		for(int i=0;i<digitNums;i++){
			int curDigit = curNum%10;
			NGUIComponentFactory.createSprite<UISprite>(numPanel,"num"+i,GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas,curDigit.ToString(),new Vector3(LAST_POS_X-i*PER_WIDTH,0,1),UIWidget.Pivot.Center,true);
			curNum/=10;
		}
		TweenScale numPanelGrow = numPanel.AddComponent<TweenScale>();
		numPanelGrow.from = new Vector3(0.2f,0.2f,0.2f);
		numPanelGrow.to = new Vector3(1,1,1);
		// The risen panel is passed by name to the coroutine, which destroys it with the number
		// panel inside.
		StartCoroutine("waitToDestroy",tween.gameObject);
	}

	IEnumerator waitToDestroy(GameObject obj){
		// A 3 s hold, then a 1 s fade, then the panel is destroyed.
		yield return new WaitForSeconds (3f);

		TweenAlpha ta = obj.AddComponent<TweenAlpha>();
		ta.from=1;
		ta.to=0;

		yield return new WaitForSeconds (1f);
		Destroy(obj);

	}

	public class GetGoldBoxAniResSubscriber:IResourceLoadSubscriber{
		private GetGoldBoxHint m_behavior;
		public GetGoldBoxAniResSubscriber(GetGoldBoxHint behavior){
			m_behavior = behavior;
		}
		public void onLoadStart(ResourceItem item){
		}
		public void onLoadProgress(ResourceItem item,float progress){
		}
		public  void onLoadError(ResourceItem item,string error){
		}
		public void onLoadEnd(ResourceItem item,byte[] fileBytes){
		}
		/// <summary>
		/// Both usable load-end overloads rerun Play, which this time finds the resource.
		/// </summary>
		public void onLoadEnd(ResourceItem item,AssetBundle bundle){
			m_behavior.Play();
		}
		public void onLoadEnd(ResourceItem item,UnityEngine.Object obj){
			m_behavior.Play();
		}
	}
}
