/*
 * Makes the object bob vertically. From Start, a repeating timer fires every 0.025 s and steps it
 * 1 unit down until it is 15 below its start height, then back up to the start.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	private Vector3 _startPosition;
	private bool _isExtention;
	
	void Start () 
	{
		_startPosition = transform.position;
		_isExtention = true;
		InvokeRepeating ("_Extentions", 0.025f, 0.025f);
	}
	
	private void _Extentions()
	{
		if (_isExtention == false) {
			if (_startPosition.y-transform.position.y > 0) {
				transform.position = new Vector3 (transform.position.x, transform.position.y + 1.0f, transform.position.z);
			} else {
				// Each turn costs one extra tick for the flip, so a full cycle is 15 + 1 + 15 + 1
				// = 32 ticks, or 0.8 s.
				_isExtention = true;

			}
		} else {
			if (_startPosition.y-transform.position.y < 15) {
				transform.position = new Vector3 (transform.position.x, transform.position.y - 1.0f, transform.position.z);
			} else {
				_isExtention = false;
			}
		}
	}
}
