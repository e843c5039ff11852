/*
 * Runs drop reward hints one at a time. When idle, PlayDropItemHint starts a hint at once, picking
 * its kind, sprite and sound from the DropItemHint_E value. When busy, it queues a request that
 * calls it again later with the same arguments. The running hint calls DoNext when the next one
 * may start, which marks the manager idle and runs the next queued request. Awake creates the
 * queue and registers the manager in GameKernalObjects so other code can reach it.
 */
using UnityEngine;

public class DropItemHintMgr : MonoBehaviour
{
    enum State_E
    {
        Idle,
        Busy
    }
    
    /// <summary>
    /// m_hint is the most recently started hint; each new hint replaces it.
    /// </summary>
    Ihint m_hint;
    RequestQueue m_hintQueue;
    State_E m_state; 

    /// <summary>
    /// Captures the arguments of a call so it can be replayed through PlayDropItemHint once the
    /// manager is idle again.
    /// </summary>
    private class DropItemHintReuqest : IRequestCommand
    {
        DropItemHintMgr m_hitMgr;
        DropItemHint_E m_type;
        int m_num;
        public DropItemHintReuqest(DropItemHintMgr mgr, DropItemHint_E type,int num)
        {
            m_hitMgr = mgr;
            m_type = type;
            m_num = num;
        }
        public void exec()
        {
            m_hitMgr.PlayDropItemHint(m_type,m_num);
        }
    }

    void Awake()
    {
        m_hintQueue = new RequestQueue();
        m_state = State_E.Idle;
        GameKernalObjects.s_dropItemHintMgr = this;
    }
    public void PlayDropItemHint(DropItemHint_E type,int num = 0)
    {
        // While this flag is set, requests are dropped rather than queued.
        if (LoadHandselGame.s_IsEnable)
        {
            return;
        }
        if (m_state == State_E.Idle)
        {
            // Busy is set before the hint is built, so any call made in the meantime is queued;
            // the state stays Busy until DoNext.
            m_state = State_E.Busy;
            switch (type)
            {
                // Each gift box case builds a DropItemHint, gives it the shared background and its
                // own box sprite from the balance atlas, and plays the same sound; SilverBox plays
                // a second sound.
                case DropItemHint_E.GiftBox1:
                    createDropItemHint();
                    m_hint.SetSprite("dropItemHintBg", "giftBox1", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas);
                    AudioManager.instance.PlayAudio("baoxiangdiaoluoA.ogg", 0f, false, 0f, false);
                    break;
                case DropItemHint_E.GiftBox2:
                    createDropItemHint();
                    m_hint.SetSprite("dropItemHintBg", "giftBox2", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas);
                    AudioManager.instance.PlayAudio("baoxiangdiaoluoA.ogg", 0f, false, 0f, false);
                    break;
                case DropItemHint_E.GiftBox3:
                    createDropItemHint();
                    m_hint.SetSprite("dropItemHintBg", "giftBox3", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas);
                    AudioManager.instance.PlayAudio("baoxiangdiaoluoA.ogg", 0f, false, 0f, false);
                    break;
                case DropItemHint_E.GiftBox4:
                    createDropItemHint();
                    m_hint.SetSprite("dropItemHintBg", "giftBox4", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas);
                    AudioManager.instance.PlayAudio("baoxiangdiaoluoA.ogg", 0f, false, 0f, false);
                    break;
                case DropItemHint_E.GiftBox5:
                    createDropItemHint();
                    m_hint.SetSprite("dropItemHintBg", "giftBox5", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas);
                    AudioManager.instance.PlayAudio("baoxiangdiaoluoA.ogg", 0f, false, 0f, false);
                    break;
                case DropItemHint_E.GiftBox6:
                    createDropItemHint();
                    m_hint.SetSprite("dropItemHintBg", "giftBox6", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas);
                    AudioManager.instance.PlayAudio("baoxiangdiaoluoA.ogg", 0f, false, 0f, false);
                    break;
                case DropItemHint_E.GiftBox8:
                    createDropItemHint();
                    m_hint.SetSprite("dropItemHintBg", "giftBox8", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas);
                    AudioManager.instance.PlayAudio("baoxiangdiaoluoA.ogg", 0f, false, 0f, false);
                    break;
                case DropItemHint_E.GiftBox10:
                    createDropItemHint();
                    m_hint.SetSprite("dropItemHintBg", "giftBox10", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas);
                    AudioManager.instance.PlayAudio("baoxiangdiaoluoA.ogg", 0f, false, 0f, false);
                    break;
                case DropItemHint_E.SilverBox:
                    createDropItemHint();
                    m_hint.SetSprite("dropItemHintBg", "silverBox", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas);
                    AudioManager.instance.PlayAudio("baoxiangdiaoluoB.ogg", 0f, false, 0f, false);
                    break;
                case DropItemHint_E.GoldBox:
                    // GoldBox builds no hint, so it skips OnEnter below and moves straight on
                    // to the next queued request.
                    DoNext();
                    return;

                case DropItemHint_E.NewYearKCoin:
                    // These two hints get their own panel under the centre panel, and the hint
                    // component goes on that panel instead of on this object.
                    createNewYearKCoinTips();
                    break;
                case DropItemHint_E.Gemstone:
                    createGemstoneTips();
                    AudioManager.instance.PlayAudio("hecheng1.ogg", 0f, false, 0f, false);
                    break;
            }
            // num is passed as the float time; DropItemHint shows it as the amount and lays it out
            // as digit sprites.
            m_hint.OnEnter(num);
        }
        else
        {
            // The queued request calls PlayDropItemHint again, so LoadHandselGame.s_IsEnable is
            // checked once more when it runs.
            m_hintQueue.addRequest(new DropItemHintReuqest(this, type, num));
        }
    }
    public void DoNext()
    {
        // Idle must be set before the next request runs, because the request calls
        // PlayDropItemHint, which would queue it again if the state were still Busy.
        m_state = State_E.Idle;
        if (!m_hintQueue.isEmpty())
        {
            m_hintQueue.doNextRequest();
        }
    }
	// Update is called once per frame
	void Update () 
    {
	    
	}
    private void createDropItemHint()
    {
        // Adding a new component for each hint lets an older hint finish fading while the next one
        // runs; each DropItemHint destroys itself when done.
        m_hint = gameObject.AddComponent<DropItemHint>();
        m_hint.OnInit(this);
    }
    private void createNewYearKCoinTips()
    {
        GameObject panel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "NyKCoinPanel", new Vector3(0, 0, 0), false);
        m_hint = panel.AddComponent<NyKCoinHint>();
        m_hint.OnInit(this);
    }
    private void createGemstoneTips()
    {
        GameObject panel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "gemstonePanel", new Vector3(0, 0, 0), false);
        m_hint = panel.AddComponent<GetGemstoneHint>();
        m_hint.OnInit(this);
    }
}
