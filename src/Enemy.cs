/*
 * Drives an AI opponent built on Player that roams, hunts other Health holders and fires its
 * weapon. Start registers a red map marker and picks a first point at the danger radius from the
 * world origin. It then staggers three self-rescheduling Invoke loops that refresh the destination
 * inside the next safe zone, the target player and the weapon pickup to head for. Update steers
 * each frame by priority: first toward a pickup while unarmed, then toward the target player while
 * firing in random bursts, and otherwise toward the destination. OnHit retargets onto the last
 * attacker.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : Player
{
  public float moveSpeed = 2;

  /// <summary>
  /// Burst state: while shooting, shootingTimer counts down a burst; otherwise coolDownTimer counts
  /// down the pause before the next one.
  /// </summary>
  bool shooting;
  Health targetPlayer;
  Vector3 targetPoint;
  float shootingTimer;
  float coolDownTimer;
  Health myHealth;

  public Animator anim;
  bool moving;

  // Use this for initialization
  void Awake ()
  {
    myHealth = GetComponent<Health>();
  }

  // Use this for initialization
  void Start ()
  {
    Map.Instance().AddTarget(transform, Color.red);
    
    shootingTimer = 1;
    coolDownTimer = 2;
    shooting = false;
    // A random XZ direction; scaled by the danger radius, it gives a point that far from the world
    // origin.
    Vector3 v = Random.insideUnitCircle;
    v.Normalize();
    targetPoint = Map.Instance().dangerCircle.radius * new Vector3(v.x, 0, v.y);
    // First runs are staggered; each method reschedules itself with Invoke, so these start
    // repeating loops.
    Invoke("FindTargetPoint", 0.5f);
    Invoke("FindTargetPlayer", 0.6f);
    Invoke("FindWeapon", 0.7f);
  }

  Transform targetWeapon;
  
  // Update is called once per frame
  void Update ()
  {
    // Takes the current weapon once Player's weapon list has one, and hides its model.
    if(weapon == null && weapons.weapons.Count > 0)
    {
      weapon = weapons.GetCurrentWeapon();
      weapon.weaponModel.SetActive(false);
    }

    // Resets clips to 3 whenever it drops below 1, so ammunition does not run out.
    if(weapon != null && weapon.clips < 1)
    {
      weapon.clips = 3;
    }

    // Pins the enemy to y = 0 each frame; all steering below works on the XZ plane.
    Vector3 pos = transform.position;
    pos.y = 0;
    transform.position = pos;

    if(weapon == null && targetWeapon != null)
    {
      Vector3 dir = targetWeapon.transform.position - transform.position;
      dir.y = 0;
      dir.Normalize();
      // Lerping forward toward dir at rate 10·deltaTime turns gradually, and movement follows the
      // new forward.
      transform.rotation = Quaternion.LookRotation(Vector3.Lerp(transform.forward, dir, 10 * Time.deltaTime), Vector3.up);
      transform.Translate(transform.forward * moveSpeed * Time.deltaTime, Space.World);
    }
    else if(targetPlayer != null)
    {
      Vector3 dir = targetPlayer.transform.position - transform.position;
      dir.y = 0;
      float dist = dir.magnitude;
      dir.Normalize();

      transform.rotation = Quaternion.LookRotation(Vector3.Lerp(transform.forward, dir, 10 * Time.deltaTime), Vector3.up);

      // Approaches only beyond 20 units, but keeps turning to face the target when closer; the
      // moving flag makes Walk and Idle play only when the state changes.
      if(dist > 20)
      {
        transform.Translate(transform.forward * moveSpeed * Time.deltaTime, Space.World);
        if(!moving)
        {
          moving = true;
          if(anim != null)
          {
            anim.Play("Walk");
          }
        }
      }
      else
      {
        if(moving)
        {
          moving = false;
          if(anim != null)
          {
            anim.Play("Idle");
          }
        }
      }
      
      // Cycle: the cooldown counts down, shooting lasts a random 0.5–1.5 s, then a new 1–3 s
      // cooldown starts. The first burst begins 2 s of targeting after spawn, because the cooldown
      // only runs while a target exists.
      if(!shooting)
      {
        if(coolDownTimer > 0)
        {
          coolDownTimer -= Time.deltaTime;
        }
        else
        {
          shooting = true;
          shootingTimer = Random.Range(0.5f, 1.5f);
        }
      }
      else
      {
        if(shootingTimer > 0)
        {
          shootingTimer -= Time.deltaTime;
        }
        else
        {
          shooting = false;
          coolDownTimer = Random.Range(1f, 3f);
        }
      }
      
      if(weapon != null)
      {
        weapon.fire = shooting;
      }
    }
    else
    {
      Vector3 dir = targetPoint - transform.position;
      dir.y = 0;
      float dist = dir.magnitude;
      // Stops within 3 units of the destination.
      if(dist > 3)
      {
        dir.Normalize();
        transform.rotation = Quaternion.LookRotation(Vector3.Lerp(transform.forward, dir, 10 * Time.deltaTime), Vector3.up);
        transform.Translate(transform.forward * moveSpeed * Time.deltaTime, Space.World);
        if(!moving)
        {
          moving = true;
          if(anim != null)
          {
            anim.Play("Walk");
          }
        }
      }
      else
      {
        if(moving)
        {
          moving = false;
          if(anim != null)
          {
            anim.Play("Idle");
          }
        }
      }

      // With no target player, the weapon does not fire.
      if(weapon != null)
      {
        weapon.fire = false;
      }
    }
  }

  void FindTargetPoint()
  {
    // Keeps the destination if it lies at least 5 units inside the next safe circle. Otherwise it
    // picks a random point within half that circle's radius of its centre: e.g. with r 400, a
    // point 396 away is replaced by one within 200.
    Vector3 cp = Map.Instance().dangerCircle.endPoint.position;
    float r = Map.Instance().dangerCircle.endRadius;
    if(Vector3.Distance(targetPoint, cp) > r - 5)
    {
      Vector3 rv = Random.insideUnitCircle;
      rv.Normalize();
      targetPoint = cp;
      float offset = Random.Range(0,r / 2);
      targetPoint.x += offset * rv.x;
      targetPoint.z += offset * rv.y;
    }

    Invoke("FindTargetPoint", Random.Range(0.5f, 1.5f));
  }

  void FindTargetPlayer()
  {
    // Snapshot of every Health, including this enemy's own, which is skipped below.
    List<Health> players = new List<Health>(FindObjectsOfType<Health>());
    if(targetPlayer != null)
    {
      // A current target within 50 units is kept; a farther one is replaced only if the search
      // below finds someone.
      if(Vector3.Distance(targetPlayer.transform.position, transform.position) < 50)
      {
        Invoke("FindTargetPlayer", Random.Range(0.5f, 1.5f));
        return;
      }
    }
    
    // While still travelling, a player beyond 50 units counts only if roughly ahead (dot at least
    // 0.7, about 45 degrees) and within 100. At the destination, only players within 50 count. The
    // first match in FindObjectsOfType order wins, not the nearest.
    Vector3 dirToTarget = targetPoint - transform.position;
    if(dirToTarget.magnitude > 1)
    {
      dirToTarget.Normalize();
      for(int i=0; i<players.Count; i++)
      {
        if(players[i] == null)
          continue;

        if(players[i] == myHealth)
          continue;

        Vector3 dirToPlayer = players[i].transform.position - transform.position;
        float distToPlayer = dirToPlayer.magnitude;
        dirToPlayer.Normalize();

        if(distToPlayer > 50 && Vector3.Dot(dirToTarget, dirToPlayer) < 0.7f)
        {
          continue;
        }

        if(distToPlayer > 100)
        {
          continue;
        }

        targetPlayer = players[i];
        break;
      }
    }
    else
    {
      for(int i=0; i<players.Count; i++)
      {
        if(players[i] == null)
          continue;

        if(players[i] == myHealth)
          continue;
        
        Vector3 dirToPlayer = players[i].transform.position - transform.position;
        float distToPlayer = dirToPlayer.magnitude;

        if(distToPlayer > 50)
        {
          continue;
        }
        
        targetPlayer = players[i];
        break;
      }
    }

    Invoke("FindTargetPlayer", Random.Range(0.5f, 1.5f));
  }

  void FindWeapon()
  {
    if(weapon != null)
      return;

    // A chosen pickup is kept while it lies more than 20 units inside the danger radius; otherwise
    // it is dropped and a new one is searched for.
    Vector3 cp = Map.Instance().dangerCircle.transform.position;
    float r = Map.Instance().dangerCircle.radius;

    if(targetWeapon != null)
    {
      if(Vector3.Distance(cp, targetWeapon.position) > r - 20)
      {
        targetWeapon = null;
      }
      else
      {
        Invoke("FindWeapon", Random.Range(0.5f, 1.5f));
        return;
      }
    }

    List<WeaponBlob> weaponBlobs = new List<WeaponBlob>(FindObjectsOfType<WeaponBlob>());
    if(weaponBlobs.Count < 1)
    {
      Invoke("FindWeapon", Random.Range(0.5f, 1.5f));
      return;
    }

    Vector3 dirTarget = targetPoint - transform.position;
    dirTarget.Normalize();

    List<WeaponBlob> possibleTargets = new List<WeaponBlob>();

    for(int i=0; i<weaponBlobs.Count; i++)
    {
      if(weaponBlobs[i] == null)
        continue;

      if(Vector3.Distance(cp, weaponBlobs[i].transform.position) > r - 20)
        continue;

      Vector3 dirWB = weaponBlobs[i].transform.position - transform.position;
      float distWB = dirWB.magnitude;

      // Pickups within 50 units are candidates regardless of direction. Farther ones are skipped
      // when more than 120 degrees away from the destination direction (dot below -0.5).
      if(distWB < 50)
      {
        possibleTargets.Add(weaponBlobs[i]);
        continue;
      }

      dirWB.Normalize();
      if(Vector3.Dot(dirTarget, dirWB) < -0.5f)
      {
        continue;
      }
      possibleTargets.Add(weaponBlobs[i]);
    }

    // If every pickup was filtered out, it falls back to all of them.
    if(possibleTargets.Count < 1)
    {
      possibleTargets.AddRange(weaponBlobs);
    }

    // Picks the nearest candidate by straight-line distance.
    float smallerDist = float.MaxValue;
    int index = -1;
    for(int i=0; i<possibleTargets.Count; i++)
    {
      float d = Vector3.Distance(transform.position, possibleTargets[i].transform.position);
      if(d < smallerDist)
      {
        smallerDist = d;
        index = i;
      }
    }

    targetWeapon = possibleTargets[index].transform;

    Invoke("FindWeapon", Random.Range(0.5f, 1.5f));
  }

  public void OnHit()
  {
    // Ignores its own hits. It switches to the attacker when there is no target, or when the
    // attacker is no more than 10 units farther than the target: e.g. target 30 away and attacker
    // 38 away gives 30 > 28, so it switches.
    if(myHealth.lastAttacker != null)
    {
      if(myHealth.lastAttacker.transform == transform)
        return;

      if(targetPlayer == null)
      {
        targetPlayer = myHealth.lastAttacker.GetComponent<Health>();
      }
      else if(Vector3.Distance(transform.position, targetPlayer.transform.position)
        > Vector3.Distance(transform.position, myHealth.lastAttacker.transform.position) - 10)
      {
        targetPlayer = myHealth.lastAttacker.GetComponent<Health>();
      }
    }
  }
}
