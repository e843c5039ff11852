/// <summary>
/// Window ids the windows register under; they are the GameResourceDef ids that the GUI manager
/// toggles.
/// </summary>
public class WindowID
{
    public const int WND_MESSAGE_BOX = GameResourceDef.ID_Message_Box;
    public const int WND_OPTIONS = GameResourceDef.ID_WND_OPTIONS;
    public const int WND_PULLPAR_DROP_SHOW = GameResourceDef.ID_WND_PULLAR_TIPS;
}

public enum WINDOWUI
{
    LotteryTicketHistoryWindow = GameResourceDef.ID_WND_LOTTERYHISTORY_Window,
}
