/*
 * Shows one crafting category as a ring of item cards, where the card resting at x 0 is selected
 * and its recipe is drawn below with owned and needed counts. StartShow builds the cards and gives
 * each one position and scale tweens aimed at the next slot. It also queues steps in m_curIndex to
 * centre the requested item. Update, which runs only when the owner calls it, performs one queued
 * step at a time through moveLeft or moveRight. When every tween of a step has finished, the
 * centred card is found and its recipe is redrawn on a later Update. Card clicks and the arrow
 * buttons only change m_curIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class SyntheSmelterItemsShow
{
    private const int MAX_ITEMS = 5; 

    private GameObject m_categoryPanel;
    private UIAtlas m_syntheAtlas; 
    /// <summary>
    /// Slot 0, the centre of the ring. showCurItemFormula picks the card with x near 0, which
    /// relies on this x being 0.
    /// </summary>
    private Vector3 m_originPos = new Vector3(0, 0, -15);
    private List<ItemShowParam> m_paramsList; 
    private GameObject m_parent;
    //向左为正 
    private int m_curIndex;
    private GameObject m_turnLeftBtn; 
    private GameObject m_turnRightBtn;
    //只要该值不为空 ，就需创作面板需做相应移动
    private bool m_isMoving;
    /// <summary>
    /// Count finished position and scale tweens in the current step. A step ends only when both
    /// counts equal the card count.
    /// </summary>
    private int m_finishedTpCount = 0;
    private int m_finishedTsCount = 0;
    private SyntheSmelterCategory m_category;
    private GameObject m_curItemPanel; 
    /// <summary>
    /// The item whose recipe is on screen, as returned by GetCurSyntheSmelterItem.
    /// </summary>
    private SyntheSmelterItem m_curSyntheSmelterItem;
  
    //2012/8/2
    private GameObject m_itemsPanel;
    private GameObject m_otherPanel;

    //卡片元素具体背景处理 
    private bool m_isShowMask;
    private GameObject m_goMask;

    //设置数值有延时性 
    private SyntheSmelterItem m_curItem;

    //计算创作数值变化时是因为数值未变化使得labelrefresh函数会调多次。
    private int m_repeatCount = 0;

    public SyntheSmelterItemsShow(GameObject parent)
    {
        m_paramsList = new List<ItemShowParam>();
        m_parent = parent;
    }

    //2012/7/19
    public void onHide()
    {
        if (m_goMask != null)
        {
            GameObject.Destroy(m_goMask);
        }
    }

    /// <summary>
    /// 2012/7/9
    /// 1、创建两个panel
    /// 2、重新开始时销毁该类型界面，重新创建 ，重写
    /// 3、最后处理一定的不同类型界面处理重新初始化 （重写类型设置）
    /// </summary>
    /// <param name="category"></param>
    public void StartShow(SyntheSmelterCategory category, int itemID)
    {
        m_paramsList.Clear();

        if (m_categoryPanel != null)
        {
            // DestroyImmediate removes the old panel and its cards at once, before the new ones
            // are created.
            UnityEngine.Object.DestroyImmediate(m_categoryPanel);
        }
        if (category == null)
        {
            return;
        }
        m_category = category;
        m_categoryPanel = NGUIComponentFactory.createPanel(m_parent, "categoryPanel",
                                                        m_category.OriginPos, false);
        m_itemsPanel = NGUIComponentFactory.createPanel(m_categoryPanel, "itemPanel",
                                                        m_category.ItemStartPos, false);

        m_otherPanel = NGUIComponentFactory.createPanel(m_categoryPanel, "otherPanel",
                                                        Vector3.zero, false);
        m_syntheAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Cornucopia);

        //执行创作逻辑 

        List<SyntheSmelterItem> temp = m_category.GetItems();
        Vector3 pos = m_originPos;
        // Card i starts in slot i. Slot 0 is the centre, slots up to n/2 lie on the +Xoffset side
        // and the rest on the -Xoffset side counted back from n. Each card's tweens are preset to
        // carry it one slot on.
        for (int i = 0; i < temp.Count; i++)
        {
            //参数初始化  
            float scaleFactor = getScaleFactor(i, temp.Count);
            GameObject go = NGUIComponentFactory.createPanel(m_itemsPanel
                                                             , temp[i].Name
                                                             , pos
                                                             , false);
            
            go.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1);
            GameObject sprite = NGUIComponentFactory.createSprite<UISprite>(go, temp[i].Name
                                                               , m_syntheAtlas
                                                               , temp[i].SpriteName
                                                               , m_category.OriginScale
                                                               , Vector3.zero
                                                               , UIWidget.Pivot.Center
                                                               , false);
            // Lets the card receive clicks for onSpriteClick.
            sprite.AddComponent<BoxCollider>();
          
            ButtonBaseBehaviour_mono bbb = sprite.AddComponent<ButtonBaseBehaviour_mono>();
            bbb.clickHander = new guiMouseClick(onSpriteClick);

            TweenPosition tp = go.AddComponent<TweenPosition>();
            tp.from = pos;

            // getNextPos(n, n) returns the centre, so the last card's first target wraps round to
            // slot 0.
            pos = getNextPos(i + 1, temp.Count);
            tp.to = pos;
            tp.onFinishedAndDisabled = onFinishedTP;
            tp.duration = 0.5f;
            // Kept disabled until moveLeft or moveRight resets and plays it.
            tp.enabled = false;

            float nextScale = getScaleFactor(i + 1, temp.Count);
            TweenScale ts = go.AddComponent<TweenScale>();
            ts.from = new Vector3(scaleFactor, scaleFactor, 1);
            ts.to = new Vector3(nextScale, nextScale, 1);
            ts.onFinishedAndDisabled = onFinishedTS;
            ts.duration = 0.5f;
            ts.enabled = false;
            // Drops any redraw still pending from the previous category.
            m_repeatCount = 0;
            m_paramsList.Add(new ItemShowParam(tp, ts, sprite, i));
        }

        createTurnPageBtn(); 

        Com.Assert(itemID < temp.Count, "Error itemID overflow.");

        //设置遮盖页面的参数 
        if (category.Id == 2)
        {
            m_isShowMask = false;
        }
        else
        {
            m_isShowMask = true;
        }

        m_isMoving = false;
        // m_curIndex is the pending-step counter that Update consumes: card itemID starts in slot
        // itemID and each right turn moves every card back one slot, so itemID right turns bring
        // it to the centre.
        m_curIndex = -itemID; 
        // Draws the requested item's recipe straight away, before the cards have rotated to it.
        ShowFormula(temp[itemID]);
    }

    public SyntheSmelterItem GetCurSyntheSmelterItem()
    {
        return m_curSyntheSmelterItem;
    }

    /// <summary>
    /// 通过逻辑层传入的index来处理页面的滚动 
    /// </summary>
    public void Update()
    {
        // Starts at most one step per call and only while nothing is animating, so queued clicks
        // play one after another.
        if (!m_isMoving)
        {
            if (m_curIndex > 0)
            {
                moveLeft();
            }
            else if (m_curIndex < 0)
            {
                moveRight();
            }
        }
        // The recipe is redrawn here, on a call after the tweens finish, not inside the tween
        // callbacks.
        if (m_repeatCount > 0)
        {
            m_repeatCount--;
            ShowFormula(m_curItem);
        }

    }

    private void onSpriteClick(GameObject target)
    {
        
        if (m_isMoving)
        {
            return;
        }
      
        // The card's panel x gives its distance from the centre. Negative x queues left steps,
        // positive x queues right steps, and a centred card adds nothing.
        float xLocalPos = target.transform.parent.localPosition.x;
        if (xLocalPos < -0.001f)
        {
            // Counts steps back to centre, assuming cards sit whole multiples of Xoffset apart.
            // With Xoffset 100 and x = -200, two steps give m_curIndex += 2 (two left turns bring
            // the card to centre). If Xoffset is not positive, this loop does not stop.
            while (xLocalPos < -0.001f)
            {
                xLocalPos += m_category.Xoffset;
                m_curIndex++;
            }
        }
        else if (xLocalPos > 0.001f)
        {
            // Mirror of the loop above: x = +200 with Xoffset 100 gives m_curIndex -= 2.
            while (xLocalPos > 0.001f)
            {
                xLocalPos -= m_category.Xoffset;
                m_curIndex--;
            }
        }
    }
    
    //2012/8/2 增加 在创作类视下方增加左右箭头翻按钮 
    private void createTurnPageBtn()
    {
        UIAtlas normalAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Common);
        m_turnLeftBtn = NGUIComponentFactory.createButton(m_otherPanel, "leftBtn", normalAtlas
                                                    , "leftBtn", new Vector3(36, 35, 1), new Vector3(-167.1242f, -56.5256f,-10), true);
        // Arrow presses are not blocked during a move, and each press queues one more step.
        m_turnLeftBtn.AddComponent<ButtonBaseBehaviour_mono>().clickHander = (target)=> 
        {
           m_curIndex++;
        };

        m_turnRightBtn = NGUIComponentFactory.createButton(m_otherPanel, "rightBtn", normalAtlas
                                                    , "rightBtn", new Vector3(36, 35, 1), new Vector3(161.613f, -56.5256f, -10), true);

        m_turnRightBtn.AddComponent<ButtonBaseBehaviour_mono>().clickHander = (target) =>
        {
            m_curIndex--;
        };
    }

    #region TweenCallBack

    private void onFinishedTP(UITweener tween)
    {
        TweenPosition tp = (TweenPosition)tween;
        // Setting from to the reached slot keeps each card's from equal to its current slot, which
        // moveLeft and moveRight read as the targets for the next step.
        tp.from = tp.to;

        ++m_finishedTpCount;
        // Only the callback that completes the last of the 2n tweens sees both counts full and
        // ends the move.
        if (IsAllFinished())
        {
            m_isMoving = false;
            showCurItemFormula();
        }
    }

    private void onFinishedTS(UITweener tween)
    {
        TweenScale ts = (TweenScale)tween;
        ts.from = ts.to;
        ++m_finishedTsCount;
        if (IsAllFinished())
        {
            m_isMoving = false;
            //设置动画结束后合成条件变化 
            showCurItemFormula();
        }
    }

    private bool IsAllFinished()
    {
        if (m_finishedTpCount == m_paramsList.Count
            && m_finishedTsCount == m_paramsList.Count)
        {
            return true;
        }
        return false;
    }
    #endregion

    //2012/7/5 动画完成显示公式 
    public void showCurItemFormula()
    {
        // List index i matches the category item index because StartShow built both lists in the
        // same order. If no card rests at the centre, nothing is queued.
        for (int i = 0; i < m_paramsList.Count; i++)
        {
            float xValue = m_paramsList[i].m_tp.gameObject.transform.localPosition.x;
            if (Mathf.Abs(xValue) < 0.001f)
            {
                List<SyntheSmelterItem> temp = m_category.GetItems();
                m_repeatCount++;
                m_curItem = temp[i];
                break;
            }
        }
    }

    /// <summary>
    /// 2012/7/2  修改创作引导UI动画 ，按照策划需求向左翻页
    /// </summary>
    private void moveLeft()
    {
        if (m_goMask != null)
        {
            GameObject.Destroy(m_goMask);
        }

        m_finishedTpCount = 0;
        m_finishedTsCount = 0;
        //最后一个索引的位置移动到第一个去 
	    m_curIndex--;
        m_isMoving = true;
        // Card 0's current slot is saved as the last card's wrap-around target.
        Vector3 tempPos = m_paramsList[0].m_tp.from;
        Vector3 tempScl = m_paramsList[0].m_ts.from;

        for (int i = 0; i < m_paramsList.Count; i++)
        {
            if (i != m_paramsList.Count - 1)
            {
                m_paramsList[i].m_tp.to = m_paramsList[i + 1].m_tp.from;
                m_paramsList[i].m_ts.to = m_paramsList[i + 1].m_ts.from;
            }
            else
            {
                m_paramsList[i].m_tp.to = tempPos;
                m_paramsList[i].m_ts.to = tempScl;
            }

            m_paramsList[i].m_tp.Reset();
            m_paramsList[i].m_tp.Play(true);
            m_paramsList[i].m_ts.Reset();
            m_paramsList[i].m_ts.Play(true);
        }
    }

    /// <summary>
    /// 向右翻页 
    /// </summary>
    private void moveRight()
    {
        if (m_goMask != null)
        {
            GameObject.Destroy(m_goMask);
        }

        m_finishedTpCount = 0;
        m_finishedTsCount = 0;
        m_curIndex++;
        m_isMoving = true;

        // Both loops write only to values and read from values they leave unchanged, so splitting
        // them at middle does not change the result.
        int middle = m_paramsList.Count / 2;
        for (int i = middle; i > 0; i--)
        {
            m_paramsList[i].m_tp.to = m_paramsList[i - 1].m_tp.from;
            m_paramsList[i].m_ts.to = m_paramsList[i - 1].m_ts.from;
        }
        m_paramsList[0].m_tp.to = m_paramsList[m_paramsList.Count - 1].m_tp.from;
        m_paramsList[0].m_ts.to = m_paramsList[m_paramsList.Count - 1].m_ts.from;

        for (int i = (m_paramsList.Count - 1); i > middle; i--)
        {
            m_paramsList[i].m_tp.to = m_paramsList[i - 1].m_tp.from;
            m_paramsList[i].m_ts.to = m_paramsList[i - 1].m_ts.from;
        }

        // Reset followed by Play(true) restarts each tween forward from its from value.
        for (int i = 0; i < m_paramsList.Count; i++)
        {
            m_paramsList[i].m_tp.Reset();
            m_paramsList[i].m_tp.Play(true);
            m_paramsList[i].m_ts.Reset();
            m_paramsList[i].m_ts.Play(true);
        }
    }

    /// <summary>
    /// Scale drops by ScaleFactor per slot of distance from the centre, counted the short way
    /// round. With 5 cards and ScaleFactor 0.1, slots 0 to 4 get 1, 0.9, 0.8, 0.8 and 0.9, and slot
    /// 5 (= n) gets 1 again.
    /// </summary>
    private float getScaleFactor(int curIndex, int maxIndex)
    {
        if ((curIndex) > maxIndex / 2)
        {
            curIndex = maxIndex - curIndex;
        }
        return 1 - m_category.ScaleFactor * (curIndex);
    } 
    
    /// <summary>
    /// Slots up to n/2 go out on the + side and the rest back from n on the - side, with z growing
    /// by 3 per step. With 5 cards and Xoffset 100, slots 1 to 5 get x 100, 200, -200, -100 and 0.
    /// Indexes above n log an error and return the zero vector.
    /// </summary>
    private Vector3 getNextPos(int nextIndex, int maxIndex)
    {
        Vector3 pos = new Vector3(0, 0,0);
        float xOffset = m_category.Xoffset;
        float yOffset = m_category.Yoffset;
        if (nextIndex > (maxIndex))
        {
            Debug.LogError("Get Next Pos Error.");
            return pos;
        }

        if (nextIndex <= maxIndex / 2)
        {
            pos.x = m_originPos.x + nextIndex * xOffset;
            pos.y = m_originPos.y + nextIndex * yOffset;
            pos.z = m_originPos.z + nextIndex * 3;
        }
        else
        {
            pos.x = m_originPos.x - (maxIndex - nextIndex) * xOffset;
            pos.y = m_originPos.y + (maxIndex - nextIndex) * yOffset;
            pos.z = m_originPos.z + (maxIndex - nextIndex) * 3;
        }
        return pos;
    }

    //2012/7/9 数据变化时处理 
    /// <summary>
    /// 通过传入的参数    当前的合成对象 更改所需要的合成条件显示  刷新methodPanel显示 
    /// 新增               当该条元素素材不够时底色标红 
    /// </summary>
    /// <param name="item"></param>
    private void ShowFormula(SyntheSmelterItem item)
    {
        m_curSyntheSmelterItem = item; 
        if (m_curItemPanel != null)
        {
            UnityEngine.GameObject.Destroy(m_curItemPanel);
        }
        m_curItemPanel = NGUIComponentFactory.createPanel(m_otherPanel
                                                , "curItemPanel",
                                                new Vector3(0, 0, 0)
                                                , false);
        List<SyntheSmelterElement> list = item.GetElements();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject panel = NGUIComponentFactory.createPanel(m_curItemPanel, "panel" + i
                                               , new Vector3(-140.7279f + i * (48 + 23.6f), -112.8956f, -3)
                                               , false);

            NGUIComponentFactory.createSprite<UISprite>(panel, "syntheElementBg", m_syntheAtlas
                                                             , "syntheMask", new Vector3(48, 48, 1)
                                                             , new Vector3(0.542038f, -1.178406f, 0)
                                                             , UIWidget.Pivot.Center, false);
            if (i < list.Count - 1)
            {
                NGUIComponentFactory.createSprite<UISprite>(panel, "addIcon"
                                                             , m_syntheAtlas
                                                             , "addIcon"
                                                             , new Vector3(16,15, 1)
                                                             , new Vector3(36.54219f, -1.178406f, 0)
                                                             , UIWidget.Pivot.Center, false); 
            }

            string spriteName = ClientItemsManager.GetClientItemIconName(list[i].Id);
            NGUIComponentFactory.createSprite<UISprite>(panel, "element", m_syntheAtlas, spriteName
                                                            , new Vector3(41, 41, 1)
                                                            , new Vector3(-0.3459778f, -1.383949f, 0)
                                                            , UIWidget.Pivot.Center, false);

            
            // The first colour is used when the owned count covers the need, the second otherwise.
            // Owning 3 of 5 shows "3/5" in the second colour.
            uint color = getNumByElementId((ClientItem_E)list[i].Id) >= list[i].Count ? 0xFF00AA00 : 0xFFFFFF00;
            UILabel lb = NGUIComponentFactory.createLabel(panel, "num"
                , GlobalFont.font, new Vector3(0,-35,0), 0, UIWidget.Pivot.Center
                , 16, color, UILabel.Effect.None).GetComponent<UILabel>();

            lb.text = getNumByElementId((ClientItem_E)list[i].Id).ToString() + "/" + list[i].Count.ToString();
        }

        //切换时处理背景MASK  然后是数值判断 
        if (m_isShowMask)
        {
            // Recreates the mask that moveLeft and moveRight destroyed at the start of the move.
            createCardMask();
        }
    }

    //增加卡片MASK效果 
    private void createCardMask()
    {
        if (m_goMask != null)
        {
            GameObject.Destroy(m_goMask);
        }

        m_goMask = NGUIComponentFactory.createSprite<UISprite>(m_itemsPanel, "cardMask", m_syntheAtlas
                                            , "cardMask", new Vector3(130, 79, 1)
                                            ,new Vector3(0,0,-16), UIWidget.Pivot.Center, false);
        TweenAlpha ta = m_goMask.AddComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.onFinishedAndDisabled = onFinishedTa;
    }

    private void onFinishedTa(UITweener tween)
    {
        // Swapping the ends and replaying fades the mask in and out without end.
        TweenAlpha ta = (TweenAlpha)tween;
        float temp = ta.from;
        ta.from = ta.to;
        ta.to = temp;
        tween.Reset();
        tween.Play(true);
    }


    /// <summary>
    /// Reads the local player's owned count for six stone and card-chip kinds. Any other element
    /// counts as 0, so its label shows 0 over the needed count.
    /// </summary>
    private int getNumByElementId(ClientItem_E id)
    {
        PlayerInfo info = GameStatics.instance.getLocalPlayer();
        switch (id)
        {
            case ClientItem_E.GreenStone:
                return info.CurSyntheElementsData.GreenStoneNum;
            case ClientItem_E.YellowStone:
                return info.CurSyntheElementsData.YellowStoneNum;
            case ClientItem_E.RedStone:
                return info.CurSyntheElementsData.RedStoneNum;
            case ClientItem_E.CardChip10:
                return info.CurSyntheElementsData.CardChip10;
            case ClientItem_E.CardChip50:
                return info.CurSyntheElementsData.CardChip50;
            case ClientItem_E.CardChip100:
                return info.CurSyntheElementsData.CardChip100;
            default:
                return 0;
        }
    }

    #region inner class
    /// <summary>
    /// Per-card record kept in card order, holding the card's two tweens, its sprite and its item
    /// index. The tweens' from values track the card's current slot.
    /// </summary>
    class ItemShowParam
    {
        public TweenPosition m_tp;
        public TweenScale m_ts;
        public GameObject m_spr;
        public int m_ArrayId; //Item在数组中的索引

        public ItemShowParam(TweenPosition tp, TweenScale ts, GameObject spr,int id)
        {
            m_tp = tp;
            m_ts = ts;
            m_spr = spr;
            m_ArrayId = id;
        }
    }
    #endregion
}
