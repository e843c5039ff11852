/// <summary>
/// Screen modes: a 1024x708 window as 0, 1024x768 full screen as 1.
/// </summary>
public enum ScreenMode_E
{
    WIN_MODE_1024_708 = 0,
    FULL_SCREEN_1024_768 = 1,
}
