/*
 * Keeps the weapons in static state shared by every caller. Awake builds and initializes one
 * weapon of each type, keyed by its own GetWeaponType, and selects the normal weapon. Update
 * forwards each frame to the current weapon. ChangeWeapon calls OnExit on the old weapon, then
 * OnEnter and SetActive(true) on the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviour {
  private static Dictionary<Weapon_E, IWeapon> s_weaponMap;
  private static IWeapon s_curWeapon;
  public static bool StopFire;

  static WeaponManager() {
    s_weaponMap = new Dictionary<Weapon_E, IWeapon>();
  }

  private void Awake() {
    GameKernalObjects.s_weaponMgr = this;
    Com.Assert(s_weaponMap != null, "weaponList == null");
    // Clearing first lets a later Awake rebuild the map; without it, Add would throw on the
    // duplicate keys.
    s_weaponMap.Clear();
    s_curWeapon = null;
    IWeapon weapon = new NormalWeapon();
    weapon.Initialize();
    s_weaponMap.Add(weapon.GetWeaponType(), weapon);
    weapon = new SuperCannon();
    weapon.Initialize();
    s_weaponMap.Add(weapon.GetWeaponType(), weapon);
    weapon = new SuperLaserCannon();
    weapon.Initialize();
    s_weaponMap.Add(weapon.GetWeaponType(), weapon);
    ChangeWeapon(Weapon_E.NORMAL_WEAPON);
  }

  private void Update() {
    if (s_curWeapon != null) {
      s_curWeapon.OnUpdate();
    }
  }

  public static bool ChangeWeapon(Weapon_E type) {
    if (!s_weaponMap.ContainsKey(type)) {
      Debug.LogError("not contain key!--" + type.ToString());
      return false;
    }
    if (s_curWeapon != null) {
      // Asking for the current type returns true without rerunning OnEnter.
      if (s_curWeapon.GetWeaponType() == type) {
        return true;
      }
      s_curWeapon.OnExit();
    }
    s_curWeapon = s_weaponMap[type];
    s_curWeapon.OnEnter();
    s_curWeapon.SetActive(true);
    return true;
  }

  public static IWeapon GetWeaponByType(Weapon_E type) {
    if (!s_weaponMap.ContainsKey(type)) {
      Debug.LogWarning("not contain key!--" + type.ToString());
      return null;
    }
    return s_weaponMap[type];
  }

  public static void SetActiveAllWeapon(bool isActive) {
    // Sets m_isActive on every weapon. The next ChangeWeapon to a different type reactivates the
    // weapon it enters.
    foreach (var i in s_weaponMap) {
      i.Value.SetActive(isActive);
    }
  }

  public static Weapon_E GetCurWeapon() {
    if (s_curWeapon != null) {
      return s_curWeapon.GetWeaponType();
    }
    return Weapon_E.NORMAL_WEAPON;
  }
}
