using UnityEngine;

/// <summary>
/// 池子的增长类型
/// </summary>
public enum PoolInflationType
{
    INCREMENT = 0,
    DOUBLE = 1,
}
