/*
 * Plays screen effects on request. Begin dispatches a CamEffect_E value to a broken-screen
 * overlay, a camera shake animation, or a fade run by a ScreenFadeing component added for that
 * call. On Awake it registers itself in GameKernalObjects and finds the overlay panel by name, so
 * that panel must be active in the scene by then.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CamEffectMgr : MonoBehaviour
{

    private const string Cam_Eff_Panel = "camEffPanel";

    private GameObject m_panel;

    private GameObject m_background;

    private TweenAlpha m_fading;

    private void Awake()
    {
        GameKernalObjects.s_camEffectMgr = this;
        m_panel = GameObject.Find(Cam_Eff_Panel);

    
    }

    private void Start()
    {
     



    }

    /// <summary>
    /// time is passed on only for FADE_IN; the other effects ignore it.
    /// </summary>
    public void Begin(CamEffect_E eff , float time = 0)
    {

        switch(eff)
        {
            case CamEffect_E.NONE:
                 return;

            case CamEffect_E.HIT_SCREEN:
                this.hitScreen();
                break;

            case CamEffect_E.SHAKE:
                this.shake();
                break;

            case CamEffect_E.FADE_IN:
                // Each call adds another ScreenFadeing component to this GameObject.
                ScreenFadeing f = gameObject.AddComponent<ScreenFadeing>();
                f.Begin(time);
                break;
        }

    }





    private void Update()
    {
        
        
    }



    private void hitScreen()
    {
        

        UIAtlas atlas = SpriteAtlasManager.instance.getAtlas((int)UI_ATLAS.PigProduction);

        // Each hit creates a new overlay that shows for 4s, fades, and is destroyed after one more
        // second. Each coroutine keeps its own overlay, so overlapping hits do not affect each
        // other.
        m_background = NGUIComponentFactory.createSprite<UISprite>(m_panel, "Sprite (break_camera)", atlas, "break_camera", new Vector3(512, 512), new Vector3(0, 80, 0),
                                          UIWidget.Pivot.Center, true);

        Com.Assert(m_background != null, "background == null");

        StartCoroutine(waitToPlay());

     
    }

    private IEnumerator waitToPlay()
    {
        // Copied before the first yield, while m_background still holds the overlay of the hit
        // that started this coroutine. A later hit overwrites the field.
        GameObject background = m_background;

        yield return new WaitForSeconds(4.0f);

        m_fading = background.AddComponent<TweenAlpha>();

        m_fading.from = 1;
        m_fading.to = 0;

        m_fading.onFinishedAndDisabled = onFadingFinish;

        Com.Assert(m_fading != null, "fade == null");


        m_fading.Reset();
        m_fading.Play(true);


        yield return new WaitForSeconds(1.0f);

        Destroy(background);
    }

    private void shake()
    {
        // Plays the animation clip named pig_camera on the main camera's Animation component.
        Camera.mainCamera.animation.Play("pig_camera");
    }

    private void onFadingFinish(UITweener tween)
    {
        // Hides the faded overlay. waitToPlay destroys it one second after the fade began.
        tween.gameObject.SetActive(false);
    }


}
