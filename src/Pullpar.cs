/*
 * Drives a three-ring spinning prize wheel, a counter of pending spins, and the ring data that
 * works out how far each ring must turn. Pullpar plays a drop item at once only when it, special
 * energy, the boss and the balance window are all idle; otherwise it queues a PullparPlayRequest
 * in m_pullparQueue. A play gets its turn amount from the item's PullparLayer and tweens that
 * ring. It then goes through Stay_Showing and possibly SmallGameRunning before curItemDropFinished
 * returns to Idle and picks the next work. m_realCount counts waiting and showing spins and drives
 * SetlotterySprite.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class Pullpar : GameBehaviour
{
	/// <summary>
	/// Read in _PlayPullparRequest and _OnRotateEnd to pick the camera effect and sounds for the
	/// ring being shown; set by _SelectCurrentLayer from the 1-based ring number.
	/// </summary>
	public static PullarLayer_E s_curLayer;

	//拉霸.
	private PullparLayer[] m_layers;
	//拉霸中尚未请求的掉落项目.
	private RequestQueue m_pullparQueue;

	//当前拉霸中的动画.
	private AUITweener m_rotationTweener;
	//旋转的值缓存.
	private Vector3 m_cachedRotation;
	//当前拉霸的层.
	private Transform m_currentLayerTransform;
	//拉霸中正在播放的掉落项目.
	private PullparDropItem m_currentDropItem;
	//Layer的初始旋转.
	private float m_startRotaionZ;
	//Layer需要旋转的量.
	private float m_deltaRotationZ;
	//拉霸的状态.
	private PullparState m_state;
	//拉霸的次数.
	private int m_realCount;

	//个位数
	private UISprite m_lotterySingleDigits;
	/// <summary>
	/// Pops the digit from 1.5 times its size back to 30 by 30 in 0.3 seconds each time the count
	/// is set; created lazily in SetlotterySprite.
	/// </summary>
	private TweenScale m_tweenScale;
	//蒙版
	private UISprite m_lotteryMask;
	/// <summary>
	/// Fades the full-count mask; _OnFinishedLotMaskTweenAlpha swaps its ends after each run so it
	/// blinks back and forth.
	/// </summary>
	private TweenAlpha m_lotMaskTweenAlpha;

	/// <summary>
	/// Seconds each ring spin takes; read once by Awake when it builds m_rotationTweener, so
	/// changing it afterwards does not change that tween.
	/// </summary>
	private float m_rotaionDuration = 3.0f;
	//无发光.
	private Color m_layerDark = new Color(0.11764706f, 0.11764706f, 0.11764706f, 1.0f);
	//高亮,使用的亮度为0.8.
	private Color m_layerHighLight = new Color(0.8039216f, 0.8039216f, 0.8039216f, 1.0f);
	private Color m_layerIndicatorHighLight = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1.0f);

	protected override void Awake()
	{
		base.Awake();

		s_curLayer = PullarLayer_E.OutLayer;

		//记录各个层.
		m_layers = new PullparLayer[3];
		// Children must be named Layer_1 to Layer_3; if one is missing, Find returns null and the
		// AddComponent line throws.
		for(int i = 0; i < 3; i++)
		{
			string name = "Layer_" + (i+1);
			Transform childTransform = m_transform.Find(name);
			m_layers[i] = childTransform.gameObject.AddComponent<PullparLayer>();
		}

		m_pullparQueue = new RequestQueue();

		//层转动动画.
		m_rotationTweener = new AUITweener(m_rotaionDuration);
		m_rotationTweener.method = AUITweener.TweenMethod.EaseInOut;
		// onProgress turns the ring every frame of the tween; onFinishedAndDisabled moves the drop
		// into its showing stage.
		m_rotationTweener.onProgress = _OnRotateProgress;
		m_rotationTweener.onFinishedAndDisabled = _OnRotateEnd;

		m_cachedRotation.Set(0.0f, 0.0f, 0.0f);
		m_currentLayerTransform = null;
		m_currentDropItem = null;
		m_startRotaionZ = 0.0f;
		m_deltaRotationZ = 0.0f;

		m_state = PullparState.Idle;

		m_realCount = 0;

		// Highlights ring 1 and sets s_curLayer from it, replacing the OutLayer value set above.
		_SelectCurrentLayer(1);

		// Builds the counter sprites on this first call and shows a count of zero.
		SetlotterySprite();
	}

	/// <summary>
	/// Debug overlay, drawn only when Com.GUI_VISUAL is set: special-energy count, pending spin
	/// count and the current drop.
	/// </summary>
	void OnGUI()
	{
		if(m_pullparQueue != null && Com.GUI_VISUAL)
		{
			GUI.Label(new Rect(650, 130, 100, 100), "特殊能量次数: " + SpecialEnergyManager.instance.GetCount().ToString());
			GUI.Label(new Rect(650, 150, 100, 100), "拉霸次数: " + m_realCount);
			if(m_currentDropItem != null)
			{
				GUI.Label(new Rect(650, 170, 100, 250), "当前掉落: " + m_currentDropItem.subType.ToString() + " 数量: " + m_currentDropItem.realCount);
			}
		}
	}

	/// <summary>
	/// Each array holds pairs of raw type and amount that PullparLayer.Initialize turns into evenly
	/// spaced slots; a ring left empty cannot locate any item, so spins on it end in the not-found
	/// error.
	/// </summary>
	public void Initialize(uint[] firstLayerItems, uint[] secondLayerItems, uint[] thirdLayerItems)
	{
		if(m_layers[0] == null || m_layers[1] == null || m_layers[2] == null)
		{
			Debug.LogError("error");
			return;
		}

		m_layers[0].Initialize(firstLayerItems);
		m_layers[1].Initialize(secondLayerItems);
		m_layers[2].Initialize(thirdLayerItems);

		Debug.Log("First Layer Items:" + _layerItems2String(firstLayerItems));
		Debug.Log("Second Layer Items:" + _layerItems2String(secondLayerItems));
		Debug.Log("Third Layer Items:" + _layerItems2String(thirdLayerItems));
	}

	/// <summary>
	/// 强制停止大赢家或者Boss.
	/// </summary>
	public void ForceStopStayShowEnd()
	{
		if (m_state != PullparState.Idle)
		{
			// Stopping by name works because _OnRotateEnd starts the coroutine with the same
			// string; this also ends the long jackpot wait early.
			StopCoroutine("_WaitForStayShowEnd");

			if(m_currentDropItem.subType == DropItemSubType.DropItemSubType_Jackpot)
			{
				//在以下两种情况下会强制停止Jackpot:
				//1. Boss来袭
				//2. 有新的玩家进来
				//此时Boss和大赢家一出场就会关闭,因此视为大赢家关闭提前计费
				Com.isJackpotAwarding = false;
				// A jackpot cut short still tells the server it finished, with the drop's tagId,
				// so it is settled now instead of after its display.
				IRemoteConnection connection = GameKernalObjects.remoteConnection;
				IPCPackageWritter pkg = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_C_JACKPOT_FINISH);
				pkg.write(m_currentDropItem.tagId);
				connection.sendRemotePackage(pkg);
				Debug.LogWarning("Jackpot Finished: tagId: ." + m_currentDropItem.tagId);
			}

			// Returns to Idle and starts whatever work is next.
			curItemDropFinished();
		}
	}

	/// <summary>
	/// m_bossReadySent keeps the boss-ready message from being sent twice until
	/// BossOverToReStartPupllpar clears it.
	/// </summary>
	private System.Collections.IEnumerator waitToSendBossReady()
	{
		// Runs only when no spin and no special energy is active; the flag blocks a second send
		// until BossOverToReStartPupllpar clears it.
		if( GetCurState() == PullparState.Idle && SpecialEnergyManager.instance.GetCurState() == SpecialEnergy_E.IDLE && !m_bossReadySent)
		{
			m_bossReadySent = true;

			if(MonsterManager.instance.BossType != MonsterType.NORMAL_MONSTER && MonsterManager.instance.BossType != MonsterType.BOSS_LITTLE_LION)
			{
				GameKernalObjects.s_bossHintMgr.BossHint(BossHintManager.BossHint_E.BOSS_APPEAR, MonsterType.BOSS_BIG_LION);
			}

			// The boss warning gets seven seconds before the server is told the client is ready.
			yield return new WaitForSeconds(7.0f);

			IPCPackageWritter pkg = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_C_BOSS_READY);
			GameKernalObjects.remoteConnection.sendRemotePackage(pkg);
		}
	}

	public DropItemSubType GetCurDropItem()
	{
		// Reports a drop only during SmallGameRunning, so the spinning and showing stages read as
		// None.
		if(m_currentDropItem == null || m_state != PullparState.SmallGameRunning) 
		{
			return DropItemSubType.DropItemSubType_None;
		}

		return m_currentDropItem.subType;
	}

	private string _layerItems2String(uint[] layerItems)
	{
		// Log text keeps a trailing comma, e.g. {1,2} gives "1,2,".
		StringBuilder sb = new StringBuilder();
		foreach(uint item in layerItems)
		{
			sb.Append(item);
			sb.Append(",");
		}

		return sb.ToString();
	}

	public void StartPullpar(List<PullparDropItem> dropItems)
	{
		// The first item that plays sets the state to Rotating, so at most one item of the list
		// plays now and the rest are queued in list order.
		for(int i = 0, length = dropItems.Count; i < length; i++)
		{
			PullparDropItem dropItem = dropItems[i];
			_PlayPullparRequest(dropItem);
		}
	}
	
	private bool m_bossReadySent;
	public void WaitToSendBossReady()
	{
		StartCoroutine("waitToSendBossReady");
	}

	/// <summary>
	/// Re-arms the boss-ready send and runs the next queued spin when no balance window is open.
	/// </summary>
	public void BossOverToReStartPupllpar()
	{
		m_bossReadySent = false;
		if( BalanceWindowBehaviour_mono.BalanceState == Balance_E.BalNone)
		{
			m_pullparQueue.doNextRequest();
		}
	}

	public void PausePullpar()
	{
		// Only a spinning ring is paused; during the showing stages this does nothing.
		if(m_state == PullparState.Rotating)
		{
			m_rotationTweener.Pause();
		}
	}

	/// <summary>
	/// Resumes a paused spin; when idle with no boss ready, it runs the next queued spin, or with
	/// none resets to ring 1 and passes control to special energy.
	/// </summary>
	public void RestartPullar()
	{
		if(m_state == PullparState.Rotating)
		{
			m_rotationTweener.ReStart();
		}
		else if(m_state == PullparState.Idle && MonsterManager.instance.BossState != BossState_E.READY)
		{
			if(!m_pullparQueue.isEmpty())
			{
				m_pullparQueue.doNextRequest();
			}
			else
			{
				_SelectCurrentLayer(1);

				SpecialEnergyManager.instance.DoNext();
			}
		}
	}

	/// <summary>
	/// 立即开始(中断当前拉霸，除了第一次).
	/// </summary>
	public void StartPullparAtOnce(List<PullparDropItem> dropItems)
	{
		// When idle the list plays as usual; otherwise item i is inserted at index i, so the whole
		// list runs before earlier queued spins, in its own order, once the current drop finishes.
		if(m_state == PullparState.Idle)
		{
			StartPullpar(dropItems);
		}
		else
		{
			for(int i = 0, length = dropItems.Count; i < length; i++)
			{
				m_pullparQueue.insertRequest(i, new PullparPlayRequest(this, dropItems[i]));
			}
		}
	}

	public void DoNext()
	{
		if(!m_pullparQueue.isEmpty())
		{
			m_pullparQueue.doNextRequest();
		}
	}

	/// <summary>
	/// Highlights the ring numbered one below the current drop's start ring; from ring 1 the target
	/// is 0 and nothing changes.
	/// </summary>
	public void BackToPrevLayer()
	{
		if(m_currentDropItem == null)
		{
			Debug.LogError("error");
			return;
		}

		int targetLayer = m_currentDropItem.startLayer - 1;
		if(targetLayer < 1 || targetLayer > 3)
		{
			return;
		}

		_SelectCurrentLayer(targetLayer);
	}

	public PullparState GetCurState()
	{
		return m_state;
	}

	#region private methods

	/// <summary>
	/// Queue entry that replays its drop item through _PlayPullparRequest when the queue runs it,
	/// so the idle checks are made again at that time.
	/// </summary>
	private class PullparPlayRequest : IRequestCommand
	{
		private Pullpar m_pullpar;
		private PullparDropItem m_dropItem;

		public PullparPlayRequest(Pullpar pullpar, PullparDropItem dropItem)
		{
			m_pullpar = pullpar;
			m_dropItem = dropItem;
		}

		public void exec()
		{
			m_pullpar._PlayPullparRequest(m_dropItem);
		}
	}
	
	private void _PlayPullparRequest(PullparDropItem item)
	{
		// Any busy system, or desktop initialisation, sends the item to the queue instead.
		if(m_state == PullparState.Idle && SpecialEnergyManager.instance.GetCurState() == SpecialEnergy_E.IDLE && MonsterManager.instance.BossState != BossState_E.READY && BalanceWindowBehaviour_mono.BalanceState == Balance_E.BalNone && !Com.IS_INIT_DESKTOP)
		{
			// A direct play from a count of zero counts itself here so the decrement in
			// _WaitForStayShowEnd balances it; queued items were counted when queued. Ring-change
			// items are never counted.
			if (m_realCount == 0 && item.subType != DropItemSubType.DropItemSubType_PullparLastLayer && item.subType != DropItemSubType.DropItemSubType_PullparNextLayer)
			{
				m_realCount++;
				SetlotterySprite();
			}

			// startLayer is 1-based, so ring 2 uses m_layers[1].
			PullparLayer layer = m_layers[item.startLayer-1];
			m_currentLayerTransform = layer.gameObject.transform;
			m_startRotaionZ = m_currentLayerTransform.localEulerAngles.z;
			m_deltaRotationZ = layer.GetDeltaRotaion(item);
			// Zero is the not-found value from GetDeltaRotaion; the item is dropped with an error
			// and the next queued spin is tried, leaving the state Idle.
			if(m_deltaRotationZ == 0.0f)
			{
				Debug.LogError(string.Format("Error: Pullpar layer {0} could not locate item {1} with amount {2}", item.startLayer, item.rawType, item.realCount));
				m_pullparQueue.doNextRequest();
				return;
			}

			m_currentDropItem = item;

			// Progress callbacks read m_currentLayerTransform, m_startRotaionZ and
			// m_deltaRotationZ, so these are set before the tween starts.
			m_rotationTweener.StartTween();

			m_state = PullparState.Rotating;

			// Selecting the ring before the checks below makes s_curLayer this item's ring when
			// the camera effect is chosen.
			_SelectCurrentLayer(item.startLayer);

			if (m_currentDropItem.subType == DropItemSubType.DropItemSubType_Jackpot)
			{
				AudioManager.instance.PlayAudio("change.wav", 0.0f, false, 0.0f, false);
			}

			AudioManager.instance.PlayAudio("dazhuangpan1.ogg", 0.0f, false, 0.0f, false);
			// The second clip is stopped by name in _OnRotateEnd.
			AudioManager.instance.PlayAudio("dazhuangpan2.ogg", 1.0f, true, 0.0f, false);

			if(s_curLayer == PullarLayer_E.ThirdLayer)
			{
				Camera.mainCamera.gameObject.animation.Play("instercamers");
				StartCoroutine("waitToGenerateInsCamPart");
			}

			// One-time tip: clearing the flag keeps it from showing on later spins.
			if(TipsConfig.instance.mFtlotteryCount)
			{
				TipsConfig.instance.mFtlotteryCount = false;
				GameTips.instance.Show(GameTips.GameTips_E.FtLotteryCount, NGUIPanelObjects.s_centerPanel, new Vector3(77, 210.49170f, 3), 7.0f);
			}

			if(m_currentDropItem.subType == DropItemSubType.DropItemSubType_Jackpot)
			{
				LoadHandselGame.SetCurJackpot();
			}
		}
		else
		{
			// Each queued item that is not a ring change raises the pending count shown on the
			// counter.
			m_pullparQueue.addRequest(new PullparPlayRequest(this, item));
			if (item.subType != DropItemSubType.DropItemSubType_PullparLastLayer && item.subType != DropItemSubType.DropItemSubType_PullparNextLayer)
			{
				m_realCount++;
				SetlotterySprite();
			}
			AudioManager.instance.PlayAudio("addlucky.wav", 0.0f, false, 0.0f, false);
		}
	}

	private System.Collections.IEnumerator waitToGenerateInsCamPart()
	{
		// The particle appears 1.3 seconds after the camera animation starts.
		yield return new WaitForSeconds(1.3f);
		ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_INSERT_CAMERA,Camera.mainCamera.gameObject.transform,-1);
	}

	private void _OnRotateProgress(float factor)
	{
		// factor runs from 0 to 1 with ease-in-out; with start 30 and delta 1320 the end angle is
		// 1350, the same as 270. Y stays at 180.
		m_cachedRotation.Set(0.0f, 180.0f, m_startRotaionZ + factor * m_deltaRotationZ);
		m_currentLayerTransform.localEulerAngles = m_cachedRotation;
	}
	
	private void _OnRotateEnd(AUITweener tweener)
	{
		// Null when ForceStopStayShowEnd already finished the drop during the spin; only the spin
		// sound is stopped and no showing stage starts.
		if (m_currentDropItem == null)
		{
			AudioManager.instance.StopAudio("dazhuangpan2.ogg", 0.0f);
			return;
		}

		m_state = PullparState.Stay_Showing;
		AudioManager.instance.StopAudio("dazhuangpan2.ogg", 0.0f);

		Vector3 pos = this._GetIndicator(m_currentDropItem.startLayer).transform.position;
		// Places the particles one unit lower in z than the indicator.
		pos.z--;
		ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_PULLPAR_INDICATOR,pos,-1.0f);
		ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_PULLPAR00,pos,-1.0f);

		// The sound depends on the ring and on whether the item moves to the next ring or, on the
		// third ring, is the jackpot.
		if (s_curLayer == PullarLayer_E.OutLayer)
		{
			if(m_currentDropItem.subType == DropItemSubType.DropItemSubType_PullparNextLayer)
			{
				AudioManager.instance.PlayAudio("getIntoMidLayer.ogg", 0.0f, false, 0.0f, false);
			}
			else
			{
				AudioManager.instance.PlayAudio("outLayerItems.ogg", 0.0f, false, 0.0f, false);
			}
		}
		else if(s_curLayer == PullarLayer_E.MidLayer)
		{
			if(m_currentDropItem.subType == DropItemSubType.DropItemSubType_PullparNextLayer)
			{
				AudioManager.instance.PlayAudio("getIntoThirdLayer.ogg", 0.0f, false, 0.0f, false);
			}
			else
			{
				AudioManager.instance.PlayAudio("midLayerItems.ogg", 0.0f, false, 0.0f, false);
			}
		}
		else if(s_curLayer == PullarLayer_E.ThirdLayer)
		{
			if(m_currentDropItem.subType == DropItemSubType.DropItemSubType_Jackpot)
			{
				AudioManager.instance.PlayAudio("getJackpot.ogg", 0.0f, false, 0.0f, false);
			}
			else
			{
				AudioManager.instance.PlayAudio("inLayerItems.ogg", 0.0f, false, 0.0f, false);
			}
		}

		// Started by name so ForceStopStayShowEnd can stop it.
		StartCoroutine("_WaitForStayShowEnd");
	}

	private System.Collections.IEnumerator _WaitForStayShowEnd()
	{
		// Removes the count added when this item was queued or played from zero; ring-change items
		// were never counted.
		if (m_realCount > 0 && m_currentDropItem.subType != DropItemSubType.DropItemSubType_PullparLastLayer && 
			m_currentDropItem.subType != DropItemSubType.DropItemSubType_PullparNextLayer)
		{
			m_realCount--;
			SetlotterySprite();
		}

		//(除了大赢家)服务器会在进入二级拉霸的时候判断掉落,大赢家则特殊(需要客户端告知Boss层时间停留的时长)
		if(m_currentDropItem.subType != DropItemSubType.DropItemSubType_Jackpot)
		{
			IRemoteConnection connection = GameKernalObjects.remoteConnection;
			IPCPackageWritter pkg = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_C_PULLPAR_EVENT);
			pkg.write(m_currentDropItem.tagId);
			connection.sendRemotePackage(pkg);
		}

		if(s_curLayer == PullarLayer_E.ThirdLayer && m_currentDropItem.subType != DropItemSubType.DropItemSubType_PullparLastLayer)
		{
			AudioManager.instance.PlayAudio("getbigbouns.wav", 0.0f, false, 0.0f, false);
		}

		// Table drops go to the drop process manager and hold the show for 3 seconds; other drops
		// run ActNoDrop, whose delay sets the wait, and a small game is announced only when the
		// delay is over one second.
		if(m_currentDropItem.dropToTable)
		{
			GameKernalObjects.s_dropProMgr.PlayRequest(m_currentDropItem, Vector3.zero, true, DropProcessManager.Direction_E.Back);
			yield return new WaitForSeconds(3);
		}
		else
		{
			float delay = m_currentDropItem.ActNoDrop();
			m_state = PullparState.SmallGameRunning;

			if(delay > 1.0f)
			{
				//播放完特效后播放小玩法.
				Com.smallGameType = m_currentDropItem.subType;
			}

			yield return new WaitForSeconds(delay);
		}
		// A jackpot then waits 100 seconds, normally cut short by ForceStopStayShowEnd; the
		// fade-in and its callback are set up only while LoadHandselGame.s_IsEnable is false.
		if (m_currentDropItem.subType == DropItemSubType.DropItemSubType_Jackpot)
		{
			if (!LoadHandselGame.s_IsEnable)
			{
				GameKernalObjects.s_camEffectMgr.Begin(CamEffect_E.FADE_IN, 5.0f);
				ScreenFadeing.onFadeInFinished = onScreenFadeIn;
				LoadHandselGame.s_IsEnable = true;
			}

			// 等待直到彩蛋符移到chip_01处
			yield return new WaitForSeconds(100);
		}

		curItemDropFinished();
	}

	//当前掉落处理完毕.
	private void curItemDropFinished()
	{
		// Repeat calls while already Idle do nothing.
		if (m_state != PullparState.Idle)
		{
			Com.smallGameType = DropItemSubType.DropItemSubType_None; //取消显示小玩法的额外信息.

			m_state = PullparState.Idle;
			m_currentDropItem = null;

			// Next work in priority order: a ready boss, then, only with no balance window,
			// special energy, then the queue, then a reset to ring 1.
			if (MonsterManager.instance.BossState == BossState_E.READY)
			{
				StartCoroutine("waitToSendBossReady");
			}
			else if(BalanceWindowBehaviour_mono.BalanceState == Balance_E.BalNone)
			{
				if(SpecialEnergyManager.instance.GetCount() > 0)
				{
					SpecialEnergyManager.instance.DoNext();
				}
				else if(!m_pullparQueue.isEmpty())
				{
					m_pullparQueue.doNextRequest();
				}
				else
				{
					_SelectCurrentLayer(1);
				}
			}
		}
	}

	/// <summary>
	/// Screen Fading in finish.
	/// </summary>
	void onScreenFadeIn()
	{
		// Loads prefab 400 and resets it, then parents it under NGUICamera and resets local
		// position and scale again so they apply relative to that object.
		GameObject prefab = PrefabManager.instance.getPrefab(400);
		GameObject bird = (GameObject)GameObject.Instantiate(prefab);
		bird.transform.position = Vector3.zero;
		bird.transform.localPosition = Vector3.zero;
		bird.transform.localScale = Vector3.one;
		bird.transform.parent = GameObject.Find("NGUICamera").transform;
		bird.transform.localPosition = Vector3.zero;
		bird.transform.localScale = Vector3.one;
	}

	private void _SelectCurrentLayer(int layer)
	{
		// Ring numbers outside 1 to 3 are ignored.
		if(layer < 1 || layer > 3)
		{
			return;
		}

		Pullpar.s_curLayer = (PullarLayer_E)layer;

		// i is 1-based to match ring numbers: the chosen ring and its indicator are lit and shown,
		// the others darkened and hidden.
		for(int i = 1, length = m_layers.Length; i <= length; i++)
		{
			if(i == layer)
			{
				m_layers[i-1].gameObject.renderer.material.color = m_layerHighLight;

				GameObject indicator = _GetIndicator(i);
				indicator.renderer.material.color = m_layerIndicatorHighLight;
                indicator.SetActive(true);
			}
			else
			{
				m_layers[i-1].gameObject.renderer.material.color = m_layerDark;
				
				GameObject indicator = _GetIndicator(i);
                indicator.renderer.material.color = m_layerDark;
                indicator.SetActive(false);
			}
		}
	}

	private GameObject _GetIndicator(int layer)
	{
		// Indicators are children named pullpar_indicator_layer_ plus the ring number; if one is
		// missing, this throws.
		Transform child = m_transform.Find("pullpar_indicator_layer_" + layer);
		return child.gameObject;
	}
    #endregion

	#region LOTTERY
	/// <summary>
	/// The first call builds the background, digit and blinking mask under lotteryPanel. Counts 0
	/// to 10 show the digit sprite named after the count, e.g. 3 uses lottery3, and replay the pop.
	/// </summary>
	public void SetlotterySprite()
	{
		if (m_lotterySingleDigits == null)
		{
			GameObject LOTTERY_PANEL = GameObject.Find("lotteryPanel");
			LOTTERY_PANEL.transform.localPosition = new Vector3(0,0,20);
			NGUIComponentFactory.createSprite<UISprite>(LOTTERY_PANEL,"lotteryBg",GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,"lotteryBg",new Vector3(66,87,1),new Vector3(167.07590f, 219.61180f, 0), UIWidget.Pivot.Center, false);
			m_lotterySingleDigits= NGUIComponentFactory.createSprite<UISprite>(LOTTERY_PANEL,"lotterySingleDigits",GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,"lottery0",new Vector3(30,30,1),new Vector3(170.58590f, 205.37010f, 0), UIWidget.Pivot.Center, false).GetComponent<UISprite>();
			m_tweenScale = m_lotterySingleDigits.gameObject.AddComponent<TweenScale>();
			m_tweenScale.to = new Vector3(30,30,1);
			m_tweenScale.from = m_tweenScale.to * 1.5f;
			m_tweenScale.duration = 0.3f;
			m_tweenScale.enabled = false;
			Com.Assert(m_lotterySingleDigits	!= null, "m_lotterySingleDigits == null");
		}
		if (m_lotteryMask == null)
		{
			GameObject LOTTERY_PANEL = GameObject.Find("lotteryPanel");
			m_lotteryMask = NGUIComponentFactory.createSprite<UISprite>(LOTTERY_PANEL,"lottery10Bg",GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,"lottery10Bg",new Vector3(66,87,1),new Vector3(167.07600f, 219.92810f, 0), UIWidget.Pivot.Center, false).GetComponent<UISprite>();
			m_lotMaskTweenAlpha = m_lotteryMask.gameObject.AddComponent<TweenAlpha>();
			m_lotMaskTweenAlpha.from = 1;
			m_lotMaskTweenAlpha.to = 0;
			m_lotMaskTweenAlpha.duration = 0.5f;
			m_lotMaskTweenAlpha.onFinishedAndDisabled = _OnFinishedLotMaskTweenAlpha;
		}
		// Counts above 10 leave the last digit sprite in place.
		if (m_realCount < 11)
		{
            string name = "lottery" + m_realCount;
			m_lotterySingleDigits.sprite = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas.GetSprite(name);
			m_tweenScale.Reset();
			m_tweenScale.Play(true);
		}
		// At 10 or more the mask and the full tip appear; below 10 both are hidden.
		if (m_realCount >= 10)
		{
            if (!m_lotteryMask.gameObject.activeSelf)
			{
				m_lotteryMask.gameObject.SetActive(true);
			}
			GameTips.instance.Show(GameTips.GameTips_E.SgLotteryFull, NGUIPanelObjects.s_centerPanel, new Vector3(176.78f, 283.29610f, 3), 0.0f);
		}
		else
		{
			if (m_lotteryMask.gameObject.activeSelf)
			{
                m_lotteryMask.gameObject.SetActive(false);
			}
			GameTips.instance.Hide(GameTips.GameTips_E.SgLotteryFull);
		}
	}
	private void _OnFinishedLotMaskTweenAlpha(UITweener tween)
	{
		// Swapping from and to after each run makes the mask alternate fading out and in while it
		// stays active.
		if (m_lotMaskTweenAlpha.from == 1)
		{
			m_lotMaskTweenAlpha.from = 0;
			m_lotMaskTweenAlpha.to = 1;
		}
		else
		{
			m_lotMaskTweenAlpha.from = 1;
			m_lotMaskTweenAlpha.to = 0;
		}
		m_lotMaskTweenAlpha.Reset();
		m_lotMaskTweenAlpha.Play(true);
	}
	#endregion
}

/// <summary>
/// One ring: keeps its slots in order and computes how far to turn so a given drop item's slot ends
/// at the rest angle.
/// </summary>
public class PullparLayer : GameBehaviour
{
	#region members
	
	/// <summary>
	/// Degrees per slot, 360 divided by the slot count; zero until Initialize runs.
	/// </summary>
	private float m_itemAngleScale;
	
	//层中的物品.
	private List<PullparLayerItem> m_items;
	
	#endregion
	
	#region methods
	
	protected override void Awake()
	{
		base.Awake();
		
		m_items = new List<PullparLayerItem>();

		m_itemAngleScale = 0.0f;
	}

	public void Initialize(uint[] layerItems)
	{
		if (layerItems == null)
		{
			Debug.LogError("error.");
			return;
		}

		m_items.Clear();
		// Reads pairs: the even index is the raw type and the next is the amount, which the extra
		// i++ skips; e.g. {5,1,7,2} makes two slots spaced 180 degrees apart.
		for(int i = 0, length = layerItems.Length; i < length; i++)
		{
			m_items.Add(new PullparLayerItem(layerItems[i], layerItems[i+1]));
			i++;
		}
		
		m_itemAngleScale = 360.0f / m_items.Count;
	}

	/// <summary>
	/// Gets the delta rotaion.
	/// </summary>
	/// <returns>The delta rotaion.</returns>
	/// <param name="dropItem">Drop item.</param>
	public float GetDeltaRotaion(PullparDropItem dropItem)
	{
		// Index of the first matching slot; a zero result is the not-found value that Pullpar
		// checks for.
		int index = -1;
		for(int i = 0, length = m_items.Count; i < length; i++)
		{
			if(m_items[i].isSameItem(dropItem))
			{
				index = i;
				break;
			}
		}

		if(index == -1)
		{
			return 0.0f;
		}

		//首先校正到整度数.
		float deltaRotation = 360 - m_transform.localEulerAngles.z + (360 - index * m_itemAngleScale);

		//然后做整360度数的转动.
		float minDelta = 360 * 4;
		// Adds whole turns while staying at or under four turns: 600 becomes 960, then 1320, and
		// 1680 is rejected, so 1320 is returned; the end angle 1350 equals 270, which is 360 minus
		// 90.
		while(true)
		{
			float newDelta = deltaRotation + 360;
			if(newDelta <= minDelta)
			{
				deltaRotation = newDelta;
			}
			else
			{
				break;
			}
		}

		return deltaRotation;
	}
	
	#endregion
	
	#region private class
	
	/// <summary>
	/// Pullpar layer item.
	/// </summary>
	private class PullparLayerItem
	{
		#region members
		
		public uint rawType;
		public int amount;
		
		#endregion
		
		#region methods
		
		public PullparLayerItem(uint rawType, uint amount)
		{
			this.rawType = rawType;
			this.amount = (int)amount;
		}
		
		/// <summary>
		/// Jackpot and ring-change items match on raw type alone; other items need raw type and
		/// amount both to match, so one type with different amounts fills different slots.
		/// </summary>
		public bool isSameItem(PullparDropItem dropItem)
		{
			if(dropItem.subType == DropItemSubType.DropItemSubType_Jackpot || dropItem.subType == DropItemSubType.DropItemSubType_PullparLastLayer || 
				dropItem.subType == DropItemSubType.DropItemSubType_PullparNextLayer)
			{
				if(dropItem.rawType == this.rawType)
				{
					return true;
				}
			}
			
			if(dropItem.rawType == this.rawType && dropItem.realCount == this.amount)
			{
				return true;
			}
			
			return false;
		}
		
		#endregion
	}
	
	#endregion
}
