/*
 * Drives an options window with two switchable panels, sound and picture quality, and applies each
 * choice to the engine as soon as it changes. Awake applies the saved OptionCfg values at startup.
 * windowResLoadComplete then builds the background, the tab buttons and both panels, whose
 * controls start from those same saved values. Control callbacks update OptionCfg and go through
 * the change* helpers; each helper applies one setting and then calls OptionCfg.Save, so most
 * edits reach the file at once. Update keeps re-applying the windowed resolution while that mode
 * is selected.
 */
#region import namespace
using UnityEngine;
using System.Collections.Generic;
#endregion
public class OptionsSetting_mono : WindowBaseBehaviour_mono {
    private GameObject m_soundPanel;
    private GameObject m_qualityPanel;

    private GameObject m_qualityBtn;
    private GameObject m_soundBtn;

    private UIAtlas m_optionAtlas;
    private UIAtlas m_commonAtlas;

    private UISlider m_soundFactorSlider;
    private UISlider m_musicFactorSlider;

    private UIPopupList m_screenPL;
    private UIPopupList m_qualityPL;

    protected override void Awake() {
        base.Awake();
		gameObject.GetComponent<UIAnchor>().depthOffset = -0.25f;
        
        // Saved settings are applied before any UI exists; each change* call also saves, so the
        // file is rewritten four times here.
        changeScreenResolution(OptionCfg.instance.CurScreenMode);
        changeQuiltySetting(OptionCfg.instance.CurQuality);

        // A muted channel is driven at volume 0 while its stored factor stays untouched, so
        // unmuting can restore it.
        if(OptionCfg.instance.MusicSilent) {
            changeMusic(0);
        } else {
            changeMusic(OptionCfg.instance.MusicFactor);
        }

        if(OptionCfg.instance.SoundSilent) {
            changeSound(0);
        } else {
            changeSound(OptionCfg.instance.SoundFactor);
        }
    }

    /// <summary>
    /// Runs every frame: in windowed mode, any window height other than 708 triggers SetResolution
    /// and another save. Full-screen mode is not checked.
    /// </summary>
    private void Update() {
        switch(OptionCfg.instance.CurScreenMode) {
            case ScreenMode_E.WIN_MODE_1024_708: {
                if(Screen.height != 708) { changeScreenResolution(OptionCfg.instance.CurScreenMode); }
                break;
            }
            default: break;
        }
    }

    protected override int windowID {
        get {
            return WindowID.WND_OPTIONS;
        }
    }

    /// <summary>
    /// Both atlases must be fetched before the create* calls, which pass them on. createBtnGroup
    /// can run before the panels exist because its click delegates read m_soundPanel and
    /// m_qualityPanel only when a button is clicked.
    /// </summary>
    protected override void windowResLoadComplete() {
        base.windowResLoadComplete();
        m_commonAtlas = SpriteAtlasManager.instance.getAtlas(SpriteAtlasManager.ATLAS_COMMON);
        m_optionAtlas = SpriteAtlasManager.instance.getAtlas(SpriteAtlasManager.ATLAS_OPTIONS);
        createBackground();
        createBtnGroup();
        createSoundPanel();
        createQualityPanel();
    }
    
    private void createBtnGroup() {
        Vector3 btnScale = new Vector3(26, 27, 1);
        // The close button only hides the window; settings were already saved as they changed.
        GameObject closeBtn = NGUIComponentFactory.createButton(gameObject, "btnClose", m_commonAtlas, "btnClose", btnScale, new Vector3(207, 181, 0), true);
        ButtonBaseBehaviour_mono closeBtnBaseBehaviour = closeBtn.AddComponent<ButtonBaseBehaviour_mono>();
        closeBtnBaseBehaviour.clickHander = delegate(GameObject target) {
            hide();
        };

        Vector3 optBtnScale = new Vector3(90, 41, 1);
        GameObject soundBtn = NGUIComponentFactory.createButton(gameObject, "btnSound", m_optionAtlas, "set_music button1", optBtnScale, new Vector3(-155.9881f, 139.3119f, 0), true);
        ButtonBaseBehaviour_mono soundBtnBaseBehaviour = soundBtn.AddComponent<ButtonBaseBehaviour_mono>();
        // The two tab buttons toggle the panels in opposite ways, so one panel is active and the
        // other hidden after each click.
        soundBtnBaseBehaviour.clickHander = delegate(GameObject target) {
            m_soundPanel.SetActive(true);
            m_qualityPanel.SetActive(false);
        };

        GameObject qualityBtn = NGUIComponentFactory.createButton(gameObject, "btnQuality", m_optionAtlas, "set_picture button1", optBtnScale, new Vector3(-68.79596f, 139.3119f, 0), true);
        ButtonBaseBehaviour_mono qualityBtnBaseBehaviour = qualityBtn.AddComponent<ButtonBaseBehaviour_mono>();
        qualityBtnBaseBehaviour.clickHander = delegate(GameObject target) {
            m_soundPanel.SetActive(false);
            m_qualityPanel.SetActive(true);
        };
    }

    private void createSoundPanel() {
        m_soundPanel = NGUIComponentFactory.createPanel(gameObject, "soundPanel", Vector3.zero, false);

        // Label texts come from resource IDs offset from TKBUILDER_OPTIONS: +0 and +1 the two
        // audio labels, +2 screen, +3 and +4 the windowed and full-screen choices, +5 quality, +6
        // to +8 the NORMAL, GOOD and BEAUTIFUL levels.
        NGUIComponentFactory.createLabel(m_soundPanel, "musicSetting", GlobalFont.font, new Vector3(-115.2438f, 79.61596f, 0), 0, UIWidget.Pivot.TopLeft, 18, 0xFFFFFF00u, UILabel.Effect.None, 0xFF484848u, true).GetComponent<UILabel>().text = I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS);
        NGUIComponentFactory.createLabel(m_soundPanel, "soundSetting", GlobalFont.font, new Vector3(-115.2438f, 21.18399f, 0), 0, UIWidget.Pivot.TopLeft, 18, 0xFFFFFF00u, UILabel.Effect.None, 0xFF484848u, true).GetComponent<UILabel>().text = I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 1);


        UICheckbox noMusicCheck = NGUIComponentFactory.createCheckBox(m_soundPanel, "noMusic", m_commonAtlas, "checkBoxBg", "checkBoxMark", GlobalFont.font, string.Empty, new Vector3(-147.4202f, 70.68795f, -1)).GetComponent<UICheckbox>();
        // The checkbox shows "music on", the inverse of MusicSilent. Set runs before onStateChange
        // is assigned, so the initial state triggers no handler.
        noMusicCheck.Set(!OptionCfg.instance.MusicSilent);
        // Unchecking plays music at 0 and rechecking restores the stored MusicFactor. changeMusic
        // has already saved once with the old flag, so the explicit Save after updating
        // MusicSilent is what writes the new flag.
        noMusicCheck.onStateChange = delegate(bool state) {
            if(state) {
                changeMusic(OptionCfg.instance.MusicFactor);
            } else {
                changeMusic(0);
            }
            OptionCfg.instance.MusicSilent = !state;
            OptionCfg.instance.Save();
        };

        UICheckbox noSoundCheck = NGUIComponentFactory.createCheckBox(m_soundPanel, "noSound", m_commonAtlas, "checkBoxBg", "checkBoxMark", GlobalFont.font, string.Empty, new Vector3(-147.4202f, 13.12397f, -1)).GetComponent<UICheckbox>();
        noSoundCheck.Set(!OptionCfg.instance.SoundSilent);
        // Same pattern as the music checkbox, for sound effects and SoundSilent.
        noSoundCheck.onStateChange = delegate(bool state) {
            if(state) {
                changeSound(OptionCfg.instance.SoundFactor);
            } else {
                changeSound(0);
            }
            OptionCfg.instance.SoundSilent = !state;
            OptionCfg.instance.Save();
        };

        m_musicFactorSlider = NGUIComponentFactory.createSlider(m_soundPanel, "musicSlider", new Vector3(1,1,1), new Vector3(-70.34401f, 67.87995f, 0), m_commonAtlas, "sliderBg", new Vector3(240f, 23f, 1), "sliderProgress", new Vector3(264f , 21f, 1), "sliderThumb", new Vector3(26,48,1), false);
        // The slider starts at the stored factor before its handler is attached, so this
        // assignment changes no volume.
        m_musicFactorSlider.sliderValue = OptionCfg.instance.MusicFactor;
        m_musicFactorSlider.onValueChange = OnMusicSliderValueChange;

        m_soundFactorSlider = NGUIComponentFactory.createSlider(m_soundPanel, "musicSlider", new Vector3(1, 1, 1), new Vector3(-70.34401f, 10.31597f, 0), m_commonAtlas, "sliderBg", new Vector3(240f, 23f, 1), "sliderProgress", new Vector3(264f, 21f, 1), "sliderThumb", new Vector3(26, 48, 1), false);
        m_soundFactorSlider.sliderValue = OptionCfg.instance.SoundFactor;
        m_soundFactorSlider.onValueChange = OnSoundSliderValueChange;

        // The sound panel is the visible tab when the window opens; createQualityPanel hides its
        // own panel.
        m_soundPanel.SetActive(true);
    }

    private void createQualityPanel() {
        m_qualityPanel = NGUIComponentFactory.createPanel(gameObject, "qualityPanel", Vector3.zero, false);

        NGUIComponentFactory.createLabel(m_qualityPanel, "screenSetting", GlobalFont.font, new Vector3(-159.1959f, 85.05198f, -1), 0, UIWidget.Pivot.TopLeft, 18, 0xFFFFFF00u, UILabel.Effect.None, 0xFF484848u, true).GetComponent<UILabel>().text = I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 2);
        NGUIComponentFactory.createLabel(m_qualityPanel, "qualitySetting", GlobalFont.font, new Vector3(-154.8998f, 6.123987f, -1), 0, UIWidget.Pivot.TopLeft, 18, 0xFFFFFF00u, UILabel.Effect.None, 0xFF484848u, true).GetComponent<UILabel>().text = I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 5);

        createScreenSetPL(m_qualityPanel);
        createQualitySetPL(m_qualityPanel);

        m_qualityPanel.SetActive(false);
    }

    /// <summary>
    /// Builds a two-entry list, windowed then full screen, and preselects the entry that matches
    /// CurScreenMode; any mode other than FULL_SCREEN_1024_768 shows as windowed.
    /// </summary>
    private void createScreenSetPL(GameObject panel) {
        List<string> items = new List<string>();
        items.Add(I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 3));
        items.Add(I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 4));

        m_screenPL = NGUIComponentFactory.createPopupList(panel, "screenPopupList", new Vector3(1, 1, 1), new Vector3(-114.2962f, 77.86004f, 0), m_commonAtlas, GlobalFont.font, "popupListHighLightBg", "popupListHighLight", items, "Label", 18, new Vector3(4, 0, -3), "popupListBg", new Vector3(261f, 33f, 1), new Vector3(0, 0, 0), UIWidget.Pivot.Left, 0.7f, false);
        if(OptionCfg.instance.CurScreenMode == ScreenMode_E.FULL_SCREEN_1024_768) {
            m_screenPL.selection = I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 4);
        } else {
            m_screenPL.selection = I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 3);
        }
        m_screenPL.onSelectionChange = OnScreenSetChange;
    }

    private void createQualitySetPL(GameObject panel) {
        List<string> items = new List<string>();
        items.Add(I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 6));
        items.Add(I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 7));
        items.Add(I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 8));

        m_qualityPL = NGUIComponentFactory.createPopupList(panel, "qualityPopupList", new Vector3(1, 1, 1), new Vector3(-114.2961f, -1.660031f, 0), m_commonAtlas, GlobalFont.font, "popupListHighLightBg", "popupListHighLight", items, "Label", 18, new Vector3(4, 0, -3), "popupListBg", new Vector3(261f, 33f, 1), new Vector3(0, 0, 0), UIWidget.Pivot.Left, 0.7f, false);
        // A quality value outside the three cases leaves the selection as the factory set it.
        switch(OptionCfg.instance.CurQuality) {
            case Quality_E.NORMAL: m_qualityPL.selection = I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 6); break;
            case Quality_E.GOOD: m_qualityPL.selection = I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 7); break;
            case Quality_E.BEAUTIFUL: m_qualityPL.selection = I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 8); break;
        }
        m_qualityPL.onSelectionChange = OnQualitySetChange;
    }


    private void createBackground() {
        NGUIComponentFactory.createSprite<UISlicedSprite>(gameObject, "background", m_optionAtlas, "set_music_box", new Vector3(465, 339, 1), new Vector3(0, 37f, 1), UIWidget.Pivot.Center, true);
    }

    protected override void onFirstShow() {
    }

    protected override void onShow() {
    }

    protected override void onHide() {
    }

    /// <summary>
    /// Stores the new factor even while muted, but applies and saves it only when not muted. A
    /// change made while muted reaches the file with the next Save from any other setting.
    /// </summary>
    private void OnMusicSliderValueChange(float val) {
        OptionCfg.instance.MusicFactor = val;
        if(!OptionCfg.instance.MusicSilent) {
            changeMusic(OptionCfg.instance.MusicFactor);
        }
    }

    private void OnSoundSliderValueChange(float val) {
        OptionCfg.instance.SoundFactor = val;
        if(!OptionCfg.instance.SoundSilent) {
            changeSound(OptionCfg.instance.SoundFactor);
        }
    }

    /// <summary>
    /// Matches by displayed text: only the +3 string selects windowed mode, and any other item
    /// selects full screen.
    /// </summary>
    private void OnScreenSetChange(string item) {
        if(item == I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 3)){
            OptionCfg.instance.CurScreenMode = ScreenMode_E.WIN_MODE_1024_708;
        } else {
            OptionCfg.instance.CurScreenMode = ScreenMode_E.FULL_SCREEN_1024_768;
        }
        changeScreenResolution(OptionCfg.instance.CurScreenMode);
    }

    /// <summary>
    /// Matches by displayed text: +6 is NORMAL, +7 is GOOD, anything else BEAUTIFUL.
    /// </summary>
    private void OnQualitySetChange(string item) {
        if(item == I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 6)) {
            OptionCfg.instance.CurQuality = Quality_E.NORMAL;
        } else if(item == I18NReposite.instance.getResString(I18NTextBuilder.TKBUILDER_OPTIONS + 7)) {
            OptionCfg.instance.CurQuality = Quality_E.GOOD;
        } else {
            OptionCfg.instance.CurQuality = Quality_E.BEAUTIFUL;
        }
        changeQuiltySetting(OptionCfg.instance.CurQuality);
    }

    /// <summary>
    /// Windowed mode is 1024x708 and full screen is 1024x768; any other enum value changes nothing
    /// but still saves.
    /// </summary>
    private void changeScreenResolution(ScreenMode_E mode) {
        switch(mode) {
            case ScreenMode_E.WIN_MODE_1024_708: Screen.SetResolution(1024, 708, false); break;
            case ScreenMode_E.FULL_SCREEN_1024_768: Screen.SetResolution(1024, 768, true); break;
        }
        OptionCfg.instance.Save();
    }

    /// <summary>
    /// Each level sets three things together: Com.NO_PARTICLE, the main camera's rendering path and
    /// an index into the project's quality-level list. For example, GOOD gives Forward rendering at
    /// level 3. Camera.mainCamera must exist when this runs, including the call from Awake.
    /// </summary>
    private void changeQuiltySetting(Quality_E quality) {
        switch(quality) {
            case Quality_E.NORMAL:
                Com.NO_PARTICLE = true;
                Camera.mainCamera.renderingPath = RenderingPath.VertexLit;
                QualitySettings.SetQualityLevel(0);
                    break;
            case Quality_E.GOOD:
                Com.NO_PARTICLE = false;
                Camera.mainCamera.renderingPath = RenderingPath.Forward;
                QualitySettings.SetQualityLevel(3);
                break;
            case Quality_E.BEAUTIFUL:
                Com.NO_PARTICLE = false;
                Camera.mainCamera.renderingPath = RenderingPath.DeferredLighting;
                QualitySettings.SetQualityLevel(4);
                break;
        }
        OptionCfg.instance.Save();
    }

    /// <summary>
    /// Rejects values outside 0 to 1 with a log and no save, while 0 and 1 themselves pass. Callers
    /// use it both for the real factor and for muting with 0.
    /// </summary>
    private void changeMusic(float val) {
        if(val < 0 || val > 1) {
            Debug.LogError("error.");
            return;
        }
        AudioManager.instance.ChangeMusicVolume(val);
        OptionCfg.instance.Save();
    }

    /// <summary>
    /// Sound-effects counterpart of changeMusic, with the same range check and save.
    /// </summary>
    private void changeSound(float val) {
        if(val < 0 || val > 1) {
            Debug.LogError("error.");
            return;
        }
        AudioManager.instance.ChangeSoundVolume(val);
        OptionCfg.instance.Save();
    }

}
