using UnityEngine;  

/// <summary>
/// 所有动画效果参数的类型
/// </summary>
public enum TransitionType
{
    Scale = 0,
    /// <summary>
    /// Values are explicit and out of declaration order: Scale = 0, Color = 10, AnchorPos = 20.
    /// </summary>
    AnchorPos = 20,
    Color = 10,
}
