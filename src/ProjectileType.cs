/*
 * Two int-backed choices: Standard is stored as 0 and Seeker as 1.
 */
using UnityEngine;

public enum ProjectileType:int
{
	Standard = 0, Seeker
}
