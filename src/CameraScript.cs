/*
 * Drives a radar overlay each frame from this object's transform. The sweep turns with the
 * horizontal heading. Each of the two tracked transforms gets a marker rotated toward it and a
 * sprite chosen by distance, and its object is activated only within range. Both tracked fields
 * are hidden in the inspector and are never set in this class; when one is missing, its marker
 * image is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraScript : MonoBehaviour {
	[HideInInspector]
	public Transform pokemonTransform1;
	[HideInInspector]
	public Transform pokemonTransform2;
	public Transform transformRadarSweep;
	public Transform transformRadarPoint1;
	public Transform transformRadarPoint2;
	public Image imageRadarPoint1;
	public Image imageRadarPoint2;
	public Sprite[] spritesRadarPoints;

	// Update is called once per frame
	void Update () 
	{
		_SetRadarRotation();
		_ShowPokemon1OnRadar();
		_ShowPokemon2OnRadar();
	}

	private void _SetRadarRotation()
	{
		// Flattens forward onto the ground plane. Looking straight up or down leaves almost
		// nothing, so it falls back to world forward to keep LookRotation defined. The heading's
		// yaw becomes the sweep's roll in the UI plane.
		Vector3 shift = transform.forward;
		shift.y = 0;
		if (shift.magnitude < 0.001f) {
			shift = Vector3.forward;
		}
		shift.Normalize();
		transformRadarSweep.localRotation = Quaternion.Euler(0, 0,  Quaternion.LookRotation(shift, Vector3.up ). eulerAngles.y);
	}

	private void _ShowPokemon1OnRadar()
	{
		if (!pokemonTransform1) {
			imageRadarPoint1.enabled = false;
			return;
		}
		imageRadarPoint1.enabled = true;

		// Bearing is the horizontal rotation from the target direction to world forward, plus a
		// fixed 10 degree offset, applied as the marker's roll.
		Vector3 v1 = pokemonTransform1.position - transform.position;
		Vector3 v2 = Vector3.forward;
		v1.y = v2.y = 0;
		v1.Normalize();
		v2.Normalize();
		Quaternion rot = Quaternion.FromToRotation(v1, v2);
		transformRadarPoint1.localRotation = Quaternion.Euler(0, 0, rot.eulerAngles.y + 10);

		// This distance is full 3D, unlike the flattened bearing. Bands are 2 units wide: under 2
		// picks sprite 9, each further band steps one index lower, and 18 or more picks sprite 0,
		// so the array needs at least 10 entries; e.g. 7.5 falls in the under-8 band, sprite 6.
		float distance = Vector3.Distance(pokemonTransform1.position, transform.position);
		if (distance < 2) {
			imageRadarPoint1.sprite = spritesRadarPoints[9];
		} else if (distance < 4) {
			imageRadarPoint1.sprite = spritesRadarPoints[8];
		} else if (distance < 6) {
			imageRadarPoint1.sprite = spritesRadarPoints[7];
		} else if (distance < 8) {
			imageRadarPoint1.sprite = spritesRadarPoints[6];
		} else if (distance < 10) {
			imageRadarPoint1.sprite = spritesRadarPoints[5];
		} else if (distance < 12) {
			imageRadarPoint1.sprite = spritesRadarPoints[4];
		} else if (distance < 14) {
			imageRadarPoint1.sprite = spritesRadarPoints[3];
		} else if (distance < 16) {
			imageRadarPoint1.sprite = spritesRadarPoints[2];
		} else if (distance < 18) {
			imageRadarPoint1.sprite = spritesRadarPoints[1];
		} else {
			imageRadarPoint1.sprite = spritesRadarPoints[0];
		}
		// The first target's object is active only within 12 units.
		if (distance < 12) {
			pokemonTransform1.gameObject.SetActive(true);
		} else {
			pokemonTransform1.gameObject.SetActive(false);
		}
	}

	private void _ShowPokemon2OnRadar()
	{
		// Same steps as the first marker, on the second set of fields.
		if (!pokemonTransform2) {
			imageRadarPoint2.enabled = false;
			return;
		}
		imageRadarPoint2.enabled = true;

		Vector3 v1 = pokemonTransform2.position - transform.position;
		Vector3 v2 = Vector3.forward;
		v1.y = v2.y = 0;
		v1.Normalize();
		v2.Normalize();
		Quaternion rot = Quaternion.FromToRotation(v1, v2);
		transformRadarPoint2.localRotation = Quaternion.Euler(0, 0, rot.eulerAngles.y + 10);

		float distance = Vector3.Distance(pokemonTransform2.position, transform.position);
		if (distance < 2) {
			imageRadarPoint2.sprite = spritesRadarPoints[9];
		} else if (distance < 4) {
			imageRadarPoint2.sprite = spritesRadarPoints[8];
		} else if (distance < 6) {
			imageRadarPoint2.sprite = spritesRadarPoints[7];
		} else if (distance < 8) {
			imageRadarPoint2.sprite = spritesRadarPoints[6];
		} else if (distance < 10) {
			imageRadarPoint2.sprite = spritesRadarPoints[5];
		} else if (distance < 12) {
			imageRadarPoint2.sprite = spritesRadarPoints[4];
		} else if (distance < 14) {
			imageRadarPoint2.sprite = spritesRadarPoints[3];
		} else if (distance < 16) {
			imageRadarPoint2.sprite = spritesRadarPoints[2];
		} else if (distance < 18) {
			imageRadarPoint2.sprite = spritesRadarPoints[1];
		} else {
			imageRadarPoint2.sprite = spritesRadarPoints[0];
		}
		// Unlike the first target, this one is shown only within 8 units, although its sprite
		// bands are the same.
		if (distance < 8) {
			pokemonTransform2.gameObject.SetActive(true);
		} else {
			pokemonTransform2.gameObject.SetActive(false);
		}
	}
}
