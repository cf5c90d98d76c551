/*
 * Extension methods, callable from Lua, that drive the LoopScrollRect on a GameObject; each does
 * nothing if the object has no such component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public static class InfinitScrollWaper {
    public static void FillScroll(this GameObject go, int totalCount ,GameObject prefab = null)
    {
        LoopScrollRect rect = go.GetComponent<LoopScrollRect>();
        if(null != rect)
        {
            // The count is set before RefillCells so that the refill uses the new total.
            rect.totalCount = totalCount;
            rect.RefillCells(0);
        }
    }
    
    public static void ClearScroll(this GameObject go)
    {
        LoopScrollRect rect = go.GetComponent<LoopScrollRect>();
        if (null != rect)
        {
            rect.ClearCells();
        }
    }

    /// <summary>
    /// Calling it without a callback stores null in onInstantiateItem.
    /// </summary>
    public static void SetInstantiateCallback(this GameObject go,Action<Transform,int> _callback = null)
    {
        LoopScrollRect rect = go.GetComponent<LoopScrollRect>();
        if(null != rect)
        {
            rect.onInstantiateItem = _callback;
        }
    }
	
}
