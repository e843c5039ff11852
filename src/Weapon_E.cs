/// <summary>
/// Weapon kinds numbered 0 to 2; TYPE_CNT is 3, the number of kinds.
/// </summary>
public enum Weapon_E
{
    NORMAL_WEAPON = 0,
    SUPER_CANNON,
    SUPER_LASER_CANNON,
    TYPE_CNT
}
