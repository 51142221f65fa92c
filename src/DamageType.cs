/*
 * Two int-backed choices: Direct is stored as 0 and Explosion as 1.
 */
using UnityEngine;

public enum DamageType:int
{
	Direct = 0,
	Explosion
}
