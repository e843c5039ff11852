/*
 * Shows an auto-attack counter hint: a background that pops in, two rings spinning in opposite
 * directions, a spinning and growing picture, and a one- or two-digit count. OnInit builds every
 * widget once and leaves the panel hidden, so it must run before OnEnter. OnEnter shows the panel,
 * creates the picture and starts the string-named coroutine appear, which restarts all tweens and
 * then starts changeSprite. changeSprite reads the normal weapon's CurAutoAttack every frame and
 * redraws the digits. Once the count reaches zero it destroys the picture, hides the panel and
 * reports the end to the owning SmallGameHintMgr through CurHintFinished.
 */
using UnityEngine;

public class AutoAttackHint : Ihint
{
    public AutoAttackHint()
    {

    }
    public override void OnInit(MonoBehaviour mgr)
    {
        // The cast fails with an InvalidCastException unless mgr is a SmallGameHintMgr; the stored
        // manager is told when the count runs out.
        m_mgr = (SmallGameHintMgr)mgr;
        m_hintPanel = NGUIPanelObjects.s_hintPanel;
        m_autoAttackHint = NGUIComponentFactory.createPanel(m_hintPanel, "autoAttackPanel", new Vector3(0, 30f, 11f), false);
        m_fundationAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        // The x offset uses integer arithmetic, so a 1280-wide screen gives -(1190)/2 = -595; the
        // rings below share this x, so they overlap the background.
        m_bg = NGUIComponentFactory.createSprite<UISprite>(m_autoAttackHint, "autoAttack",
            m_fundationAtlas, "autoAttack", new Vector3(-(Screen.width - 90) / 2, -35, 0), UIWidget.Pivot.Center, true);
        m_leftRot = NGUIComponentFactory.createSprite<UISprite>(m_autoAttackHint, "circle ani",
            m_fundationAtlas, "circle ani", new Vector3(-(Screen.width - 90) / 2, -9, 0), UIWidget.Pivot.Center, true);
        m_rightRot = NGUIComponentFactory.createSprite<UISprite>(m_autoAttackHint, "circle ani",
            m_fundationAtlas, "circle ani", new Vector3(-(Screen.width - 90) / 2, -9, 0), UIWidget.Pivot.Center, true);

        // With a 1280-wide screen the single digit sits at -580 and the tens digit at -610, 30
        // units to its left; changeSprite moves the single digit to -595 when only one digit
        // shows.
        m_singleDigits = NGUIComponentFactory.createSprite<UISprite>(m_autoAttackHint, "singleDigits",
            m_fundationAtlas, "0", new Vector3(-(Screen.width - 120) / 2, -9, 0), UIWidget.Pivot.Center, true);
        m_tensDigits = NGUIComponentFactory.createSprite<UISprite>(m_autoAttackHint, "tensDigits",
            m_fundationAtlas, "0", new Vector3(-(Screen.width - 60) / 2, -9, 0), UIWidget.Pivot.Center, true);

        m_bgScaleTween = m_bg.AddComponent<TweenScale>();
        m_bgScaleTween.to = new Vector3(91, 127, 1);
        // Scales from 1.5 times the size, (136.5, 190.5, 1.5), down to (91, 127, 1) in 0.1 s, so
        // the background pops in.
        m_bgScaleTween.from = m_bgScaleTween.to * 1.5f;
        m_bgScaleTween.duration = 0.1f;

        m_leftRotTween = m_leftRot.AddComponent<TweenEulerAngles>();
        m_leftRotTween.from = new Vector3(0, 0, 0);
        m_leftRotTween.to = new Vector3(0, 0, 360);
        m_leftRotTween.duration = 1;
        // OnFinishRot restarts the tween each time it ends, so the ring spins without stopping;
        // the right ring runs 360 to 0, turning the other way.
        m_leftRotTween.onFinishedAndDisabled = new UITweener.OnFinished(this.OnFinishRot);

        m_rightRotTween = m_rightRot.AddComponent<TweenEulerAngles>();
        m_rightRotTween.from = new Vector3(0, 0, 360);
        m_rightRotTween.to = new Vector3(0, 0, 0);
        m_rightRotTween.duration = 1;
        m_rightRotTween.onFinishedAndDisabled = new UITweener.OnFinished(this.OnFinishRot);
        // Kept hidden until OnEnter.
        m_autoAttackHint.SetActive(false);
    }

    public override void OnEnter(float time = 1)
    {
        m_autoAttackHint.SetActive(true);
        // Any time above 10 picks the X30 picture, so the default of 1 gives X10 and 30 gives X30.
        string spriteName = "get_auto attackX10";
        if (time > 10)
        {
            spriteName = "get_auto attackX30";
        }
        // A new picture sprite is made on each entry; changeSprite destroys it when the count
        // reaches zero.
        m_midHint = NGUIComponentFactory.createSprite<UISprite>(m_autoAttackHint, "pictureInfo",
            m_fundationAtlas, spriteName, Vector3.zero, UIWidget.Pivot.Center, true);
        m_midTweenAngle = m_midHint.AddComponent<TweenEulerAngles>();
        m_midTweenAngle.from = new Vector3(0, 0, 0);
        // Four full turns about the y axis in 1.3 s; when this ends, onMidRotFinished schedules
        // the fade-out.
        m_midTweenAngle.to = new Vector3(0, 360f*4, 0f);
        m_midTweenAngle.duration = 1.3f;
        m_midTweenAngle.onFinishedAndDisabled = new UITweener.OnFinished(this.onMidRotFinished);

        m_midTweenScale = m_midHint.AddComponent<TweenScale>();
        m_midTweenScale.from = new Vector3(0.1f, 0.1f, 0.1f);
        m_midTweenScale.to = new Vector3(230, 180, 0f);
        // Coroutines are started by name, so these strings must match the method names exactly.
        base.StartCoroutine("appear");

    }

    /// <summary>
    /// Resets every tween to its start before playing it, so a second entry replays the whole
    /// effect, then hands over to the digit loop.
    /// </summary>
    System.Collections.IEnumerator appear()
    {
        m_bgScaleTween.Reset();
        m_bgScaleTween.Play(true);
        m_leftRotTween.Reset();
        m_leftRotTween.Play(true);
        m_rightRotTween.Reset();
        m_rightRotTween.Play(true);
        m_midTweenScale.Reset();
        m_midTweenScale.Play(true);
        m_midTweenAngle.Reset();
        m_midTweenAngle.Play(true);
        base.StartCoroutine("changeSprite");
        yield return 0;
    }



    System.Collections.IEnumerator changeSprite()
    {
        while (true)
        {
            // The weapon is looked up again every frame. A count of 27 splits into tens 2 and
            // singles 7.
            NormalWeapon weapon = (NormalWeapon)WeaponManager.GetWeaponByType(Weapon_E.NORMAL_WEAPON);
            int singles = weapon.CurAutoAttack % 10;
            int tens = weapon.CurAutoAttack / 10;
            UIAtlas atlas = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas;

            // The activeSelf checks move the single digit only when the count crosses between one
            // and two digits, not on every frame.
            if (tens <= 0)
            {
                if (m_tensDigits.activeSelf == true)
                {
                    m_tensDigits.SetActive(false);
                    m_singleDigits.transform.localPosition = new Vector3(-(Screen.width - 90) / 2, -9, 0);
                }
            }
            else
            {
                if (m_tensDigits.activeSelf == false)
                {
                    m_tensDigits.SetActive(true);
                    m_singleDigits.transform.localPosition = new Vector3(-(Screen.width - 120) / 2, -9, 0);
                }
                string spriteName = tens.ToString();
                // Tens digits 1 to 3 use sprites named "number" plus the digit; other digits use
                // the bare digit.
                if (tens == 1 || tens == 2 || tens == 3)
                {
                    spriteName = "number" + spriteName;
                }
                UISprite tenSprite = m_tensDigits.GetComponent<UISprite>();
                tenSprite.sprite = atlas.GetSprite(spriteName);
            }

            string singleSpriteName = singles.ToString();
            if (tens > 0)
            {
                // The prefix applies to the single digit only when a tens digit shows, so 10 draws
                // "number1" and "number0", while 5 draws "5".
                if (singles == 0 || singles == 1 || singles == 2 || singles == 3)
                {
                    singleSpriteName = "number" + singleSpriteName;
                }
            }
            UISprite sprite = m_singleDigits.GetComponent<UISprite>();
            sprite.sprite = atlas.GetSprite(singleSpriteName);
            // The check comes after drawing, so the last frame shows the final count before the
            // loop exits.
            if (weapon.CurAutoAttack <= 0)
            {
                break;
            }
            yield return 0;
        }
        if (m_midHint != null)
        {
            GameObject.Destroy(m_midHint);
        }

        m_autoAttackHint.SetActive(false);
        // Called after the panel is hidden, so the manager takes over once this hint is gone.
        m_mgr.CurHintFinished();
        yield return 0;
    }

    /// <summary>
    /// Serves both rings; restarting on finish makes them loop.
    /// </summary>
    void OnFinishRot(UITweener tween)
    {
        tween.Reset();
        tween.Play(true);
    }

    void onMidRotFinished(UITweener tween)
    {
        // Starts a coroutine that waits one second and then fades out the picture.
        base.StartCoroutine("waitToFadeMidHint");
    }

    System.Collections.IEnumerator waitToFadeMidHint()
    {
        yield return new WaitForSeconds(1);
        // Adds a new alpha tween each time this runs and fades the picture from 1 to 0.
        m_midTweenAlpha = m_midHint.AddComponent<TweenAlpha>();
        m_midTweenAlpha.from = 1;
        m_midTweenAlpha.to = 0;
        m_midTweenAlpha.Reset();
        m_midTweenAlpha.Play(true);
    }
    /// <summary>
    /// Widgets built once in OnInit and reused on every entry.
    /// </summary>
    GameObject m_bg;
    GameObject m_singleDigits;
    GameObject m_tensDigits;
    GameObject m_leftRot;
    GameObject m_rightRot;
    GameObject m_hintPanel;
    GameObject m_autoAttackHint;

    TweenScale m_bgScaleTween;
    TweenScale m_foreScaleTween;
    TweenEulerAngles m_leftRotTween;
    TweenEulerAngles m_rightRotTween;

    UIAtlas m_fundationAtlas;
    SmallGameHintMgr m_mgr;

    /// <summary>
    /// Picture and tweens made again on each OnEnter.
    /// </summary>
    GameObject m_midHint;
    TweenAlpha m_midTweenAlpha;
    TweenEulerAngles m_midTweenAngle;
    TweenScale m_midTweenScale;
}
