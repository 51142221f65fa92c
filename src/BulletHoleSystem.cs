/*
 * Three int-backed choices: Tag is 0, Material 1 and Physic_Material 2.
 */
using UnityEngine;

public enum BulletHoleSystem:int
{
	Tag = 0, Material, Physic_Material
}
