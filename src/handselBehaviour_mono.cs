/*
 * Runs the bonus mini-game scene. Awake builds twelve animal slots on two platform rings.
 * StartRotate spins a pointer to the chosen animal's slot, and a chain of tween callbacks and
 * coroutines then enlarges the winner, plays the camera and open-ball animations, lifts the
 * winner, shows the result and destroys the scene. Music is switched in Start and restored on
 * destroy, which also reports the exit to LoadHandselGame. m_slot, set by StartRotate, is what
 * every later step uses to pick the winner from m_monsterArray.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class handselBehaviour_mono : MonoBehaviour {
	private const int MAX_MONSTERS = 12;
	private const float GIFT_PLATFORM_RADIUS = 6f;
	private const float MONSTER_PLATFORM_RADIUS = 9f;
    private const float ROTATION_DURATION = 3f;

	private enum Audio_E{
		NULL,
		BEGIN,
		RUN,
		END
	}

	public bool m_IsFinishRotate = false;

	/// <summary>
	/// Maps slot index to animal ID, by slot angle: slot 0 holds animal 10 and slot 3 holds animal
	/// 1.
	/// </summary>
	private int[] m_animalIdArray = new int[]{ 10, 6, 9, 1, 8, 4, 12, 5, 11, 3, 7, 2};
	private AUITweener m_rotationTweener;
	private Vector3 m_cachedRotation;
	private Transform m_pointer;
	//旋转角度
	private float m_angle;
	private HandselMonster_mono[] m_monsterArray;
	private int m_slot;
	private GameObject m_handselGameCamera;
	private GameObject m_temOpenBall;
	private ShowHandselResult m_showHandsel;
	private GameObject m_lightGroup;
	private float m_playStopAniTime;
	private float m_runTime;
	/// <summary>
	/// Sound phase of the spin: NULL before StartRotate, RUN while the loop sound plays, and END
	/// once the ending sound has started.
	/// </summary>
	private Audio_E m_state;
	void Awake(){
		m_monsterArray = new HandselMonster_mono[MAX_MONSTERS];

		generateDynamicModel();
		
		m_cachedRotation.Set(0, 0, 0);
		m_pointer = gameObject.transform.FindChild("scene/Animation/SG_pointer");
		m_handselGameCamera = gameObject.transform.FindChild("handselGameCamera").gameObject;
		m_temOpenBall = gameObject.transform.FindChild("scene/Animation/SG_openball").gameObject;
		m_lightGroup = gameObject.transform.FindChild("scene/Lightgrond").gameObject;
		m_runTime = 0;
		m_IsFinishRotate = false;
	}

	// Use this for initialization
	void Start () {
		AudioManager.instance.StopAudio ("gamebgm.ogg");
		AudioManager.instance.PlayAudio ("handselBg.ogg", 0f, true, 0f, true);
		generateCamParticle ();
		m_state = Audio_E.NULL;
	}

	// Update is called once per frame
	void Update () {
		if (m_state == Audio_E.RUN) {
			m_runTime += Time.deltaTime;
			// m_playStopAniTime is the spin duration minus 1.614 s, so the ending sound starts
			// that long before the pointer stops. Switching to END makes this happen only once.
			if (m_runTime >= m_playStopAniTime) {
				m_state = Audio_E.END;
				AudioManager.instance.StopAudio ("caijinzuhangpanxunhuan.ogg");
				AudioManager.instance.PlayAudio ("caijinzhuangpanjianshu.ogg", 0f, false, 0f, false);
			}
		}
	}

	void OnDestroy(){
		// This exit notice and the music swap also run when _finishHandselGame destroys the scene.
		LoadHandselGame.instance.ExitHandselGame ();

		AudioManager.instance.StopAudio ("handselBg.ogg");
		AudioManager.instance.PlayAudio ("gamebgm.ogg", 0f, true, 0f, true);
	}
	
	/// <summary>
	/// The incoming index 0..11 is shifted by one to the animal ID 1..12. An ID not found in the
	/// array, such as 0, falls back to slot 0.
	/// </summary>
	public void StartRotate(int id){
		id++;
		// IDs above 12 wrap by modulo; index 12 becomes 13 and then 1.
		if (id > MAX_MONSTERS) {
			id %= MAX_MONSTERS;
		}

		m_slot = 0;
		// m_slot is the position of the ID in m_animalIdArray. Index 0 becomes ID 1, which is slot
		// 3.
		for (int i = 0; i < m_animalIdArray.Length; i++) {
			if(m_animalIdArray[i] == id){
				m_slot = i;
				break;
			}
		}

		//预留了180表示用于调整指针转到高亮位置
		int basicADjust = 180;

		//随机多转4圈以上,多转圈order
		m_angle = (Random.Range(4, 8) * 360) + m_slot * 360 / MAX_MONSTERS + basicADjust;
			

		// One second per 360 degrees, so 1710 degrees takes 4.75 s and the ending sound is due at
		// 3.136 s.
		float time = m_angle / 360;
		m_playStopAniTime = time - 1.614f;

		m_rotationTweener = new AUITweener(time);
		m_rotationTweener.method = AUITweener.TweenMethod.EaseInOut;
		m_rotationTweener.onProgress = _OnRotateProgress;
        m_rotationTweener.onFinishedAndDisabled = _OnRotateEnd;
		//启动
		m_rotationTweener.StartTween();

		AudioManager.instance.PlayAudio ("caijinzhuangpanjiashu.ogg", 0f, false, 0f, false);
		AudioManager.instance.PlayAudio ("caijinzuhangpanxunhuan.ogg", 1.587f, true, 0f, false);
		m_state = Audio_E.RUN;
	}

    void generateDynamicModel()
    {
		// For each slot i, builds an under-platform at radius 9, a gift platform at radius 6 and
		// animal m_animalIdArray[i] at radius 9, raised 0.4 and scaled 1.4, all under
		// monsterContainer. The behaviour is attached to the Animation's object and stored by
		// slot.
		GameObject holderObj = gameObject.transform.FindChild("monsterContainer").gameObject;
		for (int i = 0; i < MAX_MONSTERS; i++) {
            GameObject item = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_HandselAniUnderModel);
            Com.Assert(item != null, "animalUnderModel == null");
            GameObject monsterPlatformObj = (GameObject)Instantiate(item);
			monsterPlatformObj.transform.parent = holderObj.transform;
			monsterPlatformObj.name = "monsterPlatform"+i;
			setTransByRadius(monsterPlatformObj, MONSTER_PLATFORM_RADIUS, i);

			item = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_HandselColorModel);
            Com.Assert(item != null, "handselColorModel == null");
            GameObject giftPlatformObj = (GameObject)Instantiate(item);
			giftPlatformObj.transform.parent = holderObj.transform;
			giftPlatformObj.name = "giftPlatform"+i;
			setTransByRadius(giftPlatformObj, GIFT_PLATFORM_RADIUS, i);

            // Gift colours come from LoadHandselGame.s_handselCfg, which is read only outside
            // standalone mode.
            if (Com.isStandaloneEnabled == false)
            {
                setGiftPlatformColor(giftPlatformObj, m_animalIdArray[i]);
            }

			MonsterConfigItem monsterConfigItem = MonsterManager.instance.getMonsterConfig(m_animalIdArray[i]);
			// Animal 7 uses prefab 204 instead of its configured prefab, but its config is still
			// passed to Init.
			if(m_animalIdArray[i] == 7){
				item = PrefabManager.instance.getPrefab(204);
			}else{
			    item = PrefabManager.instance.getPrefab(monsterConfigItem.prefabID);
            }
			GameObject monster = (GameObject)(GameObject.Instantiate(item));
			// Animal 10's skinned meshes are set not to use light probes.
			if (m_animalIdArray[i] == 10) {
				SkinnedMeshRenderer[] smrArray = monster.GetComponentsInChildren<SkinnedMeshRenderer>();
				foreach (SkinnedMeshRenderer item1 in smrArray) {
					item1.useLightProbes = false;
				}
			}
			
            monster.transform.parent = holderObj.transform;
			monster.transform.localScale = new Vector3 (1.4f, 1.4f, 1.4f);

            HandselMonster_mono behaviour = monster.GetComponentInChildren<Animation>().gameObject.AddComponent<HandselMonster_mono>();
			behaviour.Init(monsterConfigItem);
			setTransByRadius(monster, MONSTER_PLATFORM_RADIUS, i, 0.4f);

			m_monsterArray[i] = behaviour;
		}
	}

	void setTransByRadius(GameObject obj, float radius, int slot, float y = 0){
		//计算角度
		float angle = (2 * slot * Mathf.PI) / MAX_MONSTERS;
		float posX = radius * Mathf.Sin(angle);
		float posZ = radius * Mathf.Cos(angle);

		obj.transform.localPosition = new Vector3(posX, y, posZ);		 	
		Vector3 angles = new Vector3(0, Mathf.Rad2Deg * angle + 180, 0);
		obj.transform.localEulerAngles = angles;
	}

	void setGiftPlatformColor(GameObject gp, int animalId){
		GameObject trunTableTop = gp.transform.FindChild("SG_disk_a1").gameObject;
		Com.Assert (trunTableTop != null, "SG_disk_a1 == null");
		// s_handselCfg holds three values per animal ID, starting at (id - 1) * 3, so animal 4
		// uses entries 10 and 11. The second value picks the colour: 1 is green, 3 is red, and 2
		// is yellow when the third value is at least 80 times cellScore and green otherwise. Any
		// other value leaves the material unchanged.
		int startIndex = (animalId - 1) * 3;
		Com.Assert (startIndex < LoadHandselGame.s_handselCfg.Length, " handsel set color error");
		if (LoadHandselGame.s_handselCfg [startIndex+1] == 1) {
			trunTableTop.renderer.material.color = new Color(0f, 0.49f, 0f, 1f);
		} else if(LoadHandselGame.s_handselCfg [startIndex+1] == 2) {
			trunTableTop.renderer.material.color = LoadHandselGame.s_handselCfg [startIndex+2] >= 80 * GameStatics.instance.cellScore ? 
				new Color(0.49f, 0.49f, 0f, 1f) : new Color(0f, 0.49f, 0f, 1f);
		} else if(LoadHandselGame.s_handselCfg [startIndex+1] == 3) {
			trunTableTop.renderer.material.color = new Color(0.49f, 0f, 0f, 1f);
		}
	}

	private void _OnRotateProgress(float factor){
		// factor is the eased progress from 0 to 1, so the pointer ends at m_angle, which is
		// slot*30 + 180 modulo 360.
		m_cachedRotation.Set(0.0f, factor * m_angle, 0.0f);
		m_pointer.localEulerAngles = m_cachedRotation;
	}

	private void _OnRotateEnd(AUITweener tweener){
		// Scales the winner's parent to 2 over 0.5 s, starting from its world scale, and its
		// finish starts the coroutine chain. Every other monster's animation is stopped.
		TweenScale tween = m_monsterArray[m_slot].transform.parent.gameObject.AddComponent<TweenScale>();
		tween.from = m_monsterArray[m_slot].transform.lossyScale;
		tween.to = new Vector3(2f, 2f, 2f);
		tween.duration = 0.5f;
		tween.onFinishedAndDisabled = _OnTweenScaleFinished;

		for (int i = 0; i < m_monsterArray.Length; i++) {
			if(m_slot != i){
				m_monsterArray[i].animation.Stop();
			}
		}

		m_IsFinishRotate = true;
		//标记当前最高亮级别
		GameKernalObjects.s_handselGUIImpl.animalShow.HighLightCurJackpot();
	}

	private void _OnTweenScaleFinished(UITweener tween){
        // The coroutines are started by name, which lets _waitSeconds take its one float; each
        // step starts the next one.
        StartCoroutine("_waitSeconds", 3f);
	}

	private IEnumerator _waitSeconds(float t) {
        generateCongParticle();
        yield return new WaitForSeconds(t);
		m_handselGameCamera.animation.Play("smallgame_camera_b");

		generateCamParticle ();

        StartCoroutine ("_waitToHideMonsterEnd");
	}

	private IEnumerator _waitToHideMonsterEnd(){
		if (m_lightGroup != null) {
			m_lightGroup.SetActive (false);
		}

		// The camera clip is waited out in two halves, with the light group hidden before the
		// first half.
		yield return new WaitForSeconds(m_handselGameCamera.animation["smallgame_camera_b"].length/2);
		StartCoroutine ("_waitAniEnd");
	}

	private IEnumerator _waitAniEnd(){
		yield return new WaitForSeconds(m_handselGameCamera.animation["smallgame_camera_b"].length/2);
		StartCoroutine("_waitOpenBallFinish");
	}

	private IEnumerator _waitOpenBallFinish(){
		// The scene's open-ball object is hidden; a new animated one is played to the end of its
		// clip and then hidden.
		m_temOpenBall.SetActive (false);
        GameObject item = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_HandselOpenBallAni);
        Com.Assert(item != null, "openBallAni == null");
        GameObject openBall = (GameObject)(GameObject.Instantiate(item));
		openBall.animation.Play("openBall");
		yield return new WaitForSeconds (openBall.animation["openBall"].length);
		openBall.SetActive (false);

        StartCoroutine("_waitToShowEnd");
	}

	private IEnumerator _waitToShowEnd(){
		// The winner's parent returns to the 1.4 scale set at build time and is tweened from the
		// pointer's world position to 4 units above it.
		m_monsterArray[m_slot].transform.parent.localScale = new Vector3 (1.4f, 1.4f, 1.4f);

		TweenPosition tweenPos = m_monsterArray [m_slot].transform.parent.gameObject.AddComponent<TweenPosition> ();

		tweenPos.from = m_pointer.transform.position;
		tweenPos.to = m_pointer.transform.position + new Vector3 (0, 4, 0);
		tweenPos.onFinishedAndDisabled = _OnMonsterFinishTweenPos;

		//之后才显示怪物 动画播放完归位
		UnityUtils.setVisibility (m_monsterArray [m_slot].gameObject, true);
		m_monsterArray [m_slot].transform.localPosition = Vector3.zero;
		m_monsterArray [m_slot].transform.LookAt (m_handselGameCamera.transform);

		yield return 0;
	}

	private void _OnMonsterFinishTweenPos(UITweener tween){
		//设置光团
		genetateLightBox ();

		AudioManager.instance.PlayAudio ("caijindongwubaochu.ogg", 0f, false, 0f, false);

        StartCoroutine("_finishHandselGame");
	}

	private IEnumerator _finishHandselGame(){
		// After a 2 s pause the result shows for 6 s. A fade then starts, and after 2 s more the
		// result closes and the whole scene is destroyed, which runs OnDestroy.
		yield return new WaitForSeconds (2f);

		m_showHandsel = new ShowHandselResult ();
		m_showHandsel.OnEnter (LoadHandselGame.s_curBonus);
			
		yield return new WaitForSeconds (6f);
			
		//返回
		GameKernalObjects.s_camEffectMgr.Begin (CamEffect_E.FADE_IN, 1);
		yield return new WaitForSeconds (2f);
		m_showHandsel.OnExit ();
		Destroy (this.gameObject);

		yield return 0;
	}

	private void generateCamParticle(){
		// Plays at Start and again once the camera clip begins, positioned relative to the game
		// camera.
		ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_HANDSEL_CAMERA, m_handselGameCamera.transform, new Vector3(0f, 0.7f, 14f), new Vector3(1f, 1f, 1f), new Vector3(90f, 0f, 0f));
	}

	private void generateCongParticle(){

	}

	private void genetateLightBox(){
		// Both particles play under this object once the winner has finished rising.
		ParticleManager.instance.PlayParticle (GameResourceDef.ID_PARTICLE_HANDSEL_CONGRATULATION, gameObject.transform);
		ParticleManager.instance.PlayParticle (GameResourceDef.ID_PARTICLE_HANDSEL_ANIMAL_APPEAR, gameObject.transform);
	}
}
