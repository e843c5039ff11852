/// <summary>
/// Plain value record of a gift box id, its gold coin count and a get count.
/// </summary>
public struct GiftBoxRecord
{
    public int m_id;
    public int m_goldCoinCount;
    public int m_getCount;
};
