/*
 * Three int-backed choices: Projectile is 0, Raycast 1 and Beam 2.
 */
using UnityEngine;

public enum WeaponType:int
{
	Projectile = 0,
	Raycast,
	Beam
}
