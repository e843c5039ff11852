/// <summary>
/// Monster change codes, for blood change, death and destroy, and a listener receiving them.
/// </summary>
public enum MonsterStateChangeCode
{
    MonsterBloodChanged,
    MonsterDead,
    MonsterDestroy
};

public interface IMonsterStateListener
{
    void monsterStateChanged(MonsterStateChangeCode changeCode);
};
