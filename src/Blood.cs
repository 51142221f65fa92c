/*
 * Flashes a UI image as a hit indicator: Start makes it transparent, and each Hit restarts a
 * coroutine that sets alpha to 0.4 and fades it out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Blood : MonoBehaviour
{
	public Image blood;

	// Use this for initialization
	void Start ()
	{
		Color c = blood.color;
		c.a = 0;
		blood.color = c;
	}

	public void Hit()
	{
		// Stopping first restarts the fade from 0.4 on repeated hits.
		StopCoroutine("BloodCoroutine");
		StartCoroutine ("BloodCoroutine", 2f);
	}

	IEnumerator BloodCoroutine(float speed)
	{
		float a = 0.4f;
		Color c = blood.color;
		c.a = a;
		blood.color = c;

		while(a > 0)
		{
			yield return null;
			// With speed 2, alpha falls from 0.4 to 0 in 0.2 seconds.
			a -= speed * Time.deltaTime;
			if(a < 0)
			{
				a = 0;
			}
			c.a = a;
			blood.color = c;
		}
	}
}
