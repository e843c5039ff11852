/// <summary>
/// Requests named by one value: the main command in the high word and the sub command in the low
/// word, as IPCPackageWritter(uint) splits them.
/// </summary>
public class IPCCommand
{
    // Tells the game server that the scene's resources are loaded; it answers with the table's
    // start state.
    public const uint Cmd_Request_Reset_Pullar = ((uint)GlobalFrame.MDM_GF_GAME << 16) | CMD_CoinPusher.SUB_C_RES_LOADED;
}
