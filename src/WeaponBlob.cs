/*
 * Registers as a green map target and spins 10 degrees per second. On touching a Player it
 * destroys itself only if the player's weapons accept it.
 */
using UnityEngine;

public class WeaponBlob : MonoBehaviour {

	public Weapon weapon;

	void Start() {
		Map.Instance().AddTarget(transform, Color.green);
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(0, 10 * Time.deltaTime, 0);		
	}

	void OnTriggerEnter(Collider other) {
        Player player = other.GetComponent<Player>();
		if (player == null) {
			return;
		}
		
		if (player.weapons.Add(weapon)) {
			Destroy(gameObject);
		}
	}
	
}
