using UnityEngine;

/// <summary>
/// While fire is set, shoots fireRate rounds a second along its forward direction; each round
/// damages the first Health hit, with the holder as the attacker. An empty magazine reloads from
/// clips.
/// </summary>
public class Weapon : MonoBehaviour
{
  public int ammoCapacity = 30;
  public int currentAmmo = 30;
  public int clips = 3;
  public float fireRate = 5;
  public float damage = 10;
  public float range = 100;
  public GameObject weaponModel;

  [HideInInspector]
  public bool fire;

  float coolDown;

  void Update()
  {
    if(coolDown > 0)
    {
      coolDown -= Time.deltaTime;
    }

    if(!fire || coolDown > 0)
      return;

    coolDown = 1 / fireRate;

    if(currentAmmo < 1)
    {
      Reload();
      return;
    }

    currentAmmo--;

    RaycastHit hit;
    if(Physics.Raycast(transform.position, transform.forward, out hit, range))
    {
      Health target = hit.collider.GetComponentInParent<Health>();
      Health holder = GetComponentInParent<Health>();
      if(target != null && target != holder)
      {
        target.Damage(damage, holder != null ? holder.gameObject : null);
      }
    }
  }

  void Reload()
  {
    if(clips < 1)
      return;

    clips--;
    currentAmmo = ammoCapacity;
  }
}
