/*
 * Fills a slider with the current weapon's loaded rounds plus reserve clips, as a fraction of four
 * full clips, once in Start and again each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoBar : MonoBehaviour
{
	public WeaponSystem weapon;
	public Slider bar;

    void Start()
    {
		Weapon currWeapon = weapon.GetCurrentWeapon();

		// With no weapon, these defaults give 0 / 1, so the bar reads empty.
		float EndingBar = 1;
		float CurrentBar = 0;

		if(currWeapon != null)
		{
			EndingBar = currWeapon.ammoCapacity * 4;
			// For example, capacity 10 with 5 loaded and 2 clips gives 25 / 40 = 0.625.
			CurrentBar = currWeapon.currentAmmo + (currWeapon.clips * currWeapon.ammoCapacity);
		}

		bar.value = CurrentBar / EndingBar;
    }

    void Update()
    {
		Weapon currWeapon = weapon.GetCurrentWeapon();
		
		float EndingBar = 1;
		float CurrentBar = 0;
		
		if(currWeapon != null)
		{
			EndingBar = currWeapon.ammoCapacity * 4;
			CurrentBar = currWeapon.currentAmmo + (currWeapon.clips * currWeapon.ammoCapacity);
		}
		
		bar.value = CurrentBar / EndingBar;
   }
}
