/// <summary>
/// Keeps the local player's counts of four coloured stones and three sizes of voucher chip for the
/// synthesis furnace. Every property setter pushes this object to GameStatics subscribers under the
/// local player's chair id, and SetSyntheElements does so once after assigning all seven counts.
/// The local player must therefore have user data whenever a value changes. IsEnough reports
/// whether a stock covers a need and how much is missing, and Pay subtracts a furnace item's
/// element costs through the setters.
/// </summary>
public class SyntheElementsData
{
  //整数类型的就不用DIRTY，成员变量太多了，效率差
  private int m_redStoneNum;          //红色元素
  private int m_greStoneNum;          //绿色元素
  private int m_bluStoneNum;          //蓝色元素
  private int m_yelStoneNum;          //黄色元素
  private int m_cardChip10;           //10元抵价卡碎片
  private int m_cardChip50;           //50元抵价卡碎片
  private int m_cardChip100;          //100元抵价卡碎片

  public SyntheElementsData()
  {
  }

  public void SetSyntheElements(int gre,int blu,int red, int yel,
                                      int chip10, int chip50, int chip100)
  {
    m_greStoneNum = gre;
    m_bluStoneNum = blu;
    m_redStoneNum = red;
    m_yelStoneNum = yel;
    m_cardChip10 = chip10;
    m_cardChip50 = chip50;
    m_cardChip100 = chip100;
    // All seven counts are assigned before this single notification, so subscribers never see a
    // half-updated set.
    GameStatics.instance.invokePlayerInfoSubscribers(GameStatics.instance.getLocalPlayer().userData.wChairID, GameInfoChangeTypeCode.SyntheSmelter, this);
  }

  public int GreenStoneNum
  {
    get { return m_greStoneNum; }
    set
    {
      m_greStoneNum = value;
      GameStatics.instance.invokePlayerInfoSubscribers(GameStatics.instance.getLocalPlayer().userData.wChairID, GameInfoChangeTypeCode.SyntheSmelter, this);
    }
  }
  public int YellowStoneNum
  {
    get { return m_yelStoneNum; }
    set
    {
      m_yelStoneNum = value;
      GameStatics.instance.invokePlayerInfoSubscribers(GameStatics.instance.getLocalPlayer().userData.wChairID, GameInfoChangeTypeCode.SyntheSmelter, this);
    }
  }
  public int RedStoneNum
  {
    get { return m_redStoneNum; }
    set
    {
      m_redStoneNum = value;
      GameStatics.instance.invokePlayerInfoSubscribers(GameStatics.instance.getLocalPlayer().userData.wChairID, GameInfoChangeTypeCode.SyntheSmelter, this);
    }
  }
  public int BlueStoneNum
  {
    get { return m_bluStoneNum; }
    set
    {
      m_bluStoneNum = value;
      GameStatics.instance.invokePlayerInfoSubscribers(GameStatics.instance.getLocalPlayer().userData.wChairID, GameInfoChangeTypeCode.SyntheSmelter, this);
    }
  }
  public int CardChip10
  {
    get { return m_cardChip10; }
    set
    {
      m_cardChip10 = value;
      GameStatics.instance.invokePlayerInfoSubscribers(GameStatics.instance.getLocalPlayer().userData.wChairID, GameInfoChangeTypeCode.SyntheSmelter, this);
    }
  }
  public int CardChip50
  {
    get { return m_cardChip50; }
    set
    {
      m_cardChip50 = value;
      GameStatics.instance.invokePlayerInfoSubscribers(GameStatics.instance.getLocalPlayer().userData.wChairID, GameInfoChangeTypeCode.SyntheSmelter, this);
    }
  }
  public int CardChip100
  {
    get { return m_cardChip100; }
    set
    {
      m_cardChip100 = value;
      GameStatics.instance.invokePlayerInfoSubscribers(GameStatics.instance.getLocalPlayer().userData.wChairID, GameInfoChangeTypeCode.SyntheSmelter, this);
    }
  }

  /// <summary>
  /// needNum is the shortfall and goes negative on a surplus: 3 held against 5 needed returns false
  /// with 2; 7 held returns true with -2. Ids with no case return false with 0.
  /// </summary>
  public bool IsEnough(int id, int num, out int needNum)
  {
    switch ((ClientItem_E)id)
    {
      case ClientItem_E.GreenStone: needNum = num - m_greStoneNum; return m_greStoneNum >= num;
      case ClientItem_E.YellowStone: needNum = num - m_yelStoneNum; return m_yelStoneNum >= num;
      case ClientItem_E.RedStone: needNum = num - m_redStoneNum; return m_redStoneNum >= num;
      case ClientItem_E.CardChip10: needNum = num - m_cardChip10; return m_cardChip10 >= num;
      case ClientItem_E.CardChip50: needNum = num - m_cardChip50; return m_cardChip50 >= num;
      case ClientItem_E.CardChip100: needNum = num - m_cardChip100; return m_cardChip100 >= num;
      default:
        needNum = 0;
        return false;
    }
  }

  public void Pay(SyntheSmelterItem item)
  {
    System.Collections.Generic.List<SyntheSmelterElement> list = item.GetElements();
    foreach (SyntheSmelterElement ele in list)
    {
      switch ((ClientItem_E)ele.Id)
      {
        // Each deduction goes through a setter, so subscribers are notified once per element; the
        // assert then checks that the count did not fall below zero. Ids with no case are skipped.
        case ClientItem_E.GreenStone: this.GreenStoneNum -= ele.Count; Com.Assert(m_greStoneNum >= 0, "m_greStoneNum < 0"); break;
        case ClientItem_E.YellowStone: this.YellowStoneNum -= ele.Count; Com.Assert(m_yelStoneNum >= 0, "m_yelStoneNum < 0"); break;
        case ClientItem_E.RedStone: this.RedStoneNum -= ele.Count; Com.Assert(m_redStoneNum >= 0, "m_redStoneNum < 0"); break;
        case ClientItem_E.CardChip10: this.CardChip10 -= ele.Count; Com.Assert(m_cardChip10 >= 0, "m_cardChip10 < 0"); break;
        case ClientItem_E.CardChip50: this.CardChip50 -= ele.Count; Com.Assert(m_cardChip50 >= 0, "m_cardChip50 < 0"); break;
        case ClientItem_E.CardChip100: this.CardChip100 -= ele.Count; Com.Assert(m_cardChip100 >= 0, "m_cardChip100 < 0"); break;
        default: break;
      }
    }
  }
}
