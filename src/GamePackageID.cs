/// <summary>
/// The bag panels' requests go to the game server: main command MDM_GF_GAME with the
/// CMD_CoinPusher sub commands.
/// </summary>
public enum GamePackageID
{
    CG_BAG = GlobalFrame.MDM_GF_GAME,
}

public enum CG_BAG
{
    REQ_SYNTHE_ITEM_MATERIALS = CMD_CoinPusher.SUB_GF_MAKEUP_SYNTHE_MATS_CS,
    REQ_SYNTHE_ITEM = CMD_CoinPusher.SUB_GF_SYNTHE_CS,
    REQ_DIRECT_SYNTHE_ITEM = CMD_CoinPusher.SUB_GF_SYNTHE_MAGIC_CS,
    REQ_LUCKYDRAW = CMD_CoinPusher.SUB_GF_BAG_LUCKY_DRAW_CS,
    REQ_SYNTHE_PRESCRIPTION_DETAIL = CMD_CoinPusher.SUB_GF_MAKEUP_LUCKYDRAW_MATS_CS,
    REQ_ADD_TO_FAVORITE = CMD_CoinPusher.SUB_GF_SYNTHE_ADD_TO_FAV_CS,
    REQ_REMOVE_FROM_FAVORITE = CMD_CoinPusher.SUB_GF_SYNTHE_RMV_FROM_FAV_CS,
}

/// <summary>
/// The scratch card's requests: main command MDM_GF_GAME with the scratch-card sub commands.
/// </summary>
public enum MessageCode
{
    PCNGM_MAIN_USER_INFO = GlobalFrame.MDM_GF_GAME,
    PCNSUB_GETBOUNTY = CMD_CoinPusher.SUB_C_SCRATCH_CARD_REQUEST,
    PCNSUB_GETBOUNTY_END = CMD_CoinPusher.SUB_C_SCRATCH_CARD_END,
}
