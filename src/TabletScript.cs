/*
 * Tilts this object about its local x axis in 1.5-degree steps, driven by a timer that Awake
 * starts and that repeats every 0.01 seconds. API_Open starts a negative tilt and API_Close a
 * positive one. Each call is ignored while either motion runs, so only one moves at a time.
 */
using UnityEngine;

public class TabletScript : MonoBehaviour 
{
	private const float NEED_DEGREES = 70;

	private bool _isOpening;
	private bool _isClosing;
	private float _rotatedMinus;
	private float _rotatedPlus;

	void Awake()
	{
		this._isClosing = false;
		this._isOpening = false;
		this.InvokeRepeating("_Do", 0.01f, 0.01f);
	}

    public void _Do()
    {

		if (this._isOpening) 
		{
			// Both directions take 47 ticks and turn 70.5 degrees, because 46 steps reach only 69.
			if (this._rotatedMinus > 0) 
			{
				this.transform.Rotate(Vector3.right, -1.5f, Space.Self);
				this._rotatedMinus -= 1.5f;
			} 
			else 
			{
				this._rotatedMinus = 0;
				this._isOpening = false;
			}
		}
		else if (this._isClosing) 
		{
			if (this._rotatedPlus < NEED_DEGREES) 
			{
				this.transform.Rotate(Vector3.right, 1.5f, Space.Self);
				this._rotatedPlus += 1.5f;
			} 
			else 
			{
				this._rotatedPlus = 0;
				this._isClosing = false;
			}
		}


	}

	public void API_Open()
	{
		if (_isOpening || _isClosing) 
		{
			return;
		}

		_rotatedMinus = NEED_DEGREES;
		_isOpening = true;
	}

	public void API_Close()
	{
		if (_isOpening || _isClosing) 
		{
			return;
		}

		_rotatedPlus = 0;
		_isClosing = true;
	}
}
