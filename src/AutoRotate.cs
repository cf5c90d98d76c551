/*
 * Spins its GameObject by accumulating Euler angles from the starting rotation, advancing only the
 * axes whose RotAxis component is non-zero, at Speed degrees per second on that axis.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {

    public Vector3 Speed = new Vector3(0, 0, 100f);
    public Vector3 RotAxis = Vector3.forward;

    private Vector3 _angle;

    // Use this for initialization
    void Start()
    {
        _angle = transform.eulerAngles;
    }
	
	// Update is called once per frame
	void Update () {
        if (RotAxis.x != 0)
        {
            _angle.x += Time.deltaTime * Speed.x;
        }
        if (RotAxis.y != 0)
        {
            _angle.y += Time.deltaTime * Speed.y;
        }
        if (RotAxis.z != 0)
        {
            // With Speed.z at 100 and a 0.02 second frame, z advances by 2 degrees.
            _angle.z += Time.deltaTime * Speed.z;
        }
        // The running total is kept in _angle rather than read back from the transform.
        transform.eulerAngles = _angle;   // 设置角度  

    }
}
