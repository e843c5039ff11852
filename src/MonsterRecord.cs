/// <summary>
/// Value pair of a monster type as an int and a get count.
/// </summary>
public struct MonsterRecord
{
    public int m_type;
    public int m_getCount;
};
