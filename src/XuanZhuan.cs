/*
 * Spins its object about its local z axis at a steady 45 degrees per second.
 */
using UnityEngine;

public class XuanZhuan : MonoBehaviour {
    void Update()
    {
        //每秒匀速沿z轴旋转45度
        transform.Rotate(new Vector3(0, 0, 45) * Time.deltaTime);
    }
}
