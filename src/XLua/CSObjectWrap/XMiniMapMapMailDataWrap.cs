/*
 * Exposes XMiniMap.MapMailData to Lua as a type with one constructor and four read/write fields:
 * worldPos, worldEuler, state and renderObj. __Register has to run for a Lua state before scripts
 * use the type. It fills a getter table and a setter table for instances, then a class table whose
 * constructor is __CreateInstance. Each callback looks up the ObjectTranslator bound to the
 * calling state and reads the target instance from stack slot 1. Each callback turns any C#
 * exception into a Lua error carrying the exception text. Getters push one value and return 1,
 * while setters take the new value from slot 2 and return 0.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds no state of its own; every member works only through the Lua state pointer it is
    /// given.
    /// </summary>
    public class XMiniMapMapMailDataWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The counts 0, 0, 4, 4 mean no metamethods, no instance methods, and the four getters
			// and four setters registered below, so they must change together with the
			// registrations.
			Utils.BeginObjectRegister(typeof(XMiniMap.MapMailData), L, translator, 0, 0, 4, 4, -1);
			// While the object tables are open, relative index -2 addresses the getter table, so
			// these four names become readable fields on instances.
			Utils.RegisterFunc(L, -2, "worldPos", _g_get_worldPos);
			Utils.RegisterFunc(L, -2, "worldEuler", _g_get_worldEuler);
			Utils.RegisterFunc(L, -2, "state", _g_get_state);
			Utils.RegisterFunc(L, -2, "renderObj", _g_get_renderObj);
			
			// Index -1 addresses the setter table, so the same four names map to their assignment
			// handlers; EndObjectRegister then closes both tables.
			Utils.RegisterFunc(L, -1, "worldPos", _s_set_worldPos);
            Utils.RegisterFunc(L, -1, "worldEuler", _s_set_worldEuler);
            Utils.RegisterFunc(L, -1, "state", _s_set_state);
            Utils.RegisterFunc(L, -1, "renderObj", _s_set_renderObj);
            
			Utils.EndObjectRegister(typeof(XMiniMap.MapMailData), L, translator, null, null,
			    null, null, null);

		    // The class field count of 1 covers the single UnderlyingSystemType entry registered
		    // on the class table.
		    Utils.BeginClassRegister(typeof(XMiniMap.MapMailData), L, __CreateInstance, 1, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(XMiniMap.MapMailData));
			
			Utils.EndClassRegister(typeof(XMiniMap.MapMailData), L, translator);
        }
        
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            
			try {
				// Only one overload is accepted: exactly five stack slots, with slots 2 to 5
				// holding renderObj, worldPos, worldEuler and state, in that order. Slot 1 is not
				// read as an argument. A different count or any slot of the wrong type skips this
				// branch and reaches the invalid-arguments error.
				if(LuaAPI.lua_gettop(L) == 5 && translator.Assignable<UnityEngine.GameObject>(L, 2) && translator.Assignable<UnityEngine.Vector3>(L, 3) && translator.Assignable<UnityEngine.Vector3>(L, 4) && translator.Assignable<XMiniMap.FreshState>(L, 5)) 
				{
					UnityEngine.GameObject _renderObj = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
					UnityEngine.Vector3 _worldPos;translator.Get(L, 3, out _worldPos);
					UnityEngine.Vector3 _worldEuler;translator.Get(L, 4, out _worldEuler);
					XMiniMap.FreshState _state;translator.Get(L, 5, out _state);
					
					
					// The argument order passed to the constructor differs from the stack order
					// only in name: renderObj first, then position, rotation and state.
					var gen_ret = new XMiniMap.MapMailData(_renderObj, _worldPos, _worldEuler, _state);
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// Failures in conversion or inside the MapMailData constructor reach Lua as an
				// error whose message holds the whole exception text.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
            return LuaAPI.luaL_error(L, "invalid arguments to XMiniMap.MapMailData constructor!");
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_worldPos(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
			    // Slot 1 is the instance being read. If it holds a C# object of a different type,
			    // the cast throws, and the catch turns that into a Lua error.
			    XMiniMap.MapMailData gen_to_be_invoked = (XMiniMap.MapMailData)translator.FastGetCSObj(L, 1);
                // Vector3 fields go through the translator's dedicated Vector3 push, unlike
                // renderObj, which uses the general Push.
                translator.PushUnityEngineVector3(L, gen_to_be_invoked.worldPos);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_worldEuler(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
			    XMiniMap.MapMailData gen_to_be_invoked = (XMiniMap.MapMailData)translator.FastGetCSObj(L, 1);
                translator.PushUnityEngineVector3(L, gen_to_be_invoked.worldEuler);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_state(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
			    XMiniMap.MapMailData gen_to_be_invoked = (XMiniMap.MapMailData)translator.FastGetCSObj(L, 1);
                // The FreshState enum also has its own push method on the translator.
                translator.PushXMiniMapFreshState(L, gen_to_be_invoked.state);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_renderObj(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
			    XMiniMap.MapMailData gen_to_be_invoked = (XMiniMap.MapMailData)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.renderObj);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_worldPos(RealStatePtr L)
        {
		    var translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // The instance comes from slot 1 and the new value from slot 2, matching Lua's
                // obj.field = value assignment.
                XMiniMap.MapMailData gen_to_be_invoked = (XMiniMap.MapMailData)translator.FastGetCSObj(L, 1);
                UnityEngine.Vector3 gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.worldPos = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Returns 0 because an assignment gives Lua no result value.
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_worldEuler(RealStatePtr L)
        {
		    var translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                XMiniMap.MapMailData gen_to_be_invoked = (XMiniMap.MapMailData)translator.FastGetCSObj(L, 1);
                UnityEngine.Vector3 gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.worldEuler = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_state(RealStatePtr L)
        {
		    var translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                XMiniMap.MapMailData gen_to_be_invoked = (XMiniMap.MapMailData)translator.FastGetCSObj(L, 1);
                XMiniMap.FreshState gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.state = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_renderObj(RealStatePtr L)
        {
		    var translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                XMiniMap.MapMailData gen_to_be_invoked = (XMiniMap.MapMailData)translator.FastGetCSObj(L, 1);
                // renderObj is converted as a reference type through GetObject and cast, rather
                // than through the out-parameter Get used for the value-type fields.
                gen_to_be_invoked.renderObj = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
