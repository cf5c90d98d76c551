/*
 * Colours, shows and hides the parts of a flying item, and asks a global Lua function whether some
 * of its objects should be hidden for quality reasons.
 */
using System;
using UnityEngine;
using XLua;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class FlyItemInterface : MonoBehaviour {
    /// <summary>
    /// Static, so one lookup serves every instance. It stays null until some instance's Start finds
    /// the Lua global, and HideFlyItemObjsByQuality does nothing before that.
    /// </summary>
    static LuaFunction luaGlobalFun = null;

    public Color[] colors;
    public MeshRenderer[] renders;
    public GameObject[] objs;
    public GameObject[] hideObjs;
    
    // Use this for initialization
    void Start () {	
        if (luaGlobalFun == null) { luaGlobalFun = LuaEnvSingleton.Instance.Global.Get<LuaFunction>("HideFlyItemObjsByQuality_CsharpCall"); }
	}


    public void HideFlyItemObjsByQuality() {
        if (luaGlobalFun == null) { return; }
        object[] o = luaGlobalFun.Call();
        if (o != null && o.Length > 0) {
            if (Convert.ToBoolean(o[0])) {
                if (hideObjs != null) {
                    for (int i = 0; i < hideObjs.Length; i++) {
                        hideObjs[i].SetActive(false);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// An out-of-range index falls back to the last colour; for example, 4 colours and index 9 use
    /// colors[3]. The objs are compared with the raw index, so in that case every obj is hidden.
    /// </summary>
    public void setColor(int index)
    {
        int newIndex = index;
        if (newIndex < 0 || newIndex >= colors.Length)
        {
            newIndex = colors.Length - 1;
        }
        for( int i = 0; i < renders.Length; i++) {
            renders[i].material.SetColor("_TintColor", colors[newIndex]);
        }
        for (int j = 0; j < objs.Length; j++)
        {
            if (j == index)
            {
                objs[index].SetActive(true);
            }
            else
            {
                objs[j].SetActive(false);
            }
        }
    }
}
