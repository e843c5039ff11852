/*
 * Builds the loading screen shown during startup: a background, a progress bar, one random tip
 * sprite and a small animated sprite that moves along the bar. Awake loads three NGUI atlases from
 * asset bundles and builds the panel under the NGUICamera object before base setup runs. This
 * happens only when packed resources are used; otherwise no panel exists and the bar code in
 * Update does nothing. The bar fills on a fixed five-second timer, not from real load progress,
 * and the panel is destroyed with this component.
 */
using System;
using UnityEngine;

public class SplashViewImpl_mono : SplashViewBase_mono
{
    private GameObject m_NGUICamObj;
    private GameObject m_loadingPanel;
    private UISlider m_processBar;
    private float m_time;
    private Transform m_smallLionAni;
    private UIAtlas m_bgAtlas;
    private UIAtlas m_loadingAtlas;
    private UIAtlas m_slAniAtlas;
    /// <summary>
    /// Sprite names in the loading atlas; one of them is shown as the tip.
    /// </summary>
    private string[] m_tips = { "aimAnimal", "animalDrop", "dropDiamond", "flyPig", "handsel", "hitedAnimal", "hitedBigLion", "hitedLittleLion", "pullarCount", "pullarIntro", "specialEnergy"};

    private void createLoading()
    {
        m_NGUICamObj = GameObject.Find("NGUICamera");
        m_loadingPanel = NGUIComponentFactory.createPanel(m_NGUICamObj, "loadingPanel", new Vector3(0,0,-200), false);
        NGUIComponentFactory.createSprite<UISprite>(m_loadingPanel, "loadingBg", m_bgAtlas, "splashBG", new Vector3(0, 0, 0), UIWidget.Pivot.Center);
        m_processBar = NGUIComponentFactory.createProgressBar(m_loadingPanel, "loadingProgress", new Vector3(1, 1, 1), new Vector3(-502.3283f, -312.4442f, -1), new Vector2(751, 21),
            "loadingMask", new Vector3(994, 40, 1) , new Vector3(0, 0, 0), "loadingProcess", new Vector3(950, 13, 1) , new Vector3(26,-4.5f,0), m_loadingAtlas, UIFilledSprite.FillDirection.Horizontal).GetComponent<UISlider>();
        // The int overload of Random.Range excludes its maximum, so the index runs from 0 to 10.
        NGUIComponentFactory.createSprite<UISprite>(m_loadingPanel, "loadingTip", m_loadingAtlas, m_tips[UnityEngine.Random.Range(0, m_tips.Length)], new Vector3(0, -266.4961f, -0.5f), UIWidget.Pivot.Center);
        m_smallLionAni = NGUIComponentFactory.createSpriteAni(m_loadingPanel, "01", new Vector3(60, 66, 1), new Vector3(-453.4908f, -275.1841f, -2), m_slAniAtlas, 4).transform;

        // Fullscreen 1024x768 stretches the panel 1.1 times vertically. Every other mode runs
        // windowed at 1024x702.
        if (OptionCfg.instance.CurScreenMode == ScreenMode_E.FULL_SCREEN_1024_768)
        {
            m_loadingPanel.transform.localScale = new Vector3(1, 1.1f, 1);
            Screen.SetResolution(1024, 768, true);
        }
        else
        {
            Screen.SetResolution(1024, 702, false);
        }
    }

    private void loadRes()
    {
        if (Com.USE_PACK)
        {
            string bgAtlasPath = GetLoadingBgResPath();
            // Reuses the background atlas LoadScene already loaded instead of opening its bundle a
            // second time.
            if(LoadScene.s_bgAtlas == null)
            {
                m_bgAtlas = ((GameObject)AssetBundle.CreateFromFile(bgAtlasPath).mainAsset).GetComponent<UIAtlas>();
            }
            else
            {
                m_bgAtlas = LoadScene.s_bgAtlas;
            }
            string loadingAtlasPath = getLoadingResPath();
            m_loadingAtlas = ((GameObject)AssetBundle.CreateFromFile(loadingAtlasPath).mainAsset).GetComponent<UIAtlas>();
            string slAniAtlasPath = getLoadingSlAniResPath();
            m_slAniAtlas = ((GameObject)AssetBundle.CreateFromFile(slAniAtlasPath).mainAsset).GetComponent<UIAtlas>();
            createLoading();
        }
    }

    private string getLoadingResPath()
    {
        // Packed builds read bundles under streamingAssetsPath; unpacked builds use the prefab
        // path inside the project.
        string path = string.Empty;

        if (Com.USE_PACK)
        {
            path = Application.streamingAssetsPath + "/Texture/GuiTexture/loading/LoadingAtlas.bundle";
        }
        else
        {
            path = "Assets/RawAssets/Texture/GuiTexture/loading/LoadingAtlas.prefab";
        }

        return path;
    }

    public static string GetLoadingBgResPath()
    {
        string path = string.Empty;

        if (Com.USE_PACK)
        {
            path = Application.streamingAssetsPath + "/Texture/GuiTexture/loading/loadingBgAtlas.bundle";
        }
        else
        {
            path = "Assets/RawAssets/Texture/GuiTexture/loading/loadingBgAtlas.prefab";
        }

        return path;
    }

    private string getLoadingSlAniResPath()
    {
        string path = string.Empty;

        if (Com.USE_PACK)
        {
            path = Application.streamingAssetsPath + "/Texture/GuiTexture/loading/SmallLionAni/SmallLionAniAtlas.bundle";
        }
        else
        {
            path = "Assets/RawAssets/Texture/GuiTexture/loading/SmallLionAni/SmallLionAniAtlas.prefab";
        }

        return path;
    }

    protected override void Awake()
    {
        loadRes();//loading界面创建
        base.Awake();
    }

    protected override void loadSplashMaterials()
    {
        base.loadSplashMaterials();
    }

    protected override void drawSplashView()
    {
    }

    protected override void destroySplashMaterials()
    {
        base.destroySplashMaterials();
    }

    protected override void Update()
    {
        base.Update();

        if (m_time < 1)
        {
            // Adding deltaTime/5 fills the bar in about five seconds; at 60 frames per second that
            // is about 0.0033 per frame. The else branch pins the value at 1.
            m_time += Time.deltaTime / 5;
        }
        else
        {
            m_time = 1;
        }

        if (m_processBar != null)
        {
            // The slider is written only when its value differs.
            if (m_time != m_processBar.sliderValue)
            {
                m_processBar.sliderValue = m_time;
            }

            if (m_smallLionAni != null)
            {
                // Moves the animated sprite from x = -500 at an empty bar to x = 446 at a full
                // one; at 0.5 it sits at -27.
                m_smallLionAni.transform.localPosition = new Vector3(Mathf.Lerp(-500, 446, m_processBar.sliderValue), m_smallLionAni.transform.localPosition.y, m_smallLionAni.transform.localPosition.z);
            }
        }

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The panel hangs under the camera object rather than this one, so it has to be destroyed
        // explicitly.
        GameObject.Destroy(m_loadingPanel);
    }
}
