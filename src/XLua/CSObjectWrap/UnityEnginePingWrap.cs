/*
 * Exposes UnityEngine.Ping to Lua scripts through xLua. __Register builds the instance metatable
 * with one method and three read-only getters, then a class table whose constructor call creates a
 * Ping from a string. Each callback looks up the ObjectTranslator for the Lua state, reads the
 * Ping from stack slot 1, calls into Unity and pushes the result. Any C# exception becomes a Lua
 * error carrying the exception text, so scripts see it as an ordinary error.
 */
using System;
using XLua;


namespace XLua.CSObjectWrap
{
    public class UnityEnginePingWrap 
    {
        public UnityEnginePingWrap()
        {
        }
        
        public static void __Register(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(UnityEngine.Ping), L, translator, 0, 1, 3, 0, -1);
			
			
			Utils.RegisterFunc(L, -3, "DestroyPing", _m_DestroyPing);
			// Getters go under GETTER_IDX so Lua reads isDone, time and ip as fields, while
			// DestroyPing is called as a method; no setters are registered, so assigning these
			// fields from Lua is not handled here.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "isDone", _g_get_isDone);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "time", _g_get_time);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "ip", _g_get_ip);
			
			
			Utils.EndObjectRegister(typeof(UnityEngine.Ping), L, translator, null, null,
			    null, null, null);

            // The class table gets __CreateInstance as its constructor, so calling the class from
            // Lua reaches that callback.
            Utils.BeginClassRegister(typeof(UnityEngine.Ping), L, __CreateInstance, 1, 0, 0);
			// UnderlyingSystemType lets Lua code get the Type object for Ping from the class
			// table.
			Utils.RegisterObject(L, translator, -4, "UnderlyingSystemType", typeof(UnityEngine.Ping));
            Utils.EndClassRegister(typeof(UnityEngine.Ping), L, translator);
        }
        
		
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // Exactly two stack values are accepted, and slot 2 must be a string or nil; any
                // other count or type skips this branch and reaches the invalid-arguments error
                // below.
                if(LuaDLL.Lua.lua_gettop(L) == 2 && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string _ip = LuaDLL.Lua.lua_tostring(L, 2);
                    
                    var gen_ret = new UnityEngine.Ping(_ip);
                    translator.Push(L, gen_ret);
                    
                    
                    // One value, the new Ping, is left on the Lua stack.
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityEngine.Ping constructor!");
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_DestroyPing(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The object is fetched before the try, so only the DestroyPing call is covered by the
            // catch.
            UnityEngine.Ping gen_to_be_invoked = (UnityEngine.Ping)translator.FastGetCSObj(L, 1);
            try {
            
                    gen_to_be_invoked.DestroyPing(  );
            
            
                // DestroyPing returns nothing to Lua, hence zero results.
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_isDone(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                UnityEngine.Ping gen_to_be_invoked = (UnityEngine.Ping)translator.FastGetCSObj(L, 1);
                LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.isDone);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Each getter pushes exactly one value and reports one result.
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_time(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                UnityEngine.Ping gen_to_be_invoked = (UnityEngine.Ping)translator.FastGetCSObj(L, 1);
                // time is pushed as a Lua integer, not a float.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.time);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ip(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                UnityEngine.Ping gen_to_be_invoked = (UnityEngine.Ping)translator.FastGetCSObj(L, 1);
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.ip);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
    }
}
