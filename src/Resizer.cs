using UnityEngine;

public class Resizer : MonoBehaviour 
{
    public Camera cam;
    public GameObject plane;

    private void Start()
    {
        float d = plane.transform.localPosition.z;
        float phi = cam.fieldOfView;
        // Visible width at distance d for a vertical field of view phi: 2·d·tan(phi/2) times the
        // screen aspect; e.g. d=10, phi=60 on a 1080 x 1920 screen gives about 6.5.
        float width = Mathf.Tan(Mathf.Deg2Rad * phi/2) * 2 * d * Screen.width / Screen.height;
        Debug.Log(d + " " + phi + " " + width);
    }
    private void Update() 
    {
        
    }
}
