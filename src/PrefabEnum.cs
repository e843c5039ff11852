/// <summary>
/// Prefab ids (prefabConfig) asked for by name.
/// </summary>
public class PrefabEnum
{
    public const int Font = GameResourceDef.ID_Prefab_GlobalFont;
}

/// <summary>
/// Resource ids (resources.bytes) of the assets loaded on demand.
/// </summary>
public enum ResourcesID
{
    texCommonCursor = GameResourceDef.ID_Resource_GameCursor,
    texLotteryCommonCursor = GameResourceDef.ID_Resource_LotteryCursor,
    resLevelUpAni = GameResourceDef.ID_Resource_LevelupAniAtlas,
}

public class ResourceManager
{
    public enum BundleAsset
    {
        RUHUA_ANI = GameResourceDef.ID_Atlas_RuHuaAni,
    }
}
