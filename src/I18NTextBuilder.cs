/// <summary>
/// First key of a run of localized strings; a window adds its offset to it. The options run is
/// music, sound, screen, window mode, full screen, quality, normal, good, beautiful (+0 to +8).
/// </summary>
public class I18NTextBuilder
{
    public const int TKBUILDER_OPTIONS = GameResourceDef.I18N_Music_Set;
}

/// <summary>
/// Localized string keys of the local player's detail tip.
/// </summary>
public class ResID
{
    public const uint YOUR_PRIVILEGE = GameResourceDef.I18N_LocalPlayer_Privilege;
    public const uint EXP_DIFF_TO_NESTXT_LEVEL = GameResourceDef.I18N_LocalPlayer_ExpDiff;
    public const uint HORNOR_VALUE = GameResourceDef.I18N_LocalPlayer_Honor;
}

/// <summary>
/// Localized string keys of the lucky draw and synthesis panels.
/// </summary>
public enum RESOURCE_ID
{
    MAKEUP_COST_MSG_PART1 = GameResourceDef.I18N_LUCKY_DRAW_COST,
    MAKEUP_COST_MSG_PART2 = GameResourceDef.I18N_LUCKY_DRAW_MAT,
    MAKEUP_COST_MSG_PART3 = GameResourceDef.I18N_LUCKY_DRAW_CONFIRM,
    MAKEUP_COST_NOT_ENOUGH_MSG = GameResourceDef.I18N_LACK_OF,
    MAKE_UP_SUCCEED_MSG = GameResourceDef.I18N_LUCKY_DRAW_RET_SUCC,
    MAKE_UP_SUCCEED_MSG_CHECK_KEY = 45,
    MAKEUP_ONE_ITEM_HINT = GameResourceDef.I18N_SYNTHE_PROMPT,
    MESSAGE_BOX_TITLE = GameResourceDef.I18N_MSGBOX_TITLE_LUCKYDRAW,
    MESSAGE_BOX_HINT = GameResourceDef.I18N_MSGBOX_TITLE_SYNTHE,
    OK = GameResourceDef.I18N_MSGBOX_OK,
    CANCEL = GameResourceDef.I18N_MSGBOX_CANCEL,
}
