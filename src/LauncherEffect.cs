/// <summary>
/// Integer launcher effect codes, none 0, acceleration 1, succession 2, kept as constants.
/// </summary>
public static class LauncherEffect
{
    public const int None = 0;
    public const int Acceleration = 1;
    public const int Succession = 2;
};
