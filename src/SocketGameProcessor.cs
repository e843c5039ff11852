/// <summary>
/// Handles the coin-pusher game's messages under main command 100 (MDM_GF_GAME) from the game
/// server; the sub commands are CMD_CoinPusher's.
/// </summary>
public class SocketGameProcessor : GameMessageProcessor
{
    public SocketGameProcessor(GameStatics gameStatics)
        : base(GlobalFrame.MDM_GF_GAME, gameStatics)
    {

    }

    protected override void init()
    {
    }
}
