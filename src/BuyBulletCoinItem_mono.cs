/*
 * Drives one row of a bullet-coin purchase list. setProperties stores the row's background, base
 * coin count and labels. The coinNumWithoutGift setter rewrites the count label, and setPriceType
 * fills the gift label from a rate chosen by price type. setProperties must run first, since both
 * of the others write to labels it stores.
 */
using UnityEngine;

public class BuyBulletCoinItem_mono : GameBehaviour
{
    private GameObject m_background;
    private UILabel m_lbCoinNum;
    private UILabel m_lbCoinGift;
    private UILabel m_lbCost;
    private int m_coinNumNoGift;

    public void setProperties(GameObject varBackground,int varCoinNumNoGift,UILabel varLbCoinNum,UILabel varLbCoinGift,UILabel varLbCost)
    {
        this.m_background = varBackground;
        this.m_coinNumNoGift = varCoinNumNoGift;

        this.m_lbCoinNum = varLbCoinNum;
        this.m_lbCoinGift = varLbCoinGift;
        this.m_lbCost = varLbCost;
    }

    /// <summary>
    /// Price types not listed leave the gift label unchanged.
    /// </summary>
    public void setPriceType(GlobalDef.PriceType priceType)
    {
        //计算赠送比例以及子弹数量
        switch (priceType)
        {
            case GlobalDef.PriceType.GoldCoin:
                _calcInfo(m_gameStatistic.cellScore,m_coinNumNoGift, getResString(GameResourceDef.I18N_PriceType_GoldCoin));
                break;
            case GlobalDef.PriceType.Crystal:
                _calcInfo(0.01f, m_coinNumNoGift, getResString(GameResourceDef.I18N_PriceType_Crystal));
                break;
            case GlobalDef.PriceType.KCoin:
                _calcInfo(0.05f, m_coinNumNoGift*0.0001f, getResString(GameResourceDef.I18N_PriceType_KCoin));
                break;
            default:
                break;
        }
    }

    private void _calcInfo(float varGiftCoinRate,float varCost,string strPriceType)
    {
        // A rate of zero shows the no-gift text; otherwise the gift is coins times rate, so 1000
        // coins priced in crystal shows 10. For gold coin the rate is cellScore.
        m_lbCoinGift.text = varGiftCoinRate == 0 ? getResString(GameResourceDef.I18N_No_Gift) : getResString(GameResourceDef.I18N_Coin_Gift, m_coinNumNoGift * varGiftCoinRate);
    }

    public int coinNumWithoutGift
    {
        set
        {
            m_coinNumNoGift = value;
            m_lbCoinNum.text = getResString(GameResourceDef.I18N_Coin_Count, m_coinNumNoGift);
        }

        get
        {
            return m_coinNumNoGift;
        }
    }

    public GameObject background
    {
        get
        {
            return m_background;
        }
    }

    /// <summary>
    /// Returns the same base count as coinNumWithoutGift, without any gift.
    /// </summary>
    public int coinNum
    {
        get
        {
            return m_coinNumNoGift;
        }
    }
}
