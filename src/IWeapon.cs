/// <summary>
/// Base for the weapons. WeaponManager calls Initialize once, OnEnter and OnExit on switches, and
/// OnUpdate each frame; SetActive stores m_isActive.
/// </summary>
public class IWeapon {
  public delegate void FireEnd ();

  protected bool m_isActive;
  public FireEnd m_fireEnd;

  public virtual Weapon_E GetWeaponType() { return Weapon_E.NORMAL_WEAPON; }

  public virtual void Initialize() { }

  public virtual void OnEnter() { }

  public virtual void OnUpdate() { }

  public virtual void SetActive(bool isActive) { m_isActive = isActive; }

  public virtual void OnExit() { }
}
