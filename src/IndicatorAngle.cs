/*
 * Pushes an angle value into the _Angle shader property of each listed renderer.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class IndicatorAngle : MonoBehaviour {

    public MeshRenderer[] renders;
    public float angle = 24;

    public void setAngle(float angle)
    {
        this.angle = angle;
        if (renders != null)
        {
            for (int i = 0; i < renders.Length; i++)
            {
                // Renderer.material gives each renderer its own material instance, so the change
                // leaves the shared asset untouched.
                renders[i].material.SetFloat("_Angle", angle);
            }
        }
    }
}
