// Stands in for xLua's registration helpers (XLua.Utils) the generated wraps call. Between Begin and
// End of an object registration the stack holds the metatable (-4) and the method (-3), getter (-2)
// and setter (-1) tables; of a class registration the class table (CLS_IDX, -4), its metatable (-3),
// static getters (-2) and static setters (-1). The class is called as the constructor, with the
// class table at slot 1, and is reached from Lua as CS.<namespace>.<Type>.
using System;

namespace XLua
{
    public static class Utils
    {
        public const int CLS_IDX = -4;
        public const int GETTER_IDX = -2;

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count, int type_id)
        {
            KeraLua.Lua s = LuaDLL.Lua.S(L);
            s.CheckStack(16);
            s.CreateTable(0, meta_count + 6);
            s.CreateTable(0, method_count);
            s.CreateTable(0, getter_count);
            s.CreateTable(0, setter_count);
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer,
            LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
        {
            translator.EndObjectRegister(type, L);
        }

        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            KeraLua.Lua s = LuaDLL.Lua.S(L);
            s.CheckStack(16);
            s.CreateTable(0, class_field_count);
            s.CreateTable(0, 3);
            s.CreateTable(0, static_getter_count);
            s.CreateTable(0, static_setter_count);
            if (creator != null)
            {
                LuaDLL.Lua.lua_pushstring(L, "__call");
                ObjectTranslatorPool.Instance.Find(L).PushCSFunction(L, creator);
                s.RawSet(-5);
            }
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            translator.EndClassRegister(type, L);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
        {
            KeraLua.Lua s = LuaDLL.Lua.S(L);
            int table = s.AbsIndex(idx);
            LuaDLL.Lua.lua_pushstring(L, name);
            ObjectTranslatorPool.Instance.Find(L).PushCSFunction(L, func);
            s.RawSet(table);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            KeraLua.Lua s = LuaDLL.Lua.S(L);
            int table = s.AbsIndex(idx);
            LuaDLL.Lua.lua_pushstring(L, name);
            translator.Push(L, obj);
            s.RawSet(table);
        }
    }
}
