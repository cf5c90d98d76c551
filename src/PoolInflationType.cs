using UnityEngine;

/// <summary>
/// 池子的增长类型
/// </summary>
public enum PoolInflationType
{
    /// <summary>
    /// default(int) is 0, so INCREMENT = 0 and DOUBLE = 1.
    /// </summary>
    INCREMENT = default(int),
    DOUBLE = PoolInflationType.INCREMENT + 1,
}
