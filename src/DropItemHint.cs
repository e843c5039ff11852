/*
 * Plays one drop reward hint in two parts. A left-side panel holds an item sprite and a label that
 * fade in, hold and fade out. A lower panel holds an expanding ring, a text sprite and the amount
 * drawn as digit sprites, and it rises and then fades. DropItemHintMgr adds one of these
 * components per hint and calls OnInit, SetSprite and then OnEnter with the amount. Once the
 * fade-in ends, OnFadeIn lets the manager move on, so the next hint can start while this one fades
 * out, and OnFadeOut then destroys both panels and this component.
 */
using UnityEngine;
using System.Collections;

public class DropItemHint : Ihint
{
    DropItemHintMgr m_mgr;

    GameObject m_hintPanel;
    GameObject m_parentPanel;
    GameObject m_text;
    TweenAlpha m_tweenAlpha;
    TweenPosition m_tweenPos;

    GameObject m_downHintPanel;
    GameObject m_downHintBg;
    GameObject m_downForePanel;
    GameObject m_downHintLabel;
    TweenPosition m_tweenDownPos;
    TweenScale m_tweenDownScale;
    TweenAlpha m_tweenDownAlpha;
    public DropItemHint()
    {
        
    }

    public override void OnInit(MonoBehaviour mgr)
    {
        
        m_hintPanel = NGUIPanelObjects.s_hintPanel;
        // Without the hint panel nothing is built and m_parentPanel stays null, which makes
        // OnEnter return at once.
        if (m_hintPanel == null)
        {
            Debug.LogWarning("hintPanel == null");
            return;
        }
        m_mgr = (DropItemHintMgr)mgr;
        m_parentPanel = NGUIComponentFactory.createPanel(m_hintPanel, "dropItemHintPanel", new Vector3(0f, 30f, 11f), false);
        m_text = NGUIComponentFactory.createLabel(m_parentPanel,"glodCoinCount",GlobalFont.font,new Vector3(-Screen.width/2+100,100,-0.5f),0, UIWidget.Pivot.Center, 12, 0xFFFFFF00, UILabel.Effect.None,0xFF484848,true);
        m_text.transform.localScale = new Vector3(15,15,1);

        m_downHintPanel = NGUIComponentFactory.createPanel(m_hintPanel, "downHintPanel", Vector3.zero, false);
        m_downHintBg = NGUIComponentFactory.createSprite<UISprite>(m_downHintPanel, "downHintBg", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "blue_aperture", Vector3.zero, UIWidget.Pivot.Center, true);
        m_downForePanel = NGUIComponentFactory.createPanel(m_downHintPanel, "downHintPanel", Vector3.zero, false);
        NGUIComponentFactory.createSprite<UISprite>(m_downForePanel,"downHintText",GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,"get gold coins",Vector3.zero, UIWidget.Pivot.Center, true);
    }
    public override void SetSprite(string bgName, string foreName, UIAtlas atlas)
    {
        // An empty name skips that sprite; the background and item sprites sit at x =
        // -Screen.width/2 + 79 and + 23, left of the label.
        if(bgName!=string.Empty)
            NGUIComponentFactory.createSprite<UISprite>(m_parentPanel,bgName,atlas,bgName,new Vector3(-Screen.width/2+79,100,0), UIWidget.Pivot.Center, true);
        if(foreName!=string.Empty)
            NGUIComponentFactory.createSprite<UISprite>(m_parentPanel,foreName,atlas,foreName,new Vector3(-Screen.width/2+23,103,0), UIWidget.Pivot.Center, true);
    }
    public override void OnEnter(float time)
    {
        if (m_parentPanel == null)
            return;
        // The manager creates a new component for each hint and calls OnEnter on it once, so these
        // tweens are added only once per instance.
        m_tweenAlpha = m_parentPanel.AddComponent<TweenAlpha>();
        m_tweenAlpha.from = 0;
        m_tweenAlpha.to = 1;
        m_tweenAlpha.duration = 0.5f;
        m_tweenAlpha.onFinishedAndDisabled = OnFadeIn;
        // The amount arrives as the float parameter time, and the label shows it followed by
        // localized string 1.
        m_text.GetComponent<UILabel>().text = time.ToString() + " " + I18NReposite.instance.getResString(1u);
        
        m_tweenDownPos = m_downHintPanel.AddComponent<TweenPosition>();
        // These divisions use floats, so at 1280 x 720 the lower panel rises from (213.3, -360) to
        // (213.3, -200).
        m_tweenDownPos.from = new Vector3(Screen.width / 6f, -Screen.height / 2f, 0);
        m_tweenDownPos.to = new Vector3(Screen.width / 6f, -(Screen.height / 3.6f), 0);
        m_tweenDownPos.onFinishedAndDisabled = onDownFinishedPos;
        m_tweenDownPos.Reset();
        m_tweenDownPos.Play(true);
        AudioManager.instance.PlayAudio("jiangliUIguangquanxiaoguo.ogg", 0f, false, 0f, false);

        m_tweenDownScale = m_downHintBg.AddComponent<TweenScale>();
        m_tweenDownScale.from = new Vector3(0,0,0);
        m_tweenDownScale.to = new Vector3(300, 300, 1);
        m_tweenDownScale.Reset();
        m_tweenDownScale.Play(true);
        TweenAlpha downBg_TA = m_downHintBg.AddComponent<TweenAlpha>();
        downBg_TA.from = 1;
        downBg_TA.to = 0;
        downBg_TA.Reset();
        downBg_TA.Play(true);
        
        // (int) drops any fraction of the amount. Digits are placed right to left from startPosX;
        // for example, if GetNumDigits gives 3 for 305, startPosX = 45 / 2 - 7.5 = 15, so 5 goes
        // at x 15, 0 at 0 and 3 at -15, reading 305.
        int coin = (int)time;
        int digits = MathUtils.GetNumDigits(coin);
        float spriteWidth = 15;
        float spriteHeight = 20;
        float startPosX = spriteWidth * digits / 2-spriteWidth/2;
        if(coin==0)
        {
            Debug.LogWarning("error...");
        }
        for (int i = 0; i < digits; i++)
        {
            int num = coin % 10;
            GameObject pNum = NGUIComponentFactory.createSprite<UISprite>(m_downForePanel, "num" + i.ToString(), GameKernalObjects.s_gres.m_topAtlas, num.ToString(), new Vector3(startPosX - i * spriteWidth, 0, -1), UIWidget.Pivot.Center, true);
            pNum.transform.localScale = new Vector3(spriteWidth, spriteHeight, 1);
            coin = coin / 10;
        }

    }
    private void OnFadeIn(UITweener tween)
    {
        m_tweenPos = m_parentPanel.AddComponent<TweenPosition>();
        m_tweenPos.from = new Vector3(0, 30, 0);
        m_tweenPos.to = new Vector3(0, 130, 0);
        m_tweenPos.duration = 2f;
        m_tweenPos.onFinishedAndDisabled = OnFinishedTweenPos;
        // The manager is released here, at the end of the fade-in rather than at the fade-out, so
        // the next queued hint can start while this one is still on screen.
        m_mgr.DoNext();
        StartCoroutine("WaitToFadeOut");
    }
    IEnumerator WaitToFadeOut()
    {
        yield return new WaitForSeconds(1);
        // The same alpha tween is reused in reverse, from 1 to 0, with OnFadeOut as its new end
        // callback.
        m_tweenAlpha.from = 1;
        m_tweenAlpha.to = 0;
        m_tweenAlpha.onFinishedAndDisabled = OnFadeOut;
        m_tweenAlpha.Reset();
        m_tweenAlpha.Play(true);
    }
    private void OnFinishedTweenPos(UITweener tween)
    {
        
    }
    private void OnFadeOut(UITweener tween)
    {
        // Destroying the component as well as both panels removes this hint completely once the
        // fade-out ends.
        Destroy(m_parentPanel);
        Destroy(m_downHintPanel);
        Destroy(this);
    }
    private void onDownFinishedPos(UITweener tween)
    {
        // After the lower panel has risen, its text and digits fade out; the ring already faded
        // during the rise.
        m_tweenDownAlpha = m_downForePanel.AddComponent<TweenAlpha>();
        m_tweenDownAlpha.from = 1;
        m_tweenDownAlpha.to = 0;
        m_tweenDownAlpha.Reset();
        m_tweenDownAlpha.Play(true);
    }
}
