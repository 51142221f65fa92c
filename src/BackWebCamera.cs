/*
 * Shows the device camera's live feed on this object's renderer and scales the object to fill the
 * camera's view at the object's depth. On destroy it detaches the texture, then stops and destroys
 * it.
 */
using UnityEngine;

public class BackWebCamera : MonoBehaviour 
{
    public Camera cam;

	private WebCamTexture _back;

	void Awake () 
	{
		_back = new WebCamTexture ();
		GetComponent<Renderer> ().material.mainTexture = _back;
		_back.Play ();

		Resize();
	}

    void Resize()
    {
        float d = transform.localPosition.z;
        float phi = cam.fieldOfView;
        float S = (float) Screen.width / Screen.height;
        // The field of view is vertical, so the view height times the screen aspect is the width.
        float width = Mathf.Tan(Mathf.Deg2Rad * phi / 2) * 2 * d * S;

        Vector3 ls = transform.localScale;

        // Height follows the feed's aspect, e.g. a 640x480 feed at width 8 gives height 6.
        float K = (float) _back.width / _back.height;
        ls.x = width;
        ls.y = width / K;
        transform.localScale = ls;

        Debug.Log(d + " " + phi + " " + width + " " + S + " " + (1 / K));

    }

	void OnDestroy () 
	{
		GetComponent<Renderer> ().material.mainTexture = null;
		_back.Stop ();
		Destroy ( _back );
	}
}
