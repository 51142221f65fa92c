using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The weapons a player holds: an added weapon is copied under the holder and becomes current.
/// </summary>
public class WeaponSystem : MonoBehaviour
{
  public List<Weapon> weapons = new List<Weapon>();

  // Kept for the crosshair that the HUD draws.
  public bool showCrossHair;

  int current = -1;

  /// <summary>
  /// Refuses null and a weapon already held (the same name), so the pickup stays in the world.
  /// </summary>
  public bool Add(Weapon weapon)
  {
    if(weapon == null)
      return false;

    for(int i=0; i<weapons.Count; i++)
    {
      if(weapons[i].name == weapon.name)
        return false;
    }

    Weapon copy = Instantiate(weapon, transform);
    copy.name = weapon.name;
    copy.gameObject.SetActive(true);
    weapons.Add(copy);
    current = weapons.Count - 1;
    return true;
  }

  public Weapon GetCurrentWeapon()
  {
    if(current < 0 || current >= weapons.Count)
      return null;

    return weapons[current];
  }
}
