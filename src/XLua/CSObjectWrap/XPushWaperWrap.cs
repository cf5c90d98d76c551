/*
 * Makes XPushWaper callable from Lua as a class with a no-argument constructor and five static
 * functions for sending, repeating, cancelling and clearing notifications. __Register must run for
 * a Lua state before scripts use the type. Each static wrapper reads its arguments by position
 * from slot 1 upward with the raw Lua API, without checking argument count or type. It then calls
 * the matching XPushWaper static method and returns nothing to Lua. Any C# exception becomes a Lua
 * error carrying the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class XPushWaperWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// All counts are zero: instances expose no methods, getters or setters to Lua.
			Utils.BeginObjectRegister(typeof(XPushWaper), L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(typeof(XPushWaper), L, translator, null, null,
			    null, null, null);

		    // The class field count of 6 covers the five functions registered below plus
		    // UnderlyingSystemType.
		    Utils.BeginClassRegister(typeof(XPushWaper), L, __CreateInstance, 6, 0, 0);
			// These are placed on the class table, so Lua calls them on the type itself with no
			// instance argument, which is why every wrapper reads its first parameter from slot 1.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SendNotification", _m_SendNotification_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SendNotificationWithIcon", _m_SendNotificationWithIcon_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SendRepeatingNotification", _m_SendRepeatingNotification_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "cancelNotification", _m_cancelNotification_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "clearAllNotifications", _m_clearAllNotifications_xlua_st_);
            
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(XPushWaper));
			
			Utils.EndClassRegister(typeof(XPushWaper), L, translator);
        }
        
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            
			try {
				// Only a call with no arguments is accepted, meaning a stack holding just the one
				// slot, which is not read. Passing any argument leads to the invalid-arguments
				// error.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					var gen_ret = new XPushWaper();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
            return LuaAPI.luaL_error(L, "invalid arguments to XPushWaper constructor!");
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SendNotification_xlua_st_(RealStatePtr L)
        {
		    try {
            
                // Arguments arrive as delay, id, title and message. For example, a Lua call with
                // (60, 3, t, m) passes 60 as delay and 3 as id.
                System.Int32 _delay = LuaAPI.xlua_tointeger(L, 1);
                System.Int32 _id = LuaAPI.xlua_tointeger(L, 2);
                string _title = LuaAPI.lua_tostring(L, 3);
                string _message = LuaAPI.lua_tostring(L, 4);
                
                XPushWaper.SendNotification( _delay, _id, _title, _message );
                
                
                
                // No result is pushed, so Lua sees the call return nothing.
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SendNotificationWithIcon_xlua_st_(RealStatePtr L)
        {
		    try {
            
                System.Int32 _delay = LuaAPI.xlua_tointeger(L, 1);
                System.Int32 _id = LuaAPI.xlua_tointeger(L, 2);
                string _title = LuaAPI.lua_tostring(L, 3);
                string _message = LuaAPI.lua_tostring(L, 4);
                // Same layout as SendNotification, with one extra string read from slot 5 for the
                // small icon.
                string _smallIcon = LuaAPI.lua_tostring(L, 5);
                
                XPushWaper.SendNotificationWithIcon( _delay, _id, _title, _message, _smallIcon );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SendRepeatingNotification_xlua_st_(RealStatePtr L)
        {
		    try {
            
                System.Int32 _delay = LuaAPI.xlua_tointeger(L, 1);
                System.Int32 _id = LuaAPI.xlua_tointeger(L, 2);
                // Here the interval sits between id and title, so the two strings move to slots 4
                // and 5 instead of 3 and 4.
                System.Int32 _interval = LuaAPI.xlua_tointeger(L, 3);
                string _title = LuaAPI.lua_tostring(L, 4);
                string _message = LuaAPI.lua_tostring(L, 5);
                
                XPushWaper.SendRepeatingNotification( _delay, _id, _interval, _title, _message );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_cancelNotification_xlua_st_(RealStatePtr L)
        {
		    try {
            
                // Only slot 1 is read, so any further arguments from Lua are ignored.
                System.Int32 _id = LuaAPI.xlua_tointeger(L, 1);
                
                XPushWaper.cancelNotification( _id );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_clearAllNotifications_xlua_st_(RealStatePtr L)
        {
		    try {
            
                // Nothing is read from the stack, so any arguments passed from Lua are ignored.
                XPushWaper.clearAllNotifications(  );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
    }
}
