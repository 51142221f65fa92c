/*
 * Gives each bolt's own material instance a random _StartSeed between 0 and 1000 for its shader.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class LightningBolt : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Material mat = GetComponent<Renderer>().material;
		mat.SetFloat("_StartSeed", Random.value * 1000f);
		GetComponent<Renderer>().material = mat;
	}
	
}
