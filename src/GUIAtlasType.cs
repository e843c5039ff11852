/// <summary>
/// Atlas ids (spriteAtlas) under the names some windows use.
/// </summary>
public class GUIAtlasType
{
    /// <summary>
    /// LOGIN_ATLAS and UI_ATLAS.Fundation share one atlas id, so either name selects the same
    /// atlas.
    /// </summary>
    public const int LOGIN_ATLAS = GameResourceDef.ID_Atlas_FundationUI;
    public const int LOTTERY_ANI = GameResourceDef.ID_Atlas_PowderAni;
}

public enum UI_ATLAS
{
    Fundation = GameResourceDef.ID_Atlas_FundationUI,
    PigProduction = GameResourceDef.ID_Atlas_Misc,
}

public enum ATLAS_ID
{
    BAG_GUI = GameResourceDef.ID_Atlas_Cornucopia,
}

public class ISingleSpriteAtlas
{
    public class ATLAS_IDs
    {
        /// <summary>
        /// This resource id is not one of the spriteAtlas ids used by the other names.
        /// </summary>
        public const int UI_LIGHT01 = GameResourceDef.ID_Resource_LightAni01Atlas;
    }
}
