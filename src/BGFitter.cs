using UnityEngine;


/// <summary>
/// Runs in the editor as well, so the fit can be seen without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class BGFitter : MonoBehaviour
{
    public Camera cam;
    public Renderer back;

    private void Start()
    {
        
    }

    private void Update()
    {
        if (cam == null || back == null) {
            return;
        }

        // Only an orthographic camera is fitted; a perspective camera is left unchanged.
        if (cam.orthographic == false) {
            return;
        }

        float camAspect = (float)Screen.width / Screen.height;
        float imgAspect = back.transform.localScale.x / back.transform.localScale.y;
        float desieredSize = 1;
        // Chooses the size that fills the screen without showing edges: wider images fit their
        // height, taller ones their width.
        if (imgAspect > camAspect)
        {
            float h = back.transform.localScale.y;
            desieredSize = h / 2;
        }
        else
        {
            float w = back.transform.localScale.x;
            // orthographicSize is half the view height; e.g. w=10 and aspect 0.5 gives 10 /
            // (2·0.5) = 10.
            desieredSize = w / (2 * camAspect);
        }

        cam.orthographicSize = desieredSize;
    }
}
