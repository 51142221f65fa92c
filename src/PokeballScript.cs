/*
 * On Awake, renames itself, pushes its rigidbody along the main camera's normalized forward with a
 * force of 800, and later destroys itself once it is more than 200 units from the camera.
 */
using UnityEngine;

public class PokeballScript : MonoBehaviour {

    private Transform _cameraTransform;

	void Awake () {
        name = "Pokeball_1";
        _cameraTransform = GameObject.FindWithTag("MainCamera").GetComponent<Transform>();
        var forwardV = _cameraTransform.forward;
        forwardV.Normalize();
        var rigid = GetComponent<Rigidbody>();
        rigid.isKinematic = false;
        rigid.AddForce(forwardV * 800);
	}

    void Update() {
        if (Vector3.Distance(transform.position, _cameraTransform.position) > 200) {
            Destroy(gameObject);
        }
    }

}
