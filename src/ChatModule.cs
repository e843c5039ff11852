/*
 * Runs a slide-in chat panel with three channel tabs that share one scroll bar. Awake builds the
 * widgets, gives each tab its own ScrollableTextPanel, wires the send actions and subscribes to
 * game info, so incoming chat messages arrive through gameInfoChanged and go to their channel's
 * panel. toggle slides the panel in or out with anchor tweens and moves input focus with it.
 * Outgoing text passes a system-channel block and a 2.5 second rate limit, then is packed with its
 * channel index and sent over the remote connection.
 */
#region
using UnityEngine;
#endregion
public class ChatModule : GameBehaviour, IGameInfoSubscriber
{
    private UIInput m_input;
    /// <summary>
    /// The earliest Time.time at which another message may be sent. It is set only when a message
    /// is actually sent.
    /// </summary>
    private float m_nextChatTime;
    /// <summary>
    /// One panel per channel, indexed by channel number. The array has one more slot than there are
    /// channels, and that last slot stays null.
    /// </summary>
    private ScrollableTextPanel[] _mScrollableTexts;
    /// <summary>
    /// The panel of the selected tab. Sends, addText and local notices go here, and it is the only
    /// panel holding the scroll bar.
    /// </summary>
    private ScrollableTextPanel _mCurrentScrollableText;
    private TabContainer m_channels;
    private UIScrollBar m_scrollBar;
    private ObjectFading m_fading;
    private bool m_show;

    public void toggle()
    {
        // Hiding drops input focus and showing gives it, so the player can type at once. m_show
        // flips after either tween has started.
        if (m_show)
        {
            m_input.selected = false;
            m_fading.hide();
        }
        else
        {
            m_input.selected = true;
            m_fading.show();
        }
        m_show = !m_show;
    }

    public bool isHide()
    {
        return !m_show;
    }

    public void gameInfoChanged(int chairID, GameInfoChangeTypeCode typCode, object param = null)
    {
        switch (typCode)
        {
            case GameInfoChangeTypeCode.ChatMessage:
                var ucm = param as UserChatMessage;
                if (ucm != null)
                {
                    // The message's channelType picks the panel, so the message lands in its own
                    // tab whether or not that tab is selected.
                    _mScrollableTexts[ucm.channelType].append(getResString(GameResourceDef.I18N_Chat_Talk, ucm.senderName, ucm.content));
                } 
                break;
        }
    }

    // Methods
    protected override void Awake()
    {
        base.Awake();
        m_show = false;
        m_nextChatTime = 0f;
        // The anchor's relative x sets the slide position: 0.605 is the starting, hidden offset
        // and 0.3 the shown one.
        var uianchor = gameObject.AddComponent<UIAnchor>();
        uianchor.relativeOffset = new Vector2(0.605f, -0.235f);
        m_fading = gameObject.AddComponent<ObjectFading>();
        // The show tween runs 0.25 s from 0.605 to 0.3 with cubic acceleration; the hide tween
        // below reverses it with cubic deceleration.
        var objectShowHookupTween = gameObject.AddComponent<TweenAnchorOffset>();
        objectShowHookupTween.target = uianchor;
        objectShowHookupTween.updateFactor = MathUtils.CubicAccelerateLerp;
        objectShowHookupTween.duration = 0.25f;
        objectShowHookupTween.from = new Vector3(0.605f, -0.235f, 0f);
        objectShowHookupTween.to = new Vector3(0.3f, -0.235f, 0f);
        objectShowHookupTween.method = UITweener.Method.EaseIn;
        m_fading.addShowTweener(objectShowHookupTween);
        var objectHideTween = gameObject.AddComponent<TweenAnchorOffset>();
        objectHideTween.target = uianchor;
        objectHideTween.updateFactor = MathUtils.CubicDecelerateLerp;
        objectHideTween.duration = 0.25f;
        objectHideTween.from = new Vector3(0.3f, -0.235f, 0f);
        objectHideTween.to = new Vector3(0.605f, -0.235f, 0f);
        objectHideTween.method = UITweener.Method.EaseOut;
        m_fading.addHideTweener(objectHideTween);
        var atlas = m_atlasManager.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        NGUIComponentFactory.createSprite<UISlicedSprite>(gameObject, "chatAreaBg", atlas, "playerDetailsBg",
            new Vector3(290f, 210f, 1f), new Vector3(38f, 14f, 0f), UIWidget.Pivot.Center);
        m_scrollBar = NGUIComponentFactory.createScrollBar(gameObject, "scrollBar", atlas, UIScrollBar.Direction.Vertical, "scrollBarBg",
            "scrollBarThumb", new Vector3(14f, 180f, 1f), new Vector3(14f, 180f, 1f), new Vector3(194f, 108f, 0f)).GetComponent<UIScrollBar>();
        m_scrollBar.upOrLeftArrow = NGUIComponentFactory.createSprite<UISprite>(gameObject, "scrollUpArrow", atlas,
            "btnScrollUp", new Vector3(26f, 22f, 1f), new Vector3(194f, 120f, 0f), UIWidget.Pivot.Center).GetComponent<UISprite>();
        m_scrollBar.downOrRightArrow = NGUIComponentFactory.createSprite<UISprite>(gameObject, "scrollDownArrow", atlas,
            "btnScrollDown", new Vector3(26f, 22f, 1f), new Vector3(194f, -83f, 0f), UIWidget.Pivot.Center).GetComponent<UISprite>();
        NGUIComponentFactory.createSprite<UISprite>(gameObject, "chatFieldBackground", atlas, "chatFieldBg",
            new Vector3(309f, 52f, 1f), new Vector3(47f, -117f, 0f), UIWidget.Pivot.Center);
        NGUIComponentFactory.createImageButton(gameObject, "btnSend", atlas, "chatSend_01", "chatSend_02", "chatSend_03",
            new Vector3(47f, 22f, 1f), new Vector3(174f, -127f, 0f), null, null, true).AddComponent<ButtonBaseBehaviour_mono>().clickHander += onBtnSendClick;
        var channelNames = new[] {"Room", "Table", "System"};
        _mScrollableTexts = new ScrollableTextPanel[channelNames.Length + 1];
        m_channels = new TabContainer();
        m_channels.tabChanged += channelChanged;
        // Tabs sit at x = -82 + 48i, giving -82, -34 and 14. Only the first panel starts with the
        // scroll bar.
        for (var i = 0; i < channelNames.Length; i++)
        {
            var channelButton = NGUIComponentFactory.createImageButton(gameObject, channelNames[i], atlas, "chatChannel_01", "chatChannel_02",
                 "chatChannel_03", new Vector3(47f, 18f, 1f), new Vector3((-82f + (i*48)), -104f, 0f), GlobalFont.font, channelNames[i], false);
            var panelObject = NGUITools.AddChild(gameObject);
            panelObject.name = string.Format("chatTextArea_{0}", channelNames[i]);
            var scrollableText = panelObject.AddComponent<ScrollableTextPanel>();
            scrollableText.panelWidth = 280;
            scrollableText.panelHeight = 200;
            scrollableText.relativeOffset = new Vector2(0.037f, 0.015f);
            scrollableText.font = GlobalFont.font;
            if (i == 0)
            {
                scrollableText.scrollBar = m_scrollBar;
            }
            // The tab container switches panels on button clicks and reports each switch to
            // channelChanged.
            m_channels.addTabPair(channelButton.GetComponent<UIImageButton>(), panelObject.GetComponent<UIPanel>());
            _mScrollableTexts[i] = scrollableText;
        }
        m_input = NGUIComponentFactory.createInput(
            NGUIComponentFactory.createLabel(gameObject, "chatInput", GlobalFont.font, new Vector3(-104f, -120f, -1f), 250,
                UIWidget.Pivot.TopLeft, 12, 0xffffff00, UILabel.Effect.None, 0xff484848, true).GetComponent<UILabel>(), 50).GetComponent<UIInput>();
        m_input.onSubmit += onInputSubmit;
        // Subscribing last means messages arrive only after every panel exists.
        m_gameStatistic.addGameInfoSubscriber(this);
    }

    private void channelChanged(UIImageButton imgButton, UIPanel channelPanel)
    {
        // Hands the shared scroll bar to the newly shown panel and clears it from every other
        // non-null panel, so only the visible text scrolls.
        _mCurrentScrollableText = channelPanel.gameObject.GetComponent<ScrollableTextPanel>();
        _mCurrentScrollableText.scrollBar = m_scrollBar;
        for (var i = 0; i < _mScrollableTexts.Length; i++)
        {
            var scrollableText = _mScrollableTexts[i];
            if (scrollableText != _mCurrentScrollableText && scrollableText != null)
            {
               scrollableText.scrollBar = null;
            } 
        }
    }

    private void onBtnSendClick(GameObject go)
    {
        var inputText = m_input.text;
        // Empty input is ignored. After a send the field is reselected so typing can continue.
        if (inputText.Length > 0)
        {
            onInputSubmit(inputText);
            m_input.selected = true;
        }
    }

    private void onInputSubmit(string inputText)
    {
        if (inputText.Length == 0)
        {
            return;
        }
        // Text typed in the system tab is never sent; a local notice is appended instead.
        if (_mCurrentScrollableText == _mScrollableTexts[CMD_CoinPusher.ChatChannel_System])
        {
            _mCurrentScrollableText.append(getResString(GameResourceDef.I18N_Chat_System_Forbidden));
        }
        else if (Time.time < m_nextChatTime)
        {
            _mCurrentScrollableText.append(getResString(GameResourceDef.I18N_Chat_SlowDown));
        }
        else
        {
            m_nextChatTime = Time.time + 2.5f;
            m_input.text = string.Empty;
            var pack = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_GF_CHAT_MESSAGE_CS);
            // The channel sent is the current panel's index in the array. The text follows,
            // written with GlobalDef.MAX_CHAT_LEN as its limit, and the field was already cleared
            // above.
            pack.writer.Write(System.Array.IndexOf(_mScrollableTexts, _mCurrentScrollableText));
            MemoryUtil.writeString(pack.writer, inputText, GlobalDef.MAX_CHAT_LEN);
            m_remoteConnection.sendRemotePackage(pack);
        }
    }

    public void addText(string msg)
    {
        // Appends to whichever tab is selected, not to a fixed channel.
        _mCurrentScrollableText.append(msg);
    }
}
