/*
 * Builds a smelting screen out of NGUI widgets at Awake: a help panel, a formula area, a
 * horizontally scrolling strip of six material counts with page buttons, four category buttons and
 * a smelt button. Category buttons choose which list SyntheSmelterItemsShow presents. The smelt
 * button checks the current recipe against the local player's SyntheElementsData, deducts the
 * materials and sends a request carrying the recipe's FormulaId. gameInfoChanged refreshes the
 * count labels, and ShowSyntheSuccess pops up a scaled-in result panel whose tween end plays a
 * reward animation; the smelt button stays disabled until that panel is closed or onHide runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Cornucopia_SyntheSmelter : GameBehaviour
{
    private UIAtlas m_syntheAtlas;
    /// <summary>
    /// Sprite names for the six material icons; index i pairs with the i-th id in
    /// createSyntheMaterials and with m_syntheMatsLabs[i], so all three must keep the same order.
    /// </summary>
    private String[] m_syntheMatNames = {"greBaoZhuIcon", "yelBaoZhuIcon", "redBaoZhuIcon", 
        "suiPian10", "suiPian50", "suiPian100" };
    /// <summary>
    /// Count labels filled in createSyntheMaterials, one per material in icon order;
    /// gameInfoChanged writes them by fixed index 0 to 5, so all six must exist first.
    /// </summary>
    private List<UILabel> m_syntheMatsLabs;

    /// <summary>
    /// Category buttons in Category_E order; a button's index in this list is the category value
    /// its click selects.
    /// </summary>
    private List<GameObject> m_syntheBtnGroup;
    //合成列表
    private SyntheSmelterItemsShow m_ssItemShow;
    private UIPanel m_scrollPanel;

    //合成材料不足提示
    private GameObject m_enoughNotPanel;

    /// <summary>
    /// Index of the category shown, a Category_E value cast to int; Awake starts it at GiftCard.
    /// </summary>
    private int m_curCategory;

    /// <summary>
    /// Smelt button; it is disabled when a request is sent and restored to its normal sprites and
    /// collider when the result panel is closed or onHide runs.
    /// </summary>
    private UIImageButton m_syntheBtn;

    /// <summary>
    /// Success popup built by ShowSyntheSuccess; Unity compares a destroyed object equal to null,
    /// so the null checks on this field tell whether the popup is still up.
    /// </summary>
    private GameObject m_resultPanel;

    private GameObject m_helpPanel;

    /// <summary>
    /// Categories in button order; CNT is not a category but the count, used as the loop bound in
    /// createBtnGroup.
    /// </summary>
    public enum Category_E
    {
        GiftCard,
        PhoneCard,
        SyntheDiamond,
        UpdateCard,
        CNT,
    }

    private GameObject m_turnLeftBtn;
    private GameObject m_turnRightBtn;
    /// <summary>
    /// Item from the last success, read again by onFinishedTs when the popup's scale tween ends.
    /// </summary>
    private SyntheSmelterItem m_gotItem;
    private UIDraggablePanel m_draggablePanel;

    /// <summary>
    /// Tip panels keyed by sprite name, used only by the tip helpers at the end of the class.
    /// </summary>
    private Dictionary<string, GameObject> m_tipCacheMap;
    /// <summary>
    /// Takes a SyntheElementsData passed as object, asserts it is present, and writes its six
    /// counts into the labels in the order green, yellow, red, chip 10, 50, 100, the same order the
    /// strip was built in; then redraws the current formula so it reflects the new counts.
    /// </summary>
    public void gameInfoChanged(object param)
    {
        Com.Assert(param != null, "param == null");

        SyntheElementsData data = (SyntheElementsData)param;
        m_syntheMatsLabs[0].text = data.GreenStoneNum.ToString();
        m_syntheMatsLabs[1].text = data.YellowStoneNum.ToString();
        m_syntheMatsLabs[2].text = data.RedStoneNum.ToString();
        m_syntheMatsLabs[3].text = data.CardChip10.ToString();
        m_syntheMatsLabs[4].text = data.CardChip50.ToString();
        m_syntheMatsLabs[5].text = data.CardChip100.ToString();

        if (m_ssItemShow != null)
        {
            m_ssItemShow.showCurItemFormula();
        }
    }
    /// <summary>
    /// Closes an open success popup and re-arms the smelt button the same way the popup's confirm
    /// button does, hides help, then lets the item list hide itself; it relies on Awake having
    /// created m_ssItemShow.
    /// </summary>
    public void onHide()
    {
        if (m_resultPanel != null)
        {
            UnityEngine.Object.Destroy(m_resultPanel);
            UnityUtils.SetImageButtonValid(m_syntheBtn, "syntheBtn02", "syntheBtn01", "syntheBtn03");
            m_syntheBtn.gameObject.collider.enabled = true;
        }

        if (m_helpPanel != null)
        {
            m_helpPanel.SetActive(false);
        }

        m_ssItemShow.onHide();
    }

    /// <summary>
    /// Looks up the item by id; when its SyntheticIsProp is 17, adds one to the local player's
    /// count for the material named by SyntheticID, and ids outside the six cases leave the counts
    /// unchanged. It then plays a sound and builds the popup, which scales from 0.1 to 1 over 0.5
    /// seconds before onFinishedTs adds the animation.
    /// </summary>
    public void ShowSyntheSuccess(int id)
    {
        m_gotItem = SyntheSmelterItemsManager.GetItemById(id);
        //添加下宝石与碎片
        if (m_gotItem.SyntheticIsProp == 17)
        {
            PlayerInfo localPlayer = m_gameStatistic.getLocalPlayer();
            if (localPlayer != null)
            {
                switch ((ClientItem_E)m_gotItem.SyntheticID)
                {
                    case ClientItem_E.GreenStone:
                        localPlayer.CurSyntheElementsData.GreenStoneNum += 1;
                        break;
                    case ClientItem_E.YellowStone:
                        localPlayer.CurSyntheElementsData.YellowStoneNum += 1;
                        break;
                    case ClientItem_E.RedStone:
                        localPlayer.CurSyntheElementsData.RedStoneNum += 1;
                        break;
                    case ClientItem_E.CardChip10:
                        localPlayer.CurSyntheElementsData.CardChip10 += 1;
                        break;
                    case ClientItem_E.CardChip50:
                        localPlayer.CurSyntheElementsData.CardChip50 += 1;
                        break;
                    case ClientItem_E.CardChip100:
                        localPlayer.CurSyntheElementsData.CardChip100 += 1;
                        break;
                }
            }
        }
        if (m_gotItem != null)
        {
            AudioManager.instance.PlayAudio("hechengchenggong.ogg");
            m_resultPanel = NGUIComponentFactory.createPanel(base.gameObject, "synthSccuessPanel", new Vector3(61.07397f, -19.41599f, -16.5f), false);
            TweenScale ts = m_resultPanel.AddComponent<TweenScale>();
            ts.from = new Vector3(0.1f, 0.1f, 0.1f);
            ts.to = new Vector3(1f, 1f, 1f);
            ts.onFinishedAndDisabled = onFinishedTs;
            ts.duration = 0.5f;

            // Default layout; items whose SyntheticIsProp is 19 get the second background with the
            // icon and name placed higher.
            String background = "congratulationBg01";
            Vector3 itemPostion = new Vector3(-3f, 34.11599f, 0f);
            Vector3 itemNamePosition = new Vector3(3.128002f, -49.09201f, -1f);
            if (m_gotItem.SyntheticIsProp == 19)
            {
                itemPostion = new Vector3(-2.768002f, 43.78796f, 0f);
                itemNamePosition = new Vector3(0, -19.37599f, -1);
                background = "congratulationBg02";
            }

            NGUIComponentFactory.createSprite<UISprite>(m_resultPanel, "background", m_syntheAtlas, background, new Vector3(0f, 0f, 0f), UIWidget.Pivot.Center, true);
            NGUIComponentFactory.createSprite<UISprite>(m_resultPanel, "itemSprite", m_syntheAtlas, m_gotItem.SpriteName, itemPostion, UIWidget.Pivot.Center, true);
            GameObject go = NGUIComponentFactory.createLabel(m_resultPanel, "itemName", GlobalFont.font, itemNamePosition, 0, UIWidget.Pivot.Center, 20,
                Convert.ToUInt32("FFFFFF00", 16), UILabel.Effect.None, Convert.ToUInt32("FF484848", 16), true);
            go.GetComponent<UILabel>().text = m_gotItem.Name;


            GameObject confirmBtn = NGUIComponentFactory.createButton(m_resultPanel, "confirmBtn", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,
                "confirmBtn", new Vector3(93f, 41f, 1f), new Vector3(0f, -99.34025f, -2f), false);
            ButtonBaseBehaviour_mono bbm = confirmBtn.AddComponent<ButtonBaseBehaviour_mono>();
            // Closing the popup is what re-enables the smelt button that onClickSyntheBtn
            // disabled.
            bbm.clickHander = delegate(GameObject target)
            {
                if (m_resultPanel != null)
                {
                    UnityEngine.Object.Destroy(m_resultPanel);
                    UnityUtils.SetImageButtonValid(m_syntheBtn, "syntheBtn02", "syntheBtn01", "syntheBtn03");
                    m_syntheBtn.gameObject.collider.enabled = true;
                }

            };

        }
    }

    /// <summary>
    /// Runs when the popup's scale tween ends. The default is an 18-frame 300x320 animation from
    /// the first reward atlas; for SyntheticIsProp 17 it switches to a 10-frame 256x233 one from
    /// the second atlas. The animation object is destroyed after one second while the popup stays.
    /// </summary>
    private void onFinishedTs(UITweener tween)
    {
        if (m_gotItem != null)
        {
            UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_RewardAni1);
            int frames = 18;
            Vector3 aniPosition = new Vector3(0f, 0f, -17f);
            Vector3 aniSize = new Vector3(300f, 320f, 1f);
            //道具
            if (m_gotItem.SyntheticIsProp == 17)
            {
                atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_RewardAni2);
                frames = 10;
                aniPosition = new Vector3(0, 14f, -17f);
                aniSize = new Vector3(256f, 233f, 1f);
            }

            GameObject aniSpr = NGUIComponentFactory.createSpriteAni(m_resultPanel, "01", aniSize, aniPosition, atlas, frames, false, UIWidget.Pivot.Center, true);
            UnityEngine.Object.Destroy(aniSpr, 1f);

        }

    }

    /// <summary>
    /// Order matters: the lists, the item-show helper and the atlas must exist before the create
    /// methods, which add to the lists and draw from the atlas, and StartShow needs m_ssItemShow.
    /// The screen opens on the gift card category at index 0.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_syntheMatsLabs = new List<UILabel>();
        m_syntheBtnGroup = new List<GameObject>();
        m_ssItemShow = new SyntheSmelterItemsShow(gameObject);
        m_syntheAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Cornucopia);

        createHelp();
        createFormulaField();
        createSyntheMaterials();
        createBtnGroup();
        createSyntheBtn();

        m_curCategory = (int)Category_E.GiftCard;
        m_ssItemShow.StartShow(SyntheSmelterItemsManager.GetCategory(m_curCategory), 0);

        m_tipCacheMap = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// Builds the help panel hidden, with a close button that hides it and a question-mark button
    /// outside the panel that toggles it; the same panel is reused rather than recreated.
    /// </summary>
    private void createHelp()
    {
        m_helpPanel = NGUIComponentFactory.createPanel(gameObject, "helpPanel", new Vector3(71.96782f, 33.216f, -15.73999f), false);
        NGUIComponentFactory.createSprite<UISprite>(m_helpPanel, "syntheHelp", m_syntheAtlas,
            "syntheHelp", new Vector3(392f, 392f, 1f), new Vector3(0f, 0f, -1f), UIWidget.Pivot.Center, false);
        GameObject helpCloseBtn = NGUIComponentFactory.createButton(m_helpPanel, "helpCloseBtn", GameKernalObjects.s_guiImplMgr.m_commonUIAtlas,
            "btnClose", new Vector3(26f, 27f, 1f), new Vector3(172.6017f, 175.6157f, -1.1f), false);
        ButtonBaseBehaviour_mono bbm = helpCloseBtn.AddComponent<ButtonBaseBehaviour_mono>();
        bbm.clickHander = delegate(GameObject target)
        {
            m_helpPanel.SetActive(false);
        };

        //创建打开帮助按钮
        UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Misc);
        GameObject btn_HelpOpen = NGUIComponentFactory.createButton(gameObject, "helpBtn", atlas,
            "questionMark2", new Vector3(35f, 36f, 1f), new Vector3(220.0561f, 243.5841f, -1f), false);
        ButtonBaseBehaviour_mono jbbm = btn_HelpOpen.AddComponent<ButtonBaseBehaviour_mono>();
        jbbm.clickHander = delegate(GameObject target)
        {
            m_helpPanel.SetActive(!m_helpPanel.activeSelf);
        };

        m_helpPanel.SetActive(false);
    }
    /// <summary>
    /// Builds a soft-clipped panel that drags only horizontally (scale 1,0,0), holding a mask, an
    /// icon, a count label and a name label for each of six materials, spaced 120 units apart.
    /// </summary>
    private void createSyntheMaterials()
    {
        //合成材料
        NGUIComponentFactory.createSprite<UISprite>(gameObject, "syntheElements", m_syntheAtlas, "syntheElements",
            new Vector3(0f, 146.92f, 0f), UIWidget.Pivot.Center, true);
        m_scrollPanel = NGUIComponentFactory.createPanel(gameObject, "rankScrollPanel",
            new Vector3(0f, 0f, -0.5f), false).GetComponent<UIPanel>();
        m_scrollPanel.clipping = UIDrawCall.Clipping.SoftClip;
        m_draggablePanel = m_scrollPanel.gameObject.AddComponent<UIDraggablePanel>();
        m_draggablePanel.scale = new Vector3(1f, 0f, 0f);
        // Clip window centred at x 35.2 and 360 wide, so about three of the 120-unit slots are
        // visible at once.
        m_scrollPanel.clipRange = new Vector4(35.2f, 148.9f, 360f, 75.3f);
        m_scrollPanel.clipSoftness = Vector2.one;

        UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Misc);
        // Invisible sprite (alpha 0) over the strip with a trigger collider, so a drag anywhere
        // across the strip moves the panel, not just a drag on an icon.
        GameObject draggableContent = NGUIComponentFactory.createSprite<UISprite>(gameObject, "dropContent", atlas,
            "alphaMask", new Vector3(359.6f, 70f, 1f), new Vector3(35.06495f, 146.92f, 0f), UIWidget.Pivot.Center, false);
        draggableContent.GetComponent<UISprite>().alpha = 0f;
        draggableContent.AddComponent<BoxCollider>().isTrigger = true;
        draggableContent.AddComponent<UIDragPanelContents>().draggablePanel = m_draggablePanel;


        // Ids in the same order as m_syntheMatNames and the label order used by gameInfoChanged;
        // they give each slot its displayed name.
        Int32[] ItemById = new Int32[] { (int)ClientItem_E.GreenStone,(int)ClientItem_E.YellowStone,(int)ClientItem_E.RedStone,(int)ClientItem_E.CardChip10,(int)ClientItem_E.CardChip50,(int)ClientItem_E.CardChip100};//合成列表中显示的合成材料id//正表中reward_id
        // Slot i sits at x = 120i - 90, so icons land at -90, 30, 150, 270, 390 and 510; the
        // labels are offset to 120i - 40, with the count at y 134 and the name above it at 154.
        for (int i = 0; i < ItemById.Length; ++i)
        {
            //创建遮罩
            NGUIComponentFactory.createSprite<UISprite>(m_scrollPanel.gameObject, "syntheMask", m_syntheAtlas, "syntheMask",
                new Vector3(48f, 48f, 1f), new Vector3((i * 120f) - 90f, 146.92f, -1f), UIWidget.Pivot.Center, false);
            //显示图片
            GameObject go = NGUIComponentFactory.createSprite<UISprite>(m_scrollPanel.gameObject, "syntheMat" + i, m_syntheAtlas, m_syntheMatNames[i],
                new Vector3(41f, 41f, 1f), new Vector3((i * 120f) - 90f, 146.92f, -1f), UIWidget.Pivot.Center, false);
            //创建拖动与悬停事件

            go.AddComponent<BoxCollider>().isTrigger = true;
            // Each icon also forwards drags to the panel, so dragging on an icon still scrolls the
            // strip.
            go.AddComponent<UIDragPanelContents>().draggablePanel = m_draggablePanel;
            ButtonBaseBehaviour_mono bbm = go.AddComponent<ButtonBaseBehaviour_mono>();
            bbm.hoverOver = delegate(GameObject target)
            {
            };

            bbm.hoverOut = delegate(GameObject target)
            {
            };

            //拥有合成材料的数量
            UILabel label = NGUIComponentFactory.createLabel(m_scrollPanel.gameObject, "num" + i, GlobalFont.font, new Vector3((i * 120f) - 40f, 134f, -3f), 0,
                UIWidget.Pivot.Center, 17, Convert.ToUInt32("FFFFFF00", 16), UILabel.Effect.None, Convert.ToUInt32("FF484848", 16), true).GetComponent<UILabel>();
            // Only the count label is kept; the name label is set once here and never looked up
            // again.
            m_syntheMatsLabs.Add(label);
            //材料名字
            label = NGUIComponentFactory.createLabel(m_scrollPanel.gameObject, "name"+i, GlobalFont.font, new Vector3((i * 120f) - 40f, 154f, -3f), 0,
                UIWidget.Pivot.Center, 17, Convert.ToUInt32("FFFFFF00", 16), UILabel.Effect.None, Convert.ToUInt32("FF484848", 16), true).GetComponent<UILabel>();
            label.text = ClientItemsManager.GetClientItemName(ItemById[i]);
        }

        // Called after all slots are added, so the reset uses the finished content.
        m_draggablePanel.ResetPosition();

        createTurnPageBtn();
    }

    /// <summary>
    /// The left and right buttons shift the strip by one 120-unit slot per click. Each checks the
    /// panel's current x before moving, so a move can pass the bound by up to one slot: from x
    /// -490, a left click still runs and lands at -610.
    /// </summary>
    private void createTurnPageBtn()
    {
        //创建左按钮与右按钮
        UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Common);
        m_turnLeftBtn = NGUIComponentFactory.createButton(gameObject, "leftBtn", atlas, "leftBtn02",
                                               new Vector3(31f, 37f, 1f), new Vector3(-167.1242f, 148.464f, -10f), true);
        ButtonBaseBehaviour_mono leftBbm = m_turnLeftBtn.AddComponent<ButtonBaseBehaviour_mono>();
        leftBbm.clickHander = delegate(GameObject target)
        {

            if (m_draggablePanel.gameObject.transform.localPosition.x > -498f)
            {
                m_draggablePanel.MoveRelative(new Vector3(-120f, 0, 0));
            }
        };

        m_turnRightBtn = NGUIComponentFactory.createButton(gameObject, "rightBtn", atlas, "rightBtn02",
                                        new Vector3(31f, 37f, 1f), new Vector3(233.2171f, 148.464f, -10f), true);
        ButtonBaseBehaviour_mono rightBbm = m_turnRightBtn.AddComponent<ButtonBaseBehaviour_mono>();
        rightBbm.clickHander = delegate(GameObject target)
        {
            if (m_draggablePanel.gameObject.transform.localPosition.x < 210f)
            {
                m_draggablePanel.MoveRelative(new Vector3(120, 0, 0));
            }

        };
    }

    /// <summary>
    /// itemGroupNames holds four entries per category: the object name, then three sprite names
    /// passed to createImageButton. Button i reads entries 4i to 4i+3 and sits at y = 95.49 - 40i,
    /// so the four buttons stack at 95.49, 55.49, 15.49 and -24.51.
    /// </summary>
    private void createBtnGroup()
    {
        //分类按钮组
        String[] itemGroupNames =
        {
            "giftCardBtn", "giftCardBtn02", "giftCardBtn01", "giftCardBtn03",//礼品卡,
            "phoneCardBtn", "phoneCardBtn02", "phoneCardBtn01", "phoneCardBtn03",//话费卡,
            "diamondSyntheBtn", "diamondBtn02", "diamondBtn01", "diamondBtn03",//钻石合成,
            "updateBtn", "updateBtn02", "updateBtn01", "updateBtn03",//技能卡升级
        };
        for (int i = 0; i < (int)Category_E.CNT; ++i)
        {
            GameObject go = NGUIComponentFactory.createImageButton(gameObject, itemGroupNames[i * 4], m_syntheAtlas,
                itemGroupNames[i * 4 + 1], itemGroupNames[i * 4 + 2], itemGroupNames[i * 4 + 3], new Vector3(110f, 37f, 1f),
                new Vector3(-189.1440f, 95.48579f - (i * 40), -1f), null, null, true);
            m_syntheBtnGroup.Add(go);
            // Finds the clicked object's index in m_syntheBtnGroup and uses it as the category,
            // since every closure would see the shared loop variable i at its final value.
            // Clicking the category already shown does nothing; any other category restarts the
            // item list at index 0.
            go.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
            {
                for (int k = 0; k < m_syntheBtnGroup.Count; ++k)
                {
                    if (m_syntheBtnGroup[k] == target)
                    {
                        if (m_curCategory != k)
                        {
                            m_curCategory = k;
                            m_ssItemShow.StartShow(SyntheSmelterItemsManager.GetCategory(m_curCategory), 0);
                        }

                        break;
                    }
                }

            };
        }

    }

    /// <summary>
    /// Creates the smelt button wired to onClickSyntheBtn and keeps its UIImageButton for later
    /// enabling and disabling, plus a perfect-smelt button set to its disabled sprite.
    /// </summary>
    private void createSyntheBtn()
    {
        GameObject go = NGUIComponentFactory.createImageButton(gameObject, "syntheBtn", m_syntheAtlas, "syntheBtn02", "syntheBtn01", "syntheBtn03",
                                new Vector3(101f, 44f, 1f), new Vector3(89.22617f, -197.6103f, -2f), null, null, true);
        m_syntheBtn = go.GetComponent<UIImageButton>();
        go.AddComponent<ButtonBaseBehaviour_mono>().clickHander = onClickSyntheBtn;
        GameObject perfectSyntheBtn = NGUIComponentFactory.createImageButton(gameObject, "perfectSyntheBtn", m_syntheAtlas, "perfectSyntheBtn02",
            "perfectSyntheBtn01", "perfectSyntheBtn03", new Vector3(101f, 44f, 1f), new Vector3(192.4543f, -197.6103f, -2f), null, null, true);
        UIImageButton perfectBtn = perfectSyntheBtn.GetComponent<UIImageButton>();
        perfectSyntheBtn.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
        };
        UnityUtils.SetImageButtonInvalid(perfectBtn, "perfectSyntheBtn04");
    
    }

    /// <summary>
    /// Draws the formula backdrop and a probability label whose text is fixed at 100%.
    /// </summary>
    private void createFormulaField()
    {
        NGUIComponentFactory.createSprite<UISprite>(gameObject, "formula", m_syntheAtlas, "gongShi",
            new Vector3(373f, 337f, 1f), new Vector3(61.77597f, -59.46809f, 0f), UIWidget.Pivot.Center, false);
       GameObject probabilityLab = NGUIComponentFactory.createLabel(gameObject, "probabilityLab", GlobalFont.font, new Vector3(-3.459998f, -197.2199f, -2f), 0,
           UIWidget.Pivot.Center, 22, UInt32.MaxValue, UILabel.Effect.None, Convert.ToUInt32("FF484848", 16), true);
       probabilityLab.GetComponent<UILabel>().text = "100%";
    }

    /// <summary>
    /// Does nothing if no item is current. A null or empty element list shows the error popup and
    /// stops. Otherwise each element is checked with IsEnough, and for each short material its name
    /// and the out value are appended as one line of the message; any shortfall shows that message.
    /// When every material suffices, the request path below runs.
    /// </summary>
    private void onClickSyntheBtn(GameObject target)
    {
        SyntheSmelterItem iSyntheSmelterItem = m_ssItemShow.GetCurSyntheSmelterItem();
        SyntheElementsData syntheElementsData = m_gameStatistic.getLocalPlayer().CurSyntheElementsData;
        bool hasAllMaterials = true;
        if (iSyntheSmelterItem != null)
        {
            List<SyntheSmelterElement> iList = iSyntheSmelterItem.GetElements();
            if (iList == null)
            {
                hasAllMaterials = false;
                showNotEnoughMat("[c0a166]合成出错.");
                return;
            }

            if (iList.Count == 0)
            {
                hasAllMaterials = false;
                showNotEnoughMat("[c0a166]合成出错.");
                return;
            }

            int result;
            String str = "[c0a166]合成材料不足,\n您还差以下材料:";
            for (int i = 0; i < iList.Count; ++i)
            {
                if (!syntheElementsData.IsEnough(iList[i].Id, iList[i].Count, out result))
                {
                    hasAllMaterials = false;
                    str += "\n[c0a166]" + ClientItemsManager.GetClientItemName(iList[i].Id) + " * [ff0000]" + result.ToString();
                }
            }

            if (hasAllMaterials)
            {
                // Both the sprite and the collider are turned off, so further clicks cannot send a
                // second request until the popup closes.
                UnityUtils.SetImageButtonInvalid(m_syntheBtn, "syntheBtn04");
                m_syntheBtn.gameObject.collider.enabled = false;
                // Materials are deducted from the local data before the request is sent.
                syntheElementsData.Pay(iSyntheSmelterItem);
                //发送协议
                IPCPackageWritter package = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_C_SYNTHE_REQUEST);
                Debug.LogWarning("formula id: "+iSyntheSmelterItem.FormulaId);
                package.write(iSyntheSmelterItem.FormulaId);
                GameKernalObjects.remoteConnection.sendRemotePackage(package);
            }
            else
            {
                showNotEnoughMat(str);
                return;
            }
        }

    }

    /// <summary>
    /// Shows one message popup at a time, so while one is open, later messages are dropped. The
    /// confirm button destroys it, and because Unity compares destroyed objects equal to null, the
    /// next call builds a fresh one. The popup scales from 0.1 to 1 over 0.2 seconds, with a fixed
    /// heading label above the passed text.
    /// </summary>
    private void showNotEnoughMat(String result)
    {
        if (m_enoughNotPanel != null)
        {
            return;
        }
        m_enoughNotPanel = NGUIComponentFactory.createPanel(gameObject, "enoughNotPanel", new Vector3(63.17997f, 8.424005f, -16.8f), false);
        TweenScale ts = m_enoughNotPanel.AddComponent<TweenScale>();
        ts.from = new Vector3(0.1f, 0.1f, 0.1f);
        ts.to = new Vector3(1f, 1f, 1f);
        ts.duration = 0.2f;

        NGUIComponentFactory.createSprite<UISprite>(m_enoughNotPanel, "notEnough", m_syntheAtlas, "notEnough"
            , new Vector3(0f, 0f, -0.5f), UIWidget.Pivot.Center, true);
        GameObject confirmBtn = NGUIComponentFactory.createButton(m_enoughNotPanel, "confirmBtn", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,
            "confirmBtn", new Vector3(93f, 41f, 1f), new Vector3(0f, -71.2602f, -2f), false);
        ButtonBaseBehaviour_mono bbm = confirmBtn.AddComponent<ButtonBaseBehaviour_mono>();
        bbm.clickHander = delegate(GameObject target)
        {
            if (m_enoughNotPanel != null)
            {
                UnityEngine.Object.Destroy(m_enoughNotPanel);
            }
        };

        NGUIComponentFactory.createLabel(m_enoughNotPanel, "needMat", GlobalFont.font, new Vector3(0f, 65.3558f, -1f), 0,
            UIWidget.Pivot.Center, 32, Convert.ToUInt32("FFFF0000", 16), UILabel.Effect.None, Convert.ToUInt32("FF484848", 16)).GetComponent<UILabel>().text = "抱歉\n";
        NGUIComponentFactory.createLabel(m_enoughNotPanel, "needMat", GlobalFont.font, new Vector3(0f, 22.67399f, -1f), 0,
            UIWidget.Pivot.Center, 20, Convert.ToUInt32("FFFF0000", 16), UILabel.Effect.None, Convert.ToUInt32("FF484848", 16)).GetComponent<UILabel>().text = result;
    }
    /// <summary>
    /// m_ssItemShow is created with new rather than added as a component, so it gets its per-frame
    /// call only through here.
    /// </summary>
    private void Update()
    {
        m_ssItemShow.Update();
    }

    /// <summary>
    /// On the first request for a sprite name, creates a tip panel at the sprite's world position
    /// and caches it; later calls for the same name find the cached entry and create nothing.
    /// </summary>
    private void showSyntheMatTips(GameObject sprite)
    {
        if (!m_tipCacheMap.ContainsKey(sprite.name))
        {
            GameObject panel = NGUIComponentFactory.createPanel(gameObject, sprite.name + "tips", Vector3.zero, false);
            panel.transform.position = sprite.transform.position;
            UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Misc);
            NGUIComponentFactory.createSprite<UISprite>(panel, sprite.name, atlas, "introBg",new Vector3(0f, 50f, -30f),
                UIWidget.Pivot.Center, true);
            m_tipCacheMap.Add(sprite.name, panel);
        }
    }

    /// <summary>
    /// Removes and destroys the cached panel stored under this component's object name.
    /// </summary>
    private void hideSyntheMatTips(GameObject sprite)
    {
        GameObject go = null;
        if (m_tipCacheMap.TryGetValue(this.name, out go))
        {
            m_tipCacheMap.Remove(this.name);
            UnityEngine.Object.Destroy(go);
        }
    }
}
