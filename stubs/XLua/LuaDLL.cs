// Stands in for xLua's native binding (XLua.LuaDLL): the Lua C API calls the generated wraps and the
// glue make, handed on to KeraLua's Lua 5.4. luaL_error here does not jump: it leaves an error marker
// and the message for the Lua closure around every C# function to raise once C# has returned.
using System;
using System.Text;
using KLua = KeraLua.Lua;

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        internal const string ErrorMarkerKey = "xlua_error_marker";

        internal static KLua S(IntPtr L)
        {
            KLua s = KLua.FromIntPtr(L);
            s.Encoding = Encoding.UTF8;
            return s;
        }

        public static int lua_gettop(IntPtr L) { return S(L).GetTop(); }
        public static int lua_absindex(IntPtr L, int index) { return S(L).AbsIndex(index); }
        public static void lua_pop(IntPtr L, int n) { S(L).Pop(n); }
        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)(int)S(L).Type(index); }
        public static bool lua_isnil(IntPtr L, int index) { return S(L).IsNil(index); }
        public static bool lua_toboolean(IntPtr L, int index) { return S(L).ToBoolean(index); }
        public static double lua_tonumber(IntPtr L, int index) { return S(L).ToNumber(index); }

        public static int xlua_tointeger(IntPtr L, int index)
        {
            KLua s = S(L);
            return s.IsInteger(index) ? (int)s.ToInteger(index) : (int)s.ToNumber(index);
        }

        /// <summary>The string (or number as text) at index, null for any other value.</summary>
        public static string lua_tostring(IntPtr L, int index)
        {
            KLua s = S(L);
            if (!s.IsStringOrNumber(index))
                return null;
            byte[] b = s.ToBuffer(index, false);
            return b == null ? null : Encoding.UTF8.GetString(b);
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            if (str == null)
                S(L).PushNil();
            else
                S(L).PushBuffer(Encoding.UTF8.GetBytes(str));
        }

        public static void lua_pushboolean(IntPtr L, bool value) { S(L).PushBoolean(value); }
        public static void lua_pushnumber(IntPtr L, double number) { S(L).PushNumber(number); }
        public static void xlua_pushinteger(IntPtr L, int n) { S(L).PushInteger(n); }
        public static void lua_createtable(IntPtr L, int narr, int nrec) { S(L).CreateTable(narr, nrec); }
        public static void lua_rawget(IntPtr L, int index) { S(L).RawGet(index); }
        public static void lua_rawset(IntPtr L, int index) { S(L).RawSet(index); }

        /// <summary>
        /// Leaves the error marker and the message as the C# function's two results; the Lua
        /// closure around it raises the error after the C# function has returned.
        /// </summary>
        public static int luaL_error(IntPtr L, string message)
        {
            KLua s = S(L);
            s.CheckStack(2);
            s.GetField(KeraLua.LuaRegistry.Index, ErrorMarkerKey);
            lua_pushstring(L, message);
            return 2;
        }

        /// <summary>The rapidjson module: a plain stand-in, an empty module table.</summary>
        public static int LoadRapidJson(IntPtr L)
        {
            S(L).NewTable();
            return 1;
        }

        /// <summary>The pb module: a plain stand-in, an empty module table.</summary>
        public static int LoadPB(IntPtr L)
        {
            S(L).NewTable();
            return 1;
        }
    }
}
