using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The weapons on sale; the stored SelectedWeapon is an index into this list.
/// </summary>
public class WeaponStore : MonoBehaviour
{
  static WeaponStore instance;
  public static WeaponStore Instance()
  {
    return instance;
  }

  public List<Weapon> weapons;

  void Awake()
  {
    instance = this;
  }

  /// <summary>
  /// Null for -1 (nothing chosen) or an index outside the list.
  /// </summary>
  public Weapon GetWeapon(int index)
  {
    if(index < 0 || index >= weapons.Count)
      return null;

    return weapons[index];
  }
}
