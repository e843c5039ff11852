/// <summary>
/// Two states for special energy: idle as 0 and busy as 1.
/// </summary>
public enum SpecialEnergy_E
{
    IDLE = 0,
    BUSY = 1,
}
