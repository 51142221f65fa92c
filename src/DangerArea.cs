/*
 * Runs a shrinking play zone: a sphere whose scale follows radius, and which kills any registered
 * Health whose distance from its centre reaches radius minus one. Health instances register
 * through a static event subscribed in Awake. After a 30-second wait, the radius shrinks and the
 * centre slides toward endPoint, so both arrive after time seconds. Then the next, smaller zone is
 * picked, until the zone size falls to 50 or less.
 */
using UnityEngine;
using System.Collections.Generic;

public class DangerArea : MonoBehaviour
{
  public float baseZoneSize = 500f;
  public float radius = 500;
  public float endRadius = 50;
  public float time = 60;
  float currZoneSize;
  public Transform endPoint;

  private float radiusSpeed = 1;
  private float moveSpeed = 1;
  private Vector3 dir;

  public float timer = 30;

  private List<Health> players = new List<Health>();

  bool stop;


  void Awake()
  {
    Health.onNewHealthStarted += OnNewHealthStarted;
  }

  void OnDestroy()
  {
    Health.onNewHealthStarted -= OnNewHealthStarted;
  }

  // Use this for initialization
  void Start ()
  {
    currZoneSize = baseZoneSize;
    radius = baseZoneSize * 1.5f;
    transform.localScale = 2 * radius * Vector3.one;
    DefineNextZone();
  }

  void OnNewHealthStarted(Health h)
  {
    players.Add(h);
  }
  
  // Update is called once per frame
  void Update ()
  {
    // Destroyed entries are removed while iterating; the i-- keeps the following entry from being
    // skipped.
    for(int i=0; i<players.Count; i++)
    {
      if(players[i] == null)
      {
        players.RemoveAt(i);
        i--;
      }
      else
      {
        float dist = Vector3.Distance(players[i].transform.position, transform.position);
        if(dist >= radius - 1)
        {
          Debug.Log("Kill " + players[i], players[i]);
          players[i].Die();
        }
      }
    }

    if(stop)
      return;

    if(timer > 0)
    {
      timer -= Time.deltaTime;
      return;
    }

    // Reaching endRadius picks the next zone, which also resets timer to 30.
    if(radius <= endRadius)
    {
      DefineNextZone();
      return;
    }

    radius -= radiusSpeed * Time.deltaTime;
    transform.localScale = 2 * radius * Vector3.one;

    transform.position += dir * moveSpeed * Time.deltaTime;
  }

  void DefineNextZone()
  {
    if(currZoneSize <= 50)
    {
      stop = true;
      return;
    }

    // Each new zone keeps 75 to 85 percent of the previous zone size.
    endRadius = Random.Range(0.75f * currZoneSize,0.85f * currZoneSize);
    Vector2 v = Random.insideUnitCircle;
    v.Normalize();

    // The end point is moved by the size difference, e.g. size 500 and end radius 400 move it 100
    // units in a random XZ direction.
    float space = (currZoneSize - endRadius);
    Vector3 p = transform.position;
    p.x += v.x * space;
    p.z += v.y * space;
    endPoint.position = p;

    currZoneSize = endRadius;

    timer = 30;

    // Both speeds are set so radius reaches endRadius and the centre reaches endPoint in the same
    // time seconds.
    radiusSpeed = (radius - endRadius) / time;
    dir = endPoint.position - transform.position;
    dir.y = 0;
    moveSpeed = dir.magnitude / time;
    dir.Normalize();
  }
}
