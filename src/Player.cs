/*
 * Adds the saved weapon selection at Start, then checks every half second for other Health
 * objects. When none remain, it adds 1000 to the saved balance and raises onWin. Teleport and
 * AddAmmo each register a callback with AdsController and ask it to show a video; the reward
 * method is only called from that callback. AddScore adds to the same saved balance.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour 
{
    public WeaponSystem weapons;

    public bool showCrossHair = false;

	public Weapon weapon;

	protected bool addScore = false;

    public UnityEvent onWin;

    private void Start()
	{
		addScore = true;
		int selectedWeapon = PlayerPrefs.GetInt ("SelectedWeapon", -1);
		weapons.Add (WeaponStore.Instance().GetWeapon(selectedWeapon));
        weapons.showCrossHair = showCrossHair;

		StartCoroutine( CheckForWin() );

    }

	private IEnumerator CheckForWin()
	{
		
		while (true) {
			yield return new WaitForSeconds (0.5f);

            // Every Health other than this object's counts, whatever its state, so the win needs
            // all of the others to be gone.
            List<Health> allPlayers = new List<Health>(FindObjectsOfType<Health>());
			int alive = 0;
            for (int i = 0; i < allPlayers.Count; ++i)
            {
                if (allPlayers[i] == null) {
					continue;
				}
                if (allPlayers[i].transform == transform) {
					continue;
				}                
				alive++;
            }
			if (alive == 0) {
				int balance = PlayerPrefs.GetInt("Balance", 1000);
				balance += 1000;
				PlayerPrefs.SetInt("Balance", balance);

				if (onWin != null) {
					onWin.Invoke();
				}
                yield break;
			}
		}
	}

	private void Update()
	{
        
	}

	public void Teleport()
	{
		AdsController.Instance().onVideoFinished = DoTeleport;
		AdsController.Instance().TryToShowVideoBanner();
	}

    private void DoTeleport()
    {
        Vector3 center = Map.Instance().dangerCircle.endPoint.position;
        float radius = Map.Instance().dangerCircle.endRadius;

        // A normalized random direction and a radius from 0 to endRadius minus 20 keep the player
        // inside the danger circle's end area at its current height; e.g. endRadius 50 allows up
        // to 30 units from the center.
        Vector2 random = UnityEngine.Random.insideUnitCircle;
        random.Normalize();

        Vector3 newDest = center;
        newDest.y = transform.position.y;

        float r = UnityEngine.Random.Range(0f, radius - 20f);
        newDest.x += r * random.x;
        newDest.z += r * random.y;

        transform.position = newDest;
    }

    public void Die()
    {
        // Resets the selection to the same -1 default that Start reads when nothing is saved.
        PlayerPrefs.SetInt("SelectedWeapon", -1);
    }

	public void AddScore(int score) {
		// addScore stays false until Start runs, so scores added before then are dropped.
		if (addScore) {
			int balance = PlayerPrefs.GetInt("Balance", 1000);
			balance += score;
			PlayerPrefs.SetInt("Balance", balance);
		}
	}

	public void AddAmmo()
	{
		AdsController.Instance().onVideoFinished = DoAddAmmo;
		AdsController.Instance().TryToShowVideoBanner();
	}

	private void DoAddAmmo()
	{
		Weapon w = weapons.GetCurrentWeapon();

		if (w != null) {
			w.clips += 4;
		}
	}
}
