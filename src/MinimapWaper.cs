/*
 * Static forwarders, callable from Lua, to the Minimap singleton for set-up, refreshing with map
 * data, focusing and disposal, plus one call that hands a RectTransform to the MinimapUI
 * singleton.
 */
using XMiniMap;
using BJ;
using UnityEngine;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public static class MinimapWaper
{
    public static void SetParams(Vector3 MapCenter, float Scale_WorldToMap, Vector3 UIRotEuler)
    {
        Minimap.Instance.SetParams(MapCenter, Scale_WorldToMap, UIRotEuler);
    }

    public static void Fresh(MapMailData[] datas)
    {
        Minimap.Instance.Fresh(datas);
    }

    /// <summary>
    /// Forwards to Minimap.FocusOnPos with the same arguments.
    /// </summary>
    public static void FocusOn(Vector3 pos,float times)
    {
        Minimap.Instance.FocusOnPos(pos,times);
    }

    public static void CancleFocus()
    {
        Minimap.Instance.CancleFocus();
    }

    public static void Dispose()
    {
        Minimap.Instance.Dispose();
    }

    public static void SetMinimapUIRect(RectTransform rTran) {
        MinimapUI.Instance.SetAddNodeTrans(rTran);
    }
}
