/*
 * Shows a notice for a gained item, as a state machine driven by three tweeners. Play moves the
 * container from m_movingStartPos to m_movingEndPos over 0.5 s; the box sheet then plays until its
 * ping event, which starts the shuffle loop and shows the title, icon and item name for 3 s. Items
 * played while busy wait in m_playQueue: after the 3 s the next one replaces the shown item,
 * otherwise the notice fades and shrinks over 1 s, detaches and resets to Idle before the queue is
 * tried again.
 */
using UnityEngine;

public class ItemGetAnimation : AUIDisplayObjectContainer
{
    private enum State
    {
        Idle,
        Moving_Up,
        Stay_Show,
        Fading,
    }

    private DropItem m_dropItem;
    private AUILabel m_lbItemDescription;

    private AUISpriteSheet m_aniOpenBox;
    private AUISpriteSheet m_aniShuffle;
    private AUIImage m_titleImg;
    private AUISimpleTexture m_itemIconSprite;
    private PlatformInventoryIcon m_itemIconData;

    private State m_state;

    // 同时添加的请求队列
    private RequestQueue m_playQueue;

    private AUITweener m_movingUpTweener;
    private AUITweener m_stayShowTweener;
    private AUITweener m_fadingOutTweener;

    private float m_movingDuration = 0.5f;
    private float m_stayShowDuration = 3.0f;
    private float m_fadingOutDuration = 1.0f;
    /// <summary>
    /// Taken from Screen.height when the object is built.
    /// </summary>
    private float m_movingStartPos = Screen.height + 60;
    private float m_movingEndPos = 580;

    /// <summary>
    /// Queued request holding the item and the parent seen by Play. In Idle it re-attaches and
    /// starts a full run; in Stay_Show it swaps in the item and restarts the display; in other
    /// states it does nothing.
    /// </summary>
    private class ItemToPlay : IRequestCommand
    {
        private ItemGetAnimation m_animation;
        private DropItem m_dropItem;
        private AUIDisplayObjectContainer m_parent;

        public ItemToPlay(ItemGetAnimation animation, DropItem dropItem, AUIDisplayObjectContainer parent)
        {
            m_animation = animation;
            m_dropItem = dropItem;
            m_parent = parent;
        }

        public void exec()
        {
            if (m_animation.m_state == State.Idle)
            {
                m_parent.addChild(m_animation);
                m_animation.Play(m_dropItem);
            }
            else if (m_animation.m_state == State.Stay_Show)
            {
                m_animation.m_dropItem = m_dropItem;
                m_animation._ShowItemDetail();
            }
        }
    }

    /// <summary>
    /// Centers each part on the container's origin by offsetting half its size; only the box sheet
    /// is attached here, the rest join during a run.
    /// </summary>
    public ItemGetAnimation()
    {
        x = Screen.width * 0.5f;
        y = m_movingStartPos;

        m_playQueue = new RequestQueue();

        m_state = State.Idle;

        // 获得文本
        m_lbItemDescription = new AUILabel();
        m_lbItemDescription.textColor = Color.yellow;
		m_lbItemDescription.outlineColor = Color.black ;
        m_lbItemDescription.width = Screen.width;
        m_lbItemDescription.height = 30;
        m_lbItemDescription.alignment = TextAnchor.MiddleCenter;
        m_lbItemDescription.textClipping = TextClipping.Overflow;
        m_lbItemDescription.x = -Screen.width * 0.5f;
        m_lbItemDescription.y = -45;
        m_lbItemDescription.font = GameKernalObjects.dynamicTextStyle.font;
        m_lbItemDescription.fontStyle = FontStyle.Bold;
        m_lbItemDescription.fontSize = 14;

        // 宝箱打开动画
        AUIAtlas atlas = PrefabManager.instance.getPrefab(2001).GetComponent<AUIAtlas>();
        m_aniOpenBox = new AUISpriteSheet_Pingpong(atlas, "aniItemGetBox", 127, 128, 8, 15);
        m_aniOpenBox.x = -m_aniOpenBox.width * 0.5f;
        m_aniOpenBox.y = -m_aniOpenBox.height * 0.5f;
        // Ping marks the box open and leads to the item detail; pong, reached after the fade
        // resumes the sheet, stops it.
        m_aniOpenBox.addEventListener(AUIEventType.AnimationPing, _OpenBoxAniEnd);
        m_aniOpenBox.addEventListener(AUIEventType.AnimationPong, delegate(AUIEvent auiEvent)
        {
            // 播放结束后停止
            m_aniOpenBox.stop();
        });

        addChild(m_aniOpenBox);

        // 箱内闪烁效果
        m_aniShuffle = new AUISpriteSheet_Loop(atlas, "shuffleEffect", 184, 213, 5, 5);
        m_aniShuffle.x = -m_aniShuffle.width * 0.5f;
        m_aniShuffle.y = -m_aniShuffle.height * 0.5f;

        // 获得物品标题
        m_titleImg = new AUIImage(atlas, "aniItemGetTitle");
        m_titleImg.x = -m_titleImg.width * 0.5f;
        m_titleImg.y = -m_titleImg.height * 2f;

        m_playQueue = new RequestQueue();

        m_itemIconSprite = new AUISimpleTexture();
        m_itemIconSprite.x = -20;
        m_itemIconSprite.y = -19;
        m_itemIconData = null;

        m_movingUpTweener = new AUITweener(m_movingDuration);
        m_movingUpTweener.onProgress = _MovingUpProgress;
        m_movingUpTweener.onFinished = _MovingUpFinished;

        m_stayShowTweener = new AUITweener(m_stayShowDuration);
        m_stayShowTweener.onFinishedAndDisabled = _StayShowFinished;

        m_fadingOutTweener = new AUITweener(m_fadingOutDuration);
        m_fadingOutTweener.onProgress = _FadingOutProgress;
        m_fadingOutTweener.onFinished = _FadingOutFinished;
    }

    /// <summary>
    /// From Idle it clears the last run and starts the move; otherwise the item is queued with the
    /// current parent, so the request can re-attach this after the fade detaches it.
    /// </summary>
    public void Play(DropItem dropItem)
    {
        AUIStage.instance.addChild(this);

        if (m_state == State.Idle)
        {
            _Reset();
            m_dropItem = dropItem;

            addChild(m_aniOpenBox);

            // 开始移动
            m_state = State.Moving_Up;
            m_movingUpTweener.StartTween();
        }
        else
        {
            m_playQueue.addRequest(new ItemToPlay(this, dropItem, parent));
        }
    }

    private void _MovingUpProgress(float factor)
    {
        y = MathUtils.CubicAccelerateLerp(m_movingStartPos, m_movingEndPos, factor);
    }

    private void _MovingUpFinished(AUITweener tweener)
    {
        m_state = State.Stay_Show;
        m_aniOpenBox.play();
    }

    private void _OpenBoxAniEnd(AUIEvent auiEvent)
    {
        m_aniOpenBox.pause();
        addChild(m_aniShuffle);
        m_aniShuffle.play();

        _ShowItemDetail();
    }

    /// <summary>
    /// Also run by queued requests during Stay_Show, so it drops the previous icon's load handler
    /// before fetching the next, and restarting the 3 s tween extends the display for each item.
    /// </summary>
    private void _ShowItemDetail()
    {
        m_state = State.Stay_Show;

        addChild(m_titleImg);

        if (m_itemIconData != null)
            m_itemIconData.inventoryLoaded -= _ItemTexDataLoaded;

        m_itemIconData = PlatformInventoryIcon.getIcon(DropItem.getItemIconName(m_dropItem.rawType));
        if (m_itemIconData.normalTexture != null)
            m_itemIconSprite.texture = m_itemIconData.normalTexture;
        else
            m_itemIconData.inventoryLoaded += _ItemTexDataLoaded;
        addChild(m_itemIconSprite);

        m_lbItemDescription.text = m_dropItem.nameWithCount;
        addChild(m_lbItemDescription);

        m_stayShowTweener.StartTween();
    }

    /// <summary>
    /// Queued items are shown in place without fading; resuming the box lets it run on to its pong
    /// event.
    /// </summary>
    private void _StayShowFinished(AUITweener tweener)
    {
        if (m_playQueue.requestCount() > 0)
        {
            m_playQueue.doNextRequest();
        }
        else
        {
            m_state = State.Fading;
            m_fadingOutTweener.StartTween();
            m_aniOpenBox.resume();
        }
    }

    private void _FadingOutProgress(float factor)
    {
        // Alpha drops twice as fast as the tween: at factor 0.5 it is 0 while scale is 0.75, and
        // scale ends at 0.5.
        alpha = 1.0f - 2.0f * factor;
        scale = 1.0f - factor * 0.5f;
    }

    private void _FadingOutFinished(AUITweener tweener)
    {
        // Detaching before _Reset means a queued request sees Idle and re-attaches for a fresh
        // run.
        parent.removeChild(this);
        _Reset();

        // 不是上面直接处理，是为了效率
        m_playQueue.doNextRequest();
    }

    /// <summary>
    /// Removes every child and stops both sheets, so the next run adds its parts again.
    /// </summary>
    private void _Reset()
    {
        m_state = State.Idle;
        alpha = 1.0f;
        scale = 1.0f;
        y = m_movingStartPos;

        removeChild(m_titleImg);
        removeChild(m_itemIconSprite);
        removeChild(m_lbItemDescription);
        removeChild(m_aniShuffle);
        removeChild(m_aniOpenBox);

        m_aniOpenBox.reset();
        m_aniOpenBox.stop();
        m_aniShuffle.stop();
    }

    /// <summary>
    /// Fills in the icon when its texture arrives after _ShowItemDetail.
    /// </summary>
    private void _ItemTexDataLoaded(PlatformInventoryIcon inventoryIcon)
    {
        m_itemIconSprite.texture = inventoryIcon.normalTexture;
    }

    public override void render(float parentStageX, float parentStageY)
    {
        base.render(parentStageX, parentStageY);
    }
}
