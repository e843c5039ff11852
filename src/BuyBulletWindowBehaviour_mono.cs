/*
 * Builds and runs the window for buying bullets with gold coins. Once its resources have loaded,
 * it lays out a background, three offers of 100, 300 and 500 bullets with their costs, a buy
 * button for each, a close button and an info label whose text depends on the room's cellScore. A
 * purchase costs cellScore × amount × 1.02 gold coins. When cellScore is 10, a purchase is also
 * bounded by a held-bullet cap (NotiveBulletMax) and a remaining allowance (NotiveBulletMax −
 * CurNotiveBullet). The 300 and 500 buttons are greyed and made unclickable whenever a purchase
 * would fail, and this is rechecked around each show; a click that still fails opens one of three
 * overlay panels, and hiding the window destroys them.
 */
#region
using System;
using System.Collections;
using UnityEngine;

#endregion

public class BuyBulletWindowBehaviour_mono : WindowBaseBehaviour_mono
{
    // Properties
    protected override int windowID
    {
        get { return GameResourceDef.ID_WND_BUY_BULLET; }
    }

    // Methods
    protected override void Awake()
    {
        base.Awake();
        // Purchases default to gold-coin pricing. changePriceType is the only other place that
        // changes this value, and buyBullet passes it to the player's buyBullet.
        m_currentPriceType = GlobalDef.PriceType.GoldCoin;
        gameObject.GetComponent<UIAnchor>().depthOffset = -0.3f;
    }

    protected override void windowResLoadComplete()
    {
        // All widgets are created here rather than in Awake because they need the loaded atlas.
        // The buy-button sprites and m_infoLab, which isActiveBuyBtn and onShow use, are assigned
        // only in this method.
        base.windowResLoadComplete();
        var atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Buy_Bullet);
        createBackground(atlas);
        createCoinItem(atlas);
        createButtonGroup(atlas);
        createCloseButton(atlas);
        var infoText = "";
        // infoText stays empty for any cellScore other than 10000, 2000 or 10, so the label is
        // blank in other rooms.
        switch (m_gameStatistic.cellScore)
        {
            case 10000:
                infoText = "10 元购K秀赠 100 万金币 \n 即可购 100 代币,畅玩推金币！";
                break;
            case 2000:
                infoText = "5 元购K秀赠 50 万金币 \n 即可购 200 代币,畅玩推金币！";
                break;
            // For cellScore 10 the text reports the remaining allowance: with NotiveBulletMax 1000
            // and CurNotiveBullet 400 it shows 600. onShow rewrites this text so it stays current
            // after purchases.
            case 10:
                infoText =
                    string.Format("当前可购买代币数量为{0}枚,每日刷新。\n 2000倍以上房间可无限畅玩！",
                        m_gameStatistic.NotiveBulletMax - m_gameStatistic.CurNotiveBullet);
                break;
        }
        m_infoLab = NGUIComponentFactory.createLabel(gameObject, "IntroLab", GlobalFont.font,
            new Vector3(-0.7040054f, -84.28789f, -1f), 0, UIWidget.Pivot.Center, 0x19, 0xffffff00, UILabel.Effect.None,
            0xff484848, true).GetComponent<UILabel>();
        m_infoLab.text = infoText;
    }

    private void createButtonGroup(UIAtlas atlas)
    {
        // The three buttons share one sprite and size. They differ only in x position (about -127,
        // -1 and 129) and in the amount they pass to buyBullet.
        var btnGo = NGUIComponentFactory.createButton(gameObject, "btnBuy100", atlas, "btnBuy",
            new Vector3(83f, 37f, 1f), new Vector3(-126.576f, -18.576f, 0f), false);
        btnGo.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate { buyBullet(100); };
        btnGo = NGUIComponentFactory.createButton(gameObject, "btnBuy300", atlas, "btnBuy", new Vector3(83f, 37f, 1f),
            new Vector3(-0.931959f, -18.576f, 0f), false);
        // Only the 300 and 500 button backgrounds are kept, so isActiveBuyBtn can grey and disable
        // them. The 100 button is never disabled and relies on buyBullet's own checks.
        m_buyBtn300SlicedSprite = btnGo.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>();
        btnGo.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate { buyBullet(300); };
        btnGo = NGUIComponentFactory.createButton(gameObject, "btnBuy500", atlas, "btnBuy", new Vector3(83f, 37f, 1f),
            new Vector3(129.2679f, -18.576f, 0f), false);
        m_buyBtn500SlicedSprite = btnGo.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>();
        btnGo.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate { buyBullet(500); };
    }

    private void buyBullet(int amount)
    {
        // Like the close button, every buy click first plays the guide's attack animation when a
        // guide is active.
        if (GameKernalObjects.s_guiImplMgr.playGuide != null)
        {
            GameKernalObjects.s_guiImplMgr.playGuide.ShowAttackAnim();
        }
        var local = m_gameStatistic.getLocalPlayer();
        // The cost is computed in float as cellScore × amount × 1.02. With cellScore 10 and amount
        // 300, the player needs at least 3060 gold coins.
        if (local.userData.lGoldCoin >= (m_gameStatistic.cellScore*amount)*1.02f)
        {
            if (m_gameStatistic.cellScore == 10)
            {
                // At cellScore 10 two limits are checked in order: bullets held after buying must
                // not exceed NotiveBulletMax, then the remaining allowance must cover the amount.
                // With max 1000, current 800, held 100 and amount 300, the first check passes (400
                // ≤ 1000), but 200 < 300 opens the limit panel.
                if ((local.bulletLeft + amount) > m_gameStatistic.NotiveBulletMax)
                {
                    tooMuchBulletCanNotBuy();
                }
                else if ((m_gameStatistic.NotiveBulletMax - m_gameStatistic.CurNotiveBullet) >= amount)
                {
                    local.buyBullet(amount, m_currentPriceType);
                    hide();
                    // The used allowance grows only on a successful cellScore-10 purchase; other
                    // rooms never change CurNotiveBullet.
                    m_gameStatistic.CurNotiveBullet += amount;
                }
                else
                {
                    createNotiveBulletLimit();
                }
            }
            else
            {
                local.buyBullet(amount, m_currentPriceType);
                hide();
            }
        }
        else
        {
            createNotEnoughBuyMsgBox();
        }
    }

    private void createNotiveBulletLimit()
    {
        // The null check keeps at most one limit panel open. After Destroy, Unity's overloaded ==
        // reports the field as null, so a later failure can create the panel again.
        if (m_notiveBulletLimitPanel != null)
        {
            return;
        }
        var atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        m_notiveBulletLimitPanel = NGUIComponentFactory.createPanel(gameObject, "notiveBulletLimit",
            new Vector3(0.0f, 93.13988f, 0f));
        NGUIComponentFactory.createSprite<UISprite>(m_notiveBulletLimitPanel, "background", atlas, "updateWin",
            new Vector3(0f, 0f, -2f), UIWidget.Pivot.Center);
        NGUIComponentFactory.createSprite<UISprite>(m_notiveBulletLimitPanel, "tips", atlas, "tips",
            new Vector3(0f, 70.59612f, -2f), UIWidget.Pivot.Center);
        var go = NGUIComponentFactory.createLabel(m_notiveBulletLimitPanel, "bulletLimit", GlobalFont.font,
            new Vector3(0f, 0f, -3f), 0, UIWidget.Pivot.Center, 20, 0xffffff00, UILabel.Effect.None, 0xff484848);
        // Unlike the info label, this message quotes the full NotiveBulletMax rather than the
        // remaining amount.
        go.GetComponent<UILabel>().text =
            string.Format("您已超出当前可购买代币量,\n明日可最多购买{0}枚代币。\n2000倍以上房间可无限畅玩！", m_gameStatistic.NotiveBulletMax);
        go = NGUIComponentFactory.createButton(m_notiveBulletLimitPanel, "confirmBtn", atlas, "confirmBtn",
            new Vector3(93f, 41f, 1f), new Vector3(0f, -60.58821f, -2f), true);
        go.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if (target != null)
            {
                // Destroying the panel also removes its children, including this button.
                Destroy(m_notiveBulletLimitPanel);
            }
        };
    }

    private void tooMuchBulletCanNotBuy()
    {
        // This uses the same single-instance guard as createNotiveBulletLimit.
        if (m_muchBulletTipsPanel != null)
        {
            return;
        }
        var atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        m_muchBulletTipsPanel = NGUIComponentFactory.createPanel(gameObject, "tooMuchBulletLimit",
            new Vector3(0.0f, 93.13988f, 0f));
        NGUIComponentFactory.createSprite<UISprite>(m_muchBulletTipsPanel, "background", atlas, "updateWin",
            new Vector3(0f, 0f, -2f), UIWidget.Pivot.Center);
        NGUIComponentFactory.createSprite<UISprite>(m_muchBulletTipsPanel, "tips", atlas, "tips",
            new Vector3(0f, 70.59612f, -2f), UIWidget.Pivot.Center);
        var go = NGUIComponentFactory.createLabel(m_muchBulletTipsPanel, "bulletLimit", GlobalFont.font,
            new Vector3(0f, 0f, -3f), 0, UIWidget.Pivot.Center, 20, 0xffffff00, UILabel.Effect.None, 0xff484848);
        go.GetComponent<UILabel>().text =
            string.Format("抱歉,你所持有代币超过{0}上限。\n请结算后,再进行购买。\n2000倍以上房间可无限畅玩！", m_gameStatistic.NotiveBulletMax);
        // The confirm button on the right (x 70) only closes this panel. The balance button on the
        // left (x −70), taken from the misc atlas, does more.
        go = NGUIComponentFactory.createButton(m_muchBulletTipsPanel, "confirmBtn", atlas, "confirmBtn",
            new Vector3(93f, 41f, 1f), new Vector3(70f, -57.82019f, -2f), true);
        go.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if (target != null)
            {
                Destroy(m_muchBulletTipsPanel);
            }
        };
        var miscAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Misc);

        go = NGUIComponentFactory.createButton(m_muchBulletTipsPanel, "balanceBtn", miscAtlas, "balanceBtn",
            new Vector3(93f, 41f, 1f), new Vector3(-70f, -57.82019f, -2.05f), true);
        go.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if (target != null)
            {
                // Starts the balance flow through the GUI manager, then hides this window and
                // removes the panel so no overlay remains.
                GameKernalObjects.s_guiImplMgr.onBtnBalanceClick(null);
                hide();
                if (m_muchBulletTipsPanel != null)
                {
                    Destroy(m_muchBulletTipsPanel);
                }
            }
        };
    }

    private void createNotEnoughBuyMsgBox()
    {
        // The same single-instance guard applies to this panel.
        if (m_notEnoughtGcPanel != null)
        {
            return;
        }
        var atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Buy_Bullet);
        m_notEnoughtGcPanel = NGUIComponentFactory.createPanel(gameObject, "NEbuyPanel",
            new Vector3(0.0f, 0.0f, -2f));
        NGUIComponentFactory.createSprite<UISprite>(m_notEnoughtGcPanel, "NEBg", atlas, "noEnoughGoldCoinBg",
            new Vector3(0f, 0f, 0f), UIWidget.Pivot.Center);
        var go = NGUIComponentFactory.createLabel(m_notEnoughtGcPanel, "minGoldCoin", GlobalFont.font,
            new Vector3(-38.61192f, -20.7602f, -1f), 0, UIWidget.Pivot.Center, 13, 0xffffff00, UILabel.Effect.None,
            0xff484848);
        // Shows the cost of the smallest offer, 100 × cellScore × 1.02. With cellScore 2000 this
        // is 204000, the least gold needed to buy anything here.
        go.GetComponent<UILabel>().text = (100*m_gameStatistic.cellScore)*1.02f + "金币";
        go = NGUIComponentFactory.createButton(m_notEnoughtGcPanel, "NEBuyClose", atlas, "btnClose",
            new Vector3(26f, 27f, 1f), new Vector3(124.38f, 66.33596f, 0f), false);
        // All three buttons close this panel. The close and cancel handlers are identical, while
        // the recharge handler first opens an external page through Application.OpenURL.
        go.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if (m_notEnoughtGcPanel != null)
            {
                Destroy(m_notEnoughtGcPanel);
            }
        };
        go = NGUIComponentFactory.createButton(m_notEnoughtGcPanel, "NERecharge", atlas, "btnRecharge",
            new Vector3(89f, 37f, 1f), new Vector3(-68.44785f, -54.55997f, 0f), false);
        go.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            Application.OpenURL("http://www.shop.example/account/balance/VoucherIndex.aspx");
            if (m_notEnoughtGcPanel != null)
            {
                Destroy(m_notEnoughtGcPanel);
            }
        };
        go = NGUIComponentFactory.createButton(m_notEnoughtGcPanel, "NECancel", atlas, "cancel",
            new Vector3(89f, 37f, 1f), new Vector3(67.18392f, -54.55997f, 0f), false);
        go.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
        {
            if (m_notEnoughtGcPanel != null)
            {
                Destroy(m_notEnoughtGcPanel);
            }
        };
    }

    private void createCloseButton(UIAtlas atlas)
    {
        // Closing runs the same guide-animation step as buyBullet before hiding the window.
        NGUIComponentFactory.createButton(gameObject, "btnClose", atlas, "btnClose", new Vector3(26f, 27f, 1f),
                new Vector3(207f, 193.8678f, -1f), true)
            .AddComponent<ButtonBaseBehaviour_mono>()
            .clickHander = delegate
            {
                if (GameKernalObjects.s_guiImplMgr.playGuide != null)
                {
                    GameKernalObjects.s_guiImplMgr.playGuide.ShowAttackAnim();
                }
                hide();
            };
    }

    private void createAutoBuy(UIAtlas atlas)
    {
        // Wires an auto-buy checkbox directly to m_gameStatistic.localAutoBuy, so every state
        // change is stored at once with no confirm step.
        m_cbAutoBuy = NGUIComponentFactory.createCheckBox(gameObject, "cbAutoBuy", atlas, "checkBoxBg", "checkBoxMark",
            GlobalFont.font, string.Empty, new Vector3(-184.16f, -16.16f, -1f)).GetComponent<UICheckbox>();
        m_cbAutoBuy.onStateChange = state => { m_gameStatistic.localAutoBuy = state; };
    }

    private void createCoinItem(UIAtlas atlas)
    {
        // The list is rebuilt on each call and is what changePriceType walks to update every item.
        m_coinItems = new ArrayList();
        // Bullet counts for the three offers. Index i also picks sprite "coinItem" + i and sets x
        // = -126 + 126i, giving -126, 0 and 126 to line up with the buy buttons.
        int[] coinNums = {100, 300, 500};
        for (var i = 0; i < 3; i++)
        {
            var coinItem = NGUIComponentFactory.createSprite<UISprite>(gameObject,
                String.Format("coinItem{0}_background", i + 1), atlas, "coinItem" + i,
                new Vector3(108f, 112f, 1f), new Vector3(-126f + i*126, 91.88399f, 0f), UIWidget.Pivot.Center);
            var lbCoinNum = NGUIComponentFactory.createLabel(gameObject,
                String.Format("coinItem{0}_lbCoinNum", i + 1), GlobalFont.font, new Vector3(-126f + i*126, 140f, -2f),
                0, UIWidget.Pivot.Center, 18, 0xffffcd44, UILabel.Effect.Outline, 0xffb10000).GetComponent<UILabel>();
            var lbCoinGift = NGUIComponentFactory.createLabel(gameObject,
                String.Format("coinItem{0}_lbCoinGift", i + 1), GlobalFont.font, new Vector3(-126f + i*126, 122f, -2f),
                0, UIWidget.Pivot.Center, 18, 0xfffd0112, UILabel.Effect.Outline, 0xff000000).GetComponent<UILabel>();
            var lbCost = NGUIComponentFactory.createLabel(gameObject,
                String.Format("coinItem{0}_lbCost", i + 1), GlobalFont.font, new Vector3(-126f + i*126, 45.84264f, -2f),
                0, UIWidget.Pivot.Center, 16, 0xfffefe03, UILabel.Effect.Outline, 0xff000000).GetComponent<UILabel>();
            var coinItemComponent = coinItem.AddComponent<BuyBulletCoinItem_mono>();
            coinItemComponent.setProperties(coinItem, 0, lbCoinNum, lbCoinGift, lbCost);
            coinItemComponent.coinNumWithoutGift = coinNums[i];
            // The cost label uses the same formula as buyBullet, so the 300 offer at cellScore 10
            // reads 3060.
            lbCost.text = String.Format("消耗 {0} 金币", coinNums[i]*m_gameStatistic.cellScore*1.02f);
            m_coinItems.Add(coinItemComponent);
        }
    }

    private void createBackground(UIAtlas atlas)
    {
        NGUIComponentFactory.createSprite<UISlicedSprite>(gameObject, "background", atlas, "baclground",
            new Vector3(465f, 365f, 1f), new Vector3(0f, 37f, 0f), UIWidget.Pivot.Center);
    }

    protected override void onFirstShow()
    {
        // Button state is evaluated on first show and again before and after each show transition,
        // since gold and allowance may have changed while the window was hidden.
        base.onFirstShow();
        isActiveBuyBtn();
    }

    private void isActiveBuyBtn()
    {
        // In standalone mode the buttons are left in whatever state they already have.
        if (Com.isStandaloneEnabled)
        {
            return;
        }
        var local = m_gameStatistic.getLocalPlayer();
        if (local != null)
        {
            // Gold checks run first and set each button: grey (0.5) with its collider off when
            // cellScore × n × 1.02 exceeds the player's gold, white and enabled otherwise.
            if ((500*m_gameStatistic.cellScore)*1.02f > local.userData.lGoldCoin)
            {
                setBtnColorAndEnable(m_buyBtn500SlicedSprite, new Color(0.5f, 0.5f, 0.5f, 1f), false);
            }
            else
            {
                setBtnColorAndEnable(m_buyBtn500SlicedSprite, new Color(1f, 1f, 1f, 1f), true);
            }
            if ((300*m_gameStatistic.cellScore)*1.02f > local.userData.lGoldCoin)
            {
                setBtnColorAndEnable(m_buyBtn300SlicedSprite, new Color(0.5f, 0.5f, 0.5f, 1f), false);
            }
            else
            {
                setBtnColorAndEnable(m_buyBtn300SlicedSprite, new Color(1f, 1f, 1f, 1f), true);
            }
            // At cellScore 10, affordable buttons are checked again against the limits buyBullet
            // applies; unaffordable ones stay grey from the checks above. With ample gold, 400
            // allowance left and no bullets held, the 500 button greys and the 300 button stays
            // enabled.
            if (m_gameStatistic.cellScore == 10)
            {
                if ((500*m_gameStatistic.cellScore)*1.02f <= local.userData.lGoldCoin)
                {
                    if ((m_gameStatistic.NotiveBulletMax - m_gameStatistic.CurNotiveBullet) < 500)
                    {
                        setBtnColorAndEnable(m_buyBtn500SlicedSprite, new Color(0.5f, 0.5f, 0.5f, 1f), false);
                    }
                    else if ((local.bulletLeft + 500) <= m_gameStatistic.NotiveBulletMax)
                    {
                        setBtnColorAndEnable(m_buyBtn500SlicedSprite, new Color(1f, 1f, 1f, 1f), true);
                    }
                    else
                    {
                        setBtnColorAndEnable(m_buyBtn500SlicedSprite, new Color(0.5f, 0.5f, 0.5f, 1f), false);
                    }
                }
                if ((300*m_gameStatistic.cellScore)*1.02f <= local.userData.lGoldCoin)
                {
                    if ((m_gameStatistic.NotiveBulletMax - m_gameStatistic.CurNotiveBullet) < 300)
                    {
                        setBtnColorAndEnable(m_buyBtn300SlicedSprite, new Color(0.5f, 0.5f, 0.5f, 1f), false);
                    }
                    else if ((local.bulletLeft + 300) <= m_gameStatistic.NotiveBulletMax)
                    {
                        setBtnColorAndEnable(m_buyBtn300SlicedSprite, new Color(1f, 1f, 1f, 1f), true);
                    }
                    else
                    {
                        setBtnColorAndEnable(m_buyBtn300SlicedSprite, new Color(0.5f, 0.5f, 0.5f, 1f), false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The color only tints the background sprite. Clicks are blocked by disabling the BoxCollider
    /// on the sprite's parent, which is the button object.
    /// </summary>
    private void setBtnColorAndEnable(UISprite spr, Color color, bool enabled)
    {
        spr.color = color;
        spr.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = enabled;
    }

    protected override void onWindowShowBefore(ObjectFading fading)
    {
        base.onWindowShowBefore(fading);
        isActiveBuyBtn();
    }

    protected override void onWindowShowAfter(ObjectFading fading)
    {
        base.onWindowShowAfter(fading);
        isActiveBuyBtn();
    }

    protected override void onShow()
    {
        // Refreshes the cellScore-10 info text on every show, because CurNotiveBullet rises with
        // each purchase. This requires m_infoLab to already exist from windowResLoadComplete.
        if (m_gameStatistic.cellScore == 10)
        {
            m_infoLab.text =
                string.Format("当前可购买代币数量为{0}枚,每日刷新。\n 2000倍以上房间可无限畅玩！",
                    m_gameStatistic.NotiveBulletMax - m_gameStatistic.CurNotiveBullet);
        }
    }

    protected override void onHide()
    {
        // Destroys any open overlay so the next show starts without stale prompts.
        if (m_notEnoughtGcPanel != null)
        {
            Destroy(m_notEnoughtGcPanel);
        }
        if (m_notiveBulletLimitPanel != null)
        {
            Destroy(m_notiveBulletLimitPanel);
        }
        if (m_muchBulletTipsPanel != null)
        {
            Destroy(m_muchBulletTipsPanel);
        }
    }

    private void changePriceType(GlobalDef.PriceType priceType)
    {
        // Later purchases use the stored type, and each coin item receives it through
        // setPriceType.
        m_currentPriceType = priceType;
        foreach (BuyBulletCoinItem_mono item in m_coinItems)
        {
            item.setPriceType(priceType);
        }
    }

    // Fields
    private UICheckbox m_cbAutoBuy;
    private UICheckbox[] m_cbPriceTypes;
    private UISprite m_coinItemHoverMask;
    private GameObject m_coinItemSelectedBorder;
    private UILabel m_lbLevelUpPrompt;
    private UILabel m_lbNextLevelGift;
    private UILabel m_lbCoinNotReturn;
    private ArrayList m_coinItems;
    private BuyBulletCoinItem_mono m_currentCoinItem;
    private GlobalDef.PriceType m_currentPriceType;
    private UILabel m_autoBuyLowerLimitGameCoin;
    private UILabel m_autoButLowerLimitGoldCoin;
    /// <summary>
    /// The overlay panels are non-null only while shown. Their creators use them as single-instance
    /// guards, and onHide destroys them.
    /// </summary>
    private GameObject m_notEnoughtGcPanel;

    /// <summary>
    /// Kept from createButtonGroup so isActiveBuyBtn can tint and disable the 300 and 500 buttons.
    /// </summary>
    private UISlicedSprite m_buyBtn300SlicedSprite;
    private UISlicedSprite m_buyBtn500SlicedSprite;
    private GameObject m_notiveBulletLimitPanel;
    private GameObject m_muchBulletTipsPanel;
    private UILabel m_infoLab;
    public static int s_curCoinNumWithoutGift;
}
