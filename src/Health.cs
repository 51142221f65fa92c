using UnityEngine;
using UnityEngine.Events;
using System;

/// <summary>
/// Hit points of a player or opponent: damage records the attacker, the first death pays the killer
/// through AddScore and removes the object.
/// </summary>
public class Health : MonoBehaviour
{
  public static event Action<Health> onNewHealthStarted;

  public float health = 100;
  public int killScore = 100;

  [HideInInspector]
  public GameObject lastAttacker;

  public UnityEvent onHit;
  public UnityEvent onDie;

  bool dead;

  void Start()
  {
    if(onNewHealthStarted != null) onNewHealthStarted(this);
  }

  public void Damage(float amount, GameObject attacker)
  {
    lastAttacker = attacker;
    health -= amount;
    if(onHit != null) onHit.Invoke();

    if(health <= 0)
    {
      Die();
    }
  }

  /// <summary>
  /// Only the first call counts; the zone calls it every frame until the object is gone.
  /// </summary>
  public void Die()
  {
    if(dead)
      return;
    dead = true;

    if(onDie != null) onDie.Invoke();

    if(lastAttacker != null && lastAttacker != gameObject)
    {
      Player killer = lastAttacker.GetComponent<Player>();
      if(killer != null)
      {
        killer.AddScore(killScore);
      }
    }

    Destroy(gameObject);
  }
}
