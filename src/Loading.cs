using UnityEngine;

public class Loading : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Starts loading the scene after this one in build order without blocking.
		Application.LoadLevelAsync(Application.loadedLevel + 1);
	}
	
}
