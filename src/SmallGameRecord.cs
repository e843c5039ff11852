/// <summary>
/// Value pair of a small game type as an int and a get count.
/// </summary>
public struct SmallGameRecord
{
    public int m_type;
    public int m_getCount;
};
