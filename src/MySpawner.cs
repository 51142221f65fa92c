/*
 * At start, places enemiesCount randomly chosen enemy prefabs and weaponsCount weapon prefabs at
 * height 2 in a square around the origin. It then moves the scene's player object to a random
 * point in the same square and activates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MySpawner : MonoBehaviour
{
  public GameObject player;
  public List<GameObject> enemiesPrefabs;
  public List<GameObject> weaponsPrefabs;
  public float spawnZone = 100;
  public int enemiesCount = 20;
  public int weaponsCount = 15;

  // Use this for initialization
  void Start ()
  {
    Spawn(enemiesCount, weaponsCount);
  }
  
  // Update is called once per frame
  void Update ()
  {
  }

  public void Spawn(int n, int m)
  {
    for(int i=0; i<n; i++)
    {
      // Integer Random.Range excludes the upper bound, so the index stays within the list.
      int r = Random.Range(0, enemiesPrefabs.Count);
      GameObject e = Instantiate(enemiesPrefabs[r]);
      Vector3 pos = new Vector3(Random.Range(-spawnZone, spawnZone), 2, Random.Range(-spawnZone, spawnZone));
      e.transform.position = pos;
      e.SetActive(true);
    }

    for(int i=0; i<m; i++)
    {
      int r = Random.Range(0, weaponsPrefabs.Count);
      GameObject w = Instantiate(weaponsPrefabs[r]);
      // Weapons use 80% of spawnZone, e.g. 100 gives ±80 on x and z.
      Vector3 pos = new Vector3(Random.Range(-spawnZone * 0.8f, spawnZone * 0.8f), 2, Random.Range(-spawnZone * 0.8f, spawnZone * 0.8f));
      w.transform.position = pos;
      w.SetActive(true);
    }

    Vector3 pos2 = new Vector3(Random.Range(-spawnZone, spawnZone), 2, Random.Range(-spawnZone, spawnZone));
    player.transform.position = pos2;
    player.SetActive(true);
  }
}
