/*
 * Two int-backed choices: Full is stored as 0 and Semi as 1.
 */
using UnityEngine;

public enum Auto:int
{
	Full = 0, Semi
}
