/*
 * Static pass-throughs from Lua to UnityEngine.Input, one for each axis, button or key query, each
 * taking the name as a string.
 */
using UnityEngine;
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class InputWaper {

    public static float GetAxis(string name)
    {
        return Input.GetAxis(name);
    }

    public static bool GetButtonDown(string name)
    {
        return Input.GetButtonDown(name);
    }

    public static bool GetButtonUp(string name)
    {
        return Input.GetButtonUp(name);
    }

    public static bool GetButton(string name)
    {
        return Input.GetButton(name);
    }

    /// <summary>
    /// Input.GetKey(string) expects Unity's key names, such as "space", and throws
    /// ArgumentException for a name it does not know.
    /// </summary>
    public static bool GetKey(string name)
    {
        return Input.GetKey(name);
    }

    public static bool GetKeyDown(string name)
    {
        return Input.GetKeyDown(name);
    }

    public static bool GetKeyUp(string name)
    {
        return Input.GetKeyUp(name);
    }
}
