/*
 * RegisterGenerated binds the two value types to their push methods and Get overloads, then
 * registers seven wraps on the state. A Vector3 travels as a table with fields x, y and z, and a
 * FreshState travels as a plain integer. Each Get throws InvalidCastException when the slot holds
 * the wrong Lua type, and otherwise leaves the stack as it found it.
 */
using System;
using XLua.CSObjectWrap;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua
{
    /// <summary>
    /// Generated part of the translator: the typed pushes and gets of the structs and enums the
    /// wraps hand over, and the wraps registered when a LuaEnv starts.
    /// </summary>
    public partial class ObjectTranslator
    {
        partial void RegisterGenerated(RealStatePtr L)
        {
            // The last argument is the Lua type that the matching Get checks for; Get resolves to
            // the overload whose out type matches.
            RegisterPushAndGet<UnityEngine.Vector3>(PushUnityEngineVector3, Get, LuaTypes.LUA_TTABLE);
            RegisterPushAndGet<XMiniMap.FreshState>(PushXMiniMapFreshState, Get, LuaTypes.LUA_TNUMBER);

            BehaviorDesignerRuntimeBehaviorTreeWrap.__Register(L);
            BitWaperWrap.__Register(L);
            BJSoundManagerWrap.__Register(L);
            UnityEnginePingWrap.__Register(L);
            XMiniMapMapMailDataWrap.__Register(L);
            XPushWaperWrap.__Register(L);
            XSocialWaperWrap.__Register(L);
        }

        /// <summary>
        /// A Vector3 crosses as a table {x, y, z}.
        /// </summary>
        public void PushUnityEngineVector3(RealStatePtr L, UnityEngine.Vector3 val)
        {
            // The new table stays on top of the stack, which SetNumber's index -3 relies on.
            LuaAPI.lua_createtable(L, 0, 3);
            SetNumber(L, "x", val.x);
            SetNumber(L, "y", val.y);
            SetNumber(L, "z", val.z);
        }

        public void Get(RealStatePtr L, int index, out UnityEngine.Vector3 val)
        {
            if (LuaAPI.lua_type(L, index) != LuaTypes.LUA_TTABLE)
                throw new InvalidCastException("UnityEngine.Vector3 expected, got " + LuaAPI.lua_type(L, index));
            // The index is made absolute because GetNumber pushes a key first, which would shift a
            // relative index such as -1 onto that key.
            index = LuaAPI.lua_absindex(L, index);
            val = new UnityEngine.Vector3(GetNumber(L, index, "x"), GetNumber(L, index, "y"), GetNumber(L, index, "z"));
        }

        /// <summary>
        /// An enum crosses as its integer.
        /// </summary>
        public void PushXMiniMapFreshState(RealStatePtr L, XMiniMap.FreshState val)
        {
            LuaAPI.xlua_pushinteger(L, (int)val);
        }

        public void Get(RealStatePtr L, int index, out XMiniMap.FreshState val)
        {
            if (LuaAPI.lua_type(L, index) != LuaTypes.LUA_TNUMBER)
                throw new InvalidCastException("XMiniMap.FreshState expected, got " + LuaAPI.lua_type(L, index));
            val = (XMiniMap.FreshState)LuaAPI.xlua_tointeger(L, index);
        }

        static void SetNumber(RealStatePtr L, string key, float value)
        {
            LuaAPI.lua_pushstring(L, key);
            LuaAPI.lua_pushnumber(L, value);
            // The stack holds table, key, value here; rawset stores the pair without metamethods
            // and pops both.
            LuaAPI.lua_rawset(L, -3);
        }

        static float GetNumber(RealStatePtr L, int index, string key)
        {
            LuaAPI.lua_pushstring(L, key);
            LuaAPI.lua_rawget(L, index);
            // A missing field reads as 0, so the table {x = 1} gives (1, 0, 0); the pop below puts
            // the stack back as it was.
            float value = (float)LuaAPI.lua_tonumber(L, -1);
            LuaAPI.lua_pop(L, 1);
            return value;
        }
    }
}
