using UnityEngine;

/// <summary>
/// Component carrying only a colour and a radius, which defaults to 1.
/// </summary>
public class ScenePos :MonoBehaviour {
    public Color color;
    public float radius = 1;
}
