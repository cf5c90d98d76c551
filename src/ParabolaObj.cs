/*
 * Draws a parabola between two points on the LineRenderer of the same object by stepping a
 * simulated projectile maxCount times, dTime each.
 */
using UnityEngine;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class ParabolaObj : MonoBehaviour {

    public float gravity = -35;
    public float dTime = 1.0f;

    public Vector3 startPos;
    public Vector3 endPos;

    public int maxCount = 25;

    private Vector3 speed;
    private float cur_gravity;
    private float currentTime;
    private float lifeTime = 1.0f;//飞行时间
    private LineRenderer line;


    private void Awake()
    {
        line = GetComponent<LineRenderer>();
        line.positionCount = maxCount;

        lifeTime = maxCount * dTime;
    }

    /// <summary>
    /// The vertical start speed subtracts 0.5 * gravity * lifeTime so that the fall cancels out at
    /// the end. With the defaults, lifeTime is 25 and gravity is -35, so speed.y is the height gap
    /// divided by 25 plus 437.5. The first point is one step past sp, not sp itself.
    /// </summary>
    public void DrawParabolaObj(Vector3 sp, Vector3 ep)
    {
        startPos = sp;
        endPos = ep;

        //计算出X和Y方向的速率
        speed = new Vector3((endPos.x - startPos.x) / lifeTime, (endPos.y - startPos.y) / lifeTime - 0.5f * gravity * lifeTime, (endPos.z - startPos.z) / lifeTime);

        cur_gravity = 0f;
        currentTime = 0;

        Vector3 currentPos = startPos;
        for (int i = 0; i <= maxCount - 1; ++i)
        {
            currentTime += dTime;
            // The speed at the middle of the step, so each point lies on the parabola and the last
            // one on endPos.
            cur_gravity = gravity * (currentTime - 0.5f * dTime);

            currentPos += speed * dTime;
            currentPos.y += cur_gravity * dTime;

            line.SetPosition(i, currentPos);
        }
    }


}
