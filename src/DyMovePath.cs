/*
 * Moves Target along the smooth iTween path through PathPoints, offset by this object's position,
 * advancing Speed path-fractions per second. Each frame it turns Target toward a point slightly
 * ahead on the path, keeping only yaw. With IsGround set, it drops Target onto the Ground layer by
 * a downward raycast. Without looping, it stops for good at the path's end.
 */
using UnityEngine;
using System.Collections.Generic;

public class DyMovePath : MonoBehaviour 
{
	public Transform Target;
	public float Speed = 0.1f;
	public bool IsGround = true;
	public Color PathColor = Color.blue;
	private float LookAmount = 0.01f;
	public List<Vector3> PathPoints=new List<Vector3>();
	private bool isStop;
	public bool loop=true;
	private float time;
	
	void OnDrawGizmos()
	{
		iTween.DrawPath(PathPoints.ToArray(), PathColor);	
	}
	
	void Update()
	{
		if(!Target)
		{
			return;
		}
		if(PathPoints.Count==0)
		{
			return; 
		}
		if(isStop)
		{
			return;
		}
		time+= Time.deltaTime;
		// Progress wraps into 0..1; for example, Speed 0.1 after 12 seconds gives 1.2 % 1 = 0.2.
		float val = (time * Speed)%1;
		float val2 = ((time * Speed) + LookAmount)%1;
		Vector3 target1 = iTween.PointOnPath(PathPoints.ToArray(), val);
		Vector3 target2 = iTween.PointOnPath(PathPoints.ToArray(), val2);
		// Near the end, the look-ahead wraps below val (0.995 against 0.005). That marks one
		// finished lap, and isStop is never cleared afterwards.
		if(val>val2&&!loop)
		{
			isStop=true;
			return;
		}
		// Path points are local offsets from this transform, so they are shifted into world space.
		target2 += transform.position;
		Target.LookAt(target2);
		Target.rotation = Quaternion.Euler (0,Target.rotation.eulerAngles.y,0);

		if (IsGround)
        {
			RaycastHit hit;
			// The ray starts at the path point and reaches at most 100 units down. On a miss,
			// Target keeps its last position.
			if (Physics.Raycast(target1 + transform.position, -Vector3.up, out hit, 100, 1 << LayerMask.NameToLayer("Ground")))
			{
				Target.position= hit.point;
			}
        }
        else
        {
            Target.position = target1 + transform.position;
		}
	}
			
}
