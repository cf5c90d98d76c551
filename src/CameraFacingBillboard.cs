/*
 * Turns its object every frame so its forward axis points back toward the main camera and its up
 * matches the camera's up, keeping it flat-on to the view.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {
    private Transform target;

    void Start()
    {        
        target = Camera.main.transform;
    }

	// Update is called once per frame
	void Update () {
        transform.LookAt(transform.position
                                  + target.rotation * Vector3.back,
                        target.rotation * Vector3.up);
    }
}
